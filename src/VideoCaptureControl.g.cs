// The part of VideoCaptureControl that Silverlight's build generates from VideoCaptureControl.xaml:
// one field for each x:Name, and InitializeComponent, which loads the XAML and finds them.
namespace Alleza.Silverlight.VideoCapture
{
    public partial class VideoCaptureControl : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Image ScrollerImage;
        internal System.Windows.Controls.Image StaticTextImage;
        internal System.Windows.Controls.Grid grid;
        internal System.Windows.Controls.Canvas Page;
        internal System.Windows.Controls.Canvas ScrollingPlane;
        internal System.Windows.Controls.TextBlock scrolltext1;
        internal System.Windows.Controls.Image image2;
        internal System.Windows.Controls.Border border;
        internal System.Windows.Controls.Image image1;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/VideoCapture;component/VideoCaptureControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ScrollerImage = ((System.Windows.Controls.Image)(this.FindName("ScrollerImage")));
            this.StaticTextImage = ((System.Windows.Controls.Image)(this.FindName("StaticTextImage")));
            this.grid = ((System.Windows.Controls.Grid)(this.FindName("grid")));
            this.Page = ((System.Windows.Controls.Canvas)(this.FindName("Page")));
            this.ScrollingPlane = ((System.Windows.Controls.Canvas)(this.FindName("ScrollingPlane")));
            this.scrolltext1 = ((System.Windows.Controls.TextBlock)(this.FindName("scrolltext1")));
            this.image2 = ((System.Windows.Controls.Image)(this.FindName("image2")));
            this.border = ((System.Windows.Controls.Border)(this.FindName("border")));
            this.image1 = ((System.Windows.Controls.Image)(this.FindName("image1")));
        }
    }
}
