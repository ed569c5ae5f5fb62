using System;
using System.Collections.Generic;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// The application's state flags, and the event raised when one of them changes.
    /// </summary>
    public interface IStateManager
    {
        event EventHandler<StateChangedEventArgs> StateChanged;

        IReadOnlyDictionary<WorkspaceAppState, bool> WorkspaceAppStates { get; }

        void UpdateState(WorkspaceAppState state, bool isSet);
    }
}
