// Stand-in for the phone's runtime (Silverlight for Windows Phone's System.Windows and Microsoft.Phone),
// so that the app builds and runs on plain .NET. It holds only the members that the app, its XAML and
// the example use; a page is a tree of these objects, and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyProperty { }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty property) => values.GetValueOrDefault(property);

        public void SetValue(DependencyProperty property, object value) => values[property] = value;
    }

    public class UIElement : DependencyObject { }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public object FindName(string name) => Names.GetValueOrDefault(name);
    }

    public class DataTemplate
    {
        readonly XElement content;

        internal DataTemplate(XElement content) { this.content = content; }

        // Builds the template's elements for one item, each {Binding Path} read from that item.
        public DependencyObject LoadContent(object item) => (DependencyObject)Xaml.Build(content, null, null, item);
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Never raised in this stub, whereas Silverlight raises it for exceptions that escape the
        /// app's code.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) =>
            Xaml.Build(Xaml.Read(resourceLocator), component, component, null);
    }
}

namespace System.Windows.Controls
{
    public class SelectionChangedEventArgs : EventArgs { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty = new DependencyProperty();

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }

    public class ListBox : FrameworkElement
    {
        object selectedItem;

        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        // Every set raises SelectionChanged, a cleared selection (null) included.
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                // Silverlight raises SelectionChanged only when the selection changes; this stub
                // raises it even when the same item is set again.
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class Canvas : Panel { }

    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }
}

namespace System.Windows.Media
{
    public class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; }
    }
}

namespace System.Windows.Resources
{
    static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // A XAML file lies in the current folder, the app's package, under the URI's path.
        internal static XElement Read(Uri uri) => XElement.Load(uri.OriginalString.TrimStart('/'));

        // Builds an element onto target, or onto a new object of the type it names; elements with no
        // type here are passed over. Names go to the component, events to its handlers of those names.
        internal static object Build(XElement xml, object target, object component, object item)
        {
            string ns = xml.Name.NamespaceName.StartsWith("clr-namespace:")
                ? xml.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
            Type type = target?.GetType() ?? typeof(Xaml).Assembly.GetType(ns + "." + xml.Name.LocalName);
            // An element whose type is not defined here yields null and is skipped, where
            // Silverlight's XAML parser throws.
            if (type == null)
                return null;
            target ??= Activator.CreateInstance(type);

            foreach (XAttribute attribute in xml.Attributes())
            {
                string value = attribute.Value;
                if (attribute.Name == X + "Name")
                    ((FrameworkElement)component).Names.Add(value, target);
                else if (type.GetEvent(attribute.Name.LocalName) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, value));
                else if (type.GetProperty(attribute.Name.LocalName) is PropertyInfo p && p.PropertyType == typeof(string))
                {
                    // Only string properties take attribute values in this stub; Silverlight's
                    // parser also converts values for properties of other types, such as sizes and
                    // brushes.
                    if (value.StartsWith("{Binding "))
                        p.SetValue(target, item?.GetType().GetProperty(value[9..^1]).GetValue(item));
                    else if (!value.StartsWith("{"))
                        p.SetValue(target, value);
                }
            }

            foreach (XElement child in xml.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element: a DataTemplate is kept for the property; other children are built and dropped.
                    PropertyInfo property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                    if (property?.PropertyType == typeof(DataTemplate))
                        property.SetValue(target, new DataTemplate(child.Elements().First().Elements().First()));
                    else
                        foreach (XElement element in child.Elements())
                            Build(element, null, component, item);
                }
                else if (Build(child, null, component, item) is UIElement element)
                {
                    if (target is Panel panel)
                        panel.Children.Add(element);
                    else if (target is UserControl control)
                        control.Content = element;
                }
            }
            return target;
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl { }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Creates the page of the class that the XAML file names in x:Class and shows it.
        public bool Navigate(Uri source)
        {
            try
            {
                string page = (string)Xaml.Read(source).Attribute(Xaml.X + "Class");
                // Navigation finishes before Navigate returns, and a failure returns false; on the
                // phone Navigate is asynchronous, so Content is set and Navigated is raised later.
                Content = Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(page, true));
            }
            catch (Exception e)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(e is TargetInvocationException ? e.InnerException : e));
                return false;
            }
            Navigated?.Invoke(this, new NavigationEventArgs());
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        /// <summary>
        /// None of these four events is raised in this stub, unlike the phone, which raises them as
        /// the app launches, is reactivated, is deactivated and closes.
        /// </summary>
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;
    }
}
