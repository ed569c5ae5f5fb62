/*
 * Backs the connection-test form. It fills the form from the command-line config, or from an empty
 * one. Connect ignores its config argument: it reads the host and port back from the form's
 * fields, checks them, and navigates to a session on that host. Problems with the input are shown
 * on the status line, and a navigation that throws leads to the error page.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    /// <summary>
    /// The connection-test form: starts a WSP session straight on the host and port it holds.
    /// </summary>
    public class HighlanderHomerunPresenter : PresenterBase<IHighlanderHomerunPresenterOutput>, IHighlanderHomerunPresenterInput
    {
        private readonly IHighlanderHomerunRouter _router;

        public HighlanderHomerunPresenter(IHighlanderHomerunRouter router)
        {
            _router = router;
        }

        /// <summary>
        /// The form's values from the command line; set before the use case begins.
        /// </summary>
        public HomerunConfig startUpConfigDto { get; set; }

        public override Task BeginUseCase()
        {
            // Without a command-line config the form starts from an empty one.
            Output.SetHomerunConfig(startUpConfigDto ?? new HomerunConfig());
            return Task.CompletedTask;
        }

        public Task Connect(HomerunConfig config)
        {
            // The IP field wins. The hostname is used only when the IP field is blank or
            // whitespace.
            var host = Field(Output.HostIP) ?? Field(Output.Hostname);
            if (host == null)
            {
                Output.SetStatus(LocalizedStrings.HOMERUN_ERROR_HOST);
                return Task.CompletedTask;
            }

            // The port must parse as an integer between 1 and 65535. For example, "0", "70000" and
            // "abc" each give the port error and nothing is navigated.
            if (!int.TryParse(Output.HostPort, out var port) || port < 1 || port > IPEndPoint.MaxPort)
            {
                Output.SetStatus(LocalizedStrings.HOMERUN_ERROR_PORT);
                return Task.CompletedTask;
            }

            // The status names the host and port before navigation starts.
            Output.SetStatus(string.Format(LocalizedStrings.HOMERUN_CONNECTING, host, port));
            var summary = new HighlanderResourceSummary { Host = host, Port = port };
            try
            {
                _router.NavigateToHighlanderStreaming(summary);
            }
            catch (Exception ex)
            {
                Log.Error("The test session did not start", ex);
                // Only exceptions thrown while NavigateToHighlanderStreaming runs are caught here.
                _router.NavigateToErrorUseCase(new ErrorContextDto { Message = LocalizedStrings.SESSION_START_FAILED });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// What the form holds, trimmed; null when blank.
        /// </summary>
        private static string Field(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }
}
