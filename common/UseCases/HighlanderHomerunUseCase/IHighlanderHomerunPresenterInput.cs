using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunPresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Connects to the host the form names; the form's own fields win over the config given.
        /// </summary>
        Task Connect(HomerunConfig config);
    }
}
