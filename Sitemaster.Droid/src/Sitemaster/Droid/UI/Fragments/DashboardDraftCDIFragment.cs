/*
 * Builds the dashboard card for the draft CDI phase of the current project. On each view creation
 * a DashBoardController fetches the sub-phases for RCDL.DRAFT_CDI and DataFlowClass.ProjectId, and
 * one inflated row per sub-phase shows its title, a checked or unchecked icon and a connector to
 * the next row. Rows and card share one background chosen from the parent status, and the
 * IUpdateScreen callbacks do nothing.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Content;

using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

using System.Collections.Generic;

namespace Sitemaster.Droid.UI.Fragments
{
	public class DashboardDraftCDIFragment:Fragment,IUpdateScreen

	{
        /// <summary>
        /// A new controller is made in each OnCreateView, with this fragment as its screen.
        /// </summary>
        DashBoardController? dashBoardController;
        List<DashboardFilePhase> ItemsList = new List<DashboardFilePhase>();
        MainDashBoardFilePhase CurrentFilePhaseStatus = new MainDashBoardFilePhase();

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            dashBoardController = new DashBoardController(this);
            // The returned parent holds both the sub-phase rows and the parentStatus that decides
            // the colours.
            CurrentFilePhaseStatus = dashBoardController.FetchingSubPhases(RCDL.DRAFT_CDI, DataFlowClass.ProjectId);
            ItemsList = CurrentFilePhaseStatus.SubPhase;
            View view = inflater.Inflate(Resource.Layout.dashboard_main_fragment, container, false);

            LinearLayout linearLayout = view.FindViewById<LinearLayout>(Resource.Id.llMainFragmentSection);
            // With no sub-phases the loop adds nothing and the card keeps the background from its
            // layout, because colours are applied only per row.
            for (int i = 0; i < ItemsList.Count; i++)
            {
                View subView = inflater.Inflate(Resource.Layout.dashboard_item_inflater_layout, container, false);
                TextView textView = subView.FindViewById<TextView>(Resource.Id.phaseTitle);
                ImageView imgView = subView.FindViewById<ImageView>(Resource.Id.sectionStatusImg);
                View lineView = subView.FindViewById<View>(Resource.Id.actual_line_view_marker);
                textView.Text = ItemsList[i].Value;
                if (ItemsList[i].Status)
                    imgView.SetBackgroundResource(Resource.Drawable.ic_check);
                else
                    imgView.SetBackgroundResource(Resource.Drawable.unchecked_phase_img);
                // Only the final row hides its connector, and Invisible still reserves the space.
                // Example: with four sub-phases, rows 0 to 2 show the line and row 3 does not.
                if (i == ItemsList.Count - 1)
                    lineView.Visibility = ViewStates.Invisible;
                else lineView.Visibility = ViewStates.Visible;
                // A parentStatus of 1 gives the highlight colour, 2 the inspected colour and any
                // other value the default; the card is recoloured identically on every row.
                if (CurrentFilePhaseStatus.parentStatus == 1)
                {
                    subView.SetBackgroundResource(Resource.Color.date_highlight_button_bg);
                    view.SetBackgroundResource(Resource.Color.date_highlight_button_bg);
                }
                else if (CurrentFilePhaseStatus.parentStatus == 2)
                {
                    subView.SetBackgroundResource(Resource.Color.date_inspected_button_bg);
                    view.SetBackgroundResource(Resource.Color.date_inspected_button_bg);
                }
                else
                {
                    subView.SetBackgroundResource(Resource.Color.default_button_bg);
                    view.SetBackgroundResource(Resource.Color.default_button_bg);
                }

                linearLayout.AddView(subView);
            }
            return view;
        }
        /// <summary>
        /// Empty interface members, so calls from the controller leave the screen unchanged.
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
