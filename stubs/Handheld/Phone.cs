// The handheld: does what Android and MAUI's platform do for the app, and nothing more. It installs
// the platform's stand-ins, creates MainApplication, opens the App's window, starts MainActivity,
// then acts out each command as the user or the device would and tells what the screen shows.
using System.Collections;
using System.Reflection;
using Android.Content;
using Belbeza;
using Com.Cipherlab.Barcode;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;

namespace Handheld;

public class Phone : IDisposable
{
    static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);
    readonly MainLoop loop = new MainLoop();
    readonly PhoneNetwork network = new PhoneNetwork();
    readonly List<string> alerts = new List<string>();
    MauiContext mauiContext;
    Window window;
    MainActivity activity;

    public Phone(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        DispatcherProvider.SetCurrent(loop);
        Install(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataFolder, "preferences.json")));
        Install(typeof(SecureStorage), "SetDefault", new FileSecureStorage(Path.Combine(dataFolder, "secure.json")));
        Install(typeof(Connectivity), "SetCurrent", network);
    }

    static void Install(Type essential, string setter, object implementation) =>
        essential.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, [implementation]);

    // as Android starts the app: the application, its window, then the main activity
    public string Start() => Act(() =>
    {
        // MainApplication gets a zero handle and no ownership transfer here, where Android passes
        // the handle of the application's Java peer.
        var application = new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        mauiContext = new MauiContext(new PlatformServices(application.Services, ShowAlert));
        window = (Window)application.Application.CreateWindow(new ActivationState(mauiContext));
        var handler = new WindowHandlerStandIn();
        handler.SetMauiContext(mauiContext);
        window.Handler = handler;
        activity = new MainActivity();
        activity.PerformCreate(null);
    });

    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string command = words[0] == "" ? "show" : words[0];
        string all = words.Length > 1 ? words[1].Trim() : "";
        string[] nameAndText = all.Split(' ', 2);
        string name = nameAndText[0];
        string rest = nameAndText.Length > 1 ? nameAndText[1] : "";
        // "type" sets an Entry's whole text in one assignment, so TextChanged fires once and not
        // once per key as on a phone. "rfid" broadcasts a tag with a fixed signal strength and PC
        // word, where a real reader reports what it measured.
        return command switch
        {
            "show" => Act(() => { }),
            "type" => Act(() => Find<Entry>(name).Text = rest),
            "check" => Act(() => Find<CheckBox>(name).IsChecked = rest == "on"),
            "pick" => Act(() => Find<Picker>(name).SelectedIndex = int.Parse(rest)),
            "tap" => Act(() => Tap(all)),
            "aim" => Act(() => ReaderManager.CodeInFront = all),
            "scan" => Act(() => activity.SendBroadcast(new Intent("com.cipherlab.barcodebaseapi.PASS_DATA_2_APP").PutExtra("Decoder_Data", all))),
            "rfid" => Act(() => activity.SendBroadcast(TagRead(all))),
            "network" => Act(() => network.NetworkAccess = all == "none" ? NetworkAccess.None : NetworkAccess.Internet),
            "quit" => Act(Dispose),
            _ => "unknown command: " + command + "\n",
        };
    }

    public void Dispose()
    {
        if (activity == null) return;
        var closing = activity;
        activity = null;
        closing.PerformDestroy();
    }

    // the RFID service's broadcast of one tag read
    static Intent TagRead(string epc) => new Intent("com.cipherlab.rfidservice.SERVICE_TAG_DATA")
        .PutExtra("type", 0).PutExtra("response", 0).PutExtra("rssi", -50.0).PutExtra("PC", "3000")
        .PutExtra("EPC", epc).PutExtra("TID", "").PutExtra("ReadData", "")
        .PutExtra("EPC_length", epc.Length / 2).PutExtra("TID_length", 0).PutExtra("ReadData_length", 0);

    // runs one step on the main thread, lets the app finish what it started, then tells the screen
    public string Act(Action step)
    {
        var before = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(loop);
        try
        {
            loop.Post(_ => step(), null);
            do
            {
                if (!loop.Pump(Patience, e => alerts.Add("ERROR " + (e is TargetInvocationException ? e.InnerException : e).Message)))
                    alerts.Add("ERROR the app is still busy");
            } while (AttachPages());
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(before);
        }
        var screen = string.Concat(alerts.Select(a => a + "\n")) + Screen();
        alerts.Clear();
        return screen;
    }

    Task<bool> ShowAlert(Page page, AlertArguments alert)
    {
        // The alert is answered with true at once, unlike MAUI on a phone, where the task
        // completes only when the user closes the dialog. A question the app asks therefore always
        // gets its accept answer.
        alerts.Add("ALERT " + alert.Title + ": " + alert.Message);
        return Task.FromResult(true);
    }

    // gives each page of the window a handler, as the platform does when a page is shown
    bool AttachPages()
    {
        bool attached = false;
        void Attach(Page page)
        {
            if (page.Handler == null)
            {
                ViewHandler handler = page is NavigationPage ? new NavigationHandlerStandIn() : new PageHandlerStandIn();
                handler.SetMauiContext(mauiContext);
                page.Handler = handler;
                attached = true;
            }
            if (page is NavigationPage navigation)
                foreach (var child in navigation.Navigation.NavigationStack) Attach(child);
        }
        if (window?.Page != null) Attach(window.Page);
        return attached;
    }

    Page TopPage()
    {
        Page page = window?.Page;
        while (page is NavigationPage navigation) page = navigation.CurrentPage;
        return page;
    }

    T Find<T>(string name) where T : Element =>
        Elements(TopPage()).OfType<T>().FirstOrDefault(e => e.StyleId == name)
        ?? throw new ArgumentException("no " + typeof(T).Name + " " + name + " on this page");

    void Tap(string name)
    {
        var element = Elements(TopPage()).FirstOrDefault(e =>
            (e is Button b && (b.StyleId == name || b.Text == name)) || (e is ImageButton i && i.StyleId == name))
            ?? throw new ArgumentException("no button " + name + " on this page");
        if (element is Button button) button.SendClicked();
        else ((ImageButton)element).SendClicked();
    }

    static IEnumerable<Element> Elements(Element root)
    {
        if (root == null) yield break;
        yield return root;
        foreach (var child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
            foreach (var element in Elements(child)) yield return element;
    }

    string Screen()
    {
        var page = TopPage();
        if (page == null) return "(no page)\n";
        var lines = new List<string> { "== " + page.Title };
        foreach (var element in Elements(page))
        {
            string name = element.StyleId == null ? "" : " " + element.StyleId;
            switch (element)
            {
                case Label label: lines.Add("Label: " + label.Text); break;
                case Entry entry: lines.Add("Entry" + name + ": " + entry.Text); break;
                case CheckBox box: lines.Add("CheckBox" + name + ": " + (box.IsChecked ? "on" : "off")); break;
                case Button button: lines.Add("Button" + name + ": " + button.Text); break;
                case ImageButton image: lines.Add("ImageButton" + name + ": " + (image.Source as FileImageSource)?.File); break;
                case Picker picker:
                    lines.Add("Picker" + name + ": " + picker.SelectedIndex + " " + picker.SelectedItem);
                    foreach (var item in (IEnumerable)picker.ItemsSource ?? Array.Empty<object>()) lines.Add("  item: " + item);
                    break;
                case CollectionView list:
                    foreach (var item in (IEnumerable)list.ItemsSource ?? Array.Empty<object>())
                    {
                        var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                        var cell = (View)template.CreateContent();
                        cell.BindingContext = item;
                        lines.Add("  item: " + string.Join(" | ", Elements(cell).OfType<Label>().Select(l => l.Text)));
                    }
                    break;
            }
        }
        return string.Join("\n", lines) + "\n";
    }

    // MAUI's platform services, with the platform's way of showing an alert
    class PlatformServices(IServiceProvider services, Func<Page, AlertArguments, Task<bool>> alert) : IKeyedServiceProvider
    {
        public object GetService(Type serviceType) => services.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) =>
            serviceType == typeof(Func<Page, AlertArguments, Task<bool>>) && "Microsoft.Maui.Controls.DisplayAlert".Equals(serviceKey)
                ? alert
                : ((IKeyedServiceProvider)services).GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("no service " + serviceType);
    }

    class WindowHandlerStandIn() : ElementHandler<IWindow, object>(ElementMapper)
    {
        protected override object CreatePlatformElement() => new object();
    }

    class PageHandlerStandIn() : ViewHandler<IView, object>(ViewMapper)
    {
        protected override object CreatePlatformView() => new object();
    }

    // shows at once the stack that the navigation page asks for
    class NavigationHandlerStandIn() : ViewHandler<IStackNavigationView, object>(ViewMapper, NavigationCommands)
    {
        static readonly CommandMapper<IStackNavigationView, NavigationHandlerStandIn> NavigationCommands = new(ViewCommandMapper)
        {
            [nameof(IStackNavigation.RequestNavigation)] = (handler, view, request) => view.NavigationFinished(((NavigationRequest)request).NavigationStack),
        };

        protected override object CreatePlatformView() => new object();
    }
}
