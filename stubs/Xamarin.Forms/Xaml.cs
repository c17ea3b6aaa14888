// Stand-in for Xamarin.Forms.Xaml (no NuGet here serves it): loads a page's XAML, embedded in its assembly,
// into real objects at run time. Attributes that only shape what a renderer draws are skipped.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// LoadFromXaml finds the embedded .xaml resource whose x:Class matches the calling type's full
    /// name, once per type, and walks it. Elements become Xamarin.Forms types created by name.
    /// Attributes and property elements set properties or wire events to the root's methods.
    /// {Binding} and {StaticResource} markup is read by regular expressions, and x:Name entries go
    /// into the root's Names.
    /// </summary>
    public enum XamlCompilationOptions
    {
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly Regex Binding = new Regex(@"^\{Binding\s*(Path=)?(?<path>[^,}\s]*)\s*(,\s*StringFormat='(?<format>[^']*)')?\s*\}$");
        static readonly ConcurrentDictionary<Type, XElement> Roots = new ConcurrentDictionary<Type, XElement>();
        static readonly Regex StaticResource = new Regex(@"^\{StaticResource\s+(?<key>[^}\s]+)\s*\}$");

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var root = Roots.GetOrAdd(callingType, type => type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml"))
                .Select(n => { using (var reader = new StreamReader(type.Assembly.GetManifestResourceStream(n))) return XDocument.Parse(reader.ReadToEnd()).Root; })
                .First(r => (string)r.Attribute(X + "Class") == type.FullName));
            Fill(view, root, (Element)(object)view);
            return view;
        }

        static object Create(XElement node, Element root)
        {
            if (node.Name.LocalName == nameof(DataTemplate))
                return new DataTemplate(() => Create(node.Elements().Single(), root));
            var type = typeof(Element).Assembly.GetType("Xamarin.Forms." + node.Name.LocalName);
            // An element that names no Xamarin.Forms type is dropped here together with its whole
            // subtree, whereas Xamarin.Forms reports a XamlParseException.
            if (type == null) return null;
            var created = Activator.CreateInstance(type);
            Fill(created, node, root);
            return created;
        }

        static void Fill(object target, XElement node, Element root)
        {
            foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == X + "Name")
                {
                    root.Names[attribute.Value] = target;
                    if (target is Element element) element.StyleId = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !attribute.Name.LocalName.Contains("."))
                    Set(target, attribute.Name.LocalName, attribute.Value, root);
            }
            foreach (var child in node.Elements())
            {
                var name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    var property = target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1));
                    var value = property == null ? null : Create(child.Elements().Single(), root);
                    if (value is BindingBase binding) Bind(target, property, binding);
                    else if (value != null) property.SetValue(target, value);
                }
                else if (Create(child, root) is object value)
                    Add(target, value, (string)child.Attribute(X + "Key"));
            }
        }

        static void Add(object parent, object child, string key)
        {
            var contentName = parent.GetType().GetCustomAttribute<ContentPropertyAttribute>()?.Name;
            var content = contentName == null ? null : parent.GetType().GetProperty(contentName);
            if (parent is ResourceDictionary resources) resources[key] = child;
            else if (content?.GetValue(parent) is IList list) list.Add(child);
            else if (content != null) content.SetValue(parent, child);
            else parent.GetType().GetMethod("Add").Invoke(parent, new[] { child });
        }

        static void Set(object target, string name, string text, Element root)
        {
            var type = target.GetType();
            var handler = type.GetEvent(name);
            if (handler != null)
            {
                var method = root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                return;
            }
            var property = type.GetProperty(name);
            // An attribute that names no writable property is skipped quietly here, whereas
            // Xamarin.Forms reports a XamlParseException.
            if (property == null || !property.CanWrite) return;
            var binding = Binding.Match(text);
            var resource = StaticResource.Match(text);
            if (binding.Success)
            {
                var format = binding.Groups["format"];
                Bind(target, property, new Binding { Path = binding.Groups["path"].Value, StringFormat = format.Success ? format.Value : null });
            }
            else if (resource.Success)
            {
                var key = resource.Groups["key"].Value;
                if (Application.Current?.Resources.TryGetValue(key, out var value) != true)
                    throw new XamlParseException($"StaticResource not found for key {key}");
                property.SetValue(target, value);
            }
            else
                property.SetValue(target, Convert(text.StartsWith("{}") ? text.Substring(2) : text, property.PropertyType));
        }

        static void Bind(object target, PropertyInfo property, BindingBase binding) =>
            ((BindableObject)target).Bindings.Add(new KeyValuePair<PropertyInfo, BindingBase>(property, binding));

        static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type == typeof(Type)) return typeof(Element).Assembly.GetType("Xamarin.Forms." + text);
            if (type.IsEnum) return Enum.Parse(type, text);
            var implicitOperator = type.GetMethod("op_Implicit", new[] { typeof(string) });
            return implicitOperator != null ? implicitOperator.Invoke(null, new object[] { text }) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
