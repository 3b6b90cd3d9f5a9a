// Does what a Silverlight page does with the control: sizes it, lists the devices and formats,
// starts capture, sets a caption and an effect, and saves a snapshot as the JPEG file args[0].
using System;
using System.IO;
using System.Windows.Media;
using Alleza.Silverlight.VideoCapture;

class Program
{
    static void Main(string[] args)
    {
        VideoCaptureControl control = new VideoCaptureControl();
        control.Width = 640;
        control.Height = 480;

        for (int i = 0; i < control.GetVideoDeviceCount(); i++)
            Console.WriteLine("Video device " + i + ": " + control.GetVideoDeviceName(i));
        for (int i = 0; i < control.GetAudioDeviceCount(); i++)
            Console.WriteLine("Audio device " + i + ": " + control.GetAudioDeviceName(i));
        for (int i = 0; i < control.GetVideoFormatCount(); i++)
            Console.WriteLine("Video format " + i + ": " + control.GetVideoFormatName(i));

        control.Start();
        if (control.GetCurVideoBrush() != null)
            Console.WriteLine("Capture started.");
        else
            Console.WriteLine("Capture did not start: the trial has ended.");

        control.SetText("Hello", 10, 10, "Arial", 24, true, false, false, Colors.White, Colors.Blue);
        control.InvertEffect();

        using (FileStream file = File.Create(args[0]))
        {
            control.Snapshot(file);
        }
        Console.WriteLine("Snapshot written to " + args[0] + ".");
    }
}
