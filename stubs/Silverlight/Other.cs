// Stand-in for the Silverlight 5 runtime: effects, bitmaps, DispatcherTimer, and one empty type each
// for the namespaces System.Windows.Documents and System.Windows.Ink that the control imports.
// Nothing is drawn: a WriteableBitmap keeps blank pixels.
using System.Threading;

namespace System.Windows.Media.Effects
{
    public abstract class Effect
    {
    }

    public abstract class ShaderEffect : Effect
    {
    }

    public class DropShadowEffect : Effect
    {
        public Color Color { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }

    public class WriteableBitmap : BitmapSource
    {
        /// <summary>
        /// Pixels holds premultiplied ARGB, one int a pixel, row by row.
        /// </summary>
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            Pixels = new int[pixelWidth * pixelHeight];
        }

        /// <summary>
        /// A bitmap of the element's actual size.
        /// </summary>
        public WriteableBitmap(UIElement element, Transform transform)
            : this((int)((FrameworkElement)element).ActualWidth, (int)((FrameworkElement)element).ActualHeight)
        {
        }

        public int[] Pixels { get; private set; }

        public void Render(UIElement element, Transform transform)
        {
        }

        public void Invalidate()
        {
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Ticks every Interval on a thread-pool thread until Stop.
    /// </summary>
    public class DispatcherTimer
    {
        Timer timer;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public bool IsEnabled
        {
            get { return timer != null; }
        }

        public void Start()
        {
            Stop();
            timer = new Timer(OnTimer);
            timer.Change(Interval, Interval);
        }

        public void Stop()
        {
            if (timer == null) return;
            timer.Dispose();
            timer = null;
        }

        void OnTimer(object state)
        {
            // A tick already queued when its timer was stopped or replaced is dropped.
            EventHandler handler = Tick;
            if (state == timer && handler != null) handler(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Documents
{
    public class Run
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}
