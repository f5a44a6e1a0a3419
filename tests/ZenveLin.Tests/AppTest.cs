using System;
using System.IO;
using Android;
using ZenveLin.Business.BL;
using ZenveLin.Stubs;

namespace ZenveLin.Tests
{
	/// <summary>
	/// The service stand-in hosted in process with AppData.json, with HOME in a fresh temporary folder
	/// and no cookies; dates and numbers formatted as on a phone set to the invariant culture.
	/// </summary>
	public abstract class ServiceTest : IDisposable
	{
		protected readonly ServiceStandIn Service;
		private readonly string home = Path.Combine(Path.GetTempPath(), "zenvelin-" + Guid.NewGuid().ToString("N"));

		protected ServiceTest()
		{
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			Service = ServiceStandIn.Start(Path.Combine(AppContext.BaseDirectory, "AppData.json"));
			Environment.SetEnvironmentVariable("ZENVELIN_SERVICE_URL", Service.ServiceUrl);
			CookieManager.collection = null;
		}

		public void Dispose()
		{
			Service.Dispose();
			Directory.Delete(home, true);
		}
	}

	/// <summary>Drives the app through the Device as the phone does, launched on the login screen.</summary>
	public abstract class AppTest : ServiceTest
	{
		protected readonly Device Phone;

		protected AppTest()
		{
			Phone = new Device(typeof(ZenveLin.Android.ZenveLinAndroid).Assembly);
			Phone.Launch();
		}

		/// <summary>Runs the phone's commands in turn and returns the last screen.</summary>
		protected string Do(params string[] commands)
		{
			string screen = Phone.Screen();
			foreach (string command in commands)
				screen = Phone.Execute(command);
			return screen;
		}

		protected string Login(string username = "ann", string password = "secret1")
		{
			return Do("type Username " + username, "type Password " + password, "tap Button_Login");
		}
	}
}
