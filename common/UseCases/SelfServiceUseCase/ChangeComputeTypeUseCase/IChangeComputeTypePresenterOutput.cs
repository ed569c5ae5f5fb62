using System.Collections.Generic;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public interface IChangeComputeTypePresenterOutput : IPresenterOutputBase
    {
        /// <summary>
        /// The offered types by full name, and the current one by its short name.
        /// </summary>
        void SetComputeTypeList(List<string> computeTypeList, string currentComputeType);

        void ShowErrorWithoutRetry(string localizedMessage);

        void ShowErrorWithRetry(string localizedMessage);

        void CloseDialog();
    }
}
