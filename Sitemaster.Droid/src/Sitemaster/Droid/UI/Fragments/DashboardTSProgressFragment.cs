/*
 * Builds the dashboard card for the TS-in-progress phase and, once shown, scrolls it toward the
 * last finished sub-phase. OnCreateView loads the RCDL.TS_IN_PROGRESS sub-phases and the
 * RCDL.CDI_LIVE status through DashBoardController, adds one row per sub-phase with a green or
 * grey tick, and colors each row and the card by the parent status. While building rows it records
 * a row height and the index before the first unfinished sub-phase; OnResume later feeds both to
 * SetScrollTo, so it relies on OnCreateView having run first.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;


namespace Sitemaster.Droid.UI.Fragments
{
    public class DashboardTSProgressFragment : Fragment, IUpdateScreen
    {
        List<DashboardFilePhase> ItemsList = new List<DashboardFilePhase>();
        MainDashBoardFilePhase CurrentFilePhaseStatus = new MainDashBoardFilePhase();
        /// <summary>
        /// Read only in OnResume, to decide whether to scroll.
        /// </summary>
        MainDashBoardFilePhase CDILiveStatus = new MainDashBoardFilePhase();

        AndroidX.Core.Widget.NestedScrollView nestedScrollViewforTS;
        /// <summary>
        /// Height of the last measured row, used as the height of every row when computing the
        /// scroll offset.
        /// </summary>
        int measureHeight;

        DashBoardController dashBoardController;
        /// <summary>
        /// Index of the row before the first sub-phase whose Status is not true; its starting value
        /// 0 also means not yet set.
        /// </summary>
        int _LastActiveStatus;
        bool isCurrentPhase = false;

        public bool hullMapAssigned = true;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            dashBoardController = new DashBoardController(this);

            CurrentFilePhaseStatus = dashBoardController.FetchingSubPhases(RCDL.TS_IN_PROGRESS, DataFlowClass.ProjectId);
            CDILiveStatus = dashBoardController.FetchingSubPhases(RCDL.CDI_LIVE, DataFlowClass.ProjectId);
            ItemsList = CurrentFilePhaseStatus.SubPhase;

            View mainView = inflater.Inflate(Resource.Layout.dashboardCornerFragment, container, false);
            nestedScrollViewforTS = mainView.FindViewById<AndroidX.Core.Widget.NestedScrollView>(Resource.Id.nestadScrollViewforTS);
            LinearLayout mainLinearLayout = mainView.FindViewById<LinearLayout>(Resource.Id.linearCommonLayout);
            // ItemsList is used without a null check, so this loop expects SubPhase to be a list,
            // possibly empty.
            for (int i = 0; i < ItemsList.Count; i++)
            {
                View fileChildView = inflater.Inflate(Resource.Layout.dashboardFilePhaseBodyCell, container, false);
                TextView txtCorner = fileChildView.FindViewById<TextView>(Resource.Id.txtPhaseStatus);
                ImageView tickCircle = fileChildView.FindViewById<ImageView>(Resource.Id.imgDashBoardTick);

                View viewSeparator = fileChildView.FindViewById<View>(Resource.Id.viewSeparator);

                txtCorner.Text = ItemsList[i].Value;

                if (ItemsList[i].Status == true)
                {
                    tickCircle.SetBackgroundResource(Resource.Drawable.tickGreen);
                }
                else
                {
                    // Example: statuses true, true, false, false set this to 1 at i = 2; at i = 3
                    // it is no longer 0, so it stays 1.
                    if (_LastActiveStatus == 0)
                        _LastActiveStatus = i - 1;

                    tickCircle.SetBackgroundResource(Resource.Drawable.tickGrey);
                }
                if (i == ItemsList.Count - 1)
                {
                    viewSeparator.Visibility = ViewStates.Invisible;
                }
                else
                {
                    viewSeparator.Visibility = ViewStates.Visible;
                }

                // The card background is set again on every pass with the same value; with an
                // empty list neither the card nor any row gets colored.
                if (CurrentFilePhaseStatus.parentStatus == ProductionStatus.Completed)
                {
                    fileChildView.SetBackgroundResource(Resource.Drawable.TS_STATUS_COMPLETED);
                    mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_COMPLETED);
                }
                else if (CurrentFilePhaseStatus.parentStatus == ProductionStatus.InProgress)
                {
                    isCurrentPhase = true;
                    fileChildView.SetBackgroundResource(Resource.Drawable.TS_STATUS_INPROGRESS);
                    mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_INPROGRESS);
                }
                else
                {
                    fileChildView.SetBackgroundResource(Resource.Drawable.TS_STATUS_NOTSTARTED);
                    mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_NOTSTARTED);
                }


                // Zero for both specs means an unspecified size, so the row reports its natural
                // height before layout.
                fileChildView.Measure(0, 0);
                measureHeight = fileChildView.MeasuredHeight;
                mainLinearLayout.AddView(fileChildView);
            }

            return mainView;
        }



        /// <summary>
        /// ScrollBy moves relative to the current position; with 120-pixel rows and
        /// _LastActiveStatus 3 it scrolls down 360 pixels, taking rows 0 to 2 out of view.
        /// </summary>
        private void SetScrollTo()
        {
            nestedScrollViewforTS.RequestFocus();
            measureHeight *= _LastActiveStatus;
            nestedScrollViewforTS.ScrollBy(0, measureHeight);
        }

        public override void OnResume()
        {
            base.OnResume();
            // A Handler built without a looper posts to the current thread's looper, so the action
            // runs on the UI thread about 100 ms after OnResume returns.
            Handler h = new Handler();

            Action myAction = () =>
            {
                if (CDILiveStatus.parentStatus == ProductionStatus.NotStarted)
                {
                    SetScrollTo();
                }
            };
            h.PostDelayed(myAction, 100);
        }

        /// <summary>
        /// The IUpdateScreen callbacks do nothing here.
        /// </summary>
        public void PopulateData(object obj)
        {

        }

        public void ShowDialog(object obj)
        {

        }

        public void ShowError(object obj)
        {

        }

        public void ShowSuccess(object obj)
        {

        }

        public void NavigateToScreen()
        {
            
        }
    }
}
