// The stand-in phone (stubs/Host): there is no Android here, so this plays the host's part and no more. It sets
// Device.PlatformServices, registers what the Android head registers, points the service client at the address
// given, creates the real App and starts it, marks the pages shown as the platform would (so alerts and
// appearing events reach the app), and shows the screen as numbered text lines that typed commands act on.
using System.Reflection;
using System.Text;
using FormsPlugin.Iconize;
using MellaLio.Apps;
using MellaLio.Apps.Common;
using MellaLio.Apps.DS;
using MellaLio.Apps.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xfx;

namespace MellaLio.Host;

public sealed class Phone : IDisposable
{
    public const string Help = "commands: N (tap) | N text (type into an entry, or pick an item's number) | back | menu | quit; during an alert, type one of its buttons";

    private static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled");

    private readonly UiThread ui = new();
    private readonly Queue<AlertArguments> alerts = new();
    private readonly List<Page> shown = new();
    private readonly List<Action<string>> actions = new();

    public App App { get; private set; }

    /// <summary>How long the phone waits for what a command started before it shows the screen anyway.</summary>
    public TimeSpan Patience { get; } = TimeSpan.FromSeconds(20);

    public AlertArguments Alert => alerts.Count > 0 ? alerts.Peek() : null;

    /// <summary>Starts the app on this thread, which becomes the phone's UI thread.</summary>
    public static Phone Start(string serviceUrl = null)
    {
        var phone = new Phone();
        phone.ui.Thread = Thread.CurrentThread;
        Device.PlatformServices = new PlatformServices(phone.ui);
        Device.Info = new HostDeviceInfo();
        DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        DependencyService.Register<IFileStorage, FileStorage>();
        if (!string.IsNullOrWhiteSpace(serviceUrl))
            Constants.ENDPOINT_URI_REST = serviceUrl.EndsWith("/") ? serviceUrl : serviceUrl + "/";

        // On Android, Xamarin.Forms subscribes to this alert signal and shows a dialog. Here
        // alerts are only queued, and typed commands answer them one at a time.
        MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (page, args) => phone.alerts.Enqueue(args));
        phone.ui.Run(() =>
        {
            phone.App = new App();
            phone.App.PropertyChanged += phone.OnAppPropertyChanged;
            phone.App.SendStart();
        });
        phone.Settle();
        return phone;
    }

    public void Dispose()
    {
        MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        if (App != null) App.PropertyChanged -= OnAppPropertyChanged;
    }

    #region Pages shown

    private IReadOnlyList<Page> ModalStack => App.MainPage.Navigation.ModalStack;

    /// <summary>Android drops the modal pages when the app sets a new main page.</summary>
    private void OnAppPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Application.MainPage))
            while (ModalStack.Count > 0)
                App.MainPage.Navigation.PopModalAsync(false);
    }

    private static void AddShown(Page page, List<Page> pages)
    {
        if (page == null) return;
        pages.Add(page);
        switch (page)
        {
            case MasterDetailPage md:
                AddShown(md.Master, pages);
                AddShown(md.Detail, pages);
                break;
            case NavigationPage nav:
                AddShown(nav.CurrentPage, pages);
                break;
            case TabbedPage tabs:
                AddShown(tabs.CurrentPage, pages);
                break;
        }
    }

    /// <summary>Sends appearing and disappearing as the platform does, and marks the pages shown; returns whether anything changed.</summary>
    private bool UpdatePages()
    {
        var now = new List<Page>();
        AddShown(ModalStack.Count > 0 ? ModalStack[^1] : App.MainPage, now);
        var changed = false;
        foreach (var page in now.Append(App.MainPage).Where(p => !(bool)IsPlatformEnabled.GetValue(p)))
        {
            IsPlatformEnabled.SetValue(page, true);
            changed = true;
        }
        foreach (var page in shown.Except(now).ToList())
        {
            ui.Run(page.SendDisappearing);
            shown.Remove(page);
            changed = true;
        }
        foreach (var page in now.Except(shown).ToList())
        {
            shown.Add(page);
            ui.Run(page.SendAppearing);
            changed = true;
        }
        return changed;
    }

    /// <summary>Lets the app finish what was started (service calls included), until it waits on the user.</summary>
    public void Settle()
    {
        var deadline = DateTime.UtcNow + Patience;
        while (true)
        {
            ui.RunQueued();
            if (UpdatePages()) continue;
            if (ui.Outstanding <= 0 || alerts.Count > 0) { if (!ui.RunQueued()) break; continue; }
            if (DateTime.UtcNow > deadline) break;
            ui.WaitForWork(TimeSpan.FromMilliseconds(50));
        }
    }

    #endregion

    #region Commands

    /// <summary>Carries out one typed command and returns the screen that follows.</summary>
    public string Do(string command)
    {
        command = command.Trim();
        if (alerts.Count > 0)
        {
            var alert = alerts.Peek();
            var accepted = string.Equals(command, alert.Accept, StringComparison.OrdinalIgnoreCase);
            if (accepted || string.Equals(command, alert.Cancel, StringComparison.OrdinalIgnoreCase))
            {
                alerts.Dequeue();
                ui.Run(() => alert.SetResult(accepted));
            }
        }
        else if (command == "back")
        {
            ui.Run(Back);
        }
        else if (command == "menu")
        {
            if (App.MainPage is MasterDetailPage md) ui.Run(() => md.IsPresented = true);
        }
        else
        {
            var parts = command.Split(' ', 2);
            if (int.TryParse(parts[0], out var number) && number >= 1 && number <= actions.Count)
                ui.Run(() => actions[number - 1](parts.Length > 1 ? parts[1] : null));
        }
        Settle();
        return Screen();
    }

    private void Back()
    {
        if (ModalStack.Count > 0)
        {
            if (!ModalStack[^1].SendBackButtonPressed()) App.MainPage.Navigation.PopModalAsync();
        }
        else if (App.MainPage is MasterDetailPage md && md.IsPresented)
        {
            md.IsPresented = false;
        }
        else
        {
            App.MainPage.SendBackButtonPressed();
        }
    }

    #endregion

    #region Screen

    /// <summary>The page on screen: the modal page on top, else the open menu, else the current page.</summary>
    public Page Current
    {
        get
        {
            Page page = ModalStack.Count > 0 ? ModalStack[^1] : App.MainPage;
            while (true)
            {
                switch (page)
                {
                    case MasterDetailPage md: page = md.IsPresented ? md.Master : md.Detail; continue;
                    case NavigationPage nav: page = nav.CurrentPage; continue;
                    case TabbedPage tabs: page = tabs.CurrentPage; continue;
                    default: return page;
                }
            }
        }
    }

    /// <summary>The screen as numbered text lines; the numbers are what commands tap.</summary>
    public string Screen()
    {
        actions.Clear();
        var text = new StringBuilder();
        var page = Current;
        text.AppendLine($"=== {page.Title ?? page.GetType().Name} ===");
        foreach (var item in page.ToolbarItems)
            text.AppendLine($"{Number(_ => ((IMenuItemController)item).Activate())} toolbar: {item.Text}");
        if (page is ContentPage content) Write(content.Content, text, 1);
        if (alerts.Count > 0)
        {
            var alert = alerts.Peek();
            text.AppendLine($"*** alert: {alert.Title}");
            text.AppendLine(Indent(alert.Message, 4));
            text.AppendLine($"    buttons: {string.Join(" | ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}");
        }
        return text.ToString();
    }

    private string Number(Action<string> action)
    {
        actions.Add(action);
        return $"[{actions.Count}]";
    }

    private static string Indent(string text, int depth) => new string(' ', depth) + (text ?? "").Replace("\n", "\n" + new string(' ', depth));

    private void Write(Element element, StringBuilder text, int depth)
    {
        if (element is VisualElement visual && !visual.IsVisible) return;
        var pad = new string(' ', depth * 2);
        var taps = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new();
        if (taps.Count > 0)
        {
            var view = (View)element;
            text.AppendLine($"{pad}{Number(_ => taps.ForEach(t => t.SendTapped(view)))} {string.Join(" · ", Texts(element))}");
            return;
        }
        switch (element)
        {
            case Entry entry:
                var value = entry.IsPassword ? new string('•', entry.Text?.Length ?? 0) : entry.Text;
                text.Append($"{pad}{Number(typed => { if (entry.IsEnabled && typed != null) ((IElementController)entry).SetValueFromRenderer(Entry.TextProperty, typed); })} entry \"{entry.Placeholder}\": {value}");
                if (!entry.IsEnabled) text.Append(" (locked)");
                if (entry is XfxEntry xfx && !string.IsNullOrEmpty(xfx.ErrorText)) text.Append($" ! {xfx.ErrorText}");
                text.AppendLine();
                break;
            case Button button:
                text.AppendLine($"{pad}{Number(_ => { if (button.IsEnabled) ((IButtonController)button).SendClicked(); })} button ({button.Text}){(button.IsEnabled ? "" : " (locked)")}");
                break;
            case Picker picker:
                text.AppendLine($"{pad}{Number(typed => { if (int.TryParse(typed, out var i) && i >= 0 && i < picker.Items.Count) picker.SelectedIndex = i; })} picker \"{picker.Title}\": {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "-")}");
                for (var i = 0; i < picker.Items.Count; i++) text.AppendLine($"{pad}    {i}: {picker.Items[i]}");
                break;
            case ListView list:
                WriteList(list, text, depth);
                break;
            case CustomWebView pdf:
                text.AppendLine($"{pad}pdf view: {pdf.Uri}");
                break;
            case Label label:
                var texts = string.Join(" · ", Texts(label));
                if (texts.Length > 0) text.AppendLine(Indent(texts, depth * 2));
                break;
            case Grid grid when !Interactive(grid):
                foreach (var row in grid.Children.GroupBy(Grid.GetRow).OrderBy(r => r.Key))
                    text.AppendLine($"{pad}{string.Join("  ", row.SelectMany(Texts))}");
                break;
            // Images produce no line at all, where a real screen would draw them.
            case Image:
                break;
            default:
                foreach (var child in ((IElementController)element).LogicalChildren) Write(child, text, depth + 1);
                break;
        }
    }

    private static bool Interactive(Element element) =>
        element is Entry or Button or Picker or ListView || (element as View)?.GestureRecognizers.Count > 0
        || ((IElementController)element).LogicalChildren.Any(Interactive);

    private void WriteList(ListView list, StringBuilder text, int depth)
    {
        var pad = new string(' ', depth * 2);
        var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        if (!list.IsGroupingEnabled)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var row = i; var cell = items[i];
                text.AppendLine($"{pad}{Number(_ => list.NotifyRowTapped(row, cell))} {string.Join(" · ", CellTexts(cell))}{Highlight(cell)}");
            }
            return;
        }
        for (var g = 0; g < items.Count; g++)
        {
            var group = items.GetGroup(g);
            text.AppendLine($"{pad}-- {string.Join(" · ", CellTexts(group.HeaderContent))} --");
            for (var i = 0; i < group.Count; i++)
            {
                var groupIndex = g; var row = i; var cell = group[i];
                text.AppendLine($"{pad}{Number(_ => list.NotifyRowTapped(groupIndex, row, cell))} {string.Join(" · ", CellTexts(cell))}");
            }
        }
    }

    /// <summary>A row whose background stands out from the white list, as a selected menu entry does.</summary>
    private static string Highlight(Cell cell) =>
        cell is ViewCell { View: { } view } && view.BackgroundColor != Color.Default && view.BackgroundColor != Color.White ? " (highlighted)" : "";

    private static IEnumerable<string> CellTexts(Cell cell) => cell switch
    {
        ViewCell viewCell => Texts(viewCell.View),
        TextCell textCell => new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)),
        _ => Enumerable.Empty<string>(),
    };

    /// <summary>The texts a person reads in an element: labels, icons by name, entries, buttons.</summary>
    private static IEnumerable<string> Texts(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible) yield break;
        switch (element)
        {
            case IconLabel icon:
                yield return $"({icon.Text})";
                break;
            case HtmlFormattedLabel html:
                yield return $"html: {html.Text}";
                break;
            case Label label:
                var text = label.FormattedText?.ToString() ?? label.Text;
                if (!string.IsNullOrEmpty(text)) yield return text;
                break;
            case Button button:
                yield return $"({button.Text})";
                break;
            case Entry entry:
                yield return entry.Text;
                break;
            case Image:
                break;
            default:
                foreach (var child in ((IElementController)element).LogicalChildren)
                    foreach (var t in Texts(child)) yield return t;
                break;
        }
    }

    #endregion

    /// <summary>
    /// Fixed values, where a real device reports its own. 1080 by 1920 pixels at a factor of 3
    /// gives the 360 by 640 scaled size.
    /// </summary>
    private sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }
}
