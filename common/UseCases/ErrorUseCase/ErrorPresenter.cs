/*
 * Shows the error page from an ErrorContextDto and routes its two actions. The context is kept
 * until the page begins, and each action navigates only when that context offered it.
 */
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    /// <summary>
    /// The error page: the message of its context, and only the actions the context offers.
    /// </summary>
    public class ErrorPresenter : PresenterBase<IErrorPresenterOutput>, IErrorPresenterInput
    {
        private readonly IErrorRouter _router;
        /// <summary>
        /// Starts as an empty context so BeginUseCase works even if SetErrorContext was never
        /// called: a null message and no actions offered.
        /// </summary>
        private ErrorContextDto _context = new ErrorContextDto();

        public ErrorPresenter(IErrorRouter router)
        {
            _router = router;
        }

        public void SetErrorContext(ErrorContextDto context)
        {
            // A null context becomes an empty one, so the other members never meet a null
            // _context.
            _context = context ?? new ErrorContextDto();
        }

        public override Task BeginUseCase()
        {
            Log.Warning($"Error page: {_context.Message}");
            Output.ShowError(_context.Message, _context.CanRetry, _context.CanChangeRegistration);
            return Task.CompletedTask;
        }

        public void Retry()
        {
            // A retry from the view is ignored when the context did not offer it;
            // ChangeRegistrationCode follows the same rule.
            if (_context.CanRetry)
            {
                _router.NavigateToBeginPreSessionUseCase();
            }
        }

        public void ChangeRegistrationCode()
        {
            if (_context.CanChangeRegistration)
            {
                _router.NavigateToRegisterUseCase();
            }
        }
    }
}
