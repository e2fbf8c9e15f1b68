// Stand-in for Xamarin.Forms (not served here): the controls, layouts and item views that DraveVo's XAML
// and C# use, with only the members they touch (other attributes are ignored by the loader).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Label : View
    {
        FormattedString formattedText;
        /// <summary>
        /// Text and the other properties in this file are plain properties that raise no
        /// PropertyChanged, unlike the bindable properties of Xamarin.Forms.
        /// </summary>
        public string Text { get; set; }
        public FormattedString FormattedText { get => formattedText; set => formattedText = Adopt(value); }
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Append(formattedText);
    }

    [ContentProperty("Spans")]
    public class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementCollection<Span>(this); }
        public IList<Span> Spans { get; }
        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
        protected override IEnumerable<Element> ChildElements() => Spans;
    }

    public class Span : Element
    {
        public string Text { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public ICommand Command { get; set; }
        public event EventHandler Clicked;

        // For the phone: the user presses the button.
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            Command?.Execute(null);
        }
    }

    public class GestureRecognizer : Element { }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public ICommand Command { get; set; }
        public event EventHandler Tapped;

        // For the phone: the user taps the view that holds this recognizer.
        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, EventArgs.Empty);
            Command?.Execute(null);
        }
    }

    public class ImageSource
    {
        /// <summary>
        /// Every string becomes a FileImageSource here, even an http address, while Xamarin.Forms
        /// turns an absolute non-file URI string into a UriImageSource instead.
        /// </summary>
        public static implicit operator ImageSource(string file) => new FileImageSource { File = file };
        public override string ToString() => null;
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => File;
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public bool CachingEnabled { get; set; }
        public override string ToString() => Uri?.ToString();
    }

    public class FontImageSource : ImageSource { }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class WebViewSource
    {
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
        public override string ToString() => Url;
    }

    public class WebView : View
    {
        public WebViewSource Source { get; set; }
        public int Reloads { get; private set; }
        /// <summary>
        /// Only counts calls, while in Xamarin.Forms, Reload reloads the content being shown.
        /// </summary>
        public void Reload() => Reloads++;
    }

    public class BoxView : View { }

    [ContentProperty("Content")]
    public class ContentView : View
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Append(content);
    }

    public class ScrollView : ContentView { }

    public class Frame : ContentView { }

    [ContentProperty("Children")]
    public class Layout : View
    {
        internal IEnumerable ItemsSource;
        internal DataTemplate ItemTemplate;
        public Layout() { Children = new ElementCollection<View>(this); }
        public IList<View> Children { get; }
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Concat(Children);

        internal void Rebuild()
        {
            if (ItemsSource == null || ItemTemplate == null) return;
            Children.Clear();
            // Children are rebuilt only when the source or the template is set. Unlike
            // Xamarin.Forms, later adds or removes in an ObservableCollection source never show
            // up.
            foreach (var item in ItemsSource) Children.Add((View)Realize(ItemTemplate, item));
        }
    }

    public class StackLayout : Layout { }

    public class Grid : Layout { }

    public class AbsoluteLayout : Layout { }

    public static class BindableLayout
    {
        public static IEnumerable GetItemsSource(Layout layout) => layout.ItemsSource;

        public static void SetItemsSource(Layout layout, IEnumerable source)
        {
            layout.ItemsSource = source;
            layout.Rebuild();
        }

        public static void SetItemTemplate(Layout layout, DataTemplate template)
        {
            layout.ItemTemplate = template;
            layout.Rebuild();
        }
    }

    [ContentProperty("View")]
    public class ViewCell : Element
    {
        View view;
        public View View { get => view; set => view = Adopt(value); }
        protected override IEnumerable<Element> ChildElements() => new[] { view };
    }

    public class ItemsView : View
    {
        IEnumerable itemsSource;
        DataTemplate itemTemplate;
        List<Element> items = new List<Element>();

        public IEnumerable ItemsSource { get => itemsSource; set { itemsSource = value; Rebuild(); } }
        public DataTemplate ItemTemplate { get => itemTemplate; set { itemTemplate = value; Rebuild(); } }
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Concat(items);

        void Rebuild()
        {
            // Like BindableLayout here, this takes a snapshot and ignores later collection change
            // events, which a Xamarin.Forms CollectionView or ListView shows as they happen.
            items = itemTemplate == null || itemsSource == null
                ? new List<Element>()
                : itemsSource.Cast<object>().Select(item => Realize(itemTemplate, item)).ToList();
        }
    }

    public class CollectionView : ItemsView { }

    public class ListView : ItemsView { }

    public class CarouselView : ItemsView
    {
        object currentItem;
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        public object CurrentItem
        {
            get => currentItem;
            set
            {
                var previous = currentItem;
                currentItem = value;
                if (!Equals(previous, value)) CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(value));
            }
        }
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(object currentItem) { CurrentItem = currentItem; }
        public object CurrentItem { get; }
    }

    // Tags that DraveVo's XAML declares and nothing reads here.
    public class Color { }

    public class Style { }

    public class Setter { }

    public class OnPlatform<T> { }

    public class On { }
}
