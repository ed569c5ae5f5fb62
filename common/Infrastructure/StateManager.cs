using System;
using System.Collections.Generic;
using System.Linq;

namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Holds the state flags, all unset at first. StateChanged is raised only when a flag really
    /// changes, with a snapshot of all flags.
    /// </summary>
    public class StateManager : IStateManager
    {
        private readonly object _lock = new object();
        private Dictionary<WorkspaceAppState, bool> _states =
            Enum.GetValues(typeof(WorkspaceAppState)).Cast<WorkspaceAppState>().ToDictionary(s => s, s => false);

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public IReadOnlyDictionary<WorkspaceAppState, bool> WorkspaceAppStates => _states;

        public void UpdateState(WorkspaceAppState state, bool isSet)
        {
            Dictionary<WorkspaceAppState, bool> snapshot;
            lock (_lock)
            {
                if (_states[state] == isSet)
                {
                    return;
                }

                snapshot = new Dictionary<WorkspaceAppState, bool>(_states) { [state] = isSet };
                _states = snapshot;
            }

            StateChanged?.Invoke(this, new StateChangedEventArgs(state, snapshot));
        }
    }
}
