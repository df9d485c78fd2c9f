/*
 * Shows one surface-preparation inspection record as a tabbed ViewPager2, with a row fragment on
 * each tab that shares one SurfacePrepController holding the record being edited. OnCreate builds
 * the controllers and checks whether a quality-verification tab is needed. OnCreateView then
 * builds the pager and its tabs, the position pictogram strip and the header, in that order. A
 * page-change callback tells each newly shown tab that it is visible, hides the keyboard and
 * clears the delete header. Camera availability is recomputed from the record when the screen
 * resumes or becomes visible, and a discard reloads the record from its stored baseline or from
 * the database.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using System.Collections.Generic;
using System;
using AndroidX.ViewPager2.Widget;
using Android.Content;
using Fragment = AndroidX.Fragment.App.Fragment;
using Sitemaster.Interfaces;
using Sitemaster.DataBase;
using Sitemaster.Utility;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Controllers.Sync;
using AndroidX.ViewPager.Widget;
using Android.Widget;
using Android.Views.InputMethods;
using AndroidX.Core.View;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// The fragment passes itself to each controller it creates, so those controllers can call back
    /// into this screen.
    /// </summary>
    public class SurfacePrep : BaseFragment, IUpdateScreen
    {
        /// <summary>
        /// An empty value means the edit type is not known yet;
        /// UpdateInspectionRecordsOnClickOfDiscardButton derives it from the record before
        /// reloading.
        /// </summary>
        string EditType = string.Empty;
        private SurfacePrepController surfacePrepController;
        IRCommonDL iRCommonDL = null;
        private IRCommonController iRCommonController;

        private Activity _mActivity;
        private long InspectionRecordId;
        View surfacePrepView;
        /// <summary>
        /// Titles are appended in the same order as the adapter pages, and
        /// TabFullFilterConfigurationStrategy looks them up by page position, so the two sequences
        /// must stay aligned.
        /// </summary>
        List<string> IRTabTitles = new List<string>();
        LinearLayout toolBarSelected;

        HLV_LLVController hLV_LLVController;
        public RowSurfacePrepMethodAndExtent surfaceFragment;
        /// <summary>
        /// Holds the third tab once SetUpViewPager has built it, and is null before that.
        /// </summary>
        public RowSurfacePrepMethodAndExtent SurfaceFragment { get => surfaceFragment; set => surfaceFragment = value; }
        private TextView vesselPositionName;
        private ViewPager2 multiPositionViewPager;
        Google.Android.Material.Tabs.TabLayout _IRTabLayout;
        /// <summary>
        /// The callback receives a copy of this value when it is created and tracks pages itself,
        /// so page changes never update this field.
        /// </summary>
        private int _mPreviousPage = 0;
        /// <summary>
        /// Decides whether a Test/Quality tab goes between the notes/audio and photos tabs. It is
        /// computed in OnCreate so that it is ready before SetUpViewPager runs.
        /// </summary>
        bool IsQualityVerificationExists = false;



        /// <summary>
        /// Leaves _mActivity null, InspectionRecordId 0 and EditType empty, so OnCreate builds its
        /// controller from those values.
        /// </summary>
        public SurfacePrep(){}

        public SurfacePrep(Activity activity, long _inspectionRecordId, string editType)
        {
            this._mActivity = activity;
            this.InspectionRecordId = _inspectionRecordId;
            EditType = editType;

            // The as cast yields null when the host activity is of another type.
            sequentialInspection = activity as SequentialInspectionProcess;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The controller is built only when absent, because OnScreenVisible may already have
            // created it.
            if (surfacePrepController == null)
            {
                surfacePrepController = new SurfacePrepController(this, InspectionRecordId, EditType);
            }
            iRCommonDL = new IRCommonDL();
            hLV_LLVController = new HLV_LLVController(this);
			iRCommonController = new IRCommonController(this);
            SPDL sPDL = new SPDL();
            // GetValueOrDefault turns a missing position or site spec id into 0 before the lookup.
            IsQualityVerificationExists = sPDL.IsQualityVerificationExists(surfacePrepController.sM_IR_InspectionRecords.ProjectId, surfacePrepController.sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault(), surfacePrepController.sM_IR_InspectionRecords.SiteSpecId.GetValueOrDefault());

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            surfacePrepView = inflater.Inflate(Resource.Layout.fragment_prep_surface, container, false);
			//set ViewPager for each Sections
			var hasChangedFromBaseController = surfacePrepController.GetHasChangedFromBaseController();
			this._IRViewPager = surfacePrepView.FindViewById<ViewPager2>(Resource.Id.IR_ViewPager);
            _IRTabLayout = surfacePrepView.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.IR_TabLayout);

            
			// Must come after both FindViewById calls, because it uses the pager and the tab
			// layout.
			this.InitializeViewPager();
          
			Intialise(surfacePrepView, surfacePrepController, _mActivity, EditType);
			DisplayPictogram();
			surfacePrepController.UpdateHasChanged(hasChangedFromBaseController);
			// Set bio details
			SetCustomHeader(_IRTabLayout, _mActivity, surfacePrepController);

            return surfacePrepView;



          
        }

        public void UpdateCustomHeader()
        {
            try
            {
                // Set bio details
                SetCustomHeader(_IRTabLayout, _mActivity, surfacePrepController);

            }
            catch (Exception)
            {
            }
        }
        public void InitializeViewPager()
        {
			// The first call builds the adapter and later calls only refresh the existing pages.
			// An offscreen limit of 1 keeps one neighbouring page on each side of the current one
			// alive.
			if (_IRViewPager.Adapter == null)
			{
				SetUpViewPager(_IRViewPager);
				_IRViewPager.OffscreenPageLimit = 1;
			}
			else
			{
				_IRViewPager.Adapter.NotifyDataSetChanged();
			}
			// A mediator and a new page-change callback are attached on every call, including
			// refresh calls.
			new TabLayoutMediator(_IRTabLayout, _IRViewPager, new TabFullFilterConfigurationStrategy(Activity, IRTabTitles.ToArray())).Attach();

			OnPageChangeCallback onPageChangeCallback = new OnPageChangeCallback(_IRViewPager, _mPreviousPage, sequentialInspection, _IRAdapter, _mActivity);
			_IRViewPager.RegisterOnPageChangeCallback(onPageChangeCallback);

			
		}

		public void SetUpViewPager(ViewPager2 iR_ViewPager)
		{
			// The adapter uses the child fragment manager and the view lifecycle, so its pages
			// belong to this fragment's view.
			_IRAdapter = new AdapterClass(ChildFragmentManager, ViewLifecycleOwner.Lifecycle);
			string page1TabTitle = this.GetString(Resource.String.str_general);
			IRTabTitles.Add(page1TabTitle);
			_IRAdapter.AddFragment(new RowGeneral(_mActivity, surfacePrepController), page1TabTitle);
			string page2TabTitle = this.GetString(Resource.String.str_timelines);
			IRTabTitles.Add(page2TabTitle);
			_IRAdapter.AddFragment(new RowInspectionTimelines(_mActivity, surfacePrepController), page2TabTitle);
			string page3TabTitle = this.GetString(Resource.String.str_surfacemethodandextent);
			IRTabTitles.Add(page3TabTitle);
			_IRAdapter.AddFragment(SurfaceFragment = new RowSurfacePrepMethodAndExtent(_mActivity, surfacePrepController), page3TabTitle);
			string page4TabTitle = this.GetString(Resource.String.str_assessment);
			IRTabTitles.Add(page4TabTitle);
			_IRAdapter.AddFragment(new RowAssessment(_mActivity, surfacePrepController), page4TabTitle);
			string page5TabTitle = this.GetString(Resource.String.str_additionaloperationcarried);
			IRTabTitles.Add(page5TabTitle);
			_IRAdapter.AddFragment(new RowAdditionalOperationCarried(_mActivity, surfacePrepController), page5TabTitle);
			string page6TabTitle = this.GetString(Resource.String.str_measurementtext);
			IRTabTitles.Add(page6TabTitle);
			_IRAdapter.AddFragment(new RowMeasurementAndTexts(_mActivity, surfacePrepController), page6TabTitle);
			string page7TabTitle = this.GetString(Resource.String.str_notesaudio);
			IRTabTitles.Add(page7TabTitle);
			_IRAdapter.AddFragment(new RowNotesAudio(_mActivity, surfacePrepController), page7TabTitle);
			// Without quality verification there are 8 tabs and Photos is at position 7. With it,
			// Test/Quality takes position 7 and Photos moves to 8.
			if (IsQualityVerificationExists)
			{
				var page7_1TabTitle = "Test/Quality";
				IRTabTitles.Add(page7_1TabTitle);
				_IRAdapter.AddFragment(new RowTestQuality(_mActivity, surfacePrepController), page7_1TabTitle);
			}
			string page8TabTitle = this.GetString(Resource.String.str_photos);
			IRTabTitles.Add(page8TabTitle);
			// RowPhotos is the only tab that also receives this fragment.
			_IRAdapter.AddFragment(new RowPhotos(_mActivity, surfacePrepController, this), page8TabTitle);

			_IRViewPager.Adapter = _IRAdapter;
			_IRAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Display pictogram image
		/// </summary>
		private void DisplayPictogram()
        {
            string positionName = "";
            multiPositionViewPager = surfacePrepView.FindViewById<ViewPager2>(Resource.Id.multiPositionViewPager);

            // Hull positions show the strip with an empty name, while other positions that are not
            // hull return without showing it. Any remaining position is named as the reference
            // code value, then the tank name, then any notes in parentheses, e.g. "P1 T2 (aft)".
            if (!isHull)
            {
                if (isOtherPositions)
                {
                    return;
                }
                positionName = hLV_LLVController.GetReferenceCodesId(SequentialInspectionProcess.systemPositions.Position).Value + " " + SequentialInspectionProcess.TankName;
                if (!(string.IsNullOrEmpty(SequentialInspectionProcess.systemPositions.Notes)))
                {
                    positionName += " (" + SequentialInspectionProcess.systemPositions.Notes + ")";
                }
            }

            multiPositionViewPager.Visibility = ViewStates.Visible;
            // The adapter is built only once, so later calls only make the strip visible.
            if (multiPositionViewPager.Adapter == null)
            {
                SetUpMultiPositionViewPager(multiPositionViewPager, positionName);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Set bio details
            SetCustomHeader(_IRTabLayout, _mActivity, surfacePrepController);

            // Runs after the header refresh, so the camera state reflects the record as it stands
            // on resume.
            SetCameraStatus();
        }

        public override void ValidateSave()
        {
           
                surfacePrepController.ValidateAndSave();
            
        }
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // A true value means this page is now shown, so the camera state and any discarded
            // changes are reapplied; hiding the page does nothing.
            if (menuVisible)
            {
                SetCameraStatus();
            
                UpdateDiscardedUIChanges();

            }
            else { return;
              

            }

        }
        private void SetCameraStatus()
        {

            if (surfacePrepController != null)
            {
                // Order of precedence: a published record disables the camera, then
                // NoPhotoAvailable set to true disables it, and otherwise the photo-count check
                // decides. Both null and false for NoPhotoAvailable fall through to the count
                // check.
                if (surfacePrepController.sM_IR_InspectionRecords.IsPublished)
                {
                    sequentialInspection.DisableCamera();
                }
                else if (surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable != false  && surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable != null)
                {
                    sequentialInspection.DisableCamera();

                }
                else if (sequentialInspection.EnableOrDisableCamerasBasedOnCount(surfacePrepController.sM_IR_InspectionRecords, surfacePrepController))
                {
                    sequentialInspection.EnableCamera();
                }
                else
                {
                    sequentialInspection.DisableCamera();
                    
                }
            }
        }

        public override void OnScreenVisible()
        {
            if (surfacePrepController == null)
            {
                surfacePrepController = new SurfacePrepController(this, InspectionRecordId, EditType);
            }
            // Points the shared DataContainer at this screen's controller, so shared code acts on
            // this record.
            DataContainer.baseController = surfacePrepController;

            if (surfacePrepController.sM_IR_InspectionRecords.Equals(0) == false)
            {
                surfacePrepController.sM_IR_InspectionRecords.TaskTypeCode = surfacePrepController.iRCommonDL.GetTaskTypeCodesForInpsections(IRUtility.SP);
            }

            // Follows the same order as SetCameraStatus, but starts at the NoPhotoAvailable check.
            if (surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable != false && surfacePrepController.sM_IR_InspectionRecords.NoPhotoAvailable != null)
            {
                sequentialInspection.DisableCamera();

            }
            else if (sequentialInspection.EnableOrDisableCamerasBasedOnCount(surfacePrepController.sM_IR_InspectionRecords, surfacePrepController))
            {
                sequentialInspection.EnableCamera();
            }
            else
            {
                sequentialInspection.DisableCamera();

            }



        }

        public override void DeletePhoto()

        {




        }
        public override void OnBackBtnClick()
        {



        }

        /// <summary>
        /// Get data from database for marked record
        /// </summary>
        public void UpdateInspectionRecordsOnClickOfDiscardButton()
        {
            // An unsaved record (id 0) is replaced by a value copy of baseInspectionRecord and
            // stays unchanged when there is no baseline. A saved record is reloaded from the
            // database with the edit type, which is derived from the record first if it is still
            // empty.
            if(surfacePrepController.sM_IR_InspectionRecords.InspectionRecordsID == 0)
            {
                if (surfacePrepController.baseInspectionRecord != null)
                    surfacePrepController.sM_IR_InspectionRecords = surfacePrepController.baseInspectionRecord.copyByValue();
            }
            else 
            {
                if (EditType == string.Empty)
                {
                    EditType = SetEditType(surfacePrepController.sM_IR_InspectionRecords);
                }
                surfacePrepController.GetRecordDetail(surfacePrepController.sM_IR_InspectionRecords.InspectionRecordsID, EditType);

                
            }

        }

    

   


       
        public class TabFullFilterConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
        {
            private readonly Context context;
            private string[] tabTtiles;
            public TabFullFilterConfigurationStrategy(Context context, string[] tabTtiles)
            {
                this.context = context;
                this.tabTtiles = tabTtiles; 
            }

            void TabLayoutMediator.ITabConfigurationStrategy.OnConfigureTab(TabLayout.Tab tab, int position)
            {
                // Indexes the title array captured when the mediator was made, so position must be
                // below its length.
                var title = tabTtiles[position];

                tab.SetText(title);
              
            }
        }
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly Android.App.Activity context;
            ViewPager2 _IRViewPager;
            private int _mPreviousPage = 0;
            SequentialInspectionProcess sequentialInspection;
            protected AdapterClass _IRAdapter;
            

            /// <summary>
            /// Receives a copy of the host's previous page and then tracks the current page on its
            /// own.
            /// </summary>
            public OnPageChangeCallback( ViewPager2 _IRViewPager, int _mPreviousPage, SequentialInspectionProcess sequentialInspection, AdapterClass _IRAdapter,Android.App.Activity context)
            {
                this.context = context;
                this._IRViewPager = _IRViewPager;
                this._mPreviousPage = _mPreviousPage;
                this.sequentialInspection = sequentialInspection;
                this._IRAdapter = _IRAdapter;
            }



            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);

                // Runs on every scroll-state change (dragging, settling, idle), but only acts when
                // CurrentItem differs from the last page seen. For example, moving from tab 0 to
                // tab 2 stores 2 and tells page 2 that it is visible, and the later idle event
                // then finds no change.
                int currPage = _IRViewPager.CurrentItem;
                try
                {
                    if (_mPreviousPage != currPage)
                    {
                        _mPreviousPage = currPage;
                        ((BaseFragment)_IRAdapter.CreateFragment(_mPreviousPage)).OnScreenVisible();
                    }
					// Hides the keyboard using the focused view's window token, or the decor
					// view's root token when nothing has focus.
					if (context != null && context.CurrentFocus!= null)
					{
						InputMethodManager inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
						if (inputMethodManager != null)
							inputMethodManager.HideSoftInputFromWindow(context.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
					}
					else if (context != null)
					{
						InputMethodManager inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
						if (inputMethodManager != null)
							inputMethodManager.HideSoftInputFromWindow(context.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
					}

					// Any exception in this block is swallowed, so a failure part-way through
					// skips the remaining steps, such as hiding the keyboard or clearing the
					// header.
					sequentialInspection.RemoveDeleteHeader();
                    
                }
                catch (Exception)
                {
                }
                


            }

            


          
            /// <summary>
            /// Only calls the base method; the page work happens in OnPageScrollStateChanged.
            /// </summary>
            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);



            }
        }

    }
}
