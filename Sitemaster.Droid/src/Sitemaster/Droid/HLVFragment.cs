/*
 * Builds the list of position categories shown for one positional-group tab. It then binds that
 * list to a ListView. In PrepareDataAsync, a background task asks the controller whether main and
 * other positions exist for the current project and the tab's group. It also queries secondary
 * positions, adding "Main Positions", "Other Positions" and "Secondary Systems" in that order for
 * each check that passes. PreparePositionListAsync shows a progress dialog, waits for that work,
 * hands the labels to HLVFragmentListAdaptor and then dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;

namespace Sitemaster.Droid
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;
    using AndroidX.Fragment.App;
    using Sitemaster.Controllers;
    using Sitemaster.DataBase;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Java.IO;
    using Android.Graphics;
    using System.Threading.Tasks;
    using Android.Views.InputMethods;
    using Android.Provider;
    using Sitemaster.Utility;
    using Sitemaster.Models.BusinessModel;
    using System.Timers;
    using Sitemaster.Droid.UI.Fragments;

    // This Fragment used to show horizontal list
    
    [Activity(Label = "HLVFragment")]
    public class HLVFragment : BaseFragment
    {
        #region controls and variables
        /// <summary>
        /// Set only by the two-argument constructor, together with currentTab and
        /// _mSecondPositionDL. The parameterless constructor leaves all three null, yet
        /// PrepareDataAsync reads every one of them.
        /// </summary>
        public HLV_LLVController hLV_LLVController;
        PositionalGroupTabsBO currentTab;
        /// <summary>
        /// Holds the labels in the order the rows appear. PrepareDataAsync replaces it on every
        /// run, and the adapter receives it afterwards.
        /// </summary>
        List<string> positionList = new List<string>();
        SecondPositionDL _mSecondPositionDL;

        
        ListView HLVListView;
        #endregion

        #region Constuctor
        public HLVFragment()
        {
        }

        public HLVFragment(HLV_LLVController hLV_LLVController, PositionalGroupTabsBO currentTab)
        {
            this.hLV_LLVController = hLV_LLVController;
            _mSecondPositionDL = new SecondPositionDL();
            this.currentTab = currentTab;
        }
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentList, container, false);
            HLVListView = view.FindViewById<ListView>(Resource.Id.HLVListView);
            

            // Started without awaiting, so the view is returned at once and the rows appear once
            // the lookups finish.
            PreparePositionListAsync();
            return view;
        }

        #region Private Methods
        private async Task PrepareDataAsync()
        {
            try
            {
                await Task.Run(async () =>
                {
                    // A new list on each run keeps a repeated run from appending the same labels
                    // twice.
                    positionList = new List<string>();

                    if (hLV_LLVController.HLVMainPosition(DataFlowClass.ProjectId, currentTab.PositionalGroup))
                    {
                        positionList.Add("Main Positions");
                    }
                    bool isOtherPositionAvailable = hLV_LLVController.HLVOtherPosition(DataFlowClass.ProjectId, currentTab.PositionalGroup);

                    //daily checks are planned under other positions, so every group gets the other positions tab

                    if (isOtherPositionAvailable)
                    {
                        positionList.Add("Other Positions");
                    }

                    // Only the count of this result is used, to decide whether the Secondary
                    // Systems row appears.
                    var totalSecPosCount = _mSecondPositionDL.GetSecondaryPositions(DataFlowClass.ProjectId, 0);

                    // A null result makes the comparison false, so no Secondary Systems row is
                    // added.
                    if (totalSecPosCount?.Count > 0)
                    {
                        positionList.Add("Secondary Systems");
                    }


                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {            
                
            }

        }
        #endregion

        #region Async Methods
        private async Task PreparePositionListAsync()
        {
            ProgressDialogViews progressDialog = new ProgressDialogViews(Activity);
            progressDialog.ShowProgress();

            // This await has no ConfigureAwait(false), so the adapter lines below resume on the
            // caller's context. The ConfigureAwait(false) inside PrepareDataAsync has no code
            // after it to affect.
            await PrepareDataAsync();

            HLVFragmentListAdaptor dapter = new HLVFragmentListAdaptor(positionList, Activity, currentTab);
            HLVListView.Adapter = dapter;

            // The dialog stays visible until the adapter is attached, so it covers the whole
            // lookup.
            progressDialog.Dismiss();
        }
        #endregion

        public override void DeletePhoto()
        {
        }


        public override void OnBackBtnClick()
        {
        }

        public override void OnScreenVisible()
        {
        }
    }
}
