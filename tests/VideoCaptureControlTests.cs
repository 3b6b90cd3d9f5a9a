/*
 * Drives VideoCaptureControl the way a host page would, then reads the control's named parts to
 * check what each call set. The areas covered are device and format listing, capture past the
 * trial cutoff, overlays and shader effects, JPEG snapshots, the scrolling band and the animated
 * border. The control's timers cannot be awaited directly. To count its animation ticks, NextTick
 * and WaitForProjectionTicks clear a property a tick writes and poll until it is written again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Alleza.Silverlight.VideoCapture;
using BitMiracle.LibJpeg;
using Xunit;

namespace VideoCapture.Tests
{
    /// <summary>
    /// The control as a page uses it, with the shipped capture-devices.txt unless a test names
    /// another. Today is past the trial cutoff, so Start captures nothing.
    /// </summary>
    public class VideoCaptureControlTests
    {
        /// <summary>
        /// Sets an explicit size on every test control. The snapshot dimensions and the scroller
        /// band offsets asserted below are derived from these two values.
        /// </summary>
        static VideoCaptureControl NewControl(int width, int height)
        {
            VideoCaptureControl control = new VideoCaptureControl();
            control.Width = width;
            control.Height = height;
            return control;
        }

        /// <summary>
        /// Builds an image from a relative Uri. The overlay tests only check placement, size,
        /// opacity and visibility, never pixels.
        /// </summary>
        static BitmapImage Picture()
        {
            return new BitmapImage(new Uri("logo.png", UriKind.Relative));
        }

        /// <summary>
        /// Clears what a timer tick sets, then polls for up to 10 s until a tick sets it again.
        /// </summary>
        static object NextTick(Func<object> read, Action clear)
        {
            // Clearing first matters: if the property were still set from an earlier tick, the
            // loop would return at once instead of waiting for a fresh one.
            clear();
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 5 ms. The test fails with the message below once 10 s pass without a
            // write.
            while (read() == null)
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "no timer tick within 10 s");
                Thread.Sleep(5);
            }
            return read();
        }

        static void WaitForProjectionTicks(Border border, int ticks)
        {
            for (int i = 0; i < ticks; i++)
            {
                // Each pass clears Projection and waits until the animation sets it again. A loop
                // of n passes therefore counts n separate ticks of the projection animation.
                NextTick(delegate { return border.Projection; }, delegate { border.Projection = null; });
            }
        }

        [Fact]
        public void ListsTheDeviceFilesCamerasAndMicrophone()
        {
            VideoCaptureControl control = NewControl(640, 480);

            // These names and counts come from the shipped capture-devices.txt.
            Assert.Equal(2, control.GetVideoDeviceCount());
            Assert.Equal("Integrated Webcam", control.GetVideoDeviceName(0));
            Assert.Equal("USB Camera", control.GetVideoDeviceName(1));
            Assert.Equal(1, control.GetAudioDeviceCount());
            Assert.Equal("Microphone (USB Audio)", control.GetAudioDeviceName(0));

            string noCamera = Path.GetTempFileName();
            // The temporary file lists one audio entry and no video entry. The fresh control below
            // should therefore report zero cameras and zero formats.
            File.WriteAllText(noCamera, "audio|Microphone\n");
            // The variable is process-wide. xUnit runs the tests of one class one at a time by
            // default, and the finally block clears it and deletes the file. Later controls
            // therefore read the shipped file again.
            Environment.SetEnvironmentVariable("CAPTURE_DEVICES", noCamera);
            try
            {
                VideoCaptureControl withoutCamera = NewControl(640, 480);
                Assert.Equal(0, withoutCamera.GetVideoDeviceCount());
                Assert.Equal(0, withoutCamera.GetVideoFormatCount());
            }
            finally
            {
                Environment.SetEnvironmentVariable("CAPTURE_DEVICES", null);
                File.Delete(noCamera);
            }
        }

        [Fact]
        public void StartPastTheTrialCutoffCapturesNothing()
        {
            VideoCaptureControl control = NewControl(640, 480);

            // Past the cutoff, Start leaves no current video brush.
            control.Start();
            Assert.Null(control.GetCurVideoBrush());

            control.Stop();
            // Neither Stop nor choosing another format brings a brush or a LayoutRoot background
            // into being.
            control.SetVideoFormat(1);
            Assert.Null(control.GetCurVideoBrush());
            Assert.Null(control.LayoutRoot.Background);
        }

        [Fact]
        public void ListsTheChosenCamerasVideoFormats()
        {
            VideoCaptureControl control = NewControl(640, 480);

            // The formats reported belong to the selected camera, which is device 0 until
            // SetVideoDevice is called.
            Assert.Equal(3, control.GetVideoFormatCount());
            Assert.Equal("640 x 480, 30 fps", control.GetVideoFormatName(0));
            // A negative index yields null rather than throwing.
            Assert.Null(control.GetVideoFormatName(-1));
            Assert.Equal("1280 x 720, 15 fps", control.GetVideoFormatName(3));

            // Switching to device 1 replaces the list: two formats, starting at 800 x 600.
            control.SetVideoDevice(1);
            Assert.Equal(2, control.GetVideoFormatCount());
            Assert.Equal("800 x 600, 25 fps", control.GetVideoFormatName(0));
        }

        [Fact]
        public void SetTextShowsTheCaptionAtItsBitmapsPixelSize()
        {
            VideoCaptureControl control = NewControl(640, 480);
            // UseEffect starts false here so the final assertion can show that SetText turns it
            // back on.
            control.UseEffect = false;

            control.SetText("Hello", -5, -7, "Arial", 24, true, true, true, Colors.White, Colors.Blue);

            WriteableBitmap caption = (WriteableBitmap)control.StaticTextImage.Source;
            Assert.Equal(Visibility.Visible, control.StaticTextImage.Visibility);
            // The offsets -5 and -7 still end with a zero margin.
            Assert.Equal(new Thickness(0, 0, 0, 0), control.StaticTextImage.Margin);
            Assert.Equal(450, caption.PixelWidth);
            Assert.Equal(80, caption.PixelHeight);
            // The Image element is sized to the caption bitmap's pixel size, so it is shown at one
            // pixel per unit.
            Assert.Equal(caption.PixelWidth, control.StaticTextImage.Width);
            Assert.Equal(caption.PixelHeight, control.StaticTextImage.Height);
            Assert.True(control.UseEffect);
        }

        [Fact]
        public void SnapshotWritesAJpegOfTheControlsSize()
        {
            VideoCaptureControl control = NewControl(64, 48);
            MemoryStream stream = new MemoryStream();

            control.Snapshot(stream);

            // Snapshot leaves the stream at its end, so it is rewound before LibJpeg decodes the
            // header.
            stream.Position = 0;
            using (JpegImage jpeg = new JpegImage(stream))
            {
                Assert.Equal(64, jpeg.Width);
                Assert.Equal(48, jpeg.Height);
            }
            // SnapshotToBitmap gives the same 64 x 48 size as the JPEG path.
            WriteableBitmap bitmap = control.SnapshotToBitmap();
            Assert.Equal(64, bitmap.PixelWidth);
            Assert.Equal(48, bitmap.PixelHeight);
        }

        [Fact]
        public void SnapshotOfAControlNotYetSizedWritesNothing()
        {
            MemoryStream stream = new MemoryStream();

            // Width and Height are left at their default NaN, and the stream stays empty.
            new VideoCaptureControl().Snapshot(stream);

            Assert.Equal(0, stream.Length);
        }

        [Fact]
        public void EffectMethodsReplaceTheEffectWithTheirValuesAndDefaults()
        {
            VideoCaptureControl control = NewControl(640, 480);
            control.UseEffect = false;

            // Only the centre and amplitude are passed in. Frequency, phase and aspect ratio come
            // from the method itself.
            control.RippleEffect(new Point(0.25, 0.75), 0.1);
            Alleza.ImageEffects.RippleEffect ripple = (Alleza.ImageEffects.RippleEffect)control.LayoutRoot.Effect;
            Assert.Equal(new Point(0.25, 0.75), ripple.Center);
            Assert.Equal(0.1, ripple.Amplitude);
            Assert.Equal(70, ripple.Frequency);
            Assert.Equal(0, ripple.Phase);
            Assert.Equal(1.5, ripple.AspectRatio);

            // A second effect call replaces the ripple in LayoutRoot.Effect rather than adding to
            // it.
            control.GlassTilesEffect(Colors.Blue, 8);
            Alleza.ImageEffects.GlassTilesEffect tiles = (Alleza.ImageEffects.GlassTilesEffect)control.LayoutRoot.Effect;
            Assert.Equal(Colors.Blue, tiles.GroutColor);
            Assert.Equal(8, tiles.Tiles);
            Assert.Equal(2.9, tiles.BevelWidth);
            Assert.Equal(1, tiles.Offset);
            Assert.True(control.UseEffect);
        }

        [Fact]
        public void SetImageShowsTheImageAtItsPlaceSizeAndOpacity()
        {
            VideoCaptureControl control = NewControl(640, 480);
            control.UseEffect = false;

            control.SetImage(Picture(), 10, 20, 100, 50, 0.5);

            Assert.Equal(Visibility.Visible, control.image2.Visibility);
            Assert.Equal(new Thickness(10, 20, 0, 0), control.image2.Margin);
            Assert.Equal(100, control.image2.Width);
            Assert.Equal(50, control.image2.Height);
            Assert.Equal(0.5, control.image2.Opacity);
            Assert.True(control.UseEffect);
        }

        [Fact]
        public void SetFxImageAnimatesTheBorderInTheLatestCallsStyle()
        {
            VideoCaptureControl control = NewControl(640, 480);
            Border border = control.border;

            // Style 0 places image1's border at the given margin and size and starts a scale
            // animation on it.
            control.SetFxImage(0, Picture(), 20, 30, 200, 150, 1.0);

            Assert.Equal(Visibility.Visible, control.image1.Visibility);
            Assert.Equal(new Thickness(20, 30, 0, 0), border.Margin);
            Assert.Equal(200, border.Width);
            Assert.Equal(150, border.Height);
            for (int i = 0; i < 5; i++)
            {
                ScaleTransform scale = (ScaleTransform)NextTick(delegate { return border.RenderTransform; }, delegate { border.RenderTransform = null; });
                // Across five ticks the scale stays between 0.83 and 0.97 and is the same on both
                // axes.
                Assert.InRange(scale.ScaleX, 0.83, 0.97);
                Assert.Equal(scale.ScaleX, scale.ScaleY);
            }

            control.SetFxImage(1, Picture(), 20, 30, 200, 150, 1.0);
            // Waiting for one projection tick shows that style 1 is running before RenderTransform
            // is cleared.
            WaitForProjectionTicks(border, 1);
            border.RenderTransform = null;
            // After five more style 1 ticks RenderTransform is still null. The earlier style 0
            // scale animation therefore no longer writes it.
            WaitForProjectionTicks(border, 5);
            Assert.Null(border.RenderTransform);
        }

        [Fact]
        public void ScrollingTextPosPlacesTheBandAtTheBottomOrTop()
        {
            VideoCaptureControl control = NewControl(640, 480);

            // Position 1 puts the 100-high band at the bottom: top margin 380 plus height 100
            // equals the control's 480.
            control.ScrollingTextPos = 1;
            Assert.Equal(new Thickness(0, 380, 0, 0), control.ScrollerImage.Margin);
            Assert.Equal(new Thickness(0, 380, 0, 0), control.grid.Margin);
            Assert.Equal(100, control.ScrollerImage.Height);
            Assert.Equal(100, control.grid.Height);

            // Position 0 moves the band to the top and keeps its height of 100.
            control.ScrollingTextPos = 0;
            Assert.Equal(new Thickness(0, 0, 0, 0), control.ScrollerImage.Margin);
            Assert.Equal(new Thickness(0, 0, 0, 0), control.grid.Margin);
            Assert.Equal(100, control.ScrollerImage.Height);
            Assert.Equal(100, control.grid.Height);

            // A control only 60 high is shorter than the 100 band. The band takes the full 60 at
            // margin 0, even at the bottom position.
            VideoCaptureControl small = NewControl(640, 60);
            small.ScrollingTextPos = 1;
            Assert.Equal(new Thickness(0, 0, 0, 0), small.ScrollerImage.Margin);
            Assert.Equal(new Thickness(0, 0, 0, 0), small.grid.Margin);
            Assert.Equal(60, small.ScrollerImage.Height);
            Assert.Equal(60, small.grid.Height);
        }

        [Fact]
        public void UseEffectFalseClearsTheEffectAndHidesEveryOverlay()
        {
            VideoCaptureControl control = NewControl(640, 480);
            Border border = control.border;
            control.InvertEffect();
            control.SetImage(Picture(), 10, 20, 100, 50, 0.5);
            control.SetText("Hello", 0, 0, "Arial", 24, false, false, false, Colors.White, Colors.Blue);
            control.SetFxImage(0, Picture(), 20, 30, 200, 150, 1.0);
            // One tick is awaited so the border animation is known to be running before UseEffect
            // is switched off.
            NextTick(delegate { return border.RenderTransform; }, delegate { border.RenderTransform = null; });

            // This single setter clears the shader effect and collapses every overlay checked
            // below, including the scroller parts that were never shown.
            control.UseEffect = false;

            Assert.Null(control.LayoutRoot.Effect);
            UIElement[] overlays = { control.image1, control.image2, control.StaticTextImage, control.ScrollerImage, control.grid, control.scrolltext1, control.ScrollingPlane };
            foreach (UIElement overlay in overlays)
            {
                Assert.Equal(Visibility.Collapsed, overlay.Visibility);
            }
            // Another control's animation counts the ticks that this one's would have made.
            VideoCaptureControl clock = NewControl(640, 480);
            clock.SetFxImage(1, Picture(), 0, 0, 10, 10, 1.0);
            WaitForProjectionTicks(clock.border, 1);
            // After clearing, five ticks of the other control pass with RenderTransform still
            // null, so this control's scale animation has stopped writing it.
            border.RenderTransform = null;
            WaitForProjectionTicks(clock.border, 5);
            Assert.Null(border.RenderTransform);
        }
    }
}
