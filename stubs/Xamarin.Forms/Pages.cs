// Stand-in for Xamarin.Forms (not served here): Application, pages, Shell and navigation as DraveVo uses
// them. A page is sent Appearing/Disappearing when it is shown or hidden: MainPage set, Shell item
// chosen, push, pop. The phone stand-in drives start, sleep, resume and theme changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        Page mainPage;

        public Application()
        {
            Current = this;
            // Dropping queued main-thread work when an app is built happens only in this stub; the
            // Application constructor in Xamarin.Forms does not clear pending
            // BeginInvokeOnMainThread actions.
            Device.ClearMainThread();
        }

        public static Application Current { get; set; }
        public ResourceDictionary Resources { get; set; }
        /// <summary>
        /// A plain property here, while in Xamarin.Forms setting UserAppTheme also raises
        /// RequestedThemeChanged.
        /// </summary>
        public OSAppTheme UserAppTheme { get; set; }
        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage?.SendDisappearing();
                mainPage = Adopt(value);
                value.SendAppearing();
            }
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        protected override IEnumerable<Element> ChildElements() => new[] { mainPage };

        // For the phone: what the OS tells the app.
        public void SendStart() => OnStart();
        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();
        public void SendRequestedThemeChanged(OSAppTheme theme) => RequestedThemeChanged?.Invoke(this, new AppThemeChangedEventArgs(theme));
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    public class Page : VisualElement
    {
        View titleView;
        internal readonly List<Page> Pushed = new List<Page>();

        public string Title { get; set; }
        internal View TitleView { get => titleView; set => titleView = Adopt(value); }
        public INavigation Navigation => new PageNavigation(this);

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected override IEnumerable<Element> ChildElements() => Pushed.Prepend<Element>(titleView);

        // The page on screen when this one is shown: the top of its stack, else its root.
        internal Page Shown => Pushed.LastOrDefault() ?? Root;
        internal virtual Page Root => this;
        internal void SendAppearing() => Shown?.OnAppearing();
        internal void SendDisappearing() => Shown?.OnDisappearing();

        internal void Push(Page page)
        {
            SendDisappearing();
            Pushed.Add(Adopt(page));
            page.OnAppearing();
        }

        internal Page Pop()
        {
            var page = Pushed.LastOrDefault();
            if (page == null) return null;
            page.OnDisappearing();
            Pushed.Remove(page);
            SendAppearing();
            return page;
        }
    }

    class PageNavigation : INavigation
    {
        readonly Page page;
        public PageNavigation(Page page) { this.page = page; }

        Page Host
        {
            get
            {
                Element e = page;
                while (e != null && !(e is Shell || e is NavigationPage)) e = e.Parent;
                return (Page)e ?? throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            }
        }

        public Task PushAsync(Page page)
        {
            Host.Push(page);
            // Completes at once with no animation, while the Xamarin.Forms task finishes after the
            // push transition.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => Task.FromResult(Host.Pop());
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Append(content);
    }

    public class NavigationPage : Page
    {
        readonly Page root;
        public NavigationPage(Page root) { this.root = Adopt(root); }
        public Page CurrentPage => Shown;
        internal override Page Root => root;
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Append(root);
    }

    public enum FlyoutBehavior { Disabled, Flyout, Locked }

    [ContentProperty("Items")]
    public class Shell : Page
    {
        DataTemplate flyoutHeaderTemplate;
        ShellContent currentItem;

        public Shell() { Items = new ElementCollection<Element>(this); }
        public IList<Element> Items { get; }
        public FlyoutBehavior FlyoutBehavior { get; set; } = FlyoutBehavior.Flyout;
        public View FlyoutHeader { get; private set; }
        public Page CurrentPage => Shown;

        public DataTemplate FlyoutHeaderTemplate
        {
            get => flyoutHeaderTemplate;
            set
            {
                flyoutHeaderTemplate = value;
                FlyoutHeader = Adopt((View)value.CreateContent());
            }
        }

        public ShellContent CurrentItem
        {
            get => currentItem ?? Items.OfType<ShellContent>().FirstOrDefault();
            set
            {
                SendDisappearing();
                Pushed.Clear();
                currentItem = value;
                value.page = null; // a chosen item shows a new page from its template
                SendAppearing();
            }
        }

        internal override Page Root => CurrentItem?.Page;
        protected override IEnumerable<Element> ChildElements() => base.ChildElements().Append(FlyoutHeader).Concat(Items);

        public static View GetTitleView(Page page) => page.TitleView;
        public static void SetTitleView(Page page, View view) => page.TitleView = view;
    }

    public class ShellContent : Element
    {
        internal Page page;
        public string Title { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        internal Page Page => page ?? (page = Adopt((Page)ContentTemplate.CreateContent()));
        protected override IEnumerable<Element> ChildElements() => new[] { page };
    }

    public class FlyoutItem : Element { }
}
