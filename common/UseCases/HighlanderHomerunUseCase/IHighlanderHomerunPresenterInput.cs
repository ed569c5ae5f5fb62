using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Connects to the host and port the form holds.
        /// </summary>
        Task Connect(HomerunConfig config);
    }
}
