// Stands in for Android: Android.App (activities and their lifecycle, the application, dialogs and the
// attributes that declare them), as the app's files call them. The phone's Device drives the lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : Context
    {
        internal int State; // 0 not created or destroyed, 1 created (stopped), 2 started (paused), 3 resumed
        internal View content;
        internal View focus;
        internal TabHost tabHost;
        internal Activity parent;
        internal Bundle restore, saved;
        internal bool killed;

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public IWindowManager WindowManager => new WindowManagerImpl();

        /// <summary>The class name relative to the app's root namespace, such as "Screens.LoginScreen".</summary>
        public string LocalClassName
        {
            get
            {
                string name = GetType().FullName, root = device?.RootNamespace + ".";
                return name.StartsWith(root) ? name.Substring(root.Length) : name;
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnStop() { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnContentChanged() { }

        public void SetContentView(int layoutResID)
        {
            content = LayoutInflater.Inflate(layoutResID, null);
            OnContentChanged();
        }

        public View FindViewById(int id) => content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (device == null)
                action();
            else
                device.RunOnUi(action);
        }

        /// <summary>As on Android, the activity goes after the current UI work is done.</summary>
        public void Finish() => device.Post(() => device.Close(this));

        /// <summary>The app goes to the back and the phone's home screen, another app, comes up; an
        /// Activity that the system never started has no task to move.</summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            device?.StartActivity(new Intent("android.intent.category.HOME"));
            return device != null;
        }

        /// <summary>Steps through the lifecycle to the state; a tab bar's tabs follow it.</summary>
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                State++;
                if (State == 1)
                    OnCreate(restore);
                else if (State == 2)
                {
                    // When a stopped activity starts again, Android calls OnRestart before
                    // OnStart. This stub has no OnRestart and calls OnStart alone.
                    OnStart();
                    Bundle state = restore;
                    restore = null;
                    if (state != null)
                        OnRestoreInstanceState(state);
                }
                else
                    OnResume();
                tabHost?.Follow(State);
            }
            // On the way down, going from State 1 to 0 calls no callback in this stub, whereas
            // Android calls OnDestroy when an activity is destroyed.
            while (State > target)
            {
                tabHost?.Follow(State - 1);
                if (State == 3)
                    OnPause();
                else if (State == 2)
                    OnStop();
                State--;
            }
        }

        internal Bundle Save()
        {
            var state = new Bundle();
            OnSaveInstanceState(state);
            tabHost?.Save(state);
            return state;
        }
    }

    /// <summary>An activity whose content is a row of tabs, each tab an activity of its own.</summary>
    public class TabActivity : Activity
    {
        public TabHost TabHost => tabHost ?? (tabHost = new TabHost(this));

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (tabHost?.CurrentTabTag != null)
                outState.values["currentTab"] = tabHost.CurrentTabTag;
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            if (savedInstanceState.values.TryGetValue("currentTab", out object tag))
                TabHost.SetCurrentTabByTag((string)tag);
        }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual void OnCreate() { }
    }

    /// <summary>Shown on the screen of the activity it was made for, while it shows.</summary>
    public class Dialog : Java.Lang.Object
    {
        internal readonly Context context;
        internal View content;
        internal bool cancelable = true;

        public Dialog(Context context) { this.context = context; }

        /// <summary>
        /// The theme argument is ignored in this stub, whereas on Android it styles the dialog's
        /// window.
        /// </summary>
        public Dialog(Context context, int theme) : this(context) { }

        public void SetContentView(int layoutResID) => content = LayoutInflater.From(context).Inflate(layoutResID, null);

        public View FindViewById(int id) => content?.FindViewById(id);

        public void SetCancelable(bool flag) => cancelable = flag;

        /// <summary>
        /// An empty body: on Android this sets whether a touch outside the dialog cancels it, but
        /// this stub keeps no such setting.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        /// <summary>
        /// An empty body: Android shows the title above the dialog's content, but this stub drops
        /// it, so the title passed to ProgressDialog.Show is not kept.
        /// </summary>
        public void SetTitle(string title) { }

        public void Show()
        {
            context.device.Dialogs.Remove(this);
            context.device.Dialogs.Add(this);
        }

        public void Hide() => context.device.Dialogs.Remove(this);

        /// <summary>Goes for good; the stand-in keeps no window to release beyond what Hide removes.</summary>
        public void Dismiss() => Hide();

        internal virtual IEnumerable<Button> Buttons() => Device.Views(content).OfType<Button>();
    }

    /// <summary>A message with up to three buttons; a press runs the button's handler and dismisses it.</summary>
    public class AlertDialog : Dialog
    {
        internal string message;
        internal readonly Button[] buttons = new Button[3]; // positive, negative, neutral

        protected AlertDialog(Context context) : base(context) { }

        public void SetMessage(string message) => this.message = message;

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Add((int)DialogButtonType.Positive, text, handler);

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Add((int)DialogButtonType.Negative, text, handler);

        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => Add((int)DialogButtonType.Neutral, text, handler);

        public Button GetButton(int whichButton) => whichButton >= -3 && whichButton <= -1 ? buttons[-whichButton - 1] : null;

        void Add(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(which));
                Hide();
            };
            buttons[-which - 1] = button;
        }

        internal override IEnumerable<Button> Buttons() => buttons.Where(b => b != null);

        public class Builder
        {
            readonly Context context;

            public Builder(Context context) { this.context = context; }

            public AlertDialog Create() => new AlertDialog(context);
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.Show();
            return dialog;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }
}
