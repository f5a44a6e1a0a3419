using System;
using System.IO;
using Android;
using ZenveLin.Business.BL;
using ZenveLin.Stubs;

namespace ZenveLin.Tests
{
	/// <summary>
	/// Drives the app through the Device as the phone does, against the service stand-in hosted in
	/// process with AppData.json, with HOME in a fresh temporary folder.
	/// </summary>
	public abstract class AppTest : IDisposable
	{
		protected readonly ServiceStandIn Service;
		protected readonly Device Phone;
		private readonly string home = Path.Combine(Path.GetTempPath(), "zenvelin-" + Guid.NewGuid().ToString("N"));

		protected AppTest()
		{
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			Service = ServiceStandIn.Start(Path.Combine(AppContext.BaseDirectory, "AppData.json"));
			Environment.SetEnvironmentVariable("ZENVELIN_SERVICE_URL", Service.ServiceUrl);
			CookieManager.collection = null;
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

		public void Dispose()
		{
			Service.Dispose();
			Directory.Delete(home, true);
		}
	}
}
