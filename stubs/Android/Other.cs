// Stands in for Android: the smaller namespaces the app's files call (Android.OS, Android.Runtime,
// Android.Util, Android.Net, Android.Text, Android.Graphics, Android.Webkit, the framework's Resource
// class) and the ones they import but call nothing from.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics.Drawables.Shapes;

namespace Android
{
    /// <summary>The framework's own resources that the app names.</summary>
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }

        public sealed class Attribute
        {
            public const int ProgressBarStyleHorizontal = 0x01010078;
        }
    }
}

namespace Android.OS
{
    /// <summary>The state an activity saves before the system kills it.</summary>
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>Names the app's Resource class (the stand-in maps its ids back to resource names).</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>The phone's log is its standard error.</summary>
        public static int Debug(string tag, string msg)
        {
            Console.Error.WriteLine("D/" + tag + ": " + msg);
            return 0;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int DensityDpi { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public interface IAttributeSet { }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uri;

        Uri(string uri) { this.uri = uri; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uri;
    }

    /// <summary>Answers from the phone's network: Wi-Fi while it is on, no mobile data.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        readonly Device device;

        internal ConnectivityManager(Device device) { this.device = device; }

        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo(networkType == ConnectivityType.Wifi && device.Network);
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool connected) { IsConnected = connected; }

        public bool IsConnected { get; }
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1 }
}

namespace Android.Text
{
    public static class Html
    {
        /// <summary>The text without its tags: white space collapsed, &lt;br /&gt; a line break, entities decoded.</summary>
        public static Java.Lang.ICharSequence FromHtml(string source)
        {
            string text = Regex.Replace(source ?? "", @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return new Java.Lang.String(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")));
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) { }

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface DefaultBold { get; } = new Typeface();
    }

    public enum TypefaceStyle { Normal = 0 }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable resource, known by its name.</summary>
    public class Drawable : Java.Lang.Object
    {
        internal string name;
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape s) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object { }

    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, object inset, float[] innerRadii) { }
    }
}

namespace Android.Webkit
{
    /// <summary>Shows the address it loaded; the phone's `open` is a navigation the page makes.</summary>
    public class WebView : Views.View
    {
        internal string url;
        internal WebViewClient client;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetInitialScale(int scaleInPercent) { }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        /// <summary>As on Android, the page finishes loading after the current UI work.</summary>
        public void LoadUrl(string url)
        {
            this.url = url;
            context.device.Post(() => client?.OnPageFinished(this, url));
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool UseWideViewPort { get; set; }

        public void SetSupportZoom(bool support) { }
    }
}

namespace Android.Database
{
    /// <summary>Keeps the namespace that the screens import; they call nothing of it.</summary>
    public class DatabaseUtils { }
}

namespace Android.Locations
{
    /// <summary>Keeps the namespace that the screens import; they call nothing of it.</summary>
    public class LocationManager { }
}

namespace Android.Provider
{
    /// <summary>Keeps the namespace that the screens import; they call nothing of it.</summary>
    public class MediaStore { }
}
