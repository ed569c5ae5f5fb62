/*
 * Names the four lock keys whose on/off state LockKeyStates records.
 */
namespace WorkSpacesClient.Common.InSession
{
    public enum LockKey
    {
        CapsLock,
        NumLock,
        ScrollLock,
        Kana
    }
}
