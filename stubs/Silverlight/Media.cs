// Stand-in for the Silverlight 5 runtime (System.Windows.Media): colours, brushes, transforms and
// geometry as plain holders, and CompositionTarget.Rendering raised about 60 times a second, as the
// host's frame loop would. Nothing is drawn.
using System.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            Color color = new Color();
            color.A = a;
            color.R = r;
            color.G = g;
            color.B = b;
            return color;
        }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
    }

    public abstract class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class ImageBrush : Brush
    {
    }

    public class VideoBrush : Brush
    {
        internal CaptureSource Source { get; private set; }

        public void SetSource(CaptureSource source)
        {
            Source = source;
        }
    }

    public abstract class ImageSource
    {
    }

    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            Source = familyName;
        }

        public string Source { get; private set; }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public abstract class Transform
    {
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public abstract class Projection
    {
    }

    public class PlaneProjection : Projection
    {
        public double RotationX { get; set; }
        public double RotationY { get; set; }
    }

    public abstract class Geometry
    {
    }

    public class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }

    public static class CompositionTarget
    {
        static EventHandler rendering;
        static Timer frameTimer;

        /// <summary>
        /// Raised every 16 ms while at least one handler is attached.
        /// </summary>
        public static event EventHandler Rendering
        {
            add
            {
                rendering += value;
                if (frameTimer == null) frameTimer = new Timer(OnFrame, null, 16, 16);
            }
            remove
            {
                rendering -= value;
                if (rendering == null && frameTimer != null)
                {
                    frameTimer.Dispose();
                    frameTimer = null;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread as in Silverlight, and a handler that
        /// takes longer than 16 ms can run alongside the next call.
        /// </summary>
        static void OnFrame(object state)
        {
            EventHandler handler = rendering;
            if (handler != null) handler(null, EventArgs.Empty);
        }
    }
}
