/*
 * Sends keyboard input in three forms: scan codes with an extended flag, virtual-key codes and
 * Unicode characters, each as a separate down and up call.
 */
namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    public interface IKeyboardEventProtocolAdapter
    {
        void ScanCodeDown(uint scancode, bool isExtended);

        void ScanCodeUp(uint scancode, bool isExtended);

        void VirtualKeyCodeDown(int keycode);

        void VirtualKeyCodeUp(int keycode);

        void UnicodeDown(char unicodeCharacter);

        void UnicodeUp(char unicodeCharacter);

        bool SetKeyboardLanguage(string language);
    }
}
