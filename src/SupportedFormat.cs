using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Alleza.Silverlight.VideoCapture
{
    /// <summary>
    /// A device's video format with a name that people read, such as "640 x 480, 30 fps".
    /// </summary>
    public class SupportedFormat
    {
        public SupportedFormat(VideoFormat format)
        {
            Format = format;
            FriendlyName = format.PixelWidth + " x " + format.PixelHeight + ", " + format.FramesPerSecond + " fps";
        }

        public VideoFormat Format { get; private set; }
        public string FriendlyName { get; private set; }
    }

    public static class VideoCaptureDeviceExtensions
    {
        /// <summary>
        /// One SupportedFormat for each of the device's SupportedFormats, in order.
        /// </summary>
        public static ObservableCollection<SupportedFormat> GetFriendlySupportedFormats(this VideoCaptureDevice device)
        {
            ObservableCollection<SupportedFormat> formats = new ObservableCollection<SupportedFormat>();
            foreach (VideoFormat format in device.SupportedFormats)
            {
                formats.Add(new SupportedFormat(format));
            }
            return formats;
        }
    }
}
