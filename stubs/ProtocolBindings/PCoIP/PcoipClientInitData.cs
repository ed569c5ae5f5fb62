// Stand-in for the PCoIP client SDK binding's PcoipClientInitData: what the client stack starts with.
namespace WorkSpacesClient.Binding.Windows.PCoIP
{
    public class PcoipClientInitData
    {
        public uint feature_flags { get; set; }

        public string usb_whiteblack_list_filename { get; set; }
    }
}
