// Stand-in for the Android phone that hosts DraveVo: does what MainActivity and the screen do. It creates
// the App, shows its MainPage, runs the main thread's posted work, prints the screen as text and turns
// the user's commands (open, tap, swipe, day, back, resume, push, online, offline, theme) into the
// touches and OS events the app would get.
using Com.OneSignal;
using DraveVo;
using DraveVo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Controls;

public class Phone
{
    public App App { get; }

    public Phone(string deviceId, bool online)
    {
        OneSignal.Current.DeviceId = deviceId;
        Connectivity.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        App = new App();
        App.SendStart();
        Settle();
    }

    // The setting: points every service of the app at the campus API at baseUrl (on this machine).
    public static void PointServicesAt(string baseUrl)
    {
        string At(string uri) => baseUrl.TrimEnd('/') + new Uri(uri).AbsolutePath;
        CalendarApi.UriService = At(CalendarApi.UriService);
        NotificationApi.UriService = At(NotificationApi.UriService);
        CheckInApi.UriService = At(CheckInApi.UriService);
        ConfigDataApi.UriService = At(ConfigDataApi.UriService);
        PaymentApi.UriService = At(PaymentApi.UriService);
        StudentInfoApi.UriService = At(StudentInfoApi.UriService);
        StudentInfoApi.UriCardStatusService = At(StudentInfoApi.UriCardStatusService);
    }

    // A phone runs the app's background tasks at once; a small machine's thread pool would queue them.
    static Phone() => ThreadPool.SetMinThreads(32, 32);

    // Waits until the app's background work has posted its results to the main thread, and runs them.
    static void Settle()
    {
        do Device.RunMainThread(TimeSpan.FromMilliseconds(500));
        while (ThreadPool.PendingWorkItemCount > 0);
    }

    public Page CurrentPage => App.MainPage switch
    {
        Shell shell => shell.CurrentPage,
        NavigationPage navigation => navigation.CurrentPage,
        var page => page,
    };

    public string Do(string command)
    {
        var space = command.IndexOf(' ');
        var verb = space < 0 ? command : command[..space];
        var arg = space < 0 ? "" : command[(space + 1)..].Trim();
        var refusal = verb switch
        {
            "open" => Open(arg),
            "tap" => Tap(arg),
            "swipe" => Find<CarouselView>() is CarouselView carousel ? Set(() => carousel.CurrentItem = carousel.ItemsSource.Cast<object>().ElementAt(int.Parse(arg) - 1)) : "no carousel here",
            "day" => Find<Calendar>() is Calendar calendar ? Set(() => calendar.TapDay(DateTime.Parse(arg))) : "no calendar here",
            "back" => Set(() => CurrentPage.Navigation.PopAsync()),
            "resume" => Set(() => { App.SendSleep(); App.SendResume(); }),
            "push" => Set(() => OneSignal.Current.OpenNotification("", new Dictionary<string, object> { ["page"] = arg })),
            "online" => Set(() => Connectivity.NetworkAccess = NetworkAccess.Internet),
            "offline" => Set(() => Connectivity.NetworkAccess = NetworkAccess.None),
            "theme" => Set(() => App.SendRequestedThemeChanged(Enum.Parse<OSAppTheme>(arg, true))),
            _ => "unknown command: " + command,
        };
        Settle();
        return (refusal == null ? "" : "(" + refusal + ")\n") + Screen();
    }

    static string Set(Action action)
    {
        action();
        return null;
    }

    string Open(string title)
    {
        if (App.MainPage is not Shell shell || shell.FlyoutBehavior == FlyoutBehavior.Disabled) return "the flyout is disabled";
        var item = shell.Items.OfType<ShellContent>().FirstOrDefault(c => c.Title == title);
        if (item == null) return "no flyout item " + title;
        shell.CurrentItem = item;
        return null;
    }

    string Tap(string text)
    {
        var element = Visible(CurrentPage).FirstOrDefault(e => Text(e)?.Contains(text) == true);
        if (element is Button button) return Set(button.SendClicked);
        for (var e = element; e != null; e = e.Parent)
            if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                return Set(() => tap.SendTapped(view));
        return "nothing to tap at " + text;
    }

    T Find<T>() => Visible(CurrentPage).OfType<T>().FirstOrDefault();

    static IEnumerable<Element> Visible(Element e)
    {
        if (e is VisualElement { IsVisible: false } || e is GestureRecognizer) yield break;
        yield return e;
        if (e is Label) yield break;
        foreach (var child in e.LogicalChildren.Where(c => c is not Page).SelectMany(Visible)) yield return child;
    }

    static string Text(Element e) => e switch
    {
        Label label => label.FormattedText?.ToString() ?? label.Text,
        Button button => "[" + button.Text + "]",
        Image image when image.Source?.ToString() is string source => "image " + source,
        WebView web when web.Source != null => "web " + web.Source + (web.Reloads > 0 ? " (reloaded " + web.Reloads + "x)" : ""),
        _ => null,
    };

    public string Screen()
    {
        var page = CurrentPage;
        var lines = new List<string>();
        var title = Shell.GetTitleView(page) is View titleView ? string.Join(" ", Visible(titleView).Select(Text).Where(t => t != null)) : page.Title ?? (App.MainPage as Shell)?.CurrentItem.Title;
        lines.Add("== " + title + " ==");
        if (App.MainPage is Shell shell)
        {
            var header = new List<string>();
            if (shell.FlyoutHeader != null) Print(shell.FlyoutHeader, "", header);
            lines.Add("flyout " + (shell.FlyoutBehavior == FlyoutBehavior.Disabled ? "disabled" : "enabled") + ": " + string.Join(" ", header) + " | theme " + App.UserAppTheme);
            lines.Add("flyout items: " + string.Join(" | ", shell.Items.OfType<ShellContent>().Select(c => c.Title)));
            lines.Add("--");
        }
        if (page is ContentPage content && content.Content != null) Print(content.Content, "", lines);
        return string.Join("\n", lines);
    }

    // Every visible text, image and web address in tree order; each item of a list starts with "- ".
    static void Print(Element e, string indent, List<string> lines)
    {
        if (e is VisualElement { IsVisible: false } || e is GestureRecognizer) return;
        var text = new string(Text(e)?.Where(c => c < '\uE000' || c > '\uF8FF').ToArray()); // icon-font glyphs show as nothing here
        if (!string.IsNullOrWhiteSpace(text)) lines.Add(indent + text.Trim());
        if (e is Label) return;
        var items = e is ItemsView || e is Layout layout && BindableLayout.GetItemsSource(layout) != null;
        foreach (var child in e.LogicalChildren)
        {
            var at = lines.Count;
            Print(child, items ? indent + "  " : indent, lines);
            if (items && lines.Count > at) lines[at] = indent + "- " + lines[at][(indent.Length + 2)..];
        }
    }
}
