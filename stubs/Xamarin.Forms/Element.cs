// Stand-in for Xamarin.Forms (no NuGet here serves it): the element tree, bindings and name scopes
// that PelriMex's pages use. Nothing is drawn; the phone stand-in (stubs/Dispositivo) shows the tree as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Sets element properties from stored bindings when BindingContext is assigned, then passes
    /// that context down through LogicalChildren so nested views see it. FindByName looks only in
    /// the Names dictionary that the XAML loader fills on the root element. CollectionView builds
    /// one template view per item when ItemsSource is set, so ItemTemplate has to be set before it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class BindableObject
    {
        internal readonly List<KeyValuePair<PropertyInfo, BindingBase>> Bindings = new List<KeyValuePair<PropertyInfo, BindingBase>>();
        object bindingContext;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContext = value;
                // Bindings are read only at this point, when BindingContext is set, and later
                // changes on the source object are not followed, unlike Xamarin.Forms, which
                // listens for PropertyChanged.
                foreach (var binding in Bindings)
                {
                    var valor = binding.Value.GetValue(value);
                    binding.Key.SetValue(this, binding.Key.PropertyType == typeof(string) ? valor?.ToString() : valor);
                }
                OnBindingContextChanged();
            }
        }

        protected virtual void OnBindingContextChanged() { }
    }

    public class Element : BindableObject
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string StyleId { get; set; }

        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public object FindByName(string name) => Names.TryGetValue(name, out var found) ? found : null;

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildren)
                child.BindingContext = BindingContext;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public class VisualElement : Element
    {
        public Style Style { get; set; }
    }

    public class View : VisualElement { }

    [ContentProperty("Children")]
    public class Layout<T> : View where T : View
    {
        public IList<T> Children { get; } = new List<T>();
        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class Grid : Layout<View> { }

    public class StackLayout : Layout<View> { }

    [ContentProperty("Content")]
    public class ContentView : View
    {
        public View Content { get; set; }
        public override IEnumerable<Element> LogicalChildren => Content == null ? Enumerable.Empty<Element>() : new[] { Content };
    }

    public class Frame : ContentView { }

    public class ScrollView : ContentView { }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Entry : View
    {
        public string Text { get; set; }
        public string Placeholder { get; set; }
        public bool IsPassword { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler Clicked;
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class ImageButton : View
    {
        public ImageSource Source { get; set; }
        public event EventHandler Clicked;
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static implicit operator ImageSource(string source) => FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public class Line : View { }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        public DataTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate; }
        public object CreateContent() => loadTemplate();
    }

    public class CollectionView : View
    {
        readonly List<Element> items = new List<Element>();
        IEnumerable itemsSource;

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                items.Clear();
                foreach (var item in value ?? Enumerable.Empty<object>())
                {
                    var view = (Element)ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    items.Add(view);
                }
            }
        }

        public DataTemplate ItemTemplate { get; set; }

        public override IEnumerable<Element> LogicalChildren => items;
    }

    [ContentProperty("Root")]
    public class TableView : View
    {
        public TableRoot Root { get; set; }
        public override IEnumerable<Element> LogicalChildren => new Element[] { Root };
    }

    public abstract class TableSectionBase : Element
    {
        public string Title { get; set; }
    }

    public abstract class TableSectionBase<T> : TableSectionBase where T : Element
    {
        readonly List<T> children = new List<T>();
        public void Add(T item) => children.Add(item);
        public override IEnumerable<Element> LogicalChildren => children;
    }

    public sealed class TableRoot : TableSectionBase<TableSection> { }

    public sealed class TableSection : TableSectionBase<Cell> { }

    public abstract class Cell : Element { }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        public View View { get; set; }
        public override IEnumerable<Element> LogicalChildren => new Element[] { View };
    }

    public sealed class ResourceDictionary : Dictionary<string, object> { }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
        internal abstract object GetValue(object source);
    }

    public sealed class Binding : BindingBase
    {
        public string Path { get; set; }

        internal override object GetValue(object source)
        {
            // Path must name one public property of the source; a dotted or indexed path finds no
            // property and gives null here, unlike Xamarin.Forms, which walks each step of the
            // path.
            var valor = source?.GetType().GetProperty(Path)?.GetValue(source);
            return StringFormat == null ? valor : string.Format(StringFormat, valor);
        }
    }

    [ContentProperty("Bindings")]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; } = new List<BindingBase>();

        internal override object GetValue(object source) =>
            string.Format(StringFormat, Bindings.Select(b => b.GetValue(source)).ToArray());
    }
}
