using System;
using System.Windows;
using WorkSpacesClient.Common.InSession;

namespace WorkSpacesClient.Windows.Infrastructure
{
    /// <summary>
    /// Runs work on the application's UI dispatcher and waits for it; on the UI thread it runs at once.
    /// </summary>
    public class DispatcherMainThread : IMainThread
    {
        public void Invoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
