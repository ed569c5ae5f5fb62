using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    public interface IChangeComputeTypePresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// The short name shown for a compute type's full name.
        /// </summary>
        string GetShortComputeType(string computeType);

        string GetComputeTypeDescription(string computeType);

        /// <summary>
        /// Asks for the compute type named by its full name.
        /// </summary>
        void ChangeComputeType(string computeType);
    }
}
