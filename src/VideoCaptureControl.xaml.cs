/*
 * Shows a camera feed as the background of LayoutRoot and layers overlays on it: a scrolling text
 * banner, static text, a still image, an animated image, and one pixel-shader effect at a time on
 * LayoutRoot. Start requests device access, builds a CaptureSource from the selected device and
 * format indexes, and hooks the per-frame scroller to CompositionTarget.Rendering. SetVideoDevice
 * and SetVideoFormat change those indexes, and SetVideoFormat restarts capture. UseEffect is the
 * master switch: every overlay and effect method sets it true, and setting it false removes the
 * effect, hides all overlays and stops the image animation. Snapshot renders LayoutRoot into a
 * bitmap and writes it as JPEG. Once capture has started, two dispatcher timers show a message box
 * repeatedly, at an interval read from LicenseKey.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.IO;
using AllezaImageExt.IO.Jpeg;
using AllezaImageExt;
using Alleza.ImageEffects;


namespace Alleza.Silverlight.VideoCapture
{
    public partial class VideoCaptureControl : UserControl
    {
        /// <summary>
        /// Fires every LicenseKey minutes. Its tick shows the message box only after Start has set
        /// m_bIsStart and while m_bPopupMsgBox is still true.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Started by timer_Tick after the message box is shown. Its single five-second tick
        /// re-arms m_bPopupMsgBox and stops itself, so the next tick of timer can show the box
        /// again.
        /// </summary>
        DispatcherTimer timer2 = new DispatcherTimer();

        /// <summary>
        /// The changed callback reacts only when the value becomes false. Setting true again does
        /// nothing by itself; UpdateScroller and the overlay methods make their elements visible
        /// again.
        /// </summary>
        public static readonly DependencyProperty UseEffectProperty = DependencyProperty.Register("UseEffect", typeof(bool), typeof(VideoCaptureControl), new PropertyMetadata(new PropertyChangedCallback(UseEffectPropertyChangedValue)));
        bool m_bPopupMsgBox = true;
        /// <summary>
        /// Formats of the current device. Start reads entry VideoFormatIndex, so the list must hold
        /// at least VideoFormatIndex + 1 entries when capture starts.
        /// </summary>
        ObservableCollection<SupportedFormat> VideoFormatList = new ObservableCollection<SupportedFormat>();
        CaptureSource Camera;
        VideoBrush videobrush;
        /// <summary>
        /// Pixel size of the bitmap that the styles 0 and 1 scroller renders into. The column shift
        /// indexes pixels as y * CONTROL_WIDTH + x, so the bitmap is taken to be exactly
        /// CONTROL_WIDTH pixels wide.
        /// </summary>
        int CONTROL_WIDTH = 450;
        int CONTROL_HEIGHT = 80;
        int MIN_XMOVINGOFFSET = -750;
        int MAX_XMOVINGOFFSET = 2000;
        const int MAX_XMOVINGOFFSETRIGHT = 550;
        ImageBrush dynamicimagebrush = new ImageBrush();
        ReadOnlyCollection<VideoCaptureDevice> VideoDeviceNameList;
        ReadOnlyCollection<AudioCaptureDevice> AudioDeviceNameList;

        WriteableBitmap wBitmap;
        /// <summary>
        /// Index into VideoDeviceNameList that Start uses. It is set by SetVideoDevice, which
        /// clamps it to the last device.
        /// </summary>
        int VideoDeviceCapIndex;
        /// <summary>
        /// Set by Start once the date check passes. timer_Tick will not show the message until this
        /// is true.
        /// </summary>
        bool m_bIsStart = false;
        int VideoFormatIndex;
        /// <summary>
        /// Counts rendering frames between scroller moves. Styles 0 and 1 move every 2nd frame,
        /// style 2 every 4th frame, so the speed follows the frame rate.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// Horizontal offset of the text inside the rendered bitmap for styles 0 and 1. It moves
        /// one pixel per step and is reset to the control width on every resize.
        /// </summary>
        int xMovingOffset = 0;
        String ScrollerText = "";
        Color FgColor = Colors.White;
        Color ShadowColor = Colors.Blue;
        bool bBold = false;
        bool bItalic = false;
        bool underline = true;
        int iFontSize = 30;
        string strFontName = "System";
        /// <summary>
        /// Scroller style: 0 renders flat text to a bitmap, 1 does the same plus a per-column wave,
        /// and 2 moves a TextBlock on a canvas with a vertical bounce.
        /// </summary>
        int iStyle = 1;
        /// <summary>
        /// 0 scrolls toward the left and 1 toward the right. Other values leave the scroller
        /// standing still.
        /// </summary>
        int iScrollDir = 0;
        /// <summary>
        /// The measured text width, raised to LayoutRootWidth when the text is narrower. It is used
        /// as the wrap bound.
        /// </summary>
        int FigureTextLength = 0;
        int FigureTextOriginalLength = 0;
        /// <summary>
        /// Step counter for style 2. It is incremented before sin1 is called, so sin1 never reads
        /// the table before it is filled.
        /// </summary>
        int time = 0;
        /// <summary>
        /// Animation step for SetFxImage. It is never reset, so a new image continues the phase of
        /// the previous one.
        /// </summary>
        int SetFxImageTime = 0;
        /// <summary>
        /// Sine table indexed in degrees, scaled to -35..35. It is rebuilt on every style-2 step.
        /// </summary>
        int[] sins = null;
        int[] wave;
        int fx = 0;
        int gx = 0;
        private bool m_bFlag;
        /// <summary>
        /// Canvas.Left of ScrollingPlane in style 2. It starts at 700 and moves 5 pixels per step.
        /// </summary>
        private double scrollPos = 700.0;
        private Random rand = new Random();
        /// <summary>
        /// Drives the SetFxImage animation. SetFxImage keeps only one instance running, and
        /// switching UseEffect to false stops it.
        /// </summary>
        private DispatcherTimer SetImageTimer;
        /// <summary>
        /// Size of the clip rectangle for the style-2 text. It is kept current by grid_SizeChanged.
        /// </summary>
        int GridWidth = 400;
        int GridHeight = 70;
        /// <summary>
        /// Current LayoutRoot size from LayoutRoot_SizeChanged. It stays 0 until the first layout
        /// pass, so wrap bounds and banner placement computed before that use 0.
        /// </summary>
        int LayoutRootWidth = 0;
        int LayoutRootHeight = 0;

        /// <summary>
        /// The device lists are read once here; devices attached later do not appear. Because
        /// LicenseKey changes from its default, LicenseKeyPropertyChanged runs and starts the first
        /// timer before Start is ever called.
        /// </summary>
        public VideoCaptureControl()
        {
            this.InitializeComponent();


            // These snapshots back GetVideoDeviceCount, GetVideoDeviceName and the audio getters,
            // and Start indexes into the video list.
            VideoDeviceNameList = CaptureDeviceConfiguration.GetAvailableVideoCaptureDevices();
            AudioDeviceNameList = CaptureDeviceConfiguration.GetAvailableAudioCaptureDevices();
            VideoCaptureDevice device = CaptureDeviceConfiguration.GetDefaultVideoCaptureDevice();
            
            // With no camera the format list stays empty.
            if (device != null) VideoFormatList = device.GetFriendlySupportedFormats();

            // UseEffect true lets UpdateScroller run as soon as Start hooks the render loop.
            this.UseEffect = true;
            VideoDeviceCapIndex = 0;

            // Parsed as a number of minutes by LicenseKeyPropertyChanged and Start. With "5", the
            // message box can appear every five minutes after Start.
            this.LicenseKey = "5";
            // Passed unchanged to JpegEncoder.Quality by Snapshot.
            this.JPEGQuality = 90;
            this.ScrollingTextPos = 0;

            ScrollerText = "";
        }


        /// <summary>
        /// Runs once per rendered frame while Start's subscription is active. Stop removes it.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs args)
        {
          UpdateScroller();
        }

        /// <summary>
        /// Advances the banner by one frame. For styles 0 and 1, the text is re-rendered to a
        /// bitmap every frame, and the offset moves one pixel every second frame. For style 2, a
        /// live TextBlock is styled and moved 5 pixels every fourth frame. iCount is shared by both
        /// paths.
        /// </summary>
        void UpdateScroller()
        {
            // While UseEffect is false the scroller stays hidden.
            if (UseEffect == false) return;

            // Styles 0 and 1 share the bitmap path; only the column shift below differs.
            if (iStyle == 1 || iStyle == 0)
            {
                scrolltext1.Visibility = Visibility.Collapsed;
                ScrollingPlane.Visibility = Visibility.Collapsed;
                ScrollerImage.Visibility = Visibility.Visible;
                grid.Visibility = Visibility.Collapsed;

                // A new TextBlock is built each frame, so changes from SetScrollingText appear on
                // the next frame.
                TextBlock scrolltext = new TextBlock();
                scrolltext.Text = ScrollerText;
                scrolltext.Effect = new DropShadowEffect() { Color = ShadowColor };
                scrolltext.Foreground = new SolidColorBrush(FgColor);


                // xMovingOffset places the text horizontally inside the 450x80 bitmap, so
                // scrolling is done by re-rendering, not by moving ScrollerImage.
                WriteableBitmap wSrc = TextToImageHelper.SetupRenderedTextBitmap(scrolltext, CONTROL_WIDTH, CONTROL_HEIGHT, xMovingOffset, 16, bItalic, bBold, underline, iFontSize, strFontName);
                // The wave depends only on the column, not on time, so the text slides through a
                // fixed curve.
                if (iStyle == 1)
                { 
                   // Each column is moved up by its offset in place. Rows are visited top-down and
                   // the source row y + yOffset is never above y, so every source pixel is read
                   // before it is overwritten.
                   for (int x = 0; x < CONTROL_WIDTH; x++)
                   {
                       // find out how much to shift this column.
                       int yOffset = GetYOffsetForColumn(x);

                       // shift the y values of this column.
                       if (yOffset != 0)
                       {
                          // Example: column 0 has an offset of 24, so row 0 takes row 24's pixel,
                          // and rows 56 to 79 read past the bottom and become transparent.
                          for (int y = 0; y < CONTROL_HEIGHT; y++)
                          {
                              int iPixel;
                              // Rows that would read past the bitmap's last row get a fully
                              // transparent pixel.
                              if ((y + yOffset) >= CONTROL_HEIGHT)
                              {
                                  iPixel = 0x00000000;
                              }
                              else
                              {
                                  iPixel = wSrc.Pixels[((y + yOffset) * CONTROL_WIDTH) + x];
                              }

                              wSrc.Pixels[(y * CONTROL_WIDTH) + x] = iPixel;
                          }
                       }
                   }
                }

      
                  // Width of the text as measured by the TextBlock. Short text wraps at its own
                  // width but is bounded by the layout width when scrolling right.
                  FigureTextLength = (int)scrolltext.ActualWidth;
                  FigureTextOriginalLength = (int)scrolltext.ActualWidth;
                  // Example: 200-pixel text in a 400-pixel layout makes FigureTextLength 400,
                  // while FigureTextOriginalLength stays 200.
                  if (FigureTextOriginalLength < LayoutRootWidth)
                  {
                      FigureTextLength = LayoutRootWidth;
                   
                  }

                 ScrollerImage.Source = wSrc;

                // Counts reach 2 every second frame, because the reset to 0 is followed by the
                // increment at the end of the method.
                if (iCount >= 2)
                {
                    if (iScrollDir == 0)
                    {
                        /*move 1 pixels to left */
                        xMovingOffset--;

                        // Moving left, the text wraps back to the right edge once it is fully off
                        // the left side. Example: with 600-pixel text and a 400-pixel layout, the
                        // offset runs 400, 399 … -601 and then jumps back to 400.
                        if (FigureTextOriginalLength < LayoutRootWidth)
                        {
                           if (xMovingOffset < -FigureTextOriginalLength)
                           {
                               xMovingOffset = LayoutRootWidth;
                           }
                        }
                        else
                        {
                           // Here FigureTextLength equals the measured width, because it was not
                           // raised.
                           if (xMovingOffset < -FigureTextLength)
                           {
                               xMovingOffset = LayoutRootWidth;
                           }                  
                        }

                        iCount = 0;

                    }

                    // Moving right, the offset runs until it passes max(text width, layout width).
                    // Both reset branches then give the negative of the measured text width,
                    // because FigureTextLength only differs from it when the text is shorter.
                    if (iScrollDir == 1)
                    {
                        /*move 1 pixels to right */
                        xMovingOffset++;
                        if (xMovingOffset > FigureTextLength)
                        {
                            // Restarting at minus the text width puts the text just off the left
                            // edge.
                            if (FigureTextOriginalLength < LayoutRootWidth)
                            {
                              xMovingOffset = -FigureTextOriginalLength;
                            }
                            else
                            {
                              xMovingOffset = -FigureTextLength;
                            }
                        }

                        iCount = 0;
                    }
                }

            }
            else if (iStyle == 2)
            {
              // Style 2 applies font settings straight to the TextBlock in the XAML, so they
              // change on every frame, not only on move steps.
              if (bItalic) scrolltext1.FontStyle = FontStyles.Italic;
              else scrolltext1.FontStyle = FontStyles.Normal;

              if (bBold) scrolltext1.FontWeight = FontWeights.Bold;
              else scrolltext1.FontWeight = FontWeights.Normal;

              if (underline) scrolltext1.TextDecorations = TextDecorations.Underline;
              else scrolltext1.TextDecorations = null;

              scrolltext1.FontSize = iFontSize;
              scrolltext1.FontFamily = new FontFamily(strFontName);

              // The clip rectangle follows the grid size, so text that moves outside the grid is
              // not drawn.
              grid.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, GridWidth, GridHeight) };

              scrolltext1.Visibility = Visibility.Visible;
              ScrollingPlane.Visibility = Visibility.Visible;
              ScrollerImage.Visibility = Visibility.Collapsed;
              grid.Visibility = Visibility.Visible;


              // Text, colours and position are updated only on move steps, every fourth frame.
              if (iCount >= 4)
              { 
                scrolltext1.Text = ScrollerText;
                scrolltext1.Foreground = new SolidColorBrush(FgColor);
                scrolltext1.Effect = new DropShadowEffect() { Color = ShadowColor };

                int[] xpositions = new int[8];
                int[] xscales = new int[8];
                // Only sins is read afterwards, through sin1. It is filled with sin(i degrees) *
                // 35 truncated toward zero, using 0.0174 as radians per degree.
                sins = new int[360];
                wave = new int[32];

                // pre-calculate some of the values we'll need, for speed.
                for (int i = 0; i < 360; i++)
                {
                    sins[i] = (int)(Math.Sin(i * 0.0174) * 35);
                    wave[i % 32] = (byte)((i % 32 == 16) ? 255 : (i % 16) * (((i / 16) % 2 == 0) ? 15 : -15));
                    xscales[(i % 8)] = rand.Next(300) + 100;
                    xpositions[(i % 8)] = (rand.Next(10) - 5);
                }

                // time advances once per move step and sets the phase of the bounce below.
                time++;

                // The position computed on the previous step is applied first, so the wrap logic
                // below affects the next step.
                ScrollingPlane.SetValue(Canvas.LeftProperty, scrollPos);


                // The measured width is raised to the layout width, so short text still travels
                // across the whole control before wrapping.
                FigureTextLength = (int)scrolltext1.ActualWidth;
                if (FigureTextLength < LayoutRootWidth)
                {
                    FigureTextLength = LayoutRootWidth;
                }

                // Example: moving left from 700 in steps of 5, with 300-pixel text in a 400-pixel
                // layout (bound 400), the position wraps to 400 once it falls below -400.
                if (iScrollDir == 0)
                {
                    scrollPos -= 5.0;
            
                    // The wrap restarts the text at the right edge of the layout.
                    if (scrollPos < -FigureTextLength)
                    {
                         scrollPos = LayoutRootWidth;
                    }

                } 
                else if (iScrollDir == 1)
                {
                    // Moving right, the plane wraps to minus the bound once it passes the bound.
                    scrollPos += 5.0;
                    if (scrollPos > FigureTextLength)
                    {
                       scrollPos = -FigureTextLength;
                    }
                }

                // The bounce is 15 - |sin1(10)| * (sin1(2) + 70) / 50. It ranges from 15 down to
                // about -58.5. Example: when time is 18, sins[180] is 0, so Top is exactly 15.
                ScrollingPlane.SetValue(Canvas.TopProperty, (10.0 + 5.0) - Math.Abs(sin1(10)) * (sin1(2) + 70.0 ) / 50); 

                iCount = 0;
              }

            }

            // Runs on every frame, including frames that did not move the text.
            iCount++;
        }

        double sin2(double f)
        {
            return Math.Sin(time / f);
        }

        /// <summary>
        /// Phase source for the SetFxImage animation. Dividing by f stretches the period, so larger
        /// f gives slower motion.
        /// </summary>
        double sin3(double f)
        {
            return Math.Sin(SetFxImageTime / f);
        }

        private byte SinByte(int factor)
        {

            return (byte)(sin1(factor) + 70);
        }

        /// <summary>
        /// Looks up sins at time * f modulo 360, so f sets how many degrees each step advances.
        /// Example: with f = 10 and time = 9, the index is 90, giving 34.
        /// </summary>
        int sin1(int f)
        {
            return sins[time * f % 360];
        }

        /// <summary>
        /// Shows the message box at most once per arming. It starts timer2, which re-arms the flag
        /// five seconds later, so the box returns on a later tick of timer.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (m_bIsStart == true && m_bPopupMsgBox == true)
            {
                m_bPopupMsgBox = false;
                MessageBox.Show("This is demo version, please order Silverlight Video Capture Control from http://www.vendor.example");
                timer2.Start();
            }

        }
        /// <summary>
        /// Returns cos(x / 24) * 12 + 12, rounded, giving 0 to 24 pixels. Example: x = 0 gives 24,
        /// x = 38 gives 12, and x = 75 gives 0, where the column is not shifted.
        /// </summary>
        int GetYOffsetForColumn(int x)
        {
            return Convert.ToInt32(Math.Cos(x / 24.0) * 12) + 12;
        }

        /// <summary>
        /// Re-arms the message box and stops itself, so it fires only once per start.
        /// </summary>
        void timer2_Tick(object sender, EventArgs e)
        {
            m_bPopupMsgBox = true;
            timer2.Stop();
        }

        /// <summary>
        /// Null until Start has succeeded; each Start replaces it with a new brush.
        /// </summary>
        public VideoBrush GetCurVideoBrush()
        {
            return videobrush;            
        }
        /// <summary>
        /// Does nothing past the date cutoff, when access is denied, or when there is no video
        /// device. Otherwise it stops any earlier CaptureSource, builds a new one from the selected
        /// device and format, paints LayoutRoot with it, and hooks the scroller. Calling it again
        /// restarts capture.
        /// </summary>
        public void Start()
        {
            // The date is packed as a yyyyMMdd integer. Single-digit month and day are
            // zero-padded, so month 3 and day 5 become "03" and "05" and the numbers compare in
            // date order.
            DateTime now = DateTime.Today;

            string strNowYear = now.Year.ToString();
            string strNowMonth = now.Month.ToString();
            string strNowDay = now.Day.ToString();

            if (strNowMonth.Length == 1) strNowMonth = "0" + strNowMonth;
            if (strNowDay.Length == 1) strNowDay = "0" + strNowDay;

            string strDate = strNowYear + strNowMonth + strNowDay;
            int iDate = Convert.ToInt32(strDate);

            // Past the cutoff, Start returns before requesting access, so no capture ever begins.
            if (iDate > 20140330) return;

            // Set before the access request, so the message timer can fire even when the user
            // declines.
            m_bIsStart = true;
            // The user will be prompted to give access for the first time
            bool isUserGrantedAccess = CaptureDeviceConfiguration.RequestDeviceAccess();

            // Both conditions are needed: access alone with no device, or a device with no access,
            // leaves the control idle.
            if (isUserGrantedAccess && VideoDeviceNameList.Count > 0)
            {
                // Only one CaptureSource is kept. The old one is stopped before being replaced.
                if (Camera != null)
                    Camera.Stop();

                // The CaptureSource must be stopped while its device and format are set, which
                // holds because it is new here.
                Camera = new CaptureSource();
                Camera.VideoCaptureDevice = VideoDeviceNameList[VideoDeviceCapIndex];
                // Both indexes must be in range. VideoDeviceCapIndex comes from SetVideoDevice,
                // and VideoFormatIndex comes from SetVideoFormat (0 until it is set, and again after
                // SetVideoDevice). Only the size and frame rate are copied from the chosen format.
                Camera.VideoCaptureDevice.DesiredFormat = new VideoFormat(PixelFormatType.Unknown, VideoFormatList[VideoFormatIndex].Format.PixelWidth, VideoFormatList[VideoFormatIndex].Format.PixelHeight, VideoFormatList[VideoFormatIndex].Format.FramesPerSecond);


                // The brush shows the live frames; any shader effect on LayoutRoot is applied on
                // top of it.
                videobrush = new System.Windows.Media.VideoBrush();
                videobrush.SetSource(Camera);

                // The video becomes LayoutRoot's background, so Snapshot and SnapshotToBitmap
                // include it under the overlays.
                this.LayoutRoot.Background = videobrush;

                Camera.Start();


                // LicenseKey is read as minutes. A value that is not a number makes
                // Convert.ToInt32 throw here.
                this.timer.Interval = new TimeSpan(0, 0, Convert.ToInt32(LicenseKey), 0);
                this.timer.Tick += new EventHandler(timer_Tick);
                this.timer.Start();


                
              // Five seconds, in milliseconds.
              this.timer2.Interval = new TimeSpan(0, 0, 0, 0, 5000);

                this.timer2.Tick += new EventHandler(timer2_Tick);

                // Removing before adding keeps exactly one rendering subscription across repeated
                // Starts.
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
                CompositionTarget.Rendering += CompositionTarget_Rendering;
            }
        }

        /// <summary>
        /// Acts only while the camera is running. It stops capture, both message timers and the
        /// scroller, but leaves the last effect and overlays on screen.
        /// </summary>
        public void Stop()
        {
            if (Camera == null) return;

            // A CaptureSource that was created but is not in the Started state makes Stop return
            // without touching the timers.
            if (Camera.State != CaptureState.Started) return;

            Camera.Stop();

            this.timer2.Stop();
            this.timer.Stop();

            // Without this, the scroller would keep re-rendering every frame after capture ends.
            CompositionTarget.Rendering -= CompositionTarget_Rendering;

        }
        /// <summary>
        /// Counts devices found when the control was constructed.
        /// </summary>
        public int GetVideoDeviceCount()
        {
            return VideoDeviceNameList.Count;
        }

        /// <summary>
        /// The index is not checked; an index outside 0..count-1 throws from the collection.
        /// </summary>
        public String GetVideoDeviceName(int iIndex)
        {
            return VideoDeviceNameList[iIndex].FriendlyName;
        }


        public int GetAudioDeviceCount()
        {
            return AudioDeviceNameList.Count;
        }

        public String GetAudioDeviceName(int iIndex)
        {
            return AudioDeviceNameList[iIndex].FriendlyName;
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        WriteableBitmap GetScreenshotByUIElement(UIElement uIElement)
        {
            return new WriteableBitmap(uIElement, null);
        }

        /// <summary>
        /// Renders LayoutRoot with its video background and overlays into a new bitmap. Invalidate
        /// makes the rendered pixels available to the caller.
        /// </summary>
        public WriteableBitmap SnapshotToBitmap()
        {
             WriteableBitmap wb = new WriteableBitmap(LayoutRoot, null);
             wb.Invalidate();
             return wb;
        }
      
        /// <summary>
        /// Renders LayoutRoot, converts the bitmap to the encoder's image type and writes JPEG
        /// bytes at JPEGQuality to the stream. The caller owns the stream; it is neither rewound
        /// nor closed here.
        /// </summary>
        public void Snapshot(Stream stream)
        {          
          wBitmap = new WriteableBitmap(this.LayoutRoot, null);
          wBitmap.Invalidate();

          // A zero-height render, such as before layout, writes nothing to the stream.
          if (wBitmap == null || wBitmap.PixelHeight <= 0) return;

          JpegEncoder encoder = new JpegEncoder();
          encoder.Quality = JPEGQuality;
          ExtendedImage image =   wBitmap.ToImage();
          encoder.Encode(image, stream);
        }

        /// <summary>
        /// Takes effect at the next Start. Indexes past the end select the last device, and the
        /// call is ignored when no device exists. The format list becomes the chosen device's,
        /// and its first format is selected.
        /// </summary>
        public void SetVideoDevice(int iIndex)
        {
          if (VideoDeviceNameList.Count > 0)
          {
             if (iIndex >= VideoDeviceNameList.Count) iIndex = VideoDeviceNameList.Count - 1;
             VideoDeviceCapIndex = iIndex;
             VideoFormatList = VideoDeviceNameList[iIndex].GetFriendlySupportedFormats();
             VideoFormatIndex = 0;
          }
        }

        /// <summary>
        /// Every effect method follows this pattern: it builds a new shader, copies the arguments
        /// into it, and replaces LayoutRoot.Effect, so only one effect is active at a time. Setting
        /// UseEffect to false removes it.
        /// </summary>
        public void InvertEffect()
        {
           LayoutRoot.Effect = new Alleza.ImageEffects.InvertEffect();
           this.UseEffect = true;
        }

        /// <summary>
        /// Center is passed to the shader unchanged; no conversion between pixels and the shader's
        /// coordinate space is done here.
        /// </summary>
        public void BandedSwirlEffect(Point pCenter, double Bands = 10, double Strength = 0.5, double AspectRatio = 1.5)
        {
            Alleza.ImageEffects.BandedSwirlEffect objBandedSwirlEffect = new Alleza.ImageEffects.BandedSwirlEffect();
            objBandedSwirlEffect.Center = pCenter;
            objBandedSwirlEffect.Bands = Bands;
            objBandedSwirlEffect.Strength = Strength;
            objBandedSwirlEffect.AspectRatio = AspectRatio;

            LayoutRoot.Effect = objBandedSwirlEffect;
            this.UseEffect = true;

        }
        public void BloomEffect(double BloomIntensity = 0.59, double BaseIntensity = 0.45, double BloomSaturation = 0.20, double BaseSaturation = 0.13)
        {
            Alleza.ImageEffects.BloomEffect objBloomEffect = new Alleza.ImageEffects.BloomEffect();
            objBloomEffect.BloomIntensity = BloomIntensity;
            objBloomEffect.BaseIntensity = BaseIntensity;
            objBloomEffect.BloomSaturation = BloomSaturation;
            objBloomEffect.BaseSaturation = BaseSaturation;
            LayoutRoot.Effect = objBloomEffect;
            this.UseEffect = true;
        }

        public void BrightnessEffect(double Threshold = 0.25)
        {
            Alleza.ImageEffects.BrightExtractEffect objBrightExtractEffect = new Alleza.ImageEffects.BrightExtractEffect();
            objBrightExtractEffect.Threshold = Threshold;
            LayoutRoot.Effect = objBrightExtractEffect;
            this.UseEffect = true;
        }

        public void ColorKeyAlphaEffect(Color ColorKey, double Tolerance = 0.62)
        {
            Alleza.ImageEffects.ColorKeyAlphaEffect objColorKeyAlphaEffect = new Alleza.ImageEffects.ColorKeyAlphaEffect();
            objColorKeyAlphaEffect.ColorKey = ColorKey;
            objColorKeyAlphaEffect.Tolerance = Tolerance;
            LayoutRoot.Effect = objColorKeyAlphaEffect;
            this.UseEffect = true;

        }

        public void ColorToneEffect(Color LightColor, Color DarkColor, double Desaturation = 0.57, double Toned = 0.78)
        {
            Alleza.ImageEffects.ColorToneEffect objColorToneEffect = new Alleza.ImageEffects.ColorToneEffect();
            objColorToneEffect.Desaturation = Desaturation;
            objColorToneEffect.Toned = Toned;
            objColorToneEffect.LightColor = LightColor;
            objColorToneEffect.DarkColor = DarkColor;
            LayoutRoot.Effect = objColorToneEffect;
            this.UseEffect = true;
        }

        public void ContrastEffect(double Brightness = 0.21, double Contrast = 1.75)
        {
            Alleza.ImageEffects.ContrastAdjustEffect objContrastAdjustEffect = new Alleza.ImageEffects.ContrastAdjustEffect();
            objContrastAdjustEffect.Brightness = Brightness;
            objContrastAdjustEffect.Contrast = Contrast;
            LayoutRoot.Effect = objContrastAdjustEffect;
            this.UseEffect = true;
        }

        public void DirectionalBlurEffect(double Angle = 50.03, double BlurAmount = 0)
        {
            Alleza.ImageEffects.DirectionalBlurEffect objDirectionalBlurEffect = new Alleza.ImageEffects.DirectionalBlurEffect();
            objDirectionalBlurEffect.Angle = Angle;
            objDirectionalBlurEffect.BlurAmount = BlurAmount;
            LayoutRoot.Effect = objDirectionalBlurEffect;
            this.UseEffect = true;
        }

        public void EmbossedEffect(double Amount = 0.81, double Width = 0)
        {
            Alleza.ImageEffects.EmbossedEffect objEmbossedEffect = new Alleza.ImageEffects.EmbossedEffect();
            objEmbossedEffect.Amount = Amount;
            objEmbossedEffect.Width = Width;
            LayoutRoot.Effect = objEmbossedEffect;
            this.UseEffect = true;
        }

        public void GloomEffect(double GloomIntensity = 0.95, double BaseIntensity = 0.73, double GloomSaturation = 1, double BaseSaturation = 0)
        {
            Alleza.ImageEffects.GloomEffect objGloomEffect = new Alleza.ImageEffects.GloomEffect();
            objGloomEffect.GloomIntensity = GloomIntensity;
            objGloomEffect.BaseIntensity = BaseIntensity;
            objGloomEffect.GloomSaturation = GloomSaturation;
            objGloomEffect.BaseSaturation = BaseSaturation;
            LayoutRoot.Effect = objGloomEffect;
            this.UseEffect = true;
        }

        /// <summary>
        /// InputSize is copied as given; it does not follow the control's size when that changes.
        /// </summary>
        public void GrowablePoissonDiskEffect(System.Windows.Size InputSize, double DiskRadius = 5.34)
        {
          Alleza.ImageEffects.GrowablePoissonDiskEffect objGrowablePoissonDiskEffect = new Alleza.ImageEffects.GrowablePoissonDiskEffect();
          objGrowablePoissonDiskEffect.DiskRadius = DiskRadius;
          objGrowablePoissonDiskEffect.InputSize = InputSize;
          LayoutRoot.Effect = objGrowablePoissonDiskEffect;
          this.UseEffect = true;
        }

        public void MagnifyEffect(Point Center, double Radius = 0.20, double Magnification = 2, double AspectRatio = 1.50)
        {
          Alleza.ImageEffects.MagnifyEffect objMagnifyEffect = new Alleza.ImageEffects.MagnifyEffect();
          objMagnifyEffect.Center = Center;
          objMagnifyEffect.Radius = Radius;
          objMagnifyEffect.Magnification = Magnification;
          objMagnifyEffect.AspectRatio = AspectRatio;
          LayoutRoot.Effect = objMagnifyEffect;
          this.UseEffect = true;
        }

        public void MonochromeEffect(Color FilterColor)
        {
          Alleza.ImageEffects.MonochromeEffect objMonochromeEffect = new Alleza.ImageEffects.MonochromeEffect();
          objMonochromeEffect.FilterColor = FilterColor;
          LayoutRoot.Effect = objMonochromeEffect;
          this.UseEffect = true;
        }

        public void PinchEffect(Point Center, double Radius = 0.33, double Strength = 1.18, double AspectRatio = 1.33)
        {
          Alleza.ImageEffects.PinchEffect objPinchEffect = new Alleza.ImageEffects.PinchEffect();
          objPinchEffect.Center = Center;
          objPinchEffect.Radius = Radius;
          objPinchEffect.Strength = Strength;
          objPinchEffect.AspectRatio = AspectRatio;
          LayoutRoot.Effect = objPinchEffect;
          this.UseEffect = true;
        }

        public void RippleEffect(Point Center, double Amplitude = 0.06, double Frequency = 70, double Phase = 0, double AspectRatio = 1.50)
        {
          Alleza.ImageEffects.RippleEffect objRippleEffect = new Alleza.ImageEffects.RippleEffect();
          objRippleEffect.Center = Center;
          objRippleEffect.Amplitude = Amplitude;
          objRippleEffect.Frequency = Frequency;
          objRippleEffect.Phase = Phase;
          objRippleEffect.AspectRatio = AspectRatio;
          LayoutRoot.Effect = objRippleEffect;
          this.UseEffect = true;
        }

        public void SharpenEffect(System.Windows.Size InputSize, double Amount = 1)
        {
          Alleza.ImageEffects.SharpenEffect objSharpenEffect = new Alleza.ImageEffects.SharpenEffect();
          objSharpenEffect.InputSize = InputSize;
          objSharpenEffect.Amount = Amount;
          LayoutRoot.Effect = objSharpenEffect;
          this.UseEffect = true;
        }

        public void SmoothMagnifyEffect(Point Center, double InnerRadius = 0.19, double OuterRadius = 0.22, double Magnification = 2, double AspectRatio = 1.5)
        {
          Alleza.ImageEffects.SmoothMagnifyEffect objSmoothMagnifyEffect = new Alleza.ImageEffects.SmoothMagnifyEffect();
          objSmoothMagnifyEffect.Center = Center;
          objSmoothMagnifyEffect.OuterRadius = OuterRadius;
          objSmoothMagnifyEffect.Magnification = Magnification;
          objSmoothMagnifyEffect.InnerRadius = InnerRadius;
          objSmoothMagnifyEffect.AspectRatio = AspectRatio;
          LayoutRoot.Effect = objSmoothMagnifyEffect;
          this.UseEffect = true;
        }

        public void SwirlEffect(Point Center, double SpiralStrength = 9.24, double AspectRatio = 1.44)
        {
          Alleza.ImageEffects.SwirlEffect objSwirlEffect = new Alleza.ImageEffects.SwirlEffect();
          objSwirlEffect.Center = Center;
          objSwirlEffect.SpiralStrength = SpiralStrength;
          objSwirlEffect.AspectRatio = AspectRatio;
          LayoutRoot.Effect = objSwirlEffect;
          this.UseEffect = true;
        }

        public void ToneMappingEffect(Point VignetteCenter, Color FogColor, double Defog = 0.06, double Exposure = -0.62, double Gamma = 1.07, double VignetteRadius = 0.43, double VignetteAmount = 0.47, double BlueShift = 0.81)
        {
          Alleza.ImageEffects.ToneMappingEffect objToneMappingEffect = new Alleza.ImageEffects.ToneMappingEffect();
          objToneMappingEffect.VignetteCenter = VignetteCenter;
          objToneMappingEffect.FogColor = FogColor;
          objToneMappingEffect.Defog = Defog;
          objToneMappingEffect.Exposure = Exposure;
          objToneMappingEffect.Gamma = Gamma;
          objToneMappingEffect.VignetteAmount = VignetteAmount;
          objToneMappingEffect.VignetteRadius = VignetteRadius;
          objToneMappingEffect.BlueShift = BlueShift;
          LayoutRoot.Effect = objToneMappingEffect;
          this.UseEffect = true;
        }

        public void ToonShaderEffect(double Levels = 9.25)
        {
          Alleza.ImageEffects.ToonShaderEffect objToonShaderEffect = new Alleza.ImageEffects.ToonShaderEffect();
          objToonShaderEffect.Levels = Levels;
          LayoutRoot.Effect = objToonShaderEffect;
          this.UseEffect = true;
        }

        public void ZoomBlurEffect(Point Center, double BlurAmount = 0.07)
        {
          Alleza.ImageEffects.ZoomBlurEffect objZoomBlurEffect = new Alleza.ImageEffects.ZoomBlurEffect();
          objZoomBlurEffect.Center = Center;
          objZoomBlurEffect.BlurAmount = BlurAmount;
          LayoutRoot.Effect = objZoomBlurEffect;
          this.UseEffect = true;
        }


        public void OldMovieEffect(Brush NoiseSampler, Point RandomCoord1, Point RandomCoord2, double ScratchAmount = 0.34, double NoiseAmount = 0.24, double Frame = 0.44)
        {
          Alleza.ImageEffects.OldMovieEffect objOldMovieEffect = new Alleza.ImageEffects.OldMovieEffect();
          objOldMovieEffect.NoiseSampler = NoiseSampler;
          objOldMovieEffect.NoiseAmount = NoiseAmount;
          objOldMovieEffect.RandomCoord1 = RandomCoord1;
          objOldMovieEffect.RandomCoord2 = RandomCoord2;
          objOldMovieEffect.ScratchAmount = ScratchAmount;
          objOldMovieEffect.Frame = Frame; 
          LayoutRoot.Effect = objOldMovieEffect;
          this.UseEffect = true;
        }

        /// <summary>
        /// Texture2 supplies the second image the shader mixes in. Progress is passed as given,
        /// with no clamping.
        /// </summary>
        public void Transition_PixelateInEffect(Brush Texture2, double Progress = 36.33)
        {
          Alleza.ImageEffects.Transition_PixelateInEffect objTransition_PixelateInEffect = new Alleza.ImageEffects.Transition_PixelateInEffect();
          objTransition_PixelateInEffect.Texture2 = Texture2;
          objTransition_PixelateInEffect.Progress = Progress;
          LayoutRoot.Effect = objTransition_PixelateInEffect;
          this.UseEffect = true;
        }

        public void PaperFoldEffect(double Left = 0.2)
        {
          Alleza.ImageEffects.PaperFoldEffect objPaperFoldEffect = new Alleza.ImageEffects.PaperFoldEffect();
          objPaperFoldEffect.Left = Left;
          LayoutRoot.Effect = objPaperFoldEffect;
          this.UseEffect = true;
        }

        public void ParametricEdgeDetectionEffect(Point TextureSize, double Threshhold = 0.3, double K00 = 1.76, double K01 = 4.78, double K02 = -0.27)
        {
          Alleza.ImageEffects.ParametricEdgeDetectionEffect objParametricEdgeDetectionEffect = new Alleza.ImageEffects.ParametricEdgeDetectionEffect();
          objParametricEdgeDetectionEffect.TextureSize = TextureSize;
          objParametricEdgeDetectionEffect.Threshhold = Threshhold;
          objParametricEdgeDetectionEffect.K00 = K00;
          objParametricEdgeDetectionEffect.K01 = K01;
          objParametricEdgeDetectionEffect.K02 = K02;
          LayoutRoot.Effect = objParametricEdgeDetectionEffect;
          this.UseEffect = true;
        }

        public void PivotEffect(double Left = 0.3, double Edge = 0.3)
        {
          Alleza.ImageEffects.PivotEffect objPivotEffect = new Alleza.ImageEffects.PivotEffect();
          objPivotEffect.Left = Left;
          objPivotEffect.Edge = Edge;
          LayoutRoot.Effect = objPivotEffect;
          this.UseEffect = true;
        }

        public void SketchPencilStrokeEffect(double BrushSize = 0)
        {
          Alleza.ImageEffects.SketchPencilStrokeEffect objSketchPencilStrokeEffect = new Alleza.ImageEffects.SketchPencilStrokeEffect();
          objSketchPencilStrokeEffect.BrushSize = BrushSize;
          LayoutRoot.Effect = objSketchPencilStrokeEffect;
          this.UseEffect = true;
        }

        public void SketchGraniteEffect(double BrushSize = 0)
        {
          Alleza.ImageEffects.SketchGraniteEffect objSketchGraniteEffect = new Alleza.ImageEffects.SketchGraniteEffect();
          objSketchGraniteEffect.BrushSize = BrushSize;
          LayoutRoot.Effect = objSketchGraniteEffect;
          this.UseEffect = true;
        }

        public void SplinterEffect(double SplinterIntensity  = 0.62, double Multiplier = 0.55, double Push = 0.57)
        {
          Alleza.ImageEffects.SplinterEffect objSplinterEffect = new Alleza.ImageEffects.SplinterEffect();
          objSplinterEffect.SplinterIntensity = SplinterIntensity;
          objSplinterEffect.Multiplier = Multiplier;
          objSplinterEffect.Push = Push;
          LayoutRoot.Effect = objSplinterEffect;
          this.UseEffect = true;
        }

        public void TilerEffect(double VerticalTileCount  = 4.25, double HorizontalTileCount = 2.24, double HorizontalOffset = 0, double VerticalOffset = 0)
        {
          Alleza.ImageEffects.TilerEffect objTilerEffect = new Alleza.ImageEffects.TilerEffect();
          objTilerEffect.VerticalTileCount = VerticalTileCount;
          objTilerEffect.HorizontalOffset = HorizontalOffset;
          objTilerEffect.HorizontalTileCount = HorizontalTileCount;
          objTilerEffect.VerticalOffset = VerticalOffset;
          LayoutRoot.Effect = objTilerEffect;
          this.UseEffect = true;
        }

        public void TransparentAlternatingPixelsMultipliedEffect(Point TextureSize)
        {
          Alleza.ImageEffects.TransparentAlternatingPixelsMultipliedEffect objTransparentAlternatingPixelsMultipliedEffect = new Alleza.ImageEffects.TransparentAlternatingPixelsMultipliedEffect();
          objTransparentAlternatingPixelsMultipliedEffect.TextureSize = TextureSize;
          LayoutRoot.Effect = objTransparentAlternatingPixelsMultipliedEffect;
          this.UseEffect = true;
        }

        public void WaveWarperEffect(double Time = 440.71, double WaveSize = 256)
        {
          Alleza.ImageEffects.WaveWarperEffect objWaveWarperEffect = new Alleza.ImageEffects.WaveWarperEffect();
          objWaveWarperEffect.Time = Time;
          objWaveWarperEffect.WaveSize = WaveSize;
          LayoutRoot.Effect = objWaveWarperEffect;
          this.UseEffect = true;
        }

        public void GlassTilesEffect(Color GroutColor, double Tiles = 5, double BevelWidth = 2.9, double Offset =  1)
        {
          Alleza.ImageEffects.GlassTilesEffect objGlassTilesEffect = new Alleza.ImageEffects.GlassTilesEffect();
          objGlassTilesEffect.GroutColor = GroutColor;
          objGlassTilesEffect.Tiles = Tiles;
          objGlassTilesEffect.BevelWidth = BevelWidth;
          objGlassTilesEffect.Offset = Offset;
          LayoutRoot.Effect = objGlassTilesEffect;
          this.UseEffect = true;
        }

        public void FrostyOutlineEffect(double Width = 474, double Height = 400)
        {
          Alleza.ImageEffects.FrostyOutlineEffect objFrostyOutlineEffect = new Alleza.ImageEffects.FrostyOutlineEffect();
          objFrostyOutlineEffect.Width = Width;
          objFrostyOutlineEffect.Height = Height;
          LayoutRoot.Effect = objFrostyOutlineEffect;
          this.UseEffect = true;
        }

        public void ApplyTextureMapEffect(Brush TextureMap, double HorizontalSize = 2.27, double VerticalSize = 4.39, double VerticalOffset = 0.39, double HorizontalOffset = 0.46, double Strength = 1)
        {
          Alleza.ImageEffects.ApplyTextureMapEffect objApplyTextureMapEffect = new Alleza.ImageEffects.ApplyTextureMapEffect();
          objApplyTextureMapEffect.TextureMap = TextureMap;
          objApplyTextureMapEffect.HorizontalSize = HorizontalSize;
          objApplyTextureMapEffect.HorizontalOffset = HorizontalOffset;
          objApplyTextureMapEffect.VerticalSize = VerticalSize;
          objApplyTextureMapEffect.VerticalOffset = VerticalOffset;
          objApplyTextureMapEffect.Strength = Strength;
          LayoutRoot.Effect = objApplyTextureMapEffect;
          this.UseEffect = true;
        }

        public void BandsEffect(double BandDensity = 65, double BandIntensity = 0.13)
        {
          Alleza.ImageEffects.BandsEffect objBandsEffect = new Alleza.ImageEffects.BandsEffect();
          objBandsEffect.BandDensity = BandDensity;
          objBandsEffect.BandIntensity = BandIntensity;
          LayoutRoot.Effect = objBandsEffect;
          this.UseEffect = true;
        }

        public void TransitionWaveEffect(Brush Texture2, double Progress = 62.91)
        {
          Alleza.ImageEffects.Transition_WaveEffect objTransition_WaveEffect = new Alleza.ImageEffects.Transition_WaveEffect();
          objTransition_WaveEffect.Texture2 = Texture2;
          objTransition_WaveEffect.Progress = Progress;
          LayoutRoot.Effect = objTransition_WaveEffect;
          this.UseEffect = true;
        }

        public void ImageMixingEffect(Brush Texture2, double Progress = 48.00)
        {
          Alleza.ImageEffects.ImageMixingEffect objImageMixingEffect = new Alleza.ImageEffects.ImageMixingEffect();
          objImageMixingEffect.Texture2 = Texture2;
          objImageMixingEffect.Progress = Progress;
          LayoutRoot.Effect = objImageMixingEffect;
          this.UseEffect = true;
        }

        /// <summary>
        /// Counts formats of the current device, which is the default device until SetVideoDevice
        /// is called.
        /// </summary>
        public int GetVideoFormatCount()
        {
          return VideoFormatList.Count;
        }

        /// <summary>
        /// Negative indexes return null, and indexes past the end return the last format's name.
        /// </summary>
        public string GetVideoFormatName(int iIndex)
        {
            if (iIndex < 0) return null;
            int iCount = VideoFormatList.Count;

            if (iIndex >= iCount) iIndex = iCount - 1;

            return VideoFormatList[iIndex].FriendlyName;
        }

        /// <summary>
        /// Ignored until a CaptureSource exists, that is, until a Start has created one. Then it
        /// stops capture and both timers and calls Start, which applies the new format.
        /// </summary>
        public void SetVideoFormat(int iIndex)
        {
          if (Camera == null) return;

          // Indexes past the end select the last format; negative values are stored as they are.
          if (iIndex >= VideoFormatList.Count) iIndex = VideoFormatList.Count - 1;
          VideoFormatIndex = iIndex;

          // The camera is stopped directly here, so the scroller stays hooked; Start removes and
          // re-adds its handler.
          Camera.Stop();
          this.timer.Stop();
          this.timer2.Stop();

          // Start repeats the date check and the access request before capturing with the new
          // format.
          Start();

        }

        /// <summary>
        /// Only stores settings; UpdateScroller picks them up on the next rendering frame. iStyle 0
        /// or 1 uses the bitmap scroller, 2 the moving TextBlock, and other values leave the banner
        /// elements as they were. iScrollDir 0 moves left and 1 moves right.
        /// </summary>
        public void SetScrollingText(int iStyle, String strText, int iScrollDir, string strFontName, int iFontSize, bool bBold, bool bItalic, bool underline, Color FgColor, Color ShadowColor)
        {

            this.iStyle = iStyle;
            this.iScrollDir = iScrollDir;
            this.strFontName = strFontName;
            this.iFontSize = iFontSize;
            this.bBold = bBold;
            this.bItalic = bItalic;
            this.underline = underline;
            this.FgColor = FgColor;
            this.ShadowColor = ShadowColor;

            ScrollerText = strText;
        }

        /// <summary>
        /// Changing this value restarts the first message timer with the new number of minutes.
        /// </summary>
        public static readonly DependencyProperty LicenseKeyProperty = DependencyProperty.Register("LicenseKey", typeof(String), typeof(VideoCaptureControl), new PropertyMetadata(new PropertyChangedCallback(LicenseKeyPropertyChanged)));

        /// <summary>
        /// No default is supplied, so it reads 0 until the constructor sets 90.
        /// </summary>
        public static readonly DependencyProperty JPEGQualityProperty = DependencyProperty.Register("JPEGQuality", typeof(int), typeof(VideoCaptureControl), null);

        /// <summary>
        /// 0 places the banner at the top and 1 at the bottom. The layout is applied only when the
        /// value changes.
        /// </summary>
        public static readonly DependencyProperty ScrollingTextPosProperty = DependencyProperty.Register("ScrollingTextPos", typeof(int), typeof(VideoCaptureControl), new PropertyMetadata(new PropertyChangedCallback(ScrollingTextPosPropertyChanged)));

        public bool UseEffect
        {
            get { return (bool)GetValue(UseEffectProperty); }
            set { SetValue(UseEffectProperty, value); }
        }

        /// <summary>
        /// On false, removes the shader effect, hides every overlay and stops the image animation.
        /// UpdateScroller also stops drawing while the flag is false.
        /// </summary>
        private static void UseEffectPropertyChangedValue(object sender, DependencyPropertyChangedEventArgs args)
        {
            VideoCaptureControl control = sender as VideoCaptureControl;
            if (control.UseEffect == false)
            {
                control.LayoutRoot.Effect = null;
                control.image1.Visibility = Visibility.Collapsed;
                control.scrolltext1.Visibility = Visibility.Collapsed;
                control.ScrollingPlane.Visibility = Visibility.Collapsed;
                control.ScrollerImage.Visibility = Visibility.Collapsed;
                control.grid.Visibility = Visibility.Collapsed;
                // SetImageTimer is null until SetFxImage has been called once.
                if (control.SetImageTimer != null)
                {
                   control.SetImageTimer.Stop();
                }
                control.image2.Visibility = Visibility.Collapsed;
                control.StaticTextImage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Stops the timer, sets its interval to LicenseKey minutes and starts it again. This runs
        /// from the constructor too, so the timer is running before Start.
        /// </summary>
        private static void LicenseKeyPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            VideoCaptureControl control = sender as VideoCaptureControl;
            control.timer.Stop();
            control.timer.Interval = new TimeSpan(0, 0, Convert.ToInt32(control.LicenseKey), 0);
            control.timer.Tick += new EventHandler(control.timer_Tick);
            control.timer.Start();
        }
        public String LicenseKey
        {
            get { return (string)GetValue(LicenseKeyProperty); }
            set { SetValue(LicenseKeyProperty, value); }
        }

        /// <summary>
        /// JPEG quality read by Snapshot; the value is passed to the encoder without range checks.
        /// </summary>
        public int JPEGQuality
        {
            get { return (int)GetValue(JPEGQualityProperty); }
            set { SetValue(JPEGQualityProperty, value); }
        }

        public int ScrollingTextPos
        {
            get { return (int)GetValue(ScrollingTextPosProperty); }
            set { SetValue(ScrollingTextPosProperty, value); }
        }


        /// <summary>
        /// Banner placement uses LayoutRootHeight at the moment of the change and is not recomputed
        /// on later resizes.
        /// </summary>
        private static void ScrollingTextPosPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            VideoCaptureControl control = sender as VideoCaptureControl;



            // Bottom: in a 480-pixel-high layout, ScrollerImage and grid get a top margin of 380
            // and a height of 100. In an 80-pixel layout, they start at the top and fill all 80
            // pixels.
            if (control.ScrollingTextPos == 1)
            {

                if (control.LayoutRootHeight > 100)
                {
                    control.ScrollerImage.Margin = new Thickness(0, control.LayoutRootHeight - 100, 0, 0);
                }
                else
                {
                    control.ScrollerImage.Margin = new Thickness(0, 0, 0, 0);
                }

                if (control.LayoutRootHeight > 100)
                {
                    control.ScrollerImage.Height = 100;
                }
                else
                {
                    control.ScrollerImage.Height = control.LayoutRootHeight;
                }


                if (control.LayoutRootHeight > 100)
                {
                   control.grid.Margin = new Thickness(0, (control.LayoutRootHeight - 100), 0, 0);
                }
                else
                {
                   control.grid.Margin = new Thickness(0, 0, 0, 0);
                }

                if (control.LayoutRootHeight > 100)
                {
                   control.grid.Height = 100;
                }
                else
                {
                   control.grid.Height = control.LayoutRootHeight;
                }
            
            }
            else if (control.ScrollingTextPos == 0)
            {
                 // Top: no margin, and the height is limited to 100 pixels or the layout height,
                 // whichever is smaller.
                 control.ScrollerImage.Margin = new Thickness(0, 0, 0, 0);
   
                 if (control.LayoutRootHeight > 100)
                 {
                        control.ScrollerImage.Height = 100;
                 }
                 else
                 {
                     control.ScrollerImage.Height = control.LayoutRootHeight;
                 }
   
                 control.grid.Margin = new Thickness(0, 0, 0, 0);
   
                        if (control.LayoutRootHeight > 100)
                        {
                            control.grid.Height = 100;
                        }
                        else
                        {
                            control.grid.Height = control.LayoutRootHeight;
                        }
             }
        }


        /// <summary>
        /// Keeps the style-2 clip in step with the grid's rendered size.
        /// </summary>
        private void grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridWidth = (int)e.NewSize.Width;
            GridHeight = (int)e.NewSize.Height;
        }

        /// <summary>
        /// Shows one static image at (iLeft, iTop) with the given size; iAlpha is used directly as
        /// Opacity, so 0 to 1. A later call replaces the image.
        /// </summary>
        public void SetImage(BitmapImage bitmapimage, int iLeft, int iTop, int iWidth, int iHeight, double iAlpha)
        {

          image2.Visibility = Visibility.Visible;
          image2.Source = bitmapimage;
          image2.Opacity = iAlpha;
          image2.Width = iWidth;
          image2.Height = iHeight;
          image2.HorizontalAlignment = HorizontalAlignment.Left;
          image2.VerticalAlignment = VerticalAlignment.Top;
          image2.Margin = new Thickness(iLeft, iTop, 0, 0);
        
          // Ensures the overlays are allowed. If UseEffect was already true, no callback runs.
          UseEffect = true;
        }

        /// <summary>
        /// Shows image1 inside border at the given rectangle and animates border on a timer. iStyle
        /// 0 pulses the scale, iStyle 1 tilts it in 3D, and other values show it still. A later
        /// call replaces both the image and the animation.
        /// </summary>
        public void SetFxImage(int iStyle, BitmapImage bitmapimage, int iLeft, int iTop, int iWidth, int iHeight, double iAlpha)
        {
          image1.Visibility = Visibility.Visible;
          image1.Source = bitmapimage;
          image1.Opacity = iAlpha;
          border.HorizontalAlignment = HorizontalAlignment.Left;
          border.VerticalAlignment = VerticalAlignment.Top;
          border.Margin = new Thickness(iLeft, iTop, 0, 0);
          border.Width = iWidth;
          border.Height = iHeight;

          // Stops the previous animation so two timers never drive the same border.
          if (this.SetImageTimer != null)
          {
            SetImageTimer.Stop();
          }

          SetImageTimer = new DispatcherTimer();

          // The lambda captures the iStyle argument, not the scroller's field of the same name, so
          // each timer keeps the style it was created with.
          SetImageTimer.Tick += (s, e) =>
          {
            // The scale is sin(t / 10) / 15 + 0.9, ranging from about 0.833 to 0.967. Example: at
            // step 0 the scale is 0.9.
            double d = (sin3(10.0) / 15.0) + 0.9;
            if (iStyle == 0)
            {   
               border.RenderTransform = new ScaleTransform
               {
                  ScaleX = d,
                  ScaleY = d
               };
            }
            else if (iStyle == 1)
            {
               // Rotations swing up to ±15 degrees around Y and ±10 degrees around X, with
               // different periods so the motion does not repeat quickly.
               border.Projection = new PlaneProjection
               {
                  RotationY = sin3(15.0) * 15.0,
                  RotationX = sin3(18.0) * 10.0
               };
            }

            // Shared counter; it keeps counting across calls and is never reset.
            SetFxImageTime ++;

          };

          // 300000 ticks of 100 ns each is 30 ms per step.
          this.SetImageTimer.Interval = new TimeSpan(300000);
          this.SetImageTimer.Start();


          UseEffect = true;
        }

        /// <summary>
        /// Supplies the width and height used for scroll wrapping and banner placement.
        /// </summary>
        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
          LayoutRootWidth = (int)e.NewSize.Width;
          LayoutRootHeight = (int)e.NewSize.Height;
          // Each resize restarts the bitmap scroller with its text just past the right edge.
          xMovingOffset = (int) e.NewSize.Width;
        }

        /// <summary>
        /// Renders the text once into a bitmap and shows it at (iLeft, iTop), with negative
        /// coordinates raised to 0. Only one static text is shown; a later call replaces it.
        /// </summary>
        public void SetText(String strText, int iLeft, int iTop, string strFontName, int iFontSize, bool bBold, bool bItalic, bool underline, Color FgColor, Color ShadowColor)
        {
          if (iLeft < 0) iLeft = 0;
          if (iTop < 0) iTop = 0;


          StaticTextImage.Visibility = Visibility.Visible;

          TextBlock scrolltext = new TextBlock();
          scrolltext.Text = strText;
          scrolltext.Foreground = new SolidColorBrush(FgColor);
          scrolltext.Effect = new DropShadowEffect() { Color = ShadowColor };


          // The offset is 0,0 and the bitmap is rendered only once, so this text never moves.
          WriteableBitmap wSrc = TextToImageHelper.SetupRenderedTextBitmap2(scrolltext, CONTROL_WIDTH, CONTROL_HEIGHT, 0, 0, bItalic, bBold, underline, iFontSize, strFontName);

          // The element is sized to the bitmap's pixels so the rendered text is not stretched.
          StaticTextImage.Width = wSrc.PixelWidth;
          StaticTextImage.Height = wSrc.PixelHeight;

          StaticTextImage.Margin = new Thickness(iLeft, iTop, 0, 0);
          StaticTextImage.Source = wSrc;

          // Ensures the overlays are allowed; setting UseEffect to false later hides this text.
          UseEffect = true;
  
        }

      
    }
}
