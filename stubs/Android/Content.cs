// Stands in for Android: Android.Content (contexts, intents, broadcast receivers), Android.Content.PM
// and Android.Content.Res (the app's resources, read from the files embedded in the app assembly).
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        internal Device device;

        public Res.Resources Resources => device?.Resources;

        /// <summary>An intent for a class opens that activity after the current UI work; an intent for
        /// an action goes to another app.</summary>
        public void StartActivity(Intent intent) => device.StartActivity(intent);

        /// <summary>
        /// In this stub this always returns null. Android returns the first sticky broadcast that
        /// matches the filter, when there is one.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            device.Register(receiver, this, filter);
            return null;
        }

        /// <summary>
        /// Only "connectivity" yields a service in this stub, and every other name gives null.
        /// Android also returns managers for its other service names.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name == "connectivity" ? new Net.ConnectivityManager(device) : null;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        internal readonly Type type;
        internal readonly string action;
        internal readonly Net.Uri data;
        internal ActivityFlags flags;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(Context packageContext, Type type) { this.type = type; }

        public Intent(string action) { this.action = action; }

        public Intent(string action, Net.Uri uri) : this(action) { data = uri; }

        public Intent AddFlags(ActivityFlags flags)
        {
            this.flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out object value) && value is int number ? number : defaultValue;

        public string GetStringExtra(string name) => extras.TryGetValue(name, out object value) ? value as string : null;
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly string action;

        public IntentFilter(string action) { this.action = action; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x04000000, NoHistory = 0x40000000 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }

        public int Priority { get; set; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { KeyboardHidden = 0x20, Orientation = 0x80, ScreenLayout = 0x100, ScreenSize = 0x400 }

    public enum ScreenOrientation { User = 2 }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    /// <summary>The app's resources in the locale the app last configured (at first the phone's, English).</summary>
    public class Resources : Java.Lang.Object
    {
        readonly Device device;

        internal Resources(Device device) { this.device = device; }

        public DisplayMetrics DisplayMetrics
        {
            get
            {
                var metrics = new DisplayMetrics();
                new Views.Display().GetMetrics(metrics);
                return metrics;
            }
        }

        /// <summary>The string of values-LANG/Strings.xml for the configured language, else of values/.</summary>
        public string GetText(int id) => device.Text(id);

        public Drawable GetDrawable(int id) => new Drawable { name = device.DrawableName(device.NameOf("Drawable", id)) };

        /// <summary>Sets the language of the whole app.</summary>
        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            if (config.Locale != null)
                device.Locale = config.Locale.Language;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
