namespace WorkSpacesClient.Windows.InSession.Mouse
{
    public enum ShapeDataType
    {
        /// <summary>
        /// 32-bit BGRA pixels, rows top-down; transparent where alpha is 0.
        /// </summary>
        Image,

        /// <summary>
        /// An AND plane and an XOR plane of AndDepth bits per pixel.
        /// </summary>
        Masked
    }
}
