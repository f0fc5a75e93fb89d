// Stands in for the phone's screen and user under MAUI on net10.0: plain handlers give the app, the
// window, its pages and their views a MauiContext (pages then show alerts, NavigationPage pushes and
// pops, modals open, views animate), the alerts, action sheets, prompts, toasts and the biometric
// prompt are printed and answered from typed lines (a web view shows what it loads and reports it
// loaded), and the lines also set bound values, run commands, tap what the screen shows, type in its
// fields, pick from pickers, search, go back, sleep and resume the app.
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Map = Microsoft.Maui.Controls.Maps.Map;
using Pin = Microsoft.Maui.Controls.Maps.Pin;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Networking;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace DALSALIN.Host;

public class Phone
{
    /// <summary>One main thread for the process: MAUI's statics keep the dispatcher they first saw.</summary>
    public static readonly MainLoop MainThread = new();

    readonly TextWriter output;
    readonly List<(string Text, Func<string, bool> Answer)> dialogs = new();
    IMauiContext context;
    string shownPage, shownDialog;

    public Phone(TextWriter output, Device device = null)
    {
        this.output = output;
        Device = device ?? new();
        Device.Install(MainThread);
        Device.Opened += uri => Print("opened: " + uri);
        MainThread.Crashed = ex => Print($"crash: {ex.GetType().Name}: {ex.Message}");
        Toast.Shown += toast => Print("toast: " + toast.Text);
        CrossFingerprint.Current.Prompt = (request, _) =>
        {
            var result = new TaskCompletionSource<FingerprintAuthenticationResult>();
            Ask($"biometric prompt: {request.Title} / {request.Reason} [yes] [no] [cancel]", answer =>
            {
                var status = answer switch
                {
                    "yes" => FingerprintAuthenticationResultStatus.Succeeded,
                    "no" => FingerprintAuthenticationResultStatus.Failed,
                    "cancel" => FingerprintAuthenticationResultStatus.Canceled,
                    _ => (FingerprintAuthenticationResultStatus?)null,
                };
                return status != null && result.TrySetResult(new FingerprintAuthenticationResult { Status = status.Value });
            });
            return result.Task;
        };
    }

    public Device Device { get; }

    public Window Window { get; private set; }

