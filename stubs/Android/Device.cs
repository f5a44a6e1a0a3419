// Stands in for Android: the phone itself. Device is the stand-in's own class, not an Android type: it
// holds the back stack, the UI queue, the network state, the locale and the app's resources, and runs
// the phone's commands for the Phone program and for tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android
{
    public class Device
    {
        internal const string ConnectivityChange = "android.net.conn.CONNECTIVITY_CHANGE";
        internal readonly Assembly App;
        internal readonly Resources Resources;
        internal readonly string RootNamespace;
        internal readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal readonly List<(BroadcastReceiver Receiver, Context Context, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, Context, IntentFilter)>();
        internal string Locale = "en";
        internal bool Network = true;
        readonly List<Toast> toasts = new List<Toast>();
        readonly List<string> handed = new List<string>();
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, Dictionary<string, string>> strings = new Dictionary<string, Dictionary<string, string>>();
        Thread ui;

        /// <summary>A phone with the app of this assembly installed: its Resource class is the one that
        /// the assembly's ResourceDesigner attribute names, its resource files are embedded in it.</summary>
        public Device(Assembly app)
        {
            App = app;
            Resources = new Resources(this);
            Type designer = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName, true);
            RootNamespace = designer.Namespace;
            foreach (Type kind in designer.GetNestedTypes())
                ids[kind.Name] = kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
                    .ToDictionary(f => f.Name, f => (int)f.GetValue(null));
        }

        /// <summary>The activity on top of the back stack (a tab bar, not its tab), null when the app is closed.</summary>
        public Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        internal Activity Shown => Top?.tabHost?.Current ?? Top;

        /// <summary>Makes the [Application] class, runs its OnCreate, then starts the MainLauncher activity.</summary>
        public void Launch()
        {
            ui = Thread.CurrentThread;
            MakeApplication();
            Type main = App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(new Intent(null, main));
            Settle(false);
        }

        /// <summary>Runs one phone command and the UI work it set off; returns the screen, or the line
        /// that says what was wrong with the command.</summary>
        public string Execute(string commandLine)
        {
            ui = Thread.CurrentThread;
            bool answered = false;
            while (queue.TryTake(out Action pending))
            {
                pending();
                answered = true;
            }
            // An answer that came in since the last command is what `wait` waits for.
            string line = commandLine.Trim('\r', '\n');
            string wrong = answered && line == "wait" ? null : Run(line);
            return wrong ?? Screen();
        }

        string Run(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1);
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            View view;
            string wrong;
            switch (command)
            {
                case "screen":
                case "quit":
                    return null;
                case "wait":
                    Settle(true);
                    return null;
                case "back":
                    Dialog top = TopDialog();
                    if (top != null && top.cancelable)
                        top.Hide();
                    else if (top == null && Top != null)
                        Close(Top);
                    break;
                case "network":
                    if (rest != "on" && rest != "off")
                        return "? usage: network on|off";
                    SetNetwork(rest == "on");
                    break;
                case "rotate":
                    Locale = Java.Util.Locale.Default.Language;
                    foreach (Activity a in new[] { Top, Shown }.Distinct().Where(a => a != null))
                        a.OnConfigurationChanged(new Configuration { Locale = new Java.Util.Locale(Locale) });
                    break;
                case "restore":
                    Restore();
                    break;
                case "press":
                    Dialog dialog = TopDialog();
                    if (dialog == null)
                        return "? no dialog on the screen";
                    Button button = dialog.Buttons().FirstOrDefault(b => b.Text == rest);
                    if (button == null)
                        return "? no button \"" + rest + "\" in the dialog";
                    if (button.Enabled)
                        button.Tap();
                    break;
                case "tab":
                    if (Top?.tabHost == null)
                        return "? no tab bar on the screen";
                    if (TopDialog() != null)
                        return "? a dialog covers the screen";
                    int tab = Top.tabHost.tabs.FindIndex(t => t.Tag == rest);
                    if (tab < 0)
                        return "? no tab " + rest;
                    Top.tabHost.CurrentTab = tab;
                    break;
                case "open":
                    WebView web = Views(Top).Concat(Views(Shown)).OfType<WebView>().FirstOrDefault();
                    if (web == null)
                        return "? no web page on the screen";
                    if (web.client == null || !web.client.ShouldOverrideUrlLoading(web, rest))
                        web.LoadUrl(rest);
                    break;
                case "type":
                    string name = rest.Split(' ')[0];
                    if ((wrong = Find(name, out view)) != null)
                        return wrong;
                    if (!(view is EditText field))
                        return "? " + name + " is not a text field";
                    if (field.Enabled)
                    {
                        field.RequestFocus(FocusSearchDirection.Down);
                        field.Error = null; // as on Android, typed keys clear the field's error
                        field.Text = rest.Length > name.Length ? rest.Substring(name.Length + 1) : "";
                    }
                    break;
                case "tap":
                    if ((wrong = Find(rest, out view)) != null)
                        return wrong;
                    if (view.Enabled)
                        view.Tap();
                    break;
                case "item":
                case "select":
                    if (args.Length != 2)
                        return "? usage: " + command + " ID POS";
                    if ((wrong = Find(args[0], out view)) != null)
                        return wrong;
                    BaseAdapter adapter = command == "item" ? (view as ListView)?.Adapter : (view as Spinner)?.Adapter;
                    if (adapter == null)
                        return "? " + args[0] + " is not a " + (command == "item" ? "list" : "spinner") + " with items";
                    if (!int.TryParse(args[1], out int position) || position < 0 || position >= adapter.Count)
                        return "? no position " + args[1] + " in " + args[0];
                    if (view.Enabled && command == "select")
                        ((Spinner)view).SetSelection(position);
                    else if (view.Enabled && adapter.IsEnabled(position))
                        ((ListView)view).RaiseItemClick(position);
                    break;
                default:
                    return "? unknown command: " + line;
            }
            Settle(false);
            return null;
        }

        /// <summary>Runs the posted UI work; while a progress dialog shows, waits for more (30 s at most).
        /// With first, it first waits for the next posted work.</summary>
        void Settle(bool first)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            if (first && queue.TryTake(out Action next, TimeSpan.FromSeconds(30)))
                next();
            while (true)
            {
                while (queue.TryTake(out Action work))
                    work();
                TimeSpan left = end - DateTime.UtcNow;
                if (!VisibleDialogs().Any(d => d is ProgressDialog) || left <= TimeSpan.Zero || !queue.TryTake(out Action later, left))
                    return;
                later();
            }
        }

        internal void Post(Action work) => queue.Add(work);

        internal void RunOnUi(Action work)
        {
            if (Thread.CurrentThread == ui)
                work();
            else
                queue.Add(work);
        }

        string Find(string name, out View view)
        {
            view = null;
            if (name == "")
                return "? which view? (an id of Resource.Id, or a number)";
            if (!ids["Id"].TryGetValue(name, out int id) && !int.TryParse(name, out id))
                return "? no view " + name;
            Dialog dialog = TopDialog();
            if (dialog != null)
                view = dialog.content?.FindViewById(id);
            else if (Top != null)
                view = Shown.FindViewById(id) ?? Top.FindViewById(id);
            if (view != null && view.Shown)
                return null;
            return dialog != null ? "? a dialog covers the screen" : "? no view " + name + " on the screen";
        }

        // The back stack

        internal void StartActivity(Intent intent)
        {
            // An intent with no activity class is only noted as going to another app. On Android
            // it is resolved against the installed apps' intent filters, and startActivity throws
            // ActivityNotFoundException when nothing matches.
            if (intent.type == null)
                handed.Add((intent.action + " " + intent.data).Trim());
            else
                Post(() => Open(intent));
        }

        internal Activity Make(Intent intent, Activity parent, Bundle saved)
        {
            var activity = (Activity)Activator.CreateInstance(intent.type);
            activity.device = this;
            activity.Intent = intent;
            activity.parent = parent;
            activity.restore = saved;
            return activity;
        }

        void Open(Intent intent)
        {
            Activity old = Top;
            var finishing = new List<Activity>();
            int match = (intent.flags & ActivityFlags.ClearTop) != 0 ? Stack.FindLastIndex(a => a.GetType() == intent.type) : -1;
            if (match >= 0)
                finishing = Stack.GetRange(match, Stack.Count - match);
            old?.MoveTo(2);
            Stack.RemoveAll(finishing.Contains);
            Activity activity = Make(intent, null, null);
            Stack.Add(activity);
            activity.MoveTo(3);
            if (old != null && !finishing.Contains(old) && Stack.Contains(old))
            {
                if ((old.Intent.flags & ActivityFlags.NoHistory) != 0 || old.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Close(old);
                else
                    old.MoveTo(1);
            }
            finishing.ForEach(Destroy);
        }

        /// <summary>Finishes the activity (a tab finishes its tab bar); the one below comes back.</summary>
        internal void Close(Activity activity)
        {
            activity = activity.parent ?? activity;
            int index = Stack.IndexOf(activity);
            if (index < 0)
                return;
            Stack.RemoveAt(index);
            if (index == Stack.Count)
            {
                activity.MoveTo(2);
                if (Top != null && Top.killed)
                    Stack[Stack.Count - 1] = Make(Top.Intent, null, Top.saved);
                Top?.MoveTo(3);
            }
            Destroy(activity);
        }

        void Destroy(Activity activity)
        {
            if (!activity.killed)
                activity.MoveTo(0);
            // Dialogs and receivers tied to a destroyed activity, or to one of its tabs, are
            // dropped without a word. On Android, finishing an activity with a dialog still
            // showing logs a leaked window, and a receiver it never unregistered is logged as
            // leaked.
            Dialogs.RemoveAll(d => d.context == activity || (d.context as Activity)?.parent == activity);
            Receivers.RemoveAll(r => r.Context == activity || (r.Context as Activity)?.parent == activity);
        }

        /// <summary>The system kills the app in the background, then brings back its top screen from the
        /// state it saved; the screens below come back the same way when they are shown again.</summary>
        void Restore()
        {
            if (Top == null)
                return;
            Top.MoveTo(2);
            foreach (Activity activity in Stack)
            {
                activity.saved = activity.Save();
                activity.MoveTo(1);
                activity.killed = true;
            }
            Dialogs.Clear();
            Receivers.Clear();
            while (queue.TryTake(out _)) { }
            MakeApplication();
            Stack[Stack.Count - 1] = Make(Top.Intent, null, Top.saved);
            Top.MoveTo(3);
        }

        void MakeApplication()
        {
            Type type = App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (type == null)
                return;
            var application = (Application)Activator.CreateInstance(type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.device = this;
            application.OnCreate();
        }

        void SetNetwork(bool on)
        {
            if (Network == on)
                return;
            Network = on;
            foreach (var r in Receivers.Where(r => r.Filter.action == ConnectivityChange).ToList())
                Post(() => r.Receiver.OnReceive(r.Context, new Intent(ConnectivityChange)));
        }

        internal void Register(BroadcastReceiver receiver, Context context, IntentFilter filter)
        {
            if (!Receivers.Any(r => r.Receiver == receiver && r.Context == context))
                Receivers.Add((receiver, context, filter));
        }

        /// <summary>
        /// A toast stays listed until the next print of the screen. An Android toast shows for a
        /// set length of time instead.
        /// </summary>
        internal void Show(Toast toast) => toasts.Add(toast);

        IEnumerable<Dialog> VisibleDialogs() => Dialogs.Where(d => Top != null && (d.context == Top || d.context == Shown));

        Dialog TopDialog() => VisibleDialogs().LastOrDefault();

        // Resources

        internal int IdOf(string kind, string name) =>
            ids.TryGetValue(kind, out var names) && names.TryGetValue(name, out int id) ? id : throw new Resources.NotFoundException("no Resource." + kind + "." + name);

        internal string NameOf(string kind, int id) =>
            ids.TryGetValue(kind, out var names) ? names.FirstOrDefault(n => n.Value == id).Key : null;

        Stream Open(string folder, string name) => App.GetManifestResourceNames()
            .Where(n => n.StartsWith(folder + "/" + name + ".", StringComparison.OrdinalIgnoreCase))
            .Select(n => App.GetManifestResourceStream(n)).FirstOrDefault();

        internal string Text(int id)
        {
            string name = NameOf("String", id) ?? "";
            lock (strings)
                foreach (string folder in new[] { "values-" + Locale, "values" })
                {
                    if (!strings.TryGetValue(folder, out var texts))
                    {
                        strings[folder] = texts = new Dictionary<string, string>();
                        foreach (string file in App.GetManifestResourceNames().Where(n => n.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase) && n.EndsWith(".xml")))
                            foreach (XElement e in XDocument.Load(App.GetManifestResourceStream(file)).Root.Elements("string"))
                                texts[(string)e.Attribute("name")] = e.Value;
                    }
                    if (texts.TryGetValue(name, out string text))
                        return text;
                }
            throw new Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        internal string DrawableName(string name)
        {
            using (Stream file = Open("drawable", name ?? ""))
                return file != null ? name : throw new Resources.NotFoundException("no drawable file for " + name);
        }

        internal View Inflate(Context context, int id)
        {
            string name = NameOf("Layout", id);
            return Inflate(context, name ?? throw new Resources.NotFoundException("Layout resource ID #0x" + id.ToString("x")));
        }

        View Inflate(Context context, string name)
        {
            using (Stream file = Open("layout", name) ?? throw new Resources.NotFoundException("no layout file for " + name))
                return Build(context, XDocument.Load(file).Root);
        }

        /// <summary>Makes the view of one layout element: the class of that name, else a plain View or
        /// ViewGroup; android:id, android:text, android:visibility, android:src and android:background
        /// as on Android; an include puts the other layout's root in its place.</summary>
        View Build(Context context, XElement element)
        {
            string Attribute(string name) => element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;
            string Reference(string value, string kind) => value != null && value.StartsWith("@" + kind + "/") ? value.Substring(kind.Length + 2) : null;
            string kindName = element.Name.LocalName.Split('.').Last();
            View view;
            if (kindName == "include")
                view = Inflate(context, Reference(Attribute("layout"), "layout"));
            else
            {
                Type type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == kindName && !t.IsAbstract && typeof(View).IsAssignableFrom(t));
                // A tag that names no stub view class inflates as a plain View, or as a ViewGroup
                // when it has children. Android's inflater throws an InflateException for a class
                // it cannot find.
                view = type != null ? (View)Activator.CreateInstance(type, context) : element.HasElements ? new ViewGroup(context) : new View(context);
                view.kind = kindName;
            }
            view.inflated = true;
            string id = Attribute("id");
            if (id != null)
                view.Id = IdOf("Id", id.Substring(id.IndexOf('/') + 1));
            string text = Attribute("text");
            if (view is TextView textView && text != null)
                textView.Text = Reference(text, "string") is string s ? Text(IdOf("String", s)) : text;
            string visibility = Attribute("visibility");
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (Reference(Attribute("background"), "drawable") is string background)
                view.background = new Graphics.Drawables.Drawable { name = DrawableName(background) };
            if (view is ImageView image && Reference(Attribute("src"), "drawable") is string src)
                image.image = DrawableName(src);
            // Child elements written inside a list or spinner element are skipped here. On
            // Android, adding child views to an AdapterView throws UnsupportedOperationException.
            if (view is ViewGroup group && !(view is AdapterView))
                foreach (XElement child in element.Elements())
                    group.AddView(Build(context, child));
            return view;
        }

        // The screen

        /// <summary>The screen as the phone prints it: the activity, its shown views with an id, any shown
        /// dialog, the toasts since the last print, the web page's address, what went to another app.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            Activity top = Top, shown = Shown;
            if (top == null)
                screen.AppendLine("== the app is closed ==");
            else
            {
                screen.Append("== ").Append(top.LocalClassName);
                if (top.tabHost != null)
                    screen.Append(": ").Append(top.tabHost.CurrentTabTag).Append(" (tabs: ").Append(string.Join(", ", top.tabHost.tabs.Select(t => t.Tag))).Append(')');
                if (shown.Title != null)
                    screen.Append(" \"").Append(Escape(shown.Title)).Append('"');
                screen.AppendLine(" ==");
                if (top.tabHost != null)
                    screen.AppendLine("tabs TabWidget \"" + string.Join(" | ", top.tabHost.tabs.Select(t => Escape(t.label))) + "\"");
                Print(screen, top.content, "");
                if (shown != top)
                    Print(screen, shown.content, "");
            }
            foreach (Dialog dialog in VisibleDialogs())
            {
                if (dialog is ProgressDialog progress)
                    screen.AppendLine("progress: \"" + Escape(progress.message) + "\"");
                else if (dialog is AlertDialog alert)
                    screen.AppendLine("dialog: \"" + Escape(alert.message) + "\"" + string.Concat(alert.buttons.Where(b => b != null).Select(b => " [" + b.Text + (b.Enabled ? "]" : " (disabled)]"))));
                else
                {
                    screen.AppendLine("dialog:");
                    Print(screen, dialog.content, "  ");
                }
            }
            foreach (Toast toast in toasts)
                screen.AppendLine("toast: " + string.Join(" | ", Views(toast.View).Select(v => v is TextView t ? Escape(t.Text) : v is ImageView i && Image(i) != null ? "[" + Image(i) + "]" : "").Where(s => s != "")));
            toasts.Clear();
            foreach (WebView web in Views(top).Concat(Views(shown)).OfType<WebView>().Distinct())
                screen.AppendLine("web: " + web.url);
            foreach (string intent in handed)
                screen.AppendLine("another app: " + intent);
            handed.Clear();
            return screen.ToString().TrimEnd();
        }

        void Print(StringBuilder screen, View view, string indent)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            if (view.Id != -1 || (!view.inflated && !(view is ViewGroup) && !(view is WebView)))
                screen.Append(indent).AppendLine(Line(view));
            if (view is ListView list && list.Adapter != null)
                for (int i = 0; i < list.Adapter.Count; i++)
                    screen.Append(indent).Append("  ").Append(i).Append(": ")
                        .Append(string.Join(" | ", Views(list.Adapter.GetView(i, null, list)).Where(v => v is TextView || (v as ImageView)?.image != null)
                            .Select(v => v is TextView t ? Escape(t.Text) : "[" + ((ImageView)v).image + "]")))
                        .AppendLine(list.Adapter.IsEnabled(i) ? "" : " (disabled)");
            if (view is Spinner spinner && spinner.Adapter != null)
                for (int i = 0; i < spinner.Adapter.Count; i++)
                    screen.Append(indent).Append("  ").Append(i).Append(": ").Append(Escape(spinner.Adapter.ItemText(i)))
                        .AppendLine(i == spinner.selected ? " (selected)" : "");
            if (view is ViewGroup group && !(view is AdapterView))
                foreach (View child in group.children)
                    Print(screen, child, indent);
        }

        string Line(View view)
        {
            var line = new StringBuilder(view.Id == -1 ? "-" : NameOf("Id", view.Id) ?? view.Id.ToString());
            line.Append(' ').Append(view.kind);
            if (view is TextView text)
                line.Append(" \"").Append(Escape(text.Text)).Append('"');
            if (view is ImageView image && Image(image) != null)
                line.Append(" [").Append(Image(image)).Append(']');
            if (view is ProgressBar bar)
                line.Append(' ').Append(bar.Progress).Append('/').Append(bar.Max);
            if (view is TextView field && field.Error != null)
                line.Append(" error \"").Append(Escape(field.Error)).Append('"');
            if (view is CheckBox box && box.Checked)
                line.Append(" (checked)");
            if (!view.Enabled)
                line.Append(" (disabled)");
            return line.ToString();
        }

        static string Image(ImageView view) => view.image ?? view.background?.name;

        static string Escape(string text) => (text ?? "").Replace("\n", "\\n");

        /// <summary>The shown views of a tree, in layout order (a list's rows are not in it).</summary>
        internal static IEnumerable<View> Views(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group && !(view is AdapterView))
                foreach (View child in group.children.ToList())
                    foreach (View shown in Views(child))
                        yield return shown;
        }

        static IEnumerable<View> Views(Activity activity) => Views(activity?.content);
    }
}
