using System;
using System.Threading.Tasks;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Base of every presenter. The view model is attached with SetPresenterOutput before the use
    /// case begins; BeginUseCase runs once the view is shown.
    /// </summary>
    public abstract class PresenterBase<TPresenterOutput> : IDisposable where TPresenterOutput : class, IPresenterOutputBase
    {
        protected TPresenterOutput Output { get; private set; }

        protected bool IsDisposed { get; private set; }

        public virtual void SetPresenterOutput(TPresenterOutput presenterOutput)
        {
            Output = presenterOutput;
        }

        public virtual Task BeginUseCase()
        {
            return Task.CompletedTask;
        }

        public virtual void Dispose()
        {
            IsDisposed = true;
        }
    }
}
