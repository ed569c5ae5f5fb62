using System;
using System.Collections.Generic;

namespace WorkSpacesClient.Common.Infrastructure
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(WorkspaceAppState updatingState, IReadOnlyDictionary<WorkspaceAppState, bool> currentStates)
        {
            UpdatingState = updatingState;
            CurrentStates = currentStates;
        }

        /// <summary>
        /// The flag that changed.
        /// </summary>
        public WorkspaceAppState UpdatingState { get; }

        /// <summary>
        /// Every flag after the change.
        /// </summary>
        public IReadOnlyDictionary<WorkspaceAppState, bool> CurrentStates { get; }
    }
}
