using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    /// <summary>
    /// The connection-test form. Its fields are read back when connecting, since the view passes
    /// on only the config it was given.
    /// </summary>
    public interface IHighlanderHomerunPresenterOutput : IPresenterOutputBase
    {
        void SetHomerunConfig(HomerunConfig homerunConfig);

        void SetStatus(string message);

        string HostIP { get; }

        string Hostname { get; }

        string HostPort { get; }
    }
}
