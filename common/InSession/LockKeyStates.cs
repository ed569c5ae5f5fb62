namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// Whether each lock key is on, locally or on the desktop.
    /// </summary>
    public class LockKeyStates
    {
        public LockKeyStates(bool capsLock, bool numLock, bool scrollLock, bool kana)
        {
            CapsLock = capsLock;
            NumLock = numLock;
            ScrollLock = scrollLock;
            Kana = kana;
        }

        public bool CapsLock { get; }

        public bool NumLock { get; }

        public bool ScrollLock { get; }

        public bool Kana { get; }
    }
}
