using Android.App;
using Android.Content;
using Android.OS;

namespace ZenveLin.Android.Screens
{
    /// <summary>
    /// The launcher. It shows the splash theme and hands on to the login screen; NoHistory keeps
    /// it off the back stack.
    /// </summary>
    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true)]
    public class SplashScreen : BaseScreen
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var intent = new Intent(this, typeof(LoginScreen));
            this.StartActivity(intent);
        }
    }
}
