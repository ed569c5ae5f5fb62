using System;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Runs work on the application's UI thread.
    /// </summary>
    public interface IMainThread
    {
        void Invoke(Action action);
    }
}
