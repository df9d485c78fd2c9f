/*
 * Builds the shared behaviour of the inspection-record screens that derive from this abstract
 * fragment. It decorates their tab headers with counts and warning markers taken from the
 * controller's current inspection record. It draws hull, tank and multi-position pictograms. It
 * also moves the user to the tab and control behind a validation error and highlights it.
 * Intialise must run first, because most members read the controller, activity, edit type and
 * layout that it stores. The static position flags choose which pictogram is built. The static
 * header views are cleared by Intialise and reassigned by SetCustomHeader, so they always point at
 * the most recently built notes and media headers. Errors arrive through ExceptionClicked, which
 * the constructor wires to OnExceptionClicked, and that handler calls IdentifyControlAsync once or
 * twice.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using AndroidX.ViewPager2.Adapter;
using Google.Android.Material.Tabs;
using Java.Util;
using Plugin.CurrentActivity;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Droid.Utils;
using Sitemaster.Models;
using Sitemaster.Models.Common;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using AndroidX.Core.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Lifecycle;
using Android.OS;
using Android.Views;
using Android.Widget;
using Activity = Android.App.Activity;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace Sitemaster.Droid.UI.Fragments
{
    public abstract class BaseFragment : Fragment, IUpdateScreen, SwipeEvents
    {
        public List<string> groupList;
        /// <summary>
        /// Host process for this step. OnResume registers this fragment with it as the focused one,
        /// and the FinalInspectionController media header reads its _mIsRework flag, so it must be
        /// set before SetCustomHeader reaches that branch.
        /// </summary>
        public SequentialInspectionProcess sequentialInspection;
        /// <summary>
        /// Container found by the tankImage id in Intialise. SettingHullMap and SettingTanks draw
        /// their pictograms into it.
        /// </summary>
        private LinearLayout normalImageLayout;
        /// <summary>
        /// Created again on each pictogram call with this fragment as its argument. It is used only
        /// for reference-data and map lookups.
        /// </summary>
        private HLV_LLVController hLV_LLVController;
        /// <summary>
        /// Holds the most recent hull map lookup from SetUpMultiPositionViewPager. In the
        /// multi-position loop each hull page overwrites it, and each page receives the list
        /// current at that time.
        /// </summary>
        private List<HLVLLVHullMapBO> hLVLLVHullMapBOs;
        /// <summary>
        /// Holds the most recent tank map lookup. Like the hull list, each tank page in the
        /// multi-position loop overwrites it.
        /// </summary>
        private List<BELRANIXTankLLVBO> lLVTankBO;
        /// <summary>
        /// Controller stored by Intialise. Most header branches use the dataController argument
        /// instead, but the batch and gallery headers and all pictogram methods read this field.
        /// </summary>
        private BaseController baseController;
        /// <summary>
        /// These static header views are shared by every instance. Intialise sets four of them to
        /// null, leaving redDot unchanged, and SetCustomHeader points them at the views it has just
        /// inflated.
        /// </summary>
        public static ImageView audioImageView;
        public static TextView audioNotesCountView;
        public static TextView photoDaggerView;
        public static TextView photoNotesCountView;
        public static ImageView redDot;
        /// <summary>
        /// Activity stored by Intialise. It is the context for the pictogram arrangements and for
        /// the localized zone prefix used in zone labels.
        /// </summary>
        private Activity context;
        /// <summary>
        /// When this is null or empty, SetCustomHeader skips the timeline, product, batch, DFT,
        /// safety, time-track and gallery headers. The value is also passed to the hull pictogram
        /// setup.
        /// </summary>
        private string EditType;

        /// <summary>
        /// Subclasses fill this pager and adapter. IdentifyControlAsync reads them from whichever
        /// fragment the sequential process currently shows, so any screen that can report an error
        /// needs both set.
        /// </summary>
        protected ViewPager2 _IRViewPager;
        protected AdapterClass _IRAdapter;

        /// <summary>
        /// Static flags shared by all instances. When a record has at most one position,
        /// SetUpMultiPositionViewPager builds a hull page if isHull is true and isOtherPositions is
        /// false, otherwise a tank page if isTank is true, and otherwise no page.
        /// </summary>
        public static bool isHull
        {
            get;
            set;
        }

        public static bool isTank
        {
            get;
            set;
        }

        public static bool isOtherPositions
        {
            get;
            set;
        }

        public static bool isNonSpecCCS
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing here. Subclasses override it with their own save checks.
        /// </summary>
        public virtual void ValidateSave()
        {

        }
        /// <summary>
        /// Assigned only in the photo-gallery header branch, from the stored controller's record.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords { get; set; }
        /// <summary>
        /// Set to true only when a multi-position record has both Tank and Other Position entries.
        /// Nothing here resets it, so it stays true for later calls on the same instance, and it is
        /// passed to every multi-position page.
        /// </summary>
        private bool isTankOtherPos;

        public static bool IsAPT { get; set; } = false;


        /// <summary>
        /// Transaction and manager kept by UpdateDiscardedUIChanges for its detach and reattach.
        /// </summary>
        private FragmentTransaction ft;
        private FragmentManager fragmentManager;

        /// <summary>
        /// Handles this fragment's own ExceptionClicked event. Whoever raises it must pass the
        /// SequentialInspectionProcess as sender, because IdentifyControlAsync casts the sender to
        /// that type.
        /// </summary>
        public BaseFragment()
        {
            ExceptionClicked += OnExceptionClicked;
        }
        /// <summary>
        /// Public delegate field that the host raises with the current error and, optionally, the
        /// previous one.
        /// </summary>
        public EventHandler<ErrorMessageEventArgs> ExceptionClicked;

        /// <summary>
        /// Registers this fragment as the focused one only when it is marked visible to the user
        /// and a host process is attached. Otherwise the host's focus is left as it was.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (UserVisibleHint && sequentialInspection != null)
            {
                sequentialInspection.focusedFragment = this;
            }
        }
        public override void OnDestroyView()
        {
                base.OnDestroyView();
        }

        /// <summary>
        /// Must be called before the header, pictogram and assessment members, which all depend on
        /// the values stored here. It clears the shared header views so that a later update cannot
        /// reach views from a screen that has been rebuilt.
        /// </summary>
        public void Intialise(View _afpView, BaseController _baseController, Activity _context, string _EditType)
        {
            audioImageView = null;
            audioNotesCountView = null;
            photoDaggerView = null;
            photoNotesCountView = null;
            context = _context;
            EditType = _EditType;
            baseController = _baseController;
            normalImageLayout = _afpView.FindViewById<LinearLayout>(Resource.Id.tankImage);
        }
        /// <summary>
        /// Does nothing when any argument is null. Otherwise it walks every tab and compares its
        /// text with localized titles. For each match it inflates a new header view, sets the
        /// markers from the current record, and replaces the tab's custom view, so calling it again
        /// after the record changes refreshes every marker.
        /// </summary>
        public void SetCustomHeader(TabLayout tabLayout, Activity mActivity, BaseController dataController)
        {
            if (tabLayout != null && mActivity != null && dataController != null)
            {
                for (int i = 0; i < tabLayout.TabCount; i++)
                {
                    TabLayout.Tab tab = tabLayout.GetTabAt(i);
                    // Notes or all-comments tab. The audio icon and count appear only when the
                    // record has audio entries; three entries, for example, show "(3)".
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.tab_notes)) || tab.Text.Equals(mActivity.GetString(Resource.String.allCommentsHeader)))
                    {

                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_notes, null);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                         audioImageView = CustomView.FindViewById<ImageView>(Resource.Id.audioImageView);
                        audioNotesCountView = CustomView.FindViewById<TextView>(Resource.Id.audioNotesCountView);
                        tabTitle.Text = tab.Text;
                        // Resolves to null when either the record or its audio list is missing,
                        // which sends control to the branch that hides both views.
                        var audios = dataController?.sM_IR_InspectionRecords != null && dataController.sM_IR_InspectionRecords.Audios != null ? dataController.sM_IR_InspectionRecords.Audios : null;
                            if (audios != null && audios.Count > 0)
                            {
                                audioImageView.Visibility = ViewStates.Visible;
                                    audioNotesCountView.Visibility = ViewStates.Visible;
                                    audioNotesCountView.Text = "("+audios.Count.ToString() + ")";
                            }
                            else
                            {
                                audioImageView.Visibility = ViewStates.Gone;
                                audioNotesCountView.Visibility = ViewStates.Gone;
                            }

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                    // Media tab, with three indicators: a dagger shown when photos are missing, a
                    // red dot, and a bracketed photo count.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.headerMedia)))
                    {
                        var CustomImageView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_medial, null);
                        TextView imageHeader = CustomImageView.FindViewById<TextView>(Resource.Id.imageHeader);
                       redDot = CustomImageView.FindViewById<ImageView>(Resource.Id.redDot);
                         photoDaggerView = CustomImageView.FindViewById<TextView>(Resource.Id.photoDaggerView);
                         photoNotesCountView = CustomImageView.FindViewById<TextView>(Resource.Id.photoNotesCountView);

                        imageHeader.Text = tab.Text;
                        // Final inspection counts photos by their Rework flag. With mappings
                        // flagged true, false and null, a rework inspection shows "(1)" and a
                        // normal one shows "(2)", because null counts as not rework.
                        if (dataController.GetType() == typeof(FinalInspectionController))
                        {
                            if (sequentialInspection._mIsRework)
                            {
                                // This check runs first, so a rework marked as having no photo
                                // hides all three indicators even when rework photos exist.
                                if (dataController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable.HasValue && dataController.sM_IR_InspectionRecords.ReworkNoPhotoAvailable == true)
                                {
                                    photoDaggerView.Visibility = ViewStates.Gone;
                                    redDot.Visibility = ViewStates.Gone;
                                    photoNotesCountView.Visibility = ViewStates.Gone;
                                }
                                else if (dataController.sM_IR_InspectionRecords.TaskMediaMapping != null && dataController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != null && x.Rework.Value).Count() > 0)
                                {
                                    photoDaggerView.Visibility = ViewStates.Gone;
                                    redDot.Visibility = ViewStates.Gone;
                                    photoNotesCountView.Visibility = ViewStates.Visible;
                                    photoNotesCountView.Text = "(" + dataController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework != null && x.Rework.Value).Count().ToString() + ")";
                                }
                                else
                                {
                                    // A rework with no photos and no no-photo flag shows only the
                                    // dagger; the red dot stays hidden in rework mode.
                                    photoDaggerView.Visibility = ViewStates.Visible;
                                    redDot.Visibility = ViewStates.Gone;
                                    photoNotesCountView.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                            // In normal final inspection, existing photos take precedence over the
                            // NoPhotoAvailable flag. Only when both are absent do the dagger and
                            // red dot appear.
                            if (dataController.sM_IR_InspectionRecords.TaskMediaMapping != null && dataController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == null || x.Rework == false).Count() > 0)
                                {
                                photoDaggerView.Visibility = ViewStates.Gone;
                                redDot.Visibility = ViewStates.Gone;
                                photoNotesCountView.Visibility = ViewStates.Visible;
                                photoNotesCountView.Text = "(" + dataController.sM_IR_InspectionRecords.TaskMediaMapping.Where(x => x.Rework == null || x.Rework == false).Count().ToString() + ")";
                            }
                                else if (dataController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault(false))
                                {
                                    photoDaggerView.Visibility = ViewStates.Gone;
                                    redDot.Visibility = ViewStates.Gone;
                                photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                                else
                                {
                                    photoDaggerView.Visibility = ViewStates.Visible;
                                    redDot.Visibility = ViewStates.Visible;
                                    photoNotesCountView.Visibility = ViewStates.Gone;
                                }
                            }
                        }
                        else
                        {

                            // Other controllers count every media mapping, whatever its Rework
                            // flag. The lookup uses the record's system position, or the default
                            // value when that is null, and it runs before the three-way choice.
                            var ces = new IRCommonDL().checkIfSecondarySystems(dataController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());

                            if (dataController.sM_IR_InspectionRecords.TaskMediaMapping != null && dataController.sM_IR_InspectionRecords.TaskMediaMapping.Count > 0)
                            {
                                photoDaggerView.Visibility = ViewStates.Gone;
                                redDot.Visibility = ViewStates.Gone;
                                photoNotesCountView.Visibility = ViewStates.Visible;
                                photoNotesCountView.Text = "(" + dataController.sM_IR_InspectionRecords.TaskMediaMapping.Count.ToString() + ")";
                            }
                            else if (dataController.sM_IR_InspectionRecords.NoPhotoAvailable.GetValueOrDefault(false))
                            {
                                photoDaggerView.Visibility = ViewStates.Gone;
                                redDot.Visibility = ViewStates.Gone;
                                
                                photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                photoDaggerView.Visibility = ViewStates.Visible;
                                redDot.Visibility = ViewStates.Visible;
                                photoNotesCountView.Visibility = ViewStates.Gone;
                            }
                            // When the lookup is true, the red dot is hidden after the choice
                            // above. The dagger and count keep whatever state the choice gave
                            // them.
                            if (ces == true)
                            {
                                redDot.Visibility = ViewStates.Gone;
                            }
                        }
                            tab.SetCustomView(null);
                            tab.SetCustomView(CustomImageView);
                    }
                    // Timeline tab. The warning marker stays visible while any required field is
                    // missing. If the record is null, the marker keeps whatever visibility the
                    // inflated layout gives it.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.tab_timelines)) && !string.IsNullOrEmpty(EditType))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        if (dataController.sM_IR_InspectionRecords != null)
                        {
                            // Coat application also requires Attendance. Every other controller
                            // needs only Duration, StartTime and InspectionDate.
                            if(dataController.GetType() == typeof(CoatApplyController))
                            {
                                if (dataController.sM_IR_InspectionRecords.Duration != null && dataController.sM_IR_InspectionRecords.StartTime != null &&
                          dataController.sM_IR_InspectionRecords.InspectionDate != null && dataController.sM_IR_InspectionRecords.Attendance != null)
                                    imageHeader.Visibility = ViewStates.Gone;
                                else
                                    imageHeader.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                if (dataController.sM_IR_InspectionRecords.Duration != null && dataController.sM_IR_InspectionRecords.StartTime != null &&
                                    dataController.sM_IR_InspectionRecords.InspectionDate != null)
                                    imageHeader.Visibility = ViewStates.Gone;
                                else
                                    imageHeader.Visibility = ViewStates.Visible;
                            }
                            
                        }

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                    // Product tab. If there is no record or no product info, the marker keeps the
                    // layout default.
                    if(tab.Text.Equals(mActivity.GetString(Resource.String.tab_pdApp)) && !string.IsNullOrEmpty(EditType))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        if (dataController.sM_IR_InspectionRecords != null && dataController.sM_IR_InspectionRecords.ProductInfo != null && dataController.sM_IR_InspectionRecords.ProductInfo.Count > 0)
                        {
                            // Only the last product entry decides the marker. An empty
                            // ProductInfo is skipped.
                            List<BELRANIXProductsInfoBO> belranixList = dataController.sM_IR_InspectionRecords.ProductInfo.ToList();
                            // Either extent field is enough. A last entry with OtherExtent set and
                            // ActualValueOfExtent null still hides the marker, provided
                            // LossFactor, ActualThinning and ActualVolume are set.
                            if (belranixList[belranixList.Count() - 1].LossFactor != null && belranixList[belranixList.Count() - 1].ActualThinning != null &&
                                (belranixList[belranixList.Count() - 1].ActualValueOfExtent != null || belranixList[belranixList.Count() - 1].OtherExtent != null) &&
                                belranixList[belranixList.Count() - 1].ActualVolume != null)
                                imageHeader.Visibility = ViewStates.Gone;
                            else
                                imageHeader.Visibility = ViewStates.Visible;
                        }
                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                    // Batch tab reads the stored controller, not the dataController argument. If
                    // there is no non-SC product or no batch list, the marker keeps the layout
                    // default.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.chartBatch)) && !string.IsNullOrEmpty(EditType))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        if (baseController.sM_IR_InspectionRecords != null)
                        {
                            BELRANIXProductsInfoBO productInfoBO = baseController.sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();
                            if (productInfoBO != null)
                            {

                                // The component count comes back as a string and is converted to a
                                // number for the comparison below.
                                string count = BSRDL.GetComponentCountForProduct(productInfoBO.Productid);
                                if (baseController.sM_IR_InspectionRecords.batchSummaryBOs != null)
                                {
                                    var batchList = baseController.sM_IR_InspectionRecords.batchSummaryBOs.ToList();
                                    // Compares the number of distinct component numbers in the
                                    // batches with the component count. For a count of "2",
                                    // batches with CompNo 1, 1 and 2 form two groups and hide the
                                    // marker, while batches with only CompNo 1 form one group and
                                    // show it.
                                    if (batchList.Count == 0 || batchList.GroupBy(x => x.CompNo).Count() != Convert.ToInt64(count))
                                        imageHeader.Visibility = ViewStates.Visible;
                                    else
                                        imageHeader.Visibility = ViewStates.Gone;
                                }
                            }
                        }

                        

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
 
                    // DFT tab. Only the first product entry is checked.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.chartActual)) && !string.IsNullOrEmpty(EditType))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        var DFTInfo = (dataController.sM_IR_InspectionRecords != null) && (dataController.sM_IR_InspectionRecords.ProductInfo != null) ? dataController.sM_IR_InspectionRecords.ProductInfo : null;
                        if (dataController.sM_IR_InspectionRecords != null && DFTInfo != null && DFTInfo.Count > 0)
                        {

                            // A null DFTMeasured counts as false and hides the marker. When it is
                            // true, the marker shows until min, max and average are all filled.
                            if (DFTInfo[0].DFTMeasured ?? false)
                            {
                                if (dataController.sM_IR_InspectionRecords.ProductInfo[0].DFTMin != null && dataController.sM_IR_InspectionRecords.ProductInfo[0].DFTMax != null && dataController.sM_IR_InspectionRecords.ProductInfo[0].DFTAvg != null)
                                    imageHeader.Visibility = ViewStates.Gone;
                                else
                                    imageHeader.Visibility = ViewStates.Visible;
                            }
                            else
                                imageHeader.Visibility = ViewStates.Gone;
                        }
                        else
                            imageHeader.Visibility = ViewStates.Gone;

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                    // Safety tab, built only for the final inspection controller. It needs both
                    // CoreAssessment and ContractorAction to hide the marker, and a null record
                    // hides it as well.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.header_safety)) && !string.IsNullOrEmpty(EditType) && dataController.GetType() == typeof(FinalInspectionController))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        if (dataController.sM_IR_InspectionRecords != null)
                        {
                            if (dataController.sM_IR_InspectionRecords.CoreAssessment != null && dataController.sM_IR_InspectionRecords.ContractorAction != null)
                                imageHeader.Visibility = ViewStates.Gone;
                            else
                                imageHeader.Visibility = ViewStates.Visible;
                        }
                        else
                            imageHeader.Visibility = ViewStates.Gone;

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }

                    // Time-tracking tab. It needs both the actual immersion date and time; a null
                    // record hides the marker.
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.tab_timetrack)) && !string.IsNullOrEmpty(EditType))
                    {
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        if (dataController.sM_IR_InspectionRecords != null)
                        {
                            if (dataController.sM_IR_InspectionRecords.ActualImmersionDate != null && dataController.sM_IR_InspectionRecords.ActualImmersionTime != null)
                                imageHeader.Visibility = ViewStates.Gone;
                            else
                                imageHeader.Visibility = ViewStates.Visible;
                        }
                        else
                            imageHeader.Visibility = ViewStates.Gone;

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                    if (tab.Text.Equals(mActivity.GetString(Resource.String.photogallery)) && !string.IsNullOrEmpty(EditType))
                    {
                        // Caches the record from the stored controller. For a rework record,
                        // ExclamationStatus decides the marker; otherwise result stays false. A
                        // null ExclamationStatus hides the marker.
                        sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
                        var CustomView = mActivity.LayoutInflater.Inflate(Resource.Layout.IRViewPager_HeaderImage, null);
                        TextView imageHeader = CustomView.FindViewById<TextView>(Resource.Id.imageHeader);
                        TextView tabTitle = CustomView.FindViewById<TextView>(Resource.Id.tabTitle);
                        tabTitle.Text = tab.Text;
                        imageHeader.Visibility = ViewStates.Gone;
                        bool? result = false;
                        if (sM_IR_InspectionRecords.rework == true)
                        { result = baseController.sM_IR_InspectionRecords.ExclamationStatus; }
                        if (result == true)
                            imageHeader.Visibility = ViewStates.Visible;
                        else
                            imageHeader.Visibility = ViewStates.Gone;

                        tab.SetCustomView(null);
                        tab.SetCustomView(CustomView);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the hull pictogram from the given maps into the layout stored by Intialise. The
        /// colour comes from the task type's CssClassCode when the record's task type code
        /// resolves; otherwise the arrangement keeps its own default colour.
        /// </summary>
        public void SettingHullMap(List<HLVLLVHullMapBO> _hLVLLVHullMapBOs)
        {
            hLV_LLVController = new HLV_LLVController(this);
            HullHorizontalArrangement hullArrangement = new HullHorizontalArrangement(context, _hLVLLVHullMapBOs);
            if (baseController.sM_IR_InspectionRecords.TaskTypeCode != null && hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode) != null)
                hullArrangement.pictoColor = hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode).CssClassCode;
            hullArrangement.scaleFactor = ConstantScaleFactor.hullScaleFactor;
            // The final false and the EditType argument are passed straight to the arrangement's
            // setup, along with the record's zone list.
            hullArrangement.SetupHull(normalImageLayout, hullArrangement.pictoColor, baseController.sM_IR_InspectionRecords.MultizoneList, EditType, false);
        }
        /// <summary>
        /// Tank counterpart of SettingHullMap. It uses the tank scale factor and calls the tank
        /// arrangement's setup without an edit type.
        /// </summary>
        public void SettingTanks(List<BELRANIXTankLLVBO> _lLVTankBO)
        {
            hLV_LLVController = new HLV_LLVController(this);
            TankHorizontalArrangement tankArrangement = new TankHorizontalArrangement(context, _lLVTankBO);
            if (baseController.sM_IR_InspectionRecords.TaskTypeCode != null && hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode) != null)
                tankArrangement.pictoColor = hLV_LLVController.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode).CssClassCode;
            tankArrangement.scaleFactor = ConstantScaleFactor.tankScaleFactor;
            tankArrangement.SetupHull(normalImageLayout, tankArrangement.pictoColor, baseController.sM_IR_InspectionRecords.MultizoneList, false);
        }
        /// <summary>
        /// Fills the zone pager in one of three ways. A record with more than one position gets a
        /// page for each position. Otherwise the static flags choose a single hull or tank page.
        /// Any exception is caught and logged with the current project id instead of being
        /// rethrown.
        /// </summary>
        public void SetUpMultiPositionViewPager(ViewPager2 currentZoneViewPager, string _VesselName = null)
        {
            try
            {
                hLV_LLVController = new HLV_LLVController(this);
                // The adapter is tied to this fragment's child manager and view lifecycle, so this
                // must run while the fragment's view exists.
                var adapter = new MultiPositionPagerAdapter(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
                List<MultiPositionBO> multiPositionList = new List<MultiPositionBO>();
                // The flag is set only when the task type's reference code equals IRUtility.AFP.
                // It affects only the single-position, non-NonSpecCCS hull lookup; multi-position
                // hull lookups pass false.
                var _mTaskType = hLV_LLVController.GetReferenceCodesId(baseController.sM_IR_InspectionRecords.TaskTypeCode);
                var _mIsAmarshallRust = false;
                if (_mTaskType != null && _mTaskType.ReferenceCode == IRUtility.AFP)
                {
                    _mIsAmarshallRust = true;
                }
                if (baseController.sM_IR_InspectionRecords.MultiPositionList != null && baseController.sM_IR_InspectionRecords.MultiPositionList.Count > 1)
                {
                    multiPositionList = baseController.sM_IR_InspectionRecords.MultiPositionList;
                    // Distinct position names, collected only to detect a mix of Tank and Other
                    // Position.
                    List<string> positionName = new List<string>();
                    int count = multiPositionList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        string SysPositionName = hLV_LLVController.GetSystemPositionName(multiPositionList[i].IrSysPosId);
                        if (!positionName.Contains(SysPositionName))
                            positionName.Add(SysPositionName);
                    }
                    if (positionName.Contains("Tank") && positionName.Contains("Other Position")) { isTankOtherPos = true; }

                    // Keeps every page but the current one alive off-screen. For example, 4
                    // positions give a limit of 3. The outer check already guarantees a count
                    // above 1. The adapter is assigned once every page is added.
                    if (count > 1)
                        currentZoneViewPager.OffscreenPageLimit = multiPositionList.Count - 1;
                    // Pages follow the order of the position list. A position whose name is none
                    // of Hull, Tank or Other Position gets no page.
                    for (int i = 0; i < count; i++)
                    {
                        string SysPositionName = hLV_LLVController.GetSystemPositionName(multiPositionList[i].IrSysPosId);
                        if (SysPositionName == "Hull")
                        {
                            hLVLLVHullMapBOs = hLV_LLVController.GetPictogramForIR(baseController.sM_IR_InspectionRecords.ProjectId, multiPositionList[i].position, false);
                            var HullMapBO = hLVLLVHullMapBOs.FirstOrDefault(x => x.SharedHullMapId == baseController.sM_IR_InspectionRecords.HullMapId);
                            string ZoneName = string.Empty;
                            // An active position with a matching map gets the zone name, with a
                            // space inserted after the localized zone prefix. If that prefix has 4
                            // characters, ABCD12 becomes "ABCD 12", followed by ": " and the
                            // report zone name. An active position with no matching map gets an
                            // empty label.
                            if (multiPositionList[i].IsActive)
                            {
                                if (HullMapBO != null)
                                {
                                    ZoneName = (HullMapBO.ZoneName).Insert(Utility.GetLocalizedString(context, "zoneText").Length, " ")
                                        + ": " + HullMapBO.ReportsZoneName;
                                    // The striped suffix is added only when the position has more
                                    // than one zone.
                                    if (multiPositionList[i].Zonelist != null && multiPositionList[i].Zonelist.Count > 1)
                                        ZoneName += " + other zones (striped)";
                                }
                            }
                            else
                                ZoneName = multiPositionList[i].PositionName.TrimEnd() + ": " + "All zones (striped)";
                            adapter.AddFragment(new MultiPositionPictoFragment(baseController, hLVLLVHullMapBOs,
                                ZoneName, multiPositionList[i].Zonelist, isHull, this, multiPositionList[i].IrSysPosId, isTankOtherPos));
                        }
                        else if (SysPositionName == "Tank")
                        {
                            // Tank maps are fetched by the position's system id and matched on
                            // HullMapId. The label uses ZoneNote where hull pages use
                            // ReportsZoneName.
                            lLVTankBO = hLV_LLVController.GetTankMapForLLV(baseController.sM_IR_InspectionRecords.ProjectId, multiPositionList[i].IrSysPosId);
                            var HullMapBO = lLVTankBO.FirstOrDefault(x => x.HullMapId == baseController.sM_IR_InspectionRecords.HullMapId);
                            string ZoneName = string.Empty;
                            if (multiPositionList[i].IsActive)
                            {
                                if (HullMapBO != null)
                                {
                                    ZoneName = (HullMapBO.ZoneName).Insert(Utility.GetLocalizedString(context, "zoneText").Length, " ")
                                        + ": " + HullMapBO.ZoneNote;
                                    if (multiPositionList[i].Zonelist != null && multiPositionList[i].Zonelist.Count > 1)
                                        ZoneName += " + other zones (striped)";
                                }
                            }
                            else
                                ZoneName = multiPositionList[i].PositionName.TrimEnd() + ": " + "All zones (striped)";
                            adapter.AddFragment(new MultiPositionPictoFragment(baseController, lLVTankBO,
                                ZoneName, multiPositionList[i].Zonelist, isHull, this, multiPositionList[i].IrSysPosId, isTankOtherPos));
                        }
                        else if (SysPositionName == "Other Position")
                        {
                            // Other positions need no map lookup; the page is built from the
                            // position name and zone list alone.
                            adapter.AddFragment(new MultiPositionPictoFragment(baseController, multiPositionList[i].PositionName, multiPositionList[i].Zonelist, this, multiPositionList[i].IrSysPosId, isTankOtherPos));
                        }
                    }
                    // Assigned only after every page is added, so the pager sees the complete set
                    // at once.
                    currentZoneViewPager.Adapter = adapter;
                }
                else if (isHull && !isOtherPositions)
                {
                    // Non-spec CCS hull. Images come from a separate lookup that uses the position
                    // id, or the default value when it is null.
                    if (baseController.sM_IR_InspectionRecords.NonSpecCCSFlag == true)
                    {
                        hLVLLVHullMapBOs = hLV_LLVController.GetHullImagesForNonSpecCCS(baseController.sM_IR_InspectionRecords.ProjectId, baseController.sM_IR_InspectionRecords.PositionId.GetValueOrDefault());
                        if (baseController.GetType() == typeof(CCSController))
                        {
                            // Only a CCS controller gets its zone count updated, and a null lookup
                            // counts as zero.
                            baseController.zoneCount = hLVLLVHullMapBOs != null ? hLVLLVHullMapBOs.Count : 0;
                        }
                        // A page is added only when the record has a hull map id and the lookup
                        // returned maps. The page label is the matching map's unified zone name.
                        if (baseController.sM_IR_InspectionRecords.HullMapId != null)
                        {
                            if (hLVLLVHullMapBOs?.Count > 0)
                            {
                                string ZoneName = (hLVLLVHullMapBOs.FirstOrDefault(x => x.SharedHullMapId == baseController.sM_IR_InspectionRecords.HullMapId).UnifiedZoneName);
                                adapter.AddFragment(new MultiPositionPictoFragment(baseController, hLVLLVHullMapBOs,
                                    ZoneName, baseController.sM_IR_InspectionRecords.MultizoneList, isHull, this, (long)baseController.sM_IR_InspectionRecords.SSISystemPositionId, false));
                            }
                        }
                    }
                    else
                    {
                        // Regular hull. The AFP flag computed above is passed to the lookup, and
                        // only an AFP controller gets its zone count updated.
                        hLVLLVHullMapBOs = hLV_LLVController.GetPictogramForIR(baseController.sM_IR_InspectionRecords.ProjectId, baseController.sM_IR_InspectionRecords.PositionId, _mIsAmarshallRust);
                        if (baseController.GetType() == typeof(AFPController))
                        {
                            baseController.zoneCount = hLVLLVHullMapBOs != null ? hLVLLVHullMapBOs.Count : 0;
                        }
                        if (baseController.sM_IR_InspectionRecords.HullMapId != null)
                        {
                            if (hLVLLVHullMapBOs?.Count > 0)
                            {
                                // No page is added unless a map matches the record's hull map id,
                                // in which case the pager is given an empty adapter.
                                if (hLVLLVHullMapBOs.FirstOrDefault(x => x.SharedHullMapId == baseController.sM_IR_InspectionRecords.HullMapId) != null)
                                {
                                    var HullMapBO = hLVLLVHullMapBOs.FirstOrDefault(x => x.SharedHullMapId == baseController.sM_IR_InspectionRecords.HullMapId);
                                    string ZoneName = (HullMapBO.ZoneName).Insert(Utility.GetLocalizedString(context, "zoneText").Length, " ")
                                        + ": " + HullMapBO.ReportsZoneName;
                                    if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
                                        ZoneName += " + other zones (striped)";
                                    adapter.AddFragment(new MultiPositionPictoFragment(baseController, hLVLLVHullMapBOs,
                                        ZoneName, baseController.sM_IR_InspectionRecords.MultizoneList, isHull, this, (long)baseController.sM_IR_InspectionRecords.SSISystemPositionId, false));
                                }
                            }
                        }
                    }

                    currentZoneViewPager.Adapter = adapter;
                    // Height is set in raw pixels: 500 for a hull page here and 900 for a tank
                    // page below.
                    currentZoneViewPager.LayoutParameters.Height = 500;
                    currentZoneViewPager.Adapter.NotifyDataSetChanged();
                }
                else if (isTank )
                {
                    // Non-spec CCS tank. The static tank name is looked up only when it is empty,
                    // so a name stored earlier on SequentialInspectionProcess is reused.
                    if (baseController.sM_IR_InspectionRecords.NonSpecCCSFlag == true)
                    {
                        if (string.IsNullOrEmpty(SequentialInspectionProcess.TankName))
                        {
                            SequentialInspectionProcess.TankName = IRCommonDL.GetTankName(baseController.sM_IR_InspectionRecords.ProjectId, baseController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                        }
                        lLVTankBO = hLV_LLVController.GetTankImagesForNonSpecCCS(baseController.sM_IR_InspectionRecords.ProjectId, SequentialInspectionProcess.systemPositions.IrSysPosId, SequentialInspectionProcess.TankName);
                        // The page label is the vessel-name argument exactly as given, which is
                        // null when the caller omits it.
                        adapter.AddFragment(new MultiPositionPictoFragment(baseController, lLVTankBO,
                                _VesselName, baseController.sM_IR_InspectionRecords.MultizoneList, isHull, this, baseController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), false));
                    }
                    else
                    {
                        // Regular tank. The label comes from the map whose HullMapId matches the
                        // record, with the same prefix spacing and striped suffix as the hull
                        // pages.
                        lLVTankBO = hLV_LLVController.GetTankMapForLLV(baseController.sM_IR_InspectionRecords.ProjectId, (long)baseController.sM_IR_InspectionRecords.SSISystemPositionId);
                        var HullMapBO = lLVTankBO.FirstOrDefault(x => x.HullMapId == baseController.sM_IR_InspectionRecords.HullMapId);
                        string ZoneName = (HullMapBO.ZoneName).Insert(Utility.GetLocalizedString(context, "zoneText").Length, " ")
                            + ": " + HullMapBO.ZoneNote;
                        if (baseController.sM_IR_InspectionRecords.MultizoneList != null && baseController.sM_IR_InspectionRecords.MultizoneList.Count > 1)
                            ZoneName += " + other zones (striped)";
                        adapter.AddFragment(new MultiPositionPictoFragment(baseController, lLVTankBO,
                            ZoneName, baseController.sM_IR_InspectionRecords.MultizoneList, isHull, this, baseController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), false));
                    }

                    currentZoneViewPager.Adapter = adapter;
                    currentZoneViewPager.LayoutParameters.Height = 900;
                    currentZoneViewPager.Adapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                // Only the inner exception is passed on, along with the current project id and an
                // error status.
                DBHelper.TraceErrorLog(ex.InnerException, DataFlowClass.ProjectId, "", IncompleteSyncStatus.Error);
            }
        }

        
        /// <summary>
        /// These interface members are empty here and not virtual, so a subclass can change them
        /// only by re-implementing the interface.
        /// </summary>
        public void PopulateData(object obj)
        {
        }

        public void ShowError(object obj)
        {
        }

        public void ShowDialog(object obj)
        {
        }

        public void ShowSuccess(object obj)
        {
        }

        public void NavigateToScreen()
        {
        }
        public void OnPictoGramPress(bool isLongPressed)
        {
        }
        /// <summary>
        /// Multiple positions take precedence over multiple zones. Two positions and three zones
        /// give "MPosEdit", one position and two zones give "MZoneEdit", and null or single-entry
        /// lists give "Edit". The result is returned and not stored in EditType.
        /// </summary>
        public string SetEditType(InspectionRecordBO inspectionRecordBO)
        {
            string editType = string.Empty;
            if (inspectionRecordBO.MultiPositionList != null && inspectionRecordBO.MultiPositionList.Count > 1)
            {
                editType = "MPosEdit";
            }
            else if (inspectionRecordBO.MultizoneList != null && inspectionRecordBO.MultizoneList.Count > 1)
            {
                editType = "MZoneEdit";
            }
            else
            {
                editType = "Edit";
            }
            return editType;
        }

        /// <summary>
        /// The previous error, if any, is processed first with isPrevious true, which gives it grey
        /// and black styling. The current error is then styled red, so the new error's look wins on
        /// a control the two errors share.
        /// </summary>
        public async void OnExceptionClicked(object sender, ErrorMessageEventArgs args)
        {


            if (args.PreviousException != null)
                await IdentifyControlAsync(sender, args.PreviousException, true);
            await IdentifyControlAsync(sender, args.CurrentException, false);

        }

        /// <summary>
        /// Abstract hooks that every concrete screen must implement.
        /// </summary>
        public abstract void OnScreenVisible();
        public abstract void DeletePhoto();
        public abstract void OnBackBtnClick();




        /// <summary>
        /// Contains no await, so it runs to completion synchronously on the caller's thread. It
        /// works on the fragment at the host pager's current page, which may not be this instance,
        /// and maps the error's model property to a control description. Any failure, including a
        /// wrong sender type or an unmapped property, is caught and written to the console.
        /// </summary>
        public async Task IdentifyControlAsync(object sender, ErrorMessage errorMessage, bool isPrevious = false)
        {
             try

            {
                SequentialInspectionProcess process = (SequentialInspectionProcess)sender;
                BaseFragment baseFragment = null;
                 baseFragment = (BaseFragment)process.SQProcessAdapter.GetItem(process.sequentialProcessViewerPage.CurrentItem);
 
                if (errorMessage != null)
                {
                    ExceptionControl UiControl = ErrorMessageMapping.GetUIControl(errorMessage.ModelProperty);
                    // The error's Id is used as the row index within list-style controls unless a
                    // branch below replaces it.
                    int index = errorMessage.Id;


                    int position = -1;
                    /*know the position of tab of exception fragment in pager*/


                    position = baseFragment._IRAdapter.GetPosition(UiControl.TabType);
                    /* If tab fragment is not instantiated, it is instantiated immediately and found the position*/

                    AndroidX.Fragment.App.Fragment fragment = baseFragment._IRAdapter.CreateFragment(
                            position);




                    // A tab type that the adapter cannot place yields a position outside this
                    // range, and nothing is highlighted.
                    if (position >= 0 && position < baseFragment._IRAdapter.ItemCount)
                    {
                        ViewPager2 viewPager = baseFragment._IRViewPager;
                
                        // These properties appear on more than one tab, so they may need a fixed
                        // row index or a different pager.
                        if (errorMessage.ModelProperty == "ReworkDescription" || errorMessage.ModelProperty == "MethodId" || errorMessage.ModelProperty == "MethodId_Free_Text" || errorMessage.ModelProperty == "ExtentId" || errorMessage.ModelProperty == "InspectionDate_SPStep" || errorMessage.ModelProperty == "ReasonCodeForNoSurvey")
                        {

                            if ((baseFragment is SecondarySystem_SP_AC) || errorMessage.ModelProperty == "ReasonCodeForNoSurvey")  /* Since surface prep and extendt is present in two tabs*/
                            {
                                index = 0;
                            }

                            // Final inspection keeps these controls in a nested pager, which its
                            // own GetViewPager returns.
                            if (baseFragment is FinalInspection)
                            {
                                AndroidX.ViewPager2.Widget.ViewPager2 _IRViewPager = ((FinalInspection)baseFragment).GetViewPager();
                                viewPager = _IRViewPager;
                            }
                        }
                        // Coating defect and fouling rows are shown in sorted order, so
                        // SortedIndex converts the record id into the displayed child position.
                        if(errorMessage.ModelProperty == "CoatingConditionTypeCode")
                        {
                            index = ((RowCoatingDefects)fragment).SortedIndex(errorMessage.Id);
                        }
                        if(errorMessage.ModelProperty == "FoulingTypeCode")
                        {
                            index = ((RowFoulingCondition)fragment).SortedIndex(errorMessage.Id);
                        }
                        // Switches tabs without a scroll animation before any view lookup, so the
                        // target tab is current when its controls are searched.
                        viewPager.SetCurrentItem(position, false);
                        // Batch and site errors are handed to the batch row's own handler, passing
                        // this fragment and the previous-error flag.
                        if (errorMessage.ModelProperty == "BatchCode" || errorMessage.ModelProperty == "SiteId")
                        {
                            ((RowBatchNumber)fragment).OnContinueExceptionclicked(this, errorMessage, isPrevious);
                        }
                        else
                        {
                            // Every other tab fragment is treated as a BaseRow, and its current
                            // view is searched for the mapped control.
                            BaseRow baseRow = (BaseRow)fragment;
                            View view = baseRow?.CurrentView.FindViewById(UiControl.ViewID);
                            View secondView = null;
                            if (UiControl.SecondViewId != null)
                            {
                                secondView = baseRow?.CurrentView.FindViewById((int)UiControl.SecondViewId);
                            }
                            // A label without a cell index is coloured here. Labels inside list
                            // cells are coloured after the cell is found below.
                            if (UiControl.LabelId > 0)
                            {
                                if (UiControl.ViewCellIndex == null)
                                {
                                    SetLableColor(baseRow.CurrentView.FindViewById(UiControl.LabelId), isPrevious);
                                }
                            }
                            if (view != null)
                            {
                                // List layout: the control is a LinearLayout, and the child at the
                                // row index is the row that failed. Its first and second labels
                                // are coloured.
                                if (UiControl.ViewCellId > 0 && index > -1)
                                {
                                    view = ((LinearLayout)view).GetChildAt(index);
                                    if (UiControl.LabelId > 0)
                                    {
                                        SetLableColor(view.FindViewById(UiControl.LabelId), isPrevious);
                                    }
                                    if (UiControl.SecondLabelId > 0)
                                    {
                                        SetLableColor(view.FindViewById(UiControl.SecondLabelId), isPrevious);
                                    }

                                    /*LablelId is not present in internal xml's for surface prep method and extent*/
                                    if (baseRow is RowSurfacePrepMethodAndExtent || baseRow is RowAmbientConditionLayout || baseRow is RowFoulingCondition || baseRow is RowReworkMethodsAndExtents || baseRow is RowCoatingDefects || baseRow is RowInspectionTimelines)
                                    {
                                        if (UiControl.SecondViewId != null)
                                        {
                                            secondView = view.FindViewById((int)UiControl.SecondViewId);
                                        }
                                        view = view.FindViewById(UiControl.ViewCellId);
                                    }
                                    // Coating defects are always painted with a plain background
                                    // colour in the step below.
                                    if (baseRow is RowCoatingDefects)
                                    {
                                        UiControl.ControlType = typeof(View);
                                    }
                                }
                                else
                                {
                                    // Measurement rows with a fixed cell index pick that child and
                                    // colour its label.
                                    if (baseRow is RowMeasurementAndTexts)
                                    {
                                        if (UiControl.ViewCellIndex != null)
                                        {
                                            view = ((LinearLayout)view).GetChildAt((int)UiControl.ViewCellIndex);
                                            SetLableColor(view.FindViewById(UiControl.LabelId), isPrevious);
                                        }
                                    }
                                }

                                // Day/night errors get a border drawable rather than the blink
                                // styling.
                                if (errorMessage.ModelProperty == "DayNight")
                                {
                                    BackgroundStroke(view, isPrevious);
                                }
                                else
                                {
                                    BackgroundBlink(view, UiControl.ControlType, isPrevious, process,secondView);
                                    // For a previous coating-defect error, the dark grey set just
                                    // above is replaced with white.
                                    if(baseRow is RowCoatingDefects && isPrevious == true)
                                    {
                                        view.SetBackgroundColor(Color.White);
                                    }
                                }
                            }
                        }


                    }

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception occured in ErrorMessage{0}", ex.Message);
            }
        }

        /// <summary>
        /// Grey bottom border for a previous error and the error border for the current one.
        /// </summary>
        private void BackgroundStroke(View view, bool isPrevious = false)
        {
            if (isPrevious)
                view.SetBackgroundResource(Resource.Drawable.bottom_grey_border);
            else
                view.SetBackgroundResource(Resource.Drawable.errorborder);
        }
        /// <summary>
        /// Sets a static background chosen by the control type; nothing here animates. The drawable
        /// branches need objSender as the context for loading the drawable. The second view, when
        /// given, gets the plain colour only if a control type is known.
        /// </summary>
        public void BackgroundBlink(View view, Type viewType, bool isPrevious = false, SequentialInspectionProcess objSender = null,View secondView = null)
        {
            var backGrounColor = isPrevious ? Color.DarkGray : Color.Red;
            var bgDrawable = isPrevious ? Resource.Drawable.grey_border : Resource.Drawable.red_border;
            if (viewType != null)
            {
                // Plain views get a solid colour: dark grey for a previous error, red for the
                // current one.
                if (viewType == typeof(View))
                {
                    view.SetBackgroundColor(backGrounColor);
                }
                else if (viewType == typeof(AutoCompleteTextView))
                {
                    view.SetBackgroundDrawable(ContextCompat.GetDrawable(objSender, Resource.Drawable.red_border));
                }
                else
                {
                    if (viewType == typeof(LinearLayout))
                    {
                        view.SetBackgroundColor(Color.White);
                    }
                    view.SetBackgroundDrawable(ContextCompat.GetDrawable(objSender, bgDrawable));

                }

                if(secondView != null) //for adding extra Stroke
                {
                    secondView.SetBackgroundColor(backGrounColor);
                
                }
            }
            else
            {
                view.SetBackgroundDrawable(ContextCompat.GetDrawable(objSender, bgDrawable));
            }
        }

        
        /// <summary>
        /// Black text marks a previous error and red the current one. A null view or a view of any
        /// other type is left unchanged.
        /// </summary>
        public void SetLableColor(View labelView, bool isPrevious)
        {
            var labelColor = isPrevious ? Color.Black : Color.Red;
            if (labelView is TextView)
            {
                ((TextView)labelView)?.SetTextColor(labelColor);
            }
            else if (labelView is CheckBox)
            {
                ((CheckBox)labelView)?.SetTextColor(labelColor);
            }
            else if (labelView is RadioButton)
            {
                ((RadioButton)labelView)?.SetTextColor(labelColor);
            }
        }

        /// <summary>
        /// Returns the controller's ShowCoreAssessmentRemarks answer for the record's task type
        /// code, or for the default value when that code is null.
        /// </summary>
        public bool ValidateAssessmentData()
        {
            if (baseController.ShowCoreAssessmentRemarks(baseController.sM_IR_InspectionRecords.TaskTypeCode.GetValueOrDefault()))
                return true;
           
            return false;
        }

        /// <summary>
        /// Callback raised once the detach and reattach below is considered done.
        /// </summary>
        public Action TransactionCompleted;

        /// <summary>
        /// Detaches and reattaches this fragment in its parent manager, which rebuilds its view so
        /// that discarded edits are no longer shown. Commit only schedules the transaction. Below
        /// API 26 the calling thread is blocked for 1400 ms and the callback is then raised
        /// directly. From API 26 the helper constructed with this fragment is registered to run on
        /// commit.
        /// </summary>
        public void UpdateDiscardedUIChanges()
        {
            try
            {
                fragmentManager = base.ParentFragmentManager;

                ft = fragmentManager.BeginTransaction();
                ft.Detach(this).Attach(this).Commit();
                if ((int)Android.OS.Build.VERSION.SdkInt < 26)
                {
                    Task.Delay(1400).Wait();
                    TransactionCompleted?.Invoke();
                }
                else
                {
                    ft.RunOnCommit(new Utils.RunnableAnonymousInnerClassHelper(this));
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
