/*
 * Lets the user log in, and links to registration and password reset. The login button checks that
 * both fields are non-empty and sets each field's Error text. Only when both pass does it show the
 * progress bar and log in on a worker thread through AccountManager.Login, which on success stores
 * the account and sets the userId cookie. Success then reads that stored account on the UI thread
 * to choose between TabBar and ActivateScreen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using System.Threading;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Helpers;
using MWC.DAL;

namespace ZenveLin.Android.Screens
{
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoginScreen : BaseScreen
    {
        protected EditText username;
        protected EditText password;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LoginScreen);

            username = FindViewById<EditText>(Resource.Id.Username);
            password = FindViewById<EditText>(Resource.Id.Password);
            Button button = FindViewById<Button>(Resource.Id.Button_Login);

            FindViewById<Button>(Resource.Id.Link_Register).Click += (s, ev) =>
            {
                this.StartActivity(new Intent(this, typeof(RegisterScreen)));
            };
            FindViewById<Button>(Resource.Id.Link_ForgotPassword).Click += (s, ev) =>
            {
                this.StartActivity(new Intent(this, typeof(ForgotPasswordScreen)));
            };

            button.Click += (s, ev) =>
            {
                ValidationResult validateUsername = Validation.NotEmptyCheck(username.Text, this);
                ValidationResult validatePassword = Validation.NotEmptyCheck(password.Text, this);
                // A null Error clears the mark an earlier failed try left, and the check below
                // reads these same properties.
                username.Error = validateUsername.Result ? null : validateUsername.ErrorMessage;
                password.Error = validatePassword.Result ? null : validatePassword.ErrorMessage;

                if (username.Error == null && password.Error == null)
                {
                    ShowProgressBar(this);
                    // The texts are read here on the UI thread and handed in, so the worker thread
                    // never touches the views.
                    RunThread(username.Text, password.Text);
                }
            };
        }

        /// <summary>
        /// The login runs off the UI thread; the result comes back through RunOnUiThread.
        /// </summary>
        protected void RunThread(string user, string pass)
        {
            new Thread(new ThreadStart(delegate()
            {
                ServiceResult result = AccountManager.Login(user, pass);
                RunOnUiThread(() => Success(result));
            })).Start();
        }

        /// <summary>
        /// An activated account goes to the tab bar; one that is not activated yet goes to
        /// activation first.
        /// </summary>
        protected void Success(ServiceResult result)
        {
            if (result.ErrorCode == 0)
            {
                // A successful Login has stored the account under the id it also put in the
                // cookie, so this lookup finds it.
                bool activated = DataManager.GetAccount(CookieManager.GetCookieValue("userId")).IsActivated;
                // The account is stored now: its language applies before the tab bar reads its labels.
                SetLanguage();
                var intent = new Intent(this, activated ? typeof(TabBar) : typeof(ActivateScreen));
                this.StartActivity(intent);
            }
            else
            {
                ShowToast(result.ErrorMessage, true, this);
            }
            // Hidden on both paths, after the next screen has been started or the toast shown.
            progress.Hide();
        }
    }
}
