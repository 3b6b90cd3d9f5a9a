// Stand-in for the Silverlight 5 runtime's webcam and microphone (System.Windows.Media): the devices
// are read from a plain text file, the path in the environment variable CAPTURE_DEVICES, else
// capture-devices.txt beside the program. One device a line:
// video|<name>|<width>x<height>@<fps>|...  or  audio|<name>. No video is captured.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace System.Windows.Media
{
    public enum PixelFormatType { Unknown, Format32bppArgb }
    public enum CaptureState { Stopped, Started, Failed }

    public class VideoFormat
    {
        public VideoFormat(PixelFormatType pixelFormat, int pixelWidth, int pixelHeight, float framesPerSecond)
        {
            PixelFormat = pixelFormat;
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            FramesPerSecond = framesPerSecond;
        }

        public PixelFormatType PixelFormat { get; private set; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
        public float FramesPerSecond { get; private set; }
    }

    public abstract class CaptureDevice
    {
        public string FriendlyName { get; internal set; }
    }

    public class AudioCaptureDevice : CaptureDevice
    {
    }

    public class VideoCaptureDevice : CaptureDevice
    {
        public VideoFormat DesiredFormat { get; set; }
        public ReadOnlyCollection<VideoFormat> SupportedFormats { get; internal set; }
    }

    public class CaptureSource
    {
        public VideoCaptureDevice VideoCaptureDevice { get; set; }
        public CaptureState State { get; private set; }

        public void Start()
        {
            // Sets Started without any check, where Silverlight throws InvalidOperationException
            // unless device access has been granted.
            State = CaptureState.Started;
        }

        public void Stop()
        {
            State = CaptureState.Stopped;
        }
    }

    public static class CaptureDeviceConfiguration
    {
        public static ReadOnlyCollection<VideoCaptureDevice> GetAvailableVideoCaptureDevices()
        {
            List<VideoCaptureDevice> devices = new List<VideoCaptureDevice>();
            foreach (string[] fields in ReadDevices("video"))
            {
                List<VideoFormat> formats = new List<VideoFormat>();
                for (int i = 2; i < fields.Length; i++)
                {
                    string[] parts = fields[i].Split('x', '@');
                    formats.Add(new VideoFormat(PixelFormatType.Format32bppArgb, int.Parse(parts[0]), int.Parse(parts[1]), float.Parse(parts[2], CultureInfo.InvariantCulture)));
                }
                VideoCaptureDevice device = new VideoCaptureDevice();
                device.FriendlyName = fields[1];
                device.SupportedFormats = formats.AsReadOnly();
                devices.Add(device);
            }
            return devices.AsReadOnly();
        }

        public static ReadOnlyCollection<AudioCaptureDevice> GetAvailableAudioCaptureDevices()
        {
            List<AudioCaptureDevice> devices = new List<AudioCaptureDevice>();
            foreach (string[] fields in ReadDevices("audio"))
            {
                AudioCaptureDevice device = new AudioCaptureDevice();
                device.FriendlyName = fields[1];
                devices.Add(device);
            }
            return devices.AsReadOnly();
        }

        /// <summary>
        /// The first camera of the device file, or null when it lists none.
        /// </summary>
        public static VideoCaptureDevice GetDefaultVideoCaptureDevice()
        {
            ReadOnlyCollection<VideoCaptureDevice> devices = GetAvailableVideoCaptureDevices();
            // Silverlight instead returns the device chosen as the default in the user's
            // Silverlight settings.
            return devices.Count > 0 ? devices[0] : null;
        }

        /// <summary>
        /// The user allows access.
        /// </summary>
        public static bool RequestDeviceAccess()
        {
            // No dialog is shown and every caller gets true, while Silverlight asks the user and
            // allows the request only from a user-initiated event.
            return true;
        }

        static List<string[]> ReadDevices(string kind)
        {
            string path = Environment.GetEnvironmentVariable("CAPTURE_DEVICES");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "capture-devices.txt");

            List<string[]> devices = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Trim().Split('|');
                if (fields[0] == kind) devices.Add(fields);
            }
            return devices;
        }
    }
}
