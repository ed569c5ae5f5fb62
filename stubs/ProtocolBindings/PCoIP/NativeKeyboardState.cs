// Stand-in for the PCoIP client SDK binding's keyboard-state struct, whose name the program never
// writes (it is reached through var).
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public struct NativeKeyboardState
    {
        public int locks_is_valid;
    }
}
