// Stand-in for Xamarin.Forms (not served here): the element tree, inherited BindingContext, bindings,
// name scopes and the app-wide services that DraveVo calls. Plain: nothing is rendered or laid out.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>
    /// Carries only Path and StringFormat, with no Mode, Converter or Source. A binding here
    /// therefore only flows from the context to the target, unlike Xamarin.Forms, where two-way
    /// bindings write back to the source.
    /// </summary>
    public class Binding
    {
        public string Path { get; set; }
        public string StringFormat { get; set; }
    }

    public class Element : INotifyPropertyChanged
    {
        object context;
        bool contextSet;
        Element parent;
        readonly List<BindingExpression> bindings = new List<BindingExpression>();
        internal Dictionary<string, object> NameScope;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public Element Parent
        {
            get => parent;
            set { parent = value; if (!contextSet) ContextChanged(); }
        }

        public object BindingContext
        {
            get => contextSet ? context : parent?.BindingContext;
            set { context = value; contextSet = true; ContextChanged(); }
        }

        public IEnumerable<Element> LogicalChildren => ChildElements().Where(c => c != null);
        protected virtual IEnumerable<Element> ChildElements() => Enumerable.Empty<Element>();

        void ContextChanged()
        {
            foreach (var b in bindings) b.Apply(BindingContext);
            foreach (var child in LogicalChildren.ToList())
                if (!child.contextSet) child.ContextChanged();
        }

        internal void SetBinding(Binding binding, Type type, Action<object> set)
        {
            var b = new BindingExpression(binding, type, set);
            bindings.Add(b);
            b.Apply(BindingContext);
        }

        public T FindByName<T>(string name)
        {
            for (var e = this; e != null; e = e.parent)
                if (e.NameScope != null) return e.NameScope.TryGetValue(name, out var o) ? (T)o : default;
            return default;
        }

        protected T Adopt<T>(T child) where T : Element
        {
            if (child != null) child.Parent = this;
            return child;
        }

        // One view of an item source, made from its template with the item as BindingContext.
        protected Element Realize(DataTemplate template, object item)
        {
            var view = (Element)template.CreateContent();
            view.BindingContext = item;
            return Adopt(view);
        }
    }

    class BindingExpression
    {
        readonly Binding binding;
        readonly Type type;
        readonly Action<object> set;
        INotifyPropertyChanged source;

        public BindingExpression(Binding binding, Type type, Action<object> set)
        {
            this.binding = binding;
            this.type = type;
            this.set = set;
        }

        public void Apply(object context)
        {
            if (source != null) source.PropertyChanged -= Changed;
            source = context as INotifyPropertyChanged;
            if (source != null) source.PropertyChanged += Changed;
            Update(context);
        }

        void Changed(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the path's first segment is heard. For Path A.B, a change of B
            // raised by the object held in A is missed, whereas Xamarin.Forms listens along the
            // whole path.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == binding.Path?.Split('.')[0]) Update(sender);
        }

        void Update(object value)
        {
            if (value == null) return;
            if (!string.IsNullOrEmpty(binding.Path) && binding.Path != ".")
                foreach (var name in binding.Path.Split('.'))
                {
                    var property = value?.GetType().GetProperty(name);
                    if (property == null) return;
                    value = property.GetValue(value);
                }
            if (binding.StringFormat != null) value = string.Format(binding.StringFormat, value);
            set(Values.Convert(value, type));
        }
    }

    static class Values
    {
        public static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            var cast = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (cast != null) return cast.Invoke(null, new[] { value });
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsEnum ? Enum.Parse(t, value.ToString(), true) : System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
    }

    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element owner;
        public ElementCollection(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
        }
    }

    public class ResourceDictionary : Dictionary<string, object> { }

    public class VisualElement : Element
    {
        public bool IsVisible { get; set; } = true;
        public ResourceDictionary Resources { get; set; }
    }

    public class View : VisualElement
    {
        public View() { GestureRecognizers = new ElementCollection<GestureRecognizer>(this); }
        public IList<GestureRecognizer> GestureRecognizers { get; }
        protected override IEnumerable<Element> ChildElements() => GestureRecognizers;
    }

    public class DataTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) { LoadTemplate = () => Activator.CreateInstance(type); }
        public Func<object> LoadTemplate { get; set; }
        public object CreateContent() => LoadTemplate();
    }

    public class Command : ICommand
    {
        readonly Action execute;
        public Command(Action execute) { this.execute = execute; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        /// <summary>
        /// Always executable, and it never raises CanExecuteChanged. The Command in Xamarin.Forms
        /// can take a canExecute function and signal when that changes.
        /// </summary>
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute();
    }

    public static class DependencyService
    {
        static readonly ConcurrentDictionary<Type, Lazy<object>> registered = new ConcurrentDictionary<Type, Lazy<object>>();
        public static void Register<T>() where T : class, new() => registered.TryAdd(typeof(T), new Lazy<object>(() => new T()));
        public static T Get<T>() where T : class =>
            registered.Where(r => typeof(T).IsAssignableFrom(r.Key)).Select(r => (T)r.Value.Value).FirstOrDefault();
    }

    public static class Device
    {
        static readonly BlockingCollection<Action> mainThread = new BlockingCollection<Action>();
        /// <summary>
        /// Ignores the flags, which Xamarin.Forms records to turn on experimental features.
        /// </summary>
        public static void SetFlags(IReadOnlyList<string> flags) { }
        /// <summary>
        /// Only queues the action, and nothing runs until RunMainThread drains the queue, whereas
        /// Xamarin.Forms posts it to the platform UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => mainThread.Add(action);

        // For the phone: runs the posted work on the calling (main) thread until none comes for `quiet`.
        public static void RunMainThread(TimeSpan quiet)
        {
            while (mainThread.TryTake(out var action, quiet)) action();
        }

        internal static void ClearMainThread()
        {
            while (mainThread.TryTake(out _)) { }
        }
    }

    public enum OSAppTheme { Unspecified, Light, Dark }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme theme) { RequestedTheme = theme; }
        public OSAppTheme RequestedTheme { get; }
    }
}
