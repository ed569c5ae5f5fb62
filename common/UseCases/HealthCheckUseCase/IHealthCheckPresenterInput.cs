/*
 * The health-check dialog's input port; it adds no actions of its own.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    public interface IHealthCheckPresenterInput : IPresenterInputBase
    {
    }
}
