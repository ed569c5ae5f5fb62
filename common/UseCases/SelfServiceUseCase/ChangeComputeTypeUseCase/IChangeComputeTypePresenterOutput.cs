using System.Collections.Generic;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public interface IChangeComputeTypePresenterOutput : ISelfServicePresenterOutput
    {
        /// <summary>
        /// The offered types by full name, and the current one by its short name.
        /// </summary>
        void SetComputeTypeList(List<string> computeTypeList, string currentComputeType);

        void CloseDialog();
    }
}
