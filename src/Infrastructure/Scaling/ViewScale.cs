namespace WorkSpacesClient.Windows.Infrastructure.Scaling
{
    /// <summary>
    /// Maps a position in a view, in device-independent units, to the pixel of the image the
    /// view shows scaled to its size.
    /// </summary>
    public static class ViewScale
    {
        public static int ToPixel(double position, double viewLength, int pixelLength)
        {
            if (viewLength <= 0 || pixelLength <= 0)
            {
                return 0;
            }

            var pixel = (int)(position * pixelLength / viewLength);
            return pixel < 0 ? 0 : pixel >= pixelLength ? pixelLength - 1 : pixel;
        }
    }
}