    /// <summary>The page on top: the last modal, else the window's page, inside its navigation.</summary>
    public Page CurrentPage
    {
        get
        {
            var page = Window?.Navigation.ModalStack.LastOrDefault() ?? Window?.Page;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                page = container.CurrentPage;
            }
            return page;
        }
    }

    /// <summary>
    /// Installs the app whose MauiProgram.CreateMauiApp is given (its version name is its assembly's
    /// version), starts it, opens its window and raises OnStart, as the platform does.
    /// </summary>
    public void Open(Func<MauiApp> createMauiApp)
    {
        Android.Runtime.DeviceState.VersionName = createMauiApp.Method.DeclaringType.Assembly.GetName().Version.ToString(3);
        Run(() =>
        {
            var app = createMauiApp();
            context = new MauiContext(new Services(app.Services, this));
            var application = app.Services.GetRequiredService<IApplication>();
            Attach(application);
            Window = (Window)application.CreateWindow(new ActivationState(context));
            Window.ModalPushing += (_, e) => Attach(e.Modal);
            Attach(Window);
            ((IWindow)Window).Created();
            ((IWindow)Window).Activated();
        });
    }

    /// <summary>Runs an action on the main thread, then lets the app work until it waits for the user.</summary>
    public void Run(Action action)
    {
        MainThread.Dispatch(action);
        MainThread.RunUntilIdle(() => dialogs.Count > 0);
    }

    /// <summary>
    /// The user's session: each typed line acts on the page shown, until the input ends or the user
    /// relaunches the app (then true). Given the app's MauiProgram.CreateMauiApp, the app is opened at
    /// the first line that does not set the device up (network, biometrics, notifications): device
    /// lines typed before any other line take effect before the app opens.
    /// </summary>
    public bool Run(TextReader input, bool echo, Func<MauiApp> createMauiApp = null)
    {
        var shown = createMauiApp == null;
        void Start()
        {
            if (!shown)
            {
                Open(createMauiApp);
            }
            Show(false);
            shown = true;
        }
        if (shown)
        {
            Start();
        }
        for (string line; (line = input.ReadLine()) != null;)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#'))
            {
                continue;
            }
            var opening = !shown && line.Split(' ')[0] is not ("network" or "biometrics" or "notifications");
            if (opening)
            {
                Start();
            }
            if (echo)
            {
                Print("> " + line);
            }
            if (line == "relaunch")
            {
                return true;
            }
            Run(() => Do(line));
            if (shown)
            {
                Show(line == "show" && !opening);
            }
        }
        if (!shown)
        {
            Start();
        }
        return false;
    }

    void Do(string line)
    {
        var (verb, rest) = line.IndexOf(' ') is var i and > 0 ? (line[..i], line[(i + 1)..].Trim()) : (line, "");
        switch (verb)
        {
            case "answer":
                if (dialogs.Count == 0)
                {
                    Print("(nothing to answer)");
                }
                else if (!dialogs[^1].Answer(rest))
                {
                    Print("(no such button: " + rest + ")");
                }
                break;
            case "back":
                if (!((IWindow)Window).BackButtonClicked())
                {
                    Print("(nothing to go back to)");
                }
                break;
            case "sleep":
                ((IWindow)Window).Deactivated();
                ((IWindow)Window).Stopped();
                break;
            case "resume":
                ((IWindow)Window).Resumed();
                ((IWindow)Window).Activated();
                break;
            case "network":
                Device.NetworkAccess = rest == "off" ? NetworkAccess.None : NetworkAccess.Internet;
                break;
            case "biometrics":
                Device.Fingerprint = rest != "off";
                break;
            case "notifications":
                Android.Runtime.DeviceState.NotificationsEnabled = rest != "off";
                break;
            case "show":
                break;
            case "tap":
                Tap(rest);
                break;
            case "pick":
                Pick(rest);
                break;
            case "type" when rest.IndexOf('=') is var at and > 0:
                Type(rest[..at].Trim(), rest[(at + 1)..].Trim());
                break;
            case "search":
                Search(rest);
                break;
            default:
                if (line.IndexOf('=') is var eq and > 0)
                {
                    SetValue(line[..eq].Trim(), line[(eq + 1)..].Trim());
                }
                else
                {
                    RunCommand(verb, rest.Length > 0 ? rest : null);
                }
                break;
        }
    }

    void SetValue(string path, string text)
    {
        object target = CurrentPage?.BindingContext;
        var names = path.Split('.');
        PropertyInfo property = null;
        for (int n = 0; n < names.Length && target != null; n++)
        {
            // "Items[2]" names the third item of a list value, as a row of it shown on the page.
            var item = names[n].Split('[', ']');
            property = Property(target, item[0]);
            if (n < names.Length - 1)
            {
                target = property?.GetValue(target);
                target = item.Length > 1 ? (target as System.Collections.IList)?[int.Parse(item[1])] : target;
            }
        }
        if (property?.CanWrite != true)
        {
            Print("(no such value: " + path + ")");
            return;
        }
        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        property.SetValue(target, text.Length == 0 && type != typeof(string) ? null
            : type.IsEnum ? Enum.Parse(type, text, true)
            : Row(text) is { } row && type.IsInstanceOfType(row) ? row
            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
    }

    /// <summary>The row "List[i]" of a list the page's view model shows (as the user picks it in a picker or list), else null.</summary>
    object Row(string text) =>
        text.Split('[', ']') is [var list, var index, ""] && int.TryParse(index, out var i) && CurrentPage.BindingContext is { } model
        && Property(model, list)?.GetValue(model) is System.Collections.IList rows && i < rows.Count ? rows[i] : null;

    void RunCommand(string name, string parameter)
    {
        var model = CurrentPage?.BindingContext;
        var command = Property(model, name)?.GetValue(model) as ICommand;
        if (command == null)
        {
            Print("(no such command: " + name + ")");
        }
        else if (!command.CanExecute(parameter))
        {
            Print("(" + name + " can't run now)");
        }
        else
        {
            command.Execute(parameter);
        }
    }

    /// <summary>The elements on the screen, in order; a hidden one is left out with what it holds.</summary>
    static IEnumerable<Element> Shown(Element element)
    {
        if (element is VisualElement { IsVisible: false })
        {
            yield break;
        }
        yield return element;
        foreach (var child in Children(element).SelectMany(Shown))
        {
            yield return child;
        }
    }

    static bool Shows(Element element, string text) => new[]
    {
        element.AutomationId, element.StyleId, SemanticProperties.GetDescription(element),
        (element as Label)?.Text ?? (element as Label)?.FormattedText?.ToString(), (element as Button)?.Text, (element as RadioButton)?.Content as string,
    }.Any(t => string.Equals(t?.Trim(), text, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Taps what shows that text (the n-th such, from 0, where rows repeat it; in a list, its n-th
    /// row): the button, check box, radio button, switch or tappable view that holds it.
    /// </summary>
    void Tap(string text)
    {
        var index = 0;
        var shown = Shown(CurrentPage).Where(e => Shows(e, text)).ToList();
        if (shown.Count == 0 && text.LastIndexOf(' ') is var space and > 0 && int.TryParse(text[(space + 1)..], out index))
        {
            shown = Shown(CurrentPage).Where(e => Shows(e, text[..space])).ToList();
        }
        if (shown.FirstOrDefault() is ListView list && ((ITemplatedItemsView<Cell>)list).TemplatedItems is var rows && index < rows.Count)
        {
            var cell = rows[index];
            Tap((cell as ViewCell)?.View, text);
            list.NotifyRowTapped(index, cell);
            return;
        }
        if (shown.FirstOrDefault() is ItemsView items)
        {
            Tap(Rows(items).ElementAtOrDefault(index), text);
            return;
        }
        Tap(shown.ElementAtOrDefault(index), text);
    }

    /// <summary>
    /// The finger lands on the view shown, on what it holds (drawn over it) and on what holds it (drawn
    /// under it): the first of these that takes a tap takes it; a list's row is selected.
    /// </summary>
    void Tap(Element shown, string text)
    {
        Element previous = null;
        foreach (var element in shown == null ? [] : Shown(shown).Concat(Holders(shown)))
        {
            if (element is VisualElement { IsEnabled: false } and (Button or ImageButton or CheckBox or RadioButton or Switch))
            {
                Print("(" + text + " can't be tapped now)");
                return;
            }
            var row = previous;
            previous = element;
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return;
                case ImageButton button:
                    ((IButtonController)button).SendClicked();
                    return;
                case SelectableItemsView list when list.SelectionMode != SelectionMode.None && row?.Parent == list:
                    if (list.SelectionMode == SelectionMode.Single)
                    {
                        list.SelectedItem = row.BindingContext;
                    }
                    else if (!list.SelectedItems.Remove(row.BindingContext))
                    {
                        list.SelectedItems.Add(row.BindingContext);
                    }
                    return;
                case CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    return;
                case RadioButton radio:
                    radio.IsChecked = true;
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap:
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                        .Invoke(tap, [view, null]);
                    return;
            }
        }
        if (shown == null)
        {
            Print("(nothing to tap: " + text + ")");
        }
    }

    /// <summary>The view and the views that hold it, up to the page.</summary>
    static IEnumerable<Element> Holders(Element element)
    {
        for (; element != null; element = element.Parent)
        {
            yield return element;
        }
    }

    /// <summary>
    /// Chooses the item of that text in the picker shown that lists it; an item of two lines is typed
    /// with its lines joined by " / ", or as its first line.
    /// </summary>
    void Pick(string text)
    {
        bool Lists(string item) => item == text || item?.Replace("\n", " / ") == text || item?.Split('\n')[0] == text;
        var picker = Shown(CurrentPage).OfType<Picker>().FirstOrDefault(p => p.IsEnabled && p.Items.Any(Lists));
        if (picker == null)
        {
            Print("(nothing to pick: " + text + ")");
            return;
        }
        picker.SelectedIndex = picker.Items.IndexOf(picker.Items.First(Lists));
    }

    /// <summary>
    /// Types the text in the field shown of that placeholder, AutomationId or x:Name, as a user does:
    /// the field is focused, takes the text key by key in place of what it held, then the keyboard's
    /// done key is pressed and the field is left.
    /// </summary>
    void Type(string field, string text)
    {
        if (Shown(CurrentPage).OfType<DatePicker>().FirstOrDefault(d => d.IsEnabled && Shows(d, field)) is { } datePicker)
        {
            // a date picker: the day chosen in its calendar
            datePicker.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
            return;
        }
        if (Shown(CurrentPage).OfType<InputView>().FirstOrDefault(e => e.Placeholder == field || Shows(e, field)) is not { } entry)
        {
            Print("(no such field: " + field + ")");
            return;
        }
        ((IView)entry).IsFocused = true;
        entry.Text = text.Length == 0 ? "" : text[..1];
        foreach (var key in text.Skip(1))
        {
            entry.Text += key;
        }
        (entry as Entry)?.SendCompleted();
        (entry as Editor)?.SendCompleted();
        ((IView)entry).IsFocused = false;
    }

    /// <summary>Types the text in the search bar shown and presses its search key; no text clears the bar.</summary>
    void Search(string text)
    {
        if (Shown(CurrentPage).OfType<SearchBar>().FirstOrDefault() is not { } bar)
        {
            Print("(no search bar)");
            return;
        }
        bar.Text = text;
        if (text.Length > 0)
        {
            ((ISearchBarController)bar).OnSearchButtonPressed();
        }
    }

    /// <summary>An element's children; a list view's are its rows, made as the screen shows them.</summary>
    static IEnumerable<Element> Children(Element element) => element switch
    {
        ListView list => ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().Select(cell => cell.View),
        ItemsView items => Rows(items),
        _ => ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>(),
    };

    /// <summary>A collection view's rows: a view of its template for each item, made anew when its items change.</summary>
    static IEnumerable<Element> Rows(ItemsView list)
    {
        var items = list.ItemsSource?.Cast<object>().ToList() ?? [];
        if (!((IElementController)list).LogicalChildren.Select(row => row.BindingContext).SequenceEqual(items))
        {
            list.ClearLogicalChildren();
            foreach (var item in items)
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var row = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                row.BindingContext = item;
                list.AddLogicalChild(row);
            }
        }
        return ((IElementController)list).LogicalChildren;
    }

    /// <summary>
    /// Prints the page shown with its view model's values that are set, its commands and the dialog
    /// open over it, unless that is what was printed last.
    /// </summary>
    public void Show(bool again)
    {
        var screen = new StringWriter();
        Show(CurrentPage, screen);
        var page = screen.ToString().TrimEnd();
        var dialog = dialogs.Count > 0 ? dialogs[^1].Text : null;
        if (again || page != shownPage)
        {
            Print(page);
        }
        if (dialog != null && (again || dialog != shownDialog))
        {
            Print(dialog);
        }
        (shownPage, shownDialog) = (page, dialog);
    }

    static void Show(Page page, TextWriter screen)
    {
        if (page == null)
        {
            return;
        }
        screen.WriteLine($"page: {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")}");
        // what each web view loads: its address, or the page the app wrote
        foreach (var web in Shown(page).OfType<WebView>().Select(w => (w.Source as HtmlWebViewSource)?.Html ?? (w.Source as UrlWebViewSource)?.Url))
        {
            if (!string.IsNullOrEmpty(web))
            {
                screen.WriteLine("  web: " + web);
            }
        }
        var model = page.BindingContext;
        if (model == null)
        {
            return;
        }
        var commands = new List<string>();
        foreach (var property in Properties(model))
        {
            var value = Get(property, model);
            if (value is ICommand)
            {
                commands.Add(property.Name);
            }
            else if (value != null && value.GetType().Assembly == model.GetType().Assembly && !value.GetType().IsEnum)
            {
                foreach (var inner in Properties(value))
                {
                    PrintValue(screen, property.Name + "." + inner.Name, Get(inner, value));
                }
            }
            else
            {
                PrintValue(screen, property.Name, value);
            }
        }
        // What the page shows besides its view model's values: a map with its region and pins, and
        // the views that show items of their own (a banner, a row), with the item's values.
        foreach (var view in Shown(page).Skip(1))
        {
            if (view is Map map)
            {
                var pins = map.GetType().GetProperties().Where(p => typeof(IEnumerable<Pin>).IsAssignableFrom(p.PropertyType))
                    .SelectMany(p => (IEnumerable<Pin>)p.GetValue(map)).Select(pin => pin.Label);
                var region = map.VisibleRegion;
                screen.WriteLine(FormattableString.Invariant(
                    $"  {map.StyleId}: region {region?.Center.Latitude:0.####}, {region?.Center.Longitude:0.####} within {region?.Radius.Miles:0.#} mi; pins: {string.Join(", ", pins)}"));
            }
            else if (view.BindingContext is { } item && item != model && item != view.Parent?.BindingContext && item.GetType().Assembly == model.GetType().Assembly)
            {
                foreach (var property in Properties(item))
                {
                    PrintValue(screen, view.GetType().Name + "." + property.Name, Get(property, item));
                }
            }
        }
        if (commands.Count > 0)
        {
            screen.WriteLine("  commands: " + string.Join(", ", commands));
        }
    }

    static object Get(PropertyInfo property, object model)
    {
        try
        {
            return property.GetValue(model);
        }
        catch (TargetInvocationException)
        {
            return null;
        }
    }

    static IEnumerable<PropertyInfo> Properties(object model) =>
        model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly == model.GetType().Assembly && Property(model, p.Name).DeclaringType == p.DeclaringType);

    /// <summary>The property of that name; where a view model hides its base's (new), its own.</summary>
    static PropertyInfo Property(object target, string name)
    {
        for (var type = target?.GetType(); type != null; type = type.BaseType)
        {
            if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly) is { } property)
            {
                return property;
            }
        }
        return null;
    }

    static void PrintValue(TextWriter screen, string name, object value)
    {
        var text = value switch
        {
            null or false or 0 or 0d or 0m => null,
            string s => s.Length == 0 ? null : '"' + s + '"',
            IEnumerable<string> list => list.Any() ? string.Join("; ", list) : null,
            System.Collections.ICollection items => items.Count == 0 ? null : $"[{items.Count} items]",
            IFormattable or bool or Enum => Convert.ToString(value, CultureInfo.InvariantCulture),
            _ => null,
        };
        if (text != null)
        {
            screen.WriteLine($"  {name} = {text}");
        }
    }

    void Print(string text)
    {
        lock (output)
        {
            output.WriteLine(text);
        }
    }

    void Ask(string text, Func<string, bool> answer)
    {
        (string, Func<string, bool>) dialog = default;
        dialog = (text, reply =>
        {
            if (!answer(reply))
            {
                return false;
            }
            dialogs.Remove(dialog);
            return true;
        });
        dialogs.Add(dialog);
    }

    static string Buttons(params IEnumerable<string> buttons) => string.Join(" ", buttons.Where(b => b != null).Select(b => "[" + b + "]"));

    Task<bool> Alert(Page page, AlertArguments alert)
    {
        var result = new TaskCompletionSource<bool>();
        Ask($"alert: {alert.Title} / {alert.Message} {Buttons(alert.Accept, alert.Cancel)}", answer =>
            (Same(answer, alert.Accept) || Same(answer, alert.Cancel) || answer.Length == 0) && result.TrySetResult(Same(answer, alert.Accept)));
        return result.Task;
    }

    Task<string> ActionSheet(Page page, ActionSheetArguments sheet)
    {
        var result = new TaskCompletionSource<string>();
        var buttons = sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null).ToList();
        Ask($"action sheet: {sheet.Title} {Buttons(buttons)}", answer =>
            buttons.FirstOrDefault(b => Same(answer, b)) is { } button && result.TrySetResult(button));
        return result.Task;
    }

    Task<string> Prompt(Page page, PromptArguments prompt)
    {
        var result = new TaskCompletionSource<string>();
        Ask($"prompt: {prompt.Title} / {prompt.Message} (answer <text> or {prompt.Cancel})", answer =>
            result.TrySetResult(Same(answer, prompt.Cancel) ? null : answer));
        return result.Task;
    }

    static bool Same(string answer, string button) => button != null && string.Equals(answer, button, StringComparison.OrdinalIgnoreCase);

    /// <summary>Gives an element shown on the screen its handler (a window, a page and its views, a navigation page).</summary>
    void Attach(IElement element)
    {
        if (element == null || element.Handler != null)
        {
            return;
        }
        IElementHandler handler = element switch
        {
            IApplication => new ApplicationHandler(),
            IWindow => new WindowHandler(this),
            IStackNavigationView => new NavigationHandler(this),
            IScrollView => new ScrollHandler(),
            IWebView => new WebViewHandler(),
            _ => new PageHandler(),
        };
        handler.SetMauiContext(context);
        element.Handler = handler;
        if (element is ContentPage page)
        {
            page.DescendantAdded += (_, e) => Attach(e.Element as IView);
            foreach (var view in Views(page))
            {
                Attach(view);
            }
        }
    }

    static IEnumerable<IView> Views(IVisualTreeElement element) =>
        element.GetVisualChildren().SelectMany(child => (child is IView view ? [view] : Enumerable.Empty<IView>()).Concat(Views(child)));

    class ApplicationHandler() : ElementHandler<IApplication, object>(new PropertyMapper<IApplication, ApplicationHandler>())
    {
        protected override object CreatePlatformElement() => new();
    }

    /// <summary>A page or a view: it takes the focus where the app moves it.</summary>
    class PageHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, PageHandler>(), new CommandMapper<IView, PageHandler>
    {
        [nameof(IView.Focus)] = (handler, view, request) => ((FocusRequest)request).TrySetResult(view.IsFocused = true),
    })
    {
        protected override object CreatePlatformView() => new();
    }

    /// <summary>A scroll view: it scrolls where the app asks at once.</summary>
    class ScrollHandler() : ViewHandler<IScrollView, object>(new PropertyMapper<IScrollView, ScrollHandler>(), new CommandMapper<IScrollView, ScrollHandler>
    {
        [nameof(IScrollView.RequestScrollTo)] = (handler, view, request) => view.ScrollFinished(),
    })
    {
        protected override object CreatePlatformView() => new();
    }

    /// <summary>A web view: it loads its source at once and reports it loaded, as a browser does.</summary>
    class WebViewHandler() : ViewHandler<IWebView, object>(new PropertyMapper<IWebView, WebViewHandler>
    {
        [nameof(IWebView.Source)] = (handler, view) =>
        {
            if (view.Source != null)
            {
                MainThread.Dispatch(() => view.Navigated(WebNavigationEvent.NewPage, (view.Source as UrlWebViewSource)?.Url, WebNavigationResult.Success));
            }
        },
    })
    {
        protected override object CreatePlatformView() => new();
    }

    class WindowHandler(Phone phone) : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandler>
    {
        [nameof(IWindow.Content)] = (handler, window) => handler.phone.Attach(window.Content),
    })
    {
        readonly Phone phone = phone;

        protected override object CreatePlatformElement() => new();
    }

    /// <summary>Shows the pages of a navigation request at once, then reports it finished.</summary>
    class NavigationHandler(Phone phone) : ViewHandler<IStackNavigationView, object>(new PropertyMapper<IStackNavigationView, NavigationHandler>(),
        new CommandMapper<IStackNavigationView, NavigationHandler>
        {
            [nameof(IStackNavigation.RequestNavigation)] = (handler, view, request) =>
            {
                var stack = ((NavigationRequest)request).NavigationStack;
                foreach (var page in stack)
                {
                    handler.phone.Attach(page);
                }
                MainThread.Dispatch(() => view.NavigationFinished(stack));
            },
        })
    {
        readonly Phone phone = phone;

        protected override object CreatePlatformView() => new();
    }

    /// <summary>The app's services, with the host's answers to alerts, action sheets and prompts.</summary>
    class Services(IServiceProvider app, Phone phone) : IServiceProvider, IKeyedServiceProvider
    {
        public object GetService(Type serviceType) => app.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)phone.Alert,
            "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string>>)phone.ActionSheet,
            "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string>>)phone.Prompt,
            _ => (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} for key {serviceKey}");
    }
}
