// Stand-in for the PCoIP client SDK binding's pcoip_keyboard_event_enum: the kind of a key event (sent as a byte).
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public enum pcoip_keyboard_event_enum
    {
        KEYBOARD_EVENT_HIDPRESS,
        KEYBOARD_EVENT_HIDRELEASE,
        KEYBOARD_EVENT_UNICODEPRESS,
        KEYBOARD_EVENT_UNICODERELEASE
    }
}
