namespace WorkSpacesClient.Windows.InSession.Mouse
{
    /// <summary>
    /// A monochrome cursor split into its planes. With ApplyEdgeBuffer the planes' rows are
    /// byte-packed and get padded at their right edge to the 4-byte rows a bitmap needs;
    /// without it they are already padded.
    /// </summary>
    public class MaskedShapeData : ShapeData
    {
        public MaskedShapeData(ShapeData shape) : base(shape)
        {
        }

        public byte[] AndData { get; set; }

        public byte[] XorData { get; set; }

        public bool ApplyEdgeBuffer { get; set; }
    }
}
