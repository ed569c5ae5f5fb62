using System;
using WorkSpacesClient.Common.InSession;

namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IKeyboardLockKeySyncAdapter
    {
        /// <summary>
        /// Toggles on the desktop every lock key whose state differs between the two.
        /// </summary>
        void SyncLockKeys(LockKeyStates newLockKeyStates, LockKeyStates existingLockKeyStates);

        /// <summary>
        /// The action receives the desktop's lock-key states whenever they change.
        /// </summary>
        void SetKeyboardStateUpdatedCallback(Action<LockKeyStates> action);
    }
}
