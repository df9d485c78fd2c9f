/*
 * Builds the dashboard card for the draft-published phase. On view creation it asks
 * DashBoardController for the RCDL.DRAFT_PUBLISHED sub-phases of the current project and adds one
 * row per sub-phase to the card's linear layout. Each row shows the sub-phase text, an enabled or
 * disabled tick by its status, and a separator. SetBackgroundColor colors the card and the row
 * held in filePhaseCellView by the parent phase's status, so it can run only after both views are
 * inflated.
 */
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
    public class DashboardDraftPublishedFragment : Fragment, IUpdateScreen
    {
        List<DashboardFilePhase> ItemsList = new List<DashboardFilePhase>();
        MainDashBoardFilePhase CurrentFilePhaseStatus = new MainDashBoardFilePhase();

        DashBoardController dashBoardController;

        View mainView;
        /// <summary>
        /// Holds the row being built; SetBackgroundColor reads this field, so it colors whichever
        /// row was inflated last.
        /// </summary>
        View filePhaseCellView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            dashBoardController = new DashBoardController(this);
            CurrentFilePhaseStatus = dashBoardController.FetchingSubPhases(RCDL.DRAFT_PUBLISHED, DataFlowClass.ProjectId);
            ItemsList = CurrentFilePhaseStatus.SubPhase;


            mainView = inflater.Inflate(Resource.Layout.dashboardCornerFragment, container, false);
            // The first row is inflated before the loop so filePhaseCellView is set even with no
            // sub-phases, when the else branch still calls SetBackgroundColor.
            filePhaseCellView = inflater.Inflate(Resource.Layout.dashboardFilePhaseBodyCell, container, false);

            LinearLayout mainLinearLayout = mainView.FindViewById<LinearLayout>(Resource.Id.linearCommonLayout);
            if (ItemsList != null && ItemsList.Count > 0)
            {
                for (int i = 0; i < ItemsList.Count; i++)
                {
                    // Row 0 reuses the view inflated above; each later row needs a fresh inflation
                    // because a view can be added to only one parent.
                    if (i > 0)
                        filePhaseCellView = inflater.Inflate(Resource.Layout.dashboardFilePhaseBodyCell, container, false);

                    TextView txtCorner = filePhaseCellView.FindViewById<TextView>(Resource.Id.txtPhaseStatus);
                    ImageView draftPublishTick = filePhaseCellView.FindViewById<ImageView>(Resource.Id.imgDashBoardTick);

                    View viewSeparator = filePhaseCellView.FindViewById<View>(Resource.Id.viewSeparator);

                    txtCorner.Text = ItemsList[i].Value;
                    if (ItemsList[i].Status == true)
                    {
                        draftPublishTick.SetBackgroundResource(Resource.Drawable.draftpublishtick);
                    }
                    else
                    {
                        draftPublishTick.SetBackgroundResource(Resource.Drawable.draftpublishtickDisable);
                    }

                    // With three sub-phases, rows 0 and 1 show the separator and row 2 hides it;
                    // Invisible still keeps its space.
                    if (i == ItemsList.Count - 1)
                    {
                        viewSeparator.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        viewSeparator.Visibility = ViewStates.Visible;
                    }

                    // Called per row because filePhaseCellView now points at this row.
                    SetBackgroundColor();
                    mainLinearLayout.AddView(filePhaseCellView);
                }
            }
            else
            {
                // With no sub-phases, this colors the card and the pre-inflated row that is never
                // added.
                SetBackgroundColor();
            }



            return mainView;
        }

        /// <summary>
        /// Completed and InProgress each get their own drawable; any other parentStatus gets the
        /// not-started one.
        /// </summary>
        private void SetBackgroundColor()
        {
            if (CurrentFilePhaseStatus.parentStatus == ProductionStatus.Completed)
            {
                mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_COMPLETED);
                filePhaseCellView.SetBackgroundResource(Resource.Drawable.TS_STATUS_COMPLETED);
            }
            else if (CurrentFilePhaseStatus.parentStatus == ProductionStatus.InProgress)
            {
                mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_INPROGRESS);
                filePhaseCellView.SetBackgroundResource(Resource.Drawable.TS_STATUS_INPROGRESS);
            }
            else
            {
                mainView.SetBackgroundResource(Resource.Drawable.TS_STATUS_NOTSTARTED);
                filePhaseCellView.SetBackgroundResource(Resource.Drawable.TS_STATUS_NOTSTARTED);
            }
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
