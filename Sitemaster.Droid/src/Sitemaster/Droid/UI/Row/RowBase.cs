/*
 * Abstract base for rows that supply their own view and react to adapter updates, delete and back
 * actions, with helpers that turn extent and dispersion values into a drawable resource ID and
 * pick an unused audio ID. extdisp and extdisp1 shape the parts of the name that checkexdisp looks
 * up.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sitemaster.Droid.UI.Row
{
    public abstract class RowBase : Java.Lang.Object
    {
        public BasExpandableAdapter basExpandableAdapter;
        string extent;
        string disp;
        public abstract View GetView();
        public abstract void UpDateView(BasExpandableAdapter basExpandableAdapter);
        public abstract void DeleteRowData();
        public abstract void OnBackBtnClick();
        /// <summary>
        /// Replaces only the first "." with "_", so "1.5" becomes "1_5" and "1.2.3" becomes
        /// "1_2.3".
        /// </summary>
        public string extdisp(string a)

        {
            Regex rx = new Regex(Regex.Escape("."));
            return rx.Replace(a, "_", 1);



        }
        //Dispersion
        public string extdisp1(string ac)

        {


            if (ac == "General")
            {
                disp = "GEN";
            }
            else if (ac == "General-Scattered")
            {
                disp = "GENS";
            }
            else if (ac == "Scattered")
            {
                disp = "SCA";
            }
            else if (ac == "Spot")
            {
                disp = "SPO";
            }
            else if (ac == "Spot-General")
            {
                disp = "SPOG";
            }

            return disp;

        }

        /// <summary>
        /// Builds a lowercased resource name such as "ext1_5dispgen" from extent "1_5" and
        /// dispersion "GEN" and looks it up among the package's drawables; Android's GetIdentifier
        /// returns 0 when no such drawable exists.
        /// </summary>
        public int checkexdisp(Activity activity, string extentValue, string dispersionValue)
        {

            int _drawableId;

            if (extentValue != null && dispersionValue != null)
            {
                var _extentValue = "Ext" + extentValue + "Disp" + dispersionValue;

                _drawableId = activity.Resources.GetIdentifier(_extentValue.ToLower(), "drawable", activity.PackageName);

            }
            else
            {
                // A null extent or dispersion falls back to the default spinner drawable.
                _drawableId = Resource.Drawable.list_spinner_default_custom;
            }



            return _drawableId;





        }
        //Generate Unique ID for Inspection Audio
        public long GenerateTempAudioId()
        {
            // Draws non-negative random ints until one matches no InspectionAudioID in the current
            // record's audios.
            long randomNumber = 0;

            System.Random rnd = new System.Random();
            InspectionAudioBO record;
            do
            {
                record = null;
                randomNumber = rnd.Next();
                record = DataContainer.baseController.sM_IR_InspectionRecords.Audios.SingleOrDefault(audioId => audioId.InspectionAudioID == randomNumber);
            } while (record != null);
            return randomNumber;
        }
    }
}
