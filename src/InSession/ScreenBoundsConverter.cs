/*
 * Converts rectangles in device pixels into WPF device-independent units using the given visual's
 * presentation source transform.
 */
using System.Windows;

namespace WorkSpacesClient.Windows.InSession
{
    public class ScreenBoundsConverter
    {
        private System.Windows.Media.Matrix _transform;

        public ScreenBoundsConverter(System.Windows.Media.Visual visual)
        {
            // The visual must already have a presentation source when this runs.
            _transform = System.Windows.PresentationSource.FromVisual(visual).CompositionTarget.TransformFromDevice;
        }

        public Rect ConvertBounds(System.Drawing.Rectangle bounds)
        {
            var wpfRect = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            wpfRect.Transform(_transform);
            return wpfRect;
        }
    }
}
