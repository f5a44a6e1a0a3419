/*
 * Shows one bundle's usage. It reads the bundle id from the starting intent and loads the bundle
 * through BundleManager. For each bundle line it appends a caption, a horizontal progress bar and
 * a validity text to a LinearLayout taken from the layout. The lifecycle overrides only log their
 * event to the console and to the Android log under the "Jaltetro" tag before calling the base
 * method.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Net;
using Android.Provider;
using Android.Widget;
using Java.Lang;
using Android.Util;
using Android.Views;
using System;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Helpers;
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics.Drawables;

namespace ZenveLin.Android.Screens.Credit
{
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class BundleDetailsScreen : BaseScreen
    {
        protected ProgressBar progress;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {

            base.OnCreate(bundle);
            // Falls back to 0 when the intent carries no "Id" extra, and that 0 is still passed to
            // GetBundle.
            int bundleId = Intent.GetIntExtra("Id", 0);

            ZenveLin.Business.BL.Bundle theBundle = BundleManager.GetBundle(bundleId);

            // Title and the bundle-name view both show the same Name.
            this.Title = theBundle.Name;

            SetContentView(Resource.Layout.BundleDetails);

            FindViewById<TextView>(Resource.Id.Textview_bundlename).Text = theBundle.Name;

            LinearLayout layout = FindViewById<LinearLayout>(Resource.Id.LinearLayout_bundleinfo);

            // Views are added in the order label, bar, text, so each bundle line contributes three
            // children; a bundle with no lines adds nothing to the layout.
            foreach(ZenveLin.Business.BL.BundleLine line in theBundle.BundleLines)
            {
                TextView label = new TextView(this);
                label.Text = line.TrafficType.ToUpper();
                label.SetTextColor(Color.Black);
                label.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Normal);

                ProgressBar pbTest = new ProgressBar(this, null, global::Android.Resource.Attribute.ProgressBarStyleHorizontal)
                {
                    ProgressDrawable = this.Resources.GetDrawable(Resource.Drawable.pb_progress)
                };
                // With Max at 100, PercentUsed is read as a share of 100: a value of 40 fills 40
                // of the 100 steps.
                pbTest.Max = 100;
                pbTest.Progress = line.PercentUsed;
                float[] outerRadii = new float[] {5,5,5,5,5,5,5,5};
                ShapeDrawable lyoutBackground = new ShapeDrawable(new RoundRectShape(outerRadii, null, null));


                pbTest.SetPadding(0, 5, 0, 5);

                TextView previewInfo = new TextView(this);
                // Joins the line description, the lowercased bundle_valid text and the ValidUntil
                // date as two-digit day, two-digit month and four-digit year, separated by
                // slashes.
                previewInfo.Text = line.Description + " " + this.Resources.GetText(Resource.String.bundle_valid).ToLower() + " " + line.ValidUntil.ToString("dd/MM/yyyy");
                previewInfo.SetPadding(0, 0, 0, 15);
                // Right gravity aligns the validity text to the end edge under the bar, and the
                // bottom padding of 15 separates it from the next line's caption.
                previewInfo.Gravity = GravityFlags.Right;
                previewInfo.SetTextColor(Color.Black);

                layout.AddView(label);
                layout.AddView(pbTest);
                layout.AddView(previewInfo);
                
            }

            System.Console.WriteLine("BundleDetailsScreen");
            Log.Debug("Jaltetro", "BundleDetailsScreen");

        }
        protected override void OnResume()
        {
            System.Console.WriteLine("ONRESUME BundleDetailsScreen");
            Log.Debug("Jaltetro", "ONRESUME BundleDetailsScreen");

            base.OnResume();
        }
        protected override void OnPause()
        {
            System.Console.WriteLine("ONPAUSE BundleDetailsScreen");
            Log.Debug("Jaltetro", "ONPAUSE BundleDetailsScreen");
            base.OnPause();
        }
    }
}
