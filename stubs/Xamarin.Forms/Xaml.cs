// Stand-in for Xamarin.Forms' XAML loader (not served here): builds the objects of a XAML file at run time.
// Elements, attributes, property elements, attached properties, content, x:Name/x:Key/x:TypeArguments,
// events wired to the XAML root's methods, {Binding}, {StaticResource} (a missing key throws),
// {DynamicResource} and {DataTemplate Type}. A property that a type here does not have is ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// Options are ignored and nothing is compiled, while Xamarin.Forms compiles XAML marked
        /// Compile at build time.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions options) { }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            var root = XDocument.Parse(xaml).Root;
            var loader = new Loader(view);
            if (view is DataTemplate template)
                template.LoadTemplate = () => new Loader(view).Build(root.Elements().First(), new List<object> { view });
            else
                loader.Fill(view, root, new List<object>());
            if (view is Element element) element.NameScope = loader.Names;
            return view;
        }
    }

    class Loader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";
        readonly object root;
        public readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public Loader(object root) { this.root = root; }

        // A template's content gets a name scope of its own.
        public object Build(XElement e, List<object> scope)
        {
            var content = Create(e, scope);
            if (content is Element element) element.NameScope = Names;
            return content;
        }

        object Create(XElement e, List<object> scope)
        {
            var typeArguments = (string)e.Attribute(X + "TypeArguments");
            var type = typeArguments == null
                ? TypeOf(e.Name)
                : TypeOf(e.Name, "`1")?.MakeGenericType(TypeOf(Qualified(e, typeArguments)));
            if (type == null) throw new XamlParseException("Type " + e.Name + " not found");
            if (type == typeof(DataTemplate))
            {
                var content = e.Elements().First();
                return new DataTemplate { LoadTemplate = () => new Loader(root).Build(content, scope) };
            }
            var obj = Activator.CreateInstance(type);
            Fill(obj, e, scope);
            return obj;
        }

        public void Fill(object obj, XElement e, List<object> outer)
        {
            var scope = new List<object>(outer) { obj };
            foreach (var a in e.Attributes())
            {
                if (a.Name == X + "Name") Names[a.Value] = obj;
                if (a.IsNamespaceDeclaration || a.Name.Namespace != XNamespace.None) continue;
                var value = Value(a.Value, e, scope);
                var dot = a.Name.LocalName.IndexOf('.');
                var owner = dot < 0 ? null : e.GetDefaultNamespace() + a.Name.LocalName.Substring(0, dot);
                Target(obj, owner, a.Name.LocalName.Substring(dot + 1))?.Invoke(value);
            }
            foreach (var c in e.Elements())
            {
                var dot = c.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(obj, c, Create(c, scope));
                    continue;
                }
                var set = Target(obj, c.Name.Namespace + c.Name.LocalName.Substring(0, dot), c.Name.LocalName.Substring(dot + 1));
                if (set != null)
                    foreach (var child in c.Elements()) set(Create(child, scope));
            }
        }

        void AddContent(object obj, XElement c, object child)
        {
            if (obj is IDictionary dictionary)
            {
                var key = (string)c.Attribute(X + "Key");
                if (key != null) dictionary[key] = child;
                return;
            }
            var content = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
            if (content != null) Target(obj, null, content.Name)?.Invoke(child);
        }

        // What setting `name` on obj does: an attached property's static setter, an event handler of the
        // root, a property, or an add to a read-only collection; null when obj has none of them.
        Action<object> Target(object obj, XName owner, string name)
        {
            var ownerType = owner == null ? null : TypeOf(owner);
            if (ownerType != null && !ownerType.IsInstanceOfType(obj))
            {
                var setter = ownerType.GetMethod("Set" + name);
                if (setter == null) return null;
                return value => Assign(obj, setter.GetParameters()[1].ParameterType, value, v => setter.Invoke(null, new[] { obj, v }));
            }
            var ev = obj.GetType().GetEvent(name);
            if (ev != null)
                return value => ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root,
                    root.GetType().GetMethod((string)value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
            var property = obj.GetType().GetProperty(name);
            // Returning null makes Fill skip the attribute or property element, where the
            // Xamarin.Forms loader reports an unknown property as a XamlParseException.
            if (property == null) return null;
            if (property.CanWrite) return value => Assign(obj, property.PropertyType, value, v => property.SetValue(obj, v));
            return value => ((IList)property.GetValue(obj)).Add(value);
        }

        static void Assign(object obj, Type type, object value, Action<object> set)
        {
            if (value is Binding binding && type != typeof(Binding)) ((Element)obj).SetBinding(binding, type, set);
            else set(Values.Convert(value, type));
        }

        object Value(string text, XElement e, List<object> scope)
        {
            // Text that starts with {} is read as a markup extension and throws, whereas
            // Xamarin.Forms treats a leading {} as an escape for literal text.
            if (!text.StartsWith("{")) return text;
            var body = text.Substring(1, text.Length - 2).Trim();
            var space = body.IndexOf(' ');
            var kind = space < 0 ? body : body.Substring(0, space);
            var parts = new List<string>();
            var part = new StringBuilder();
            var quoted = false;
            foreach (var ch in space < 0 ? "" : body.Substring(space + 1))
            {
                if (ch == '\'') quoted = !quoted;
                else if (ch == ',' && !quoted) { parts.Add(part.ToString().Trim()); part.Clear(); }
                else part.Append(ch);
            }
            parts.Add(part.ToString().Trim());
            var first = parts.FirstOrDefault(p => !p.Contains("="));
            var named = parts.Where(p => p.Contains("=")).ToDictionary(p => p.Substring(0, p.IndexOf('=')).Trim(), p => p.Substring(p.IndexOf('=') + 1).Trim());
            switch (kind)
            {
                case "Binding":
                    // Only StringFormat is read, and Mode, Converter, Source and other named
                    // arguments are dropped, though Xamarin.Forms honours them.
                    named.TryGetValue("StringFormat", out var format);
                    return new Binding { Path = first, StringFormat = format };
                case "StaticResource":
                    return Resource(first, scope) ?? throw new XamlParseException("StaticResource not found for key " + first);
                case "DynamicResource":
                    // Looked up once, giving null when missing, while Xamarin.Forms keeps a
                    // DynamicResource target updated when the resource later changes.
                    return Resource(first, scope);
                case "DataTemplate":
                    return new DataTemplate(TypeOf(Qualified(e, first)));
                default:
                    // Extensions such as x:Static, x:Reference or OnPlatform throw here, though
                    // Xamarin.Forms supports them.
                    throw new XamlParseException("Markup extension " + kind + " not supported");
            }
        }

        static object Resource(string key, List<object> scope)
        {
            var dictionaries = scope.AsEnumerable().Reverse()
                .Select(o => o as ResourceDictionary ?? (o as VisualElement)?.Resources ?? (o as Application)?.Resources)
                .Append(Application.Current?.Resources);
            foreach (var d in dictionaries)
                if (d != null && d.TryGetValue(key, out var value)) return value;
            return null;
        }

        static XName Qualified(XElement e, string name)
        {
            var colon = name.IndexOf(':');
            return colon < 0 ? e.GetDefaultNamespace() + name : e.GetNamespaceOfPrefix(name.Substring(0, colon)) + name.Substring(colon + 1);
        }

        Type TypeOf(XName name, string suffix = "")
        {
            var ns = name.NamespaceName;
            if (name.Namespace == X) return Type.GetType("System." + name.LocalName + suffix);
            if (ns == Forms) return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName + suffix);
            if (!ns.StartsWith("clr-namespace:")) return null;
            var parts = ns.Substring(14).Split(';');
            var assembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring(parts[1].IndexOf('=') + 1)) : root.GetType().Assembly;
            return assembly.GetType(parts[0] + "." + name.LocalName + suffix);
        }
    }
}
