// Stand-in for the Silverlight 5 runtime (System.Windows.Controls): the elements that
// VideoCaptureControl.xaml names, as plain holders. Nothing is drawn.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        /// <summary>
        /// Setting Content directly does not parent the element, so FindName and size updates miss
        /// it; only AddChild, which LoadComponent calls, does that, whereas Silverlight's setter
        /// attaches the element itself.
        /// </summary>
        public UIElement Content { get; set; }

        internal override void AddChild(FrameworkElement child)
        {
            Content = child;
            base.AddChild(child);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        public Brush Background { get; set; }
        public List<UIElement> Children { get; private set; }

        internal override void AddChild(FrameworkElement child)
        {
            Children.Add(child);
            base.AddChild(child);
        }
    }

    public class Grid : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }

        internal override void AddChild(FrameworkElement child)
        {
            Child = child;
            base.AddChild(child);
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        public FontStyle FontStyle { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextDecorationCollection TextDecorations { get; set; }
        public double FontSize { get; set; }
        public FontFamily FontFamily { get; set; }

        internal override bool FillsParent
        {
            get { return false; }
        }
    }
}
