/*
 * Builds the tabbed home of a logged-in user. Each AddTab call wraps one screen activity in an
 * intent and registers it under a tag, and the tabs appear in the order of the calls. The final
 * SetCurrentTabByTag looks its key up among these tags, so a caller that sets a "tabName" extra
 * must pass one of the five.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace ZenveLin.Android.Screens
{
    /// <summary>
    /// The tabs of a logged-in user, each showing its own screen. It opens on the tab that the
    /// "tabName" extra names, else on the first.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class TabBar : TabActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            AddTab("credit", typeof(Credit.CreditScreen), Resource.String.tab_credit, Resource.Drawable.tab_credit);
            AddTab("bundles", typeof(BuyBundleScreen), Resource.String.tab_bundles, Resource.Drawable.tab_bundles);
            AddTab("usage", typeof(Usage.UsageScreen), Resource.String.tab_usage, Resource.Drawable.tab_usage);
            AddTab("reload", typeof(Reload.ReloadScreen), Resource.String.tab_reload, Resource.Drawable.tab_reload);
            AddTab("settings", typeof(Setting.SettingsScreen), Resource.String.tab_settings, Resource.Drawable.tab_settings);

            TabHost.SetCurrentTabByTag(Intent.GetStringExtra("tabName") ?? "credit");
        }

        /// <summary>
        /// Label and icon are read from the resources when the tab is built, so they come in the
        /// app's language at that moment. The tag must be unique, or SetCurrentTabByTag cannot tell
        /// the tabs apart.
        /// </summary>
        private void AddTab(string tag, Type screen, int label, int icon)
        {
            var intent = new Intent(this, screen);
            var spec = TabHost.NewTabSpec(tag);
            spec.SetIndicator(Resources.GetText(label), Resources.GetDrawable(icon));
            spec.SetContent(intent);
            TabHost.AddTab(spec);
        }
    }
}
