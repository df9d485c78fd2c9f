/*
 * Base for inspection row fragments that gives concrete rows shared helpers: it maps extent and
 * dispersion values to drawable names and resource ids, picks an unused temporary audio id from
 * the controller's inspection record, and hides the soft keyboard. Subclasses supply their own
 * view and delete logic through the abstract GetView and DeleteRowData. The dispersion helper
 * keeps its last result in a field, so its output can depend on earlier calls.
 */
using Android.Views;
using System;
using System.Linq;
using Android.Content;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Controllers;
using Sitemaster.Utility;
using Sitemaster.Droid.UI.Fragments;
using System.Text.RegularExpressions;

namespace Sitemaster.Droid.UI.Row
{
    public abstract class BaseRow : BaseFragment, IErrorMessage
    {
        private string extent;
        /// <summary>
        /// Holds the most recent code set by extdisp1 and keeps it between calls.
        /// </summary>
        private string disp;

        public View CurrentView { get; set;}
        public View ViewForScroll { get; set; }


        public string extdisp(string extentValue)
        {
            // The dot is escaped because a bare "." in a regex matches any character.
            Regex regex = new Regex(Regex.Escape("."));
            // Only the first dot is replaced: "2.5" becomes "2_5", and "1.2.3" becomes "1_2.3".
            return regex.Replace(extentValue, "_", 1);
        }

        public string extdisp1(string dispersion)
        {
            if (dispersion == "General")
            {
                disp = "GEN";
            }
            else if (dispersion == "General-Scattered")
            {
                disp = "GENS";
            }
            else if (dispersion == "Scattered")
            {
                disp = "SCA";
            }
            else if (dispersion == "Spot")
            {
                disp = "SPO";
            }
            else if (dispersion == "Spot-General")
            {
                disp = "SPOG";
            }
            // An input that matches none of the five labels leaves the field unchanged, so the
            // code from the previous matching call is returned, or null if no call has matched
            // yet.
            return disp;
        }

        public int checkexdisp(Android.App.Activity activity, string extentValue, string dispersionValue)
        {
            // Extent "100" has a single image whatever the dispersion, even a null one.
            if (extentValue == "100")
            {
                return Resource.Drawable.ext100;
            }
            else if (extentValue != null && dispersionValue != null)
            {
                // For extent "50" and dispersion "GEN" this builds "ext50dispgen" after
                // lowercasing, and GetIdentifier returns 0 when no drawable has that name.
                string val = "Ext" + extentValue + "Disp"+ dispersionValue;
                return activity.Resources.GetIdentifier(val.ToLower(), "drawable", activity.PackageName);
            }
            else
            {
                // If either value is missing, the placeholder dot is shown.
                return Resource.Drawable.no_rating_dot_box;
            }
        }

        public long GenerateTempAudioId(BaseController _baseController)
        {
            long randomNumber;
            Random random = new Random();

            InspectionAudioBO sM_IR_InspectionRecord;

            do
            {
                sM_IR_InspectionRecord = null;

                // Random.Next gives a non-negative int, so ids fall in 0 to Int32.MaxValue minus
                // 1.
                randomNumber = random.Next();

                // The loop retries until no audio in the current inspection record already uses
                // the drawn id.
                sM_IR_InspectionRecord = _baseController.sM_IR_InspectionRecords.Audios.SingleOrDefault(audioId => audioId.InspectionAudioID == randomNumber);

            } while (sM_IR_InspectionRecord != null);

            return randomNumber;
        }
        public abstract View GetView();
        public abstract void DeleteRowData();

        public void CloseSoftInputKeyBoard(Android.App.Activity activity)
        {
            if (activity != null && activity.CurrentFocus != null)
            {
                // When a view has focus, that view's window token is used.
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)activity
                    .GetSystemService(Context.InputMethodService);

                if (inputMethodManager != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken,
                        Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
            else
            if (activity != null)
            {
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)activity
                                        .GetSystemService(Context.InputMethodService);

                if (inputMethodManager != null)
                {
                    // With no focused view, the token of the window's root view is used, and the
                    // null-conditional chain passes null if any part is missing.
                    inputMethodManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken
                        , Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
        }

    }
}
