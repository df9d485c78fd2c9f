/*
 * Lists the section names of one positional group tab and opens an inspection screen when a
 * section is tapped. The constructor keeps the caller's list and may insert a blank spacer into
 * it, and Count, GetItem and GetView all read that same list. Each row's click handler passes the
 * tapped text to handleItemClick, which picks the target activity from the tab's group code
 * together with that text and fills in the extras for it. The extras sent differ by group and by
 * entry, so any new group code or entry needs its own case in both switch levels.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Droid
{
    public class HLVFragmentListAdaptor : BaseAdapter
    {
        /// <summary>
        /// Supplies the group code that picks the outer switch branch, plus the group name and code
        /// that go into every intent.
        /// </summary>
        private PositionalGroupTabsBO currentTab;

        /// <summary>
        /// The empty initial list is replaced in the constructor, so the adapter and its caller end
        /// up sharing one list.
        /// </summary>
        List<string> positionList = new List<string>();
        private Activity activity = null;
        HLVFragmentListHolder hLVFragmentListHolder = null;


        public HLVFragmentListAdaptor(List<string> positionList, Activity activity, PositionalGroupTabsBO currentTab)
        {
            // A null list throws at the Contains call below.
            this.positionList = positionList;

            // A blank entry is put before "Secondary Systems" as a spacer, changing the caller's
            // list itself. Building another adapter on the same list adds another blank.
            if (positionList.Contains("Secondary Systems"))
            {
                // IndexOf finds the first match, so one spacer goes in per construction; for
                // example ["Main Positions", "Other Positions", "Secondary Systems"] becomes
                // ["Main Positions", "Other Positions", "", "Secondary Systems"] and Count goes
                // from 3 to 4.
                int index = positionList.IndexOf("Secondary Systems");
                positionList.Insert(index, "");
            }

            this.activity = activity;
            this.currentTab = currentTab;
        }

        /// <summary>
        /// Includes the spacer entry when one was inserted.
        /// </summary>
        public override int Count //Get the number of items in the list
        {
            get { return positionList.Count; }
        }

        public override Java.Lang.Object GetItem(int position)//Get the item at a particular location
        {
            // The string is converted to a Java object implicitly for the adapter API.
            return positionList[position];
        }

        public override long GetItemId(int position)//Get the id of the item of the list
        {
            // Ids are positions, so the spacer shifts the ids of every entry after it by one.
            return position;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call and convertView is ignored, so each row gets
            // exactly one click handler.
            View row;
            {
                // Inflated with a null root, so layout params declared on the row layout's root
                // are not applied from a parent.
                row = activity.LayoutInflater.Inflate(Resource.Layout.InspectionListSectionLayout, null);
                var positionText = row.FindViewById<TextView>(Resource.Id.tvName);
                // The spacer's empty string gives a blank row.
                positionText.Text = positionList[position];
                // The lambda captures the index, not the text, so a tap reads whatever entry sits
                // at that index when it happens.
                row.Click += (sender, e) =>
                {
                   // The blank spacer entry matches no case, so tapping it does nothing.
                   handleItemClick(positionList[position]);
                };
            }

            return row;
        }

        /// <summary>
        /// Builds at most one intent from two keys, the group code and then the tapped text, and
        /// starts it from the hosting activity.
        /// </summary>
        private void handleItemClick(string selectedItem)
        {
            // Stays null unless both switch levels match a case.
            Intent intent = null;

            // Group code and entry text must match these literals exactly; any other pair leaves
            // the intent null and nothing starts.
            switch (currentTab.PositionalGroupCode)
            {              
                // SPGHU is the only code that opens HullMPHLVActivity, and it does so only for
                // main positions.
                case "SPGHU":
                    switch (selectedItem)
                    {
                        case "Main Positions":                          
                            intent = new Intent(activity, typeof(HullMPHLVActivity));
                            intent.PutExtra(HullMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            // Name and code are put in a different order than in other cases;
                            // since extras are keyed, the order of PutExtra calls has no effect.
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            // Other and secondary entries open the same SecondarySystemsActivity,
                            // and in these extras only IsOtherMainPosition tells them apart: true
                            // here, false for Secondary Systems.
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            // The title goes under HullMPHLVActivity's title key, not under the
                            // key of the screen being opened.
                            intent.PutExtra(HullMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            break;

                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            break;

                        default:
                            // An unmatched entry, including the blank spacer, ends here with no
                            // intent.
                            intent = null;
                            break;
                    }
                    break;
                // SPGCH opens CargoHoldMPHLVActivity for main positions, and its title goes under
                // that activity's title key.
                case "SPGCH":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            intent = new Intent(activity, typeof(CargoHoldMPHLVActivity));
                            intent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            // Only the cargo-hold group code sends this flag with its main screen;
                            // cargo tank opens the same screen without it.
                            intent.PutExtra(BELRANIXConstants.IS_OTHER_POSITION, true);
                            break;
                        case "Other Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            // As with SPGHU, the title key belongs to the main-positions activity,
                            // not to SecondarySystemsActivity.
                            intent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            break;

                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            break;

                        default:
                            intent = null;
                            break;
                    }
                    break;
                // SPGBT is the only code that opens BallastTankActivity, and it does so only for
                // main positions.
                case "SPGBT":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            intent = new Intent(activity, typeof(BallastTankActivity));
                            intent.PutExtra(BallastTankActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            // Unlike the other groups, ballast tank sends no sub-header title for
                            // "Other Positions".
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            // Secondary Systems sends a sub-header title under
                            // SecondarySystemsActivity's key for every group code in this switch.
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        default:
                            intent = null;
                            break;
                    }
                    break;
                // SPGCT matches SPGCH case for case, except for the flag that SPGCH adds to main
                // positions.
                case "SPGCT":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            intent = new Intent(activity, typeof(CargoHoldMPHLVActivity));
                            intent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra(CargoHoldMPHLVActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;

                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;

                        default:
                            intent = null;
                            break;
                    }
                    break;
                // SPGEI has no screen of its own; the two position entries send only the flag,
                // group name and code, with no sub-header title.
                case "SPGEI":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            // For these three codes, "Main Positions" opens the same screen with
                            // the same extras as "Other Positions".
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        default:
                            intent = null;
                            break;
                    }
                    break;
                // SPGMT maps its three entries exactly as SPGEI does, extra for extra.
                case "SPGMT":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;

                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;

                        default:
                            intent = null;
                            break;
                    }
                    break;
                // SPGIS also maps its three entries exactly as SPGEI does.
                case "SPGIS":
                    switch (selectedItem)
                    {
                        case "Main Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Other Positions":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", true);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        case "Secondary Systems":
                            intent = new Intent(activity, typeof(SecondarySystemsActivity));
                            intent.PutExtra("IsOtherMainPosition", false);
                            intent.PutExtra(SecondarySystemsActivity.SUB_HEADER_TITLE, selectedItem);
                            intent.PutExtra("PositionalGroupName", currentTab.PositionalGroup);
                            intent.PutExtra("PositionalGroupCode", currentTab.PositionalGroupCode);
                            break;
                        default:
                            intent = null;
                            break;
                    }
                    break;
                default:
                    // Any other group code, including a null one, lands here, since a null string
                    // matches no case in a C# switch.
                    intent = null;
                    break;

            }

            // A null intent means an unmatched code or entry; starting nothing is the intended
            // result.
            if (intent != null)
            {
                // Started from the hosting activity, so the new screen opens in that activity's
                // task and Back returns to this list.
                activity.StartActivity(intent);
            }

        }
    }
}
