// Stand-in for the Silverlight 5 runtime (System.Windows): only the types and members that the
// control, the example and the tests call. It draws nothing. Layout is plain: an element's actual
// size is its own Width and Height, else its parent's actual size.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
        public SizeChangedEventArgs(Size newSize)
        {
            NewSize = newSize;
        }

        public Size NewSize { get; private set; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            PropertyChangedCallback = propertyChangedCallback;
        }

        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        Type propertyType;
        PropertyMetadata metadata;

        DependencyProperty(Type propertyType, PropertyMetadata metadata)
        {
            this.propertyType = propertyType;
            this.metadata = metadata;
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(propertyType, typeMetadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(propertyType, defaultMetadata);
        }

        internal object DefaultValue
        {
            // The property type's default (0, false, null and so on) for every property, since
            // this stub's PropertyMetadata holds no default value, unlike Silverlight's.
            get { return propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null; }
        }

        internal PropertyChangedCallback Callback
        {
            get { return metadata == null ? null : metadata.PropertyChangedCallback; }
        }
    }

    public class DependencyObject
    {
        Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        /// <summary>
        /// The property's callback runs only when the value changes.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            // Any object is stored without a type check, where Silverlight throws
            // ArgumentException for a value of the wrong type.
            values[dp] = value;
            if (!object.Equals(oldValue, value) && dp.Callback != null)
            {
                // The args are empty, unlike Silverlight's, which carry the property and its old
                // and new values.
                dp.Callback(this, new DependencyPropertyChangedEventArgs());
            }
        }
    }

    public class UIElement : DependencyObject
    {
        public UIElement()
        {
            Opacity = 1;
        }

        public Visibility Visibility { get; set; }
        public double Opacity { get; set; }
        public Effect Effect { get; set; }
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public Projection Projection { get; set; }
        public Geometry Clip { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        double width = double.NaN;
        double height = double.NaN;
        FrameworkElement parent;
        List<FrameworkElement> logicalChildren = new List<FrameworkElement>();

        public string Name { get; set; }
        public double ActualWidth { get; private set; }
        public double ActualHeight { get; private set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Never raised in this stub, unlike Silverlight, which raises it when the element joins
        /// the live tree, so handlers bound to it do not run.
        /// </summary>
        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        public double Width
        {
            get { return width; }
            set { width = value; UpdateSize(); }
        }

        public double Height
        {
            get { return height; }
            set { height = value; UpdateSize(); }
        }

        /// <summary>
        /// False for an element that takes no size from its parent (a TextBlock measures nothing).
        /// </summary>
        internal virtual bool FillsParent
        {
            get { return true; }
        }

        public object FindName(string name)
        {
            if (Name == name) return this;
            foreach (FrameworkElement child in logicalChildren)
            {
                object found = child.FindName(name);
                if (found != null) return found;
            }
            return null;
        }

        internal virtual void AddChild(FrameworkElement child)
        {
            child.parent = this;
            logicalChildren.Add(child);
            child.UpdateSize();
        }

        void UpdateSize()
        {
            double parentWidth = (parent != null && FillsParent) ? parent.ActualWidth : 0;
            double parentHeight = (parent != null && FillsParent) ? parent.ActualHeight : 0;
            double newWidth = double.IsNaN(width) ? parentWidth : width;
            double newHeight = double.IsNaN(height) ? parentHeight : height;
            if (newWidth == ActualWidth && newHeight == ActualHeight) return;

            ActualWidth = newWidth;
            ActualHeight = newHeight;
            // Raised at once from the Width or Height setter or AddChild, with Margin and
            // alignment ignored; Silverlight updates ActualWidth and raises SizeChanged only after
            // a later layout pass.
            if (SizeChanged != null) SizeChanged(this, new SizeChangedEventArgs(new Size(newWidth, newHeight)));
            foreach (FrameworkElement child in logicalChildren)
            {
                child.UpdateSize();
            }
        }
    }

    public class Application
    {
        /// <summary>
        /// Builds the element tree of the XAML embedded in the component's assembly under the path
        /// after ";component/". The root element is the component itself.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            string resourceName = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                Build(XElement.Load(stream), (FrameworkElement)component, component);
            }
        }

        static void Build(XElement xml, FrameworkElement element, object component)
        {
            foreach (XAttribute attribute in xml.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || name == "Class") continue;
                if (name == "Name")
                {
                    element.Name = attribute.Value;
                    continue;
                }

                EventInfo eventInfo = element.GetType().GetEvent(name);
                if (eventInfo != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(element, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                    continue;
                }

                PropertyInfo property = element.GetType().GetProperty(name);
                if (property.PropertyType.IsEnum)
                {
                    property.SetValue(element, Enum.Parse(property.PropertyType, attribute.Value), null);
                }
                else
                {
                    // Every attribute that is not a name, an event or an enum is read as an "x,y"
                    // Point, unlike Silverlight's XAML parser, which converts to each property's
                    // own type.
                    string[] coordinates = attribute.Value.Split(',');
                    property.SetValue(element, new Point(double.Parse(coordinates[0], CultureInfo.InvariantCulture), double.Parse(coordinates[1], CultureInfo.InvariantCulture)), null);
                }
            }

            foreach (XElement childXml in xml.Elements())
            {
                Type type = typeof(UserControl).Assembly.GetType("System.Windows.Controls." + childXml.Name.LocalName);
                FrameworkElement child = (FrameworkElement)Activator.CreateInstance(type);
                Build(childXml, child, component);
                element.AddChild(child);
            }
        }
    }

    public static class MessageBox
    {
        public static void Show(string messageText)
        {
            // Writes to the console instead of showing a modal dialog as Silverlight does.
            Console.WriteLine(messageText);
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum FontStyle { Normal, Italic }
    public enum FontWeight { Normal, Bold }

    public static class FontStyles
    {
        public static readonly FontStyle Normal = FontStyle.Normal;
        public static readonly FontStyle Italic = FontStyle.Italic;
    }

    public static class FontWeights
    {
        public static readonly FontWeight Normal = FontWeight.Normal;
        public static readonly FontWeight Bold = FontWeight.Bold;
    }

    public class TextDecorationCollection
    {
    }

    public static class TextDecorations
    {
        public static readonly TextDecorationCollection Underline = new TextDecorationCollection();
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height) : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
