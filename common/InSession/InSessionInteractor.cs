using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// The in-session rules: whether a dropped session is resumed automatically. Only network
    /// losses are, while the adapter offers a state and the attempts since the session last
    /// resumed stay below its maximum.
    /// </summary>
    public class InSessionInteractor
    {
        private int _attempts;

        public bool ShouldAutoReconnect(AutoReconnectState state, DisconnectReason reason)
        {
            if (state?.Resource == null || !IsNetworkLoss(reason))
            {
                return false;
            }

            if (_attempts >= state.MaxAttempts)
            {
                Log.Warning($"Auto-reconnect given up after {_attempts} attempts");
                return false;
            }

            _attempts++;
            Log.Info($"Auto-reconnect attempt {_attempts} of {state.MaxAttempts} after {reason}");
            return true;
        }

        /// <summary>
        /// The session is streaming again (or anew): the attempts start over.
        /// </summary>
        public void SessionResumed()
        {
            _attempts = 0;
        }

        private static bool IsNetworkLoss(DisconnectReason reason)
        {
            switch (reason)
            {
                case DisconnectReason.DCNetworkConnectionLost:
                case DisconnectReason.DCNetworkConnectionTimeout:
                case DisconnectReason.DCNetworkError:
                case DisconnectReason.DCNetworkUDPLinkLinkFailure:
                    return true;
                default:
                    return false;
            }
        }
    }
}
