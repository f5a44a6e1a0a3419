namespace ZenveLin.Android {
  using System;
  using global::Android.App;
  using global::Android.Content;
  using global::Android.Runtime;
  using global::Android.Util;
  using global::Android.Views;
  using global::Android.Widget;

  /// <summary>
  /// Registers this class as the process-wide Android application object, so the runtime creates it
  /// before any activity.
  /// </summary>
  [Application(Icon = "@drawable/launcher_icon")]
  public class ZenveLinAndroid : Application
  {
    public static ZenveLinAndroid Current { get; private set; }
    /// <summary>
    /// The runtime uses this handle constructor when it creates the managed peer for the Java-side
    /// application object.
    /// </summary>
    public ZenveLinAndroid(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
    {
      // Stores the instance here so code without a Context can reach it through Current.
      Current = this;
    }

    public override void OnCreate()
    {
      LogDebug("MAIN OnCreate ---------------------------------");
      base.OnCreate();

    }
    /// <summary>
    /// Writes the same message to the console and to the Android log under the "Jaltetro" tag.
    /// </summary>
    public static void LogDebug(string message)
    {
      Console.WriteLine(message);
      Log.Debug("Jaltetro", message);
    }

  }
}
