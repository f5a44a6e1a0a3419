/*
 * Shows the help contact details. The help information is fetched once in OnCreate, on the UI
 * thread. Each of email, phone number and website is either written into its text view or, when
 * null or empty, hidden together with its label.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Managers;

namespace ZenveLin.Android.Screens.Setting
{
    /// <summary>
    /// Rotation and screen-size changes keep the activity, so OnCreate and the help fetch do not
    /// run again.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class HelpScreen : BaseScreen
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Help);

            HelpInformation result = SettingsManager.GetHelpInformation();
            // Gone rather than Invisible, so a missing entry leaves no gap in the layout.
            if (string.IsNullOrEmpty(result.SelfcareHelpEmail))
            {
                FindViewById<TextView>(Resource.Id.emailLabel).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.email).Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<TextView>(Resource.Id.email).Text = result.SelfcareHelpEmail;
            }

            if (string.IsNullOrEmpty(result.SelfcareHelpPhoneNumber))
            {
                FindViewById<TextView>(Resource.Id.phoneNumberLabel).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.phoneNumber).Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<TextView>(Resource.Id.phoneNumber).Text = result.SelfcareHelpPhoneNumber;
            }
            if (string.IsNullOrEmpty(result.SelfcareHelpWebsite))
            {
                FindViewById<TextView>(Resource.Id.websiteLabel).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.website).Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<TextView>(Resource.Id.website).Text = result.SelfcareHelpWebsite;
            }
        }
    }
}
