// Stand-in for the PCoIP client SDK binding's keyboard-state struct. locks holds one bit per lock
// key: 1 Caps Lock, 2 Num Lock, 4 Scroll Lock, 8 Kana; it means something only when locks_is_valid
// is 1.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public struct NativeKeyboardState
    {
        public int locks_is_valid;
        public uint locks;
    }
}
