/*
 * Shows one project's CDI data in five tabbed fragments and saves edits when the user leaves the
 * screen. OnCreate reads the launch extras and starts LoadDataAsync. That method fetches the CDI
 * business object on a worker thread, then builds or refreshes the pager on the UI thread and may
 * raise the SAR advisory popup. Every fragment receives the same _mCDILiveBO, so all edits land in
 * one object, and its HasChanged flag decides whether leaving calls CDIDL.SaveCDI. Validation
 * failures fill an ErrorMessageManagement list, and the error bar walks it with previous and next
 * buttons, switching to the failing tab and coloring the matching controls.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.Common;
using Sitemaster.Utility;
using DataFlowClass = Sitemaster.Utility.DataFlowClass;


namespace Sitemaster.Droid
{
    /// <summary>
    /// With SingleTask launch mode, an existing instance is brought forward rather than recreated,
    /// so OnCreate and the data load run only when a new instance is created; OnResume runs on
    /// every return.
    /// </summary>
    [Activity(Theme = "@style/AppThemeStyle", Label = "CDILiveActivity",TaskAffinity = "",LaunchMode =LaunchMode.SingleTask,ScreenOrientation =ScreenOrientation.Portrait)]
    public class CDILiveActivity : BaseActivity, IDialogUpdate
    {
        AndroidX.ViewPager2.Widget.ViewPager2 cdiViewPager;
        AdapterClass cdiAdapter;
        TabLayout cdiTabLayout,cdiTabLayout1;
        RelativeLayout nextErrorMessage, previousErrorMessage;
        TextView txtError;
        TextView txtSARAdvis;
        /// <summary>
        /// Shared by all five fragments. It stays null until PrepareDataAsync finishes, which is
        /// why OnResume and both save paths check it before use.
        /// </summary>
        public CDILiveBO _mCDILiveBO;
        CDIDL _mCDIDL;
        /// <summary>
        /// Set through SetContactsReference and used only when the call-phone permission result
        /// arrives, so it must be set before that permission is requested.
        /// </summary>
        private CDIContactsListAdapter _mcontactsListAdapter;

        /// <summary>
        /// Holds the instance that last resumed, and OnDestroy clears it back to null.
        /// </summary>
        public static Activity _mActivity { get; set; }
        /// <summary>
        /// PopulateData only ever sets this to true, when the loaded record carries non-empty SAR
        /// advice; nothing in this class clears it.
        /// </summary>
        public static bool _isAdviceFromSAR { get; set; }
        /// <summary>
        /// When another screen sets this flag, the advisory popup is raised on the next OnResume,
        /// or once the data has loaded if it has not yet. AdviseFromSAR clears it, so the popup
        /// shows once per request.
        /// </summary>
        public static bool _isClicked { get; set; }
        /// <summary>
        /// Reset to false at the start of ValidateAndSaveCDILiveData and set to true whenever that
        /// method raises a dialog instead of finishing quietly.
        /// </summary>
        public bool isExceptionCaptured { get; set; }
        /// <summary>
        /// Records which exit path started the save. True means the drawer menu, so DiscardChanges
        /// and the OK button finish and then open the chosen menu target; false means back, which
        /// only finishes.
        /// </summary>
        public bool isFromDrawerMenu { get; set; }
        private ProgressDialogViews _progressDialogViews;
        private DialogViews _mDialogViews;
        /// <summary>
        /// Null until the first IRValidationException, and replaced by a new list on each later
        /// one. Every use goes through a null check, except TxtError_Click.
        /// </summary>
        private ErrorMessageManagement errorMessageManagement;
        /// <summary>
        /// The error that was shown before the current one. TxtError_Click and the save paths
        /// redraw its controls in the neutral colors before the new error is highlighted.
        /// </summary>
        ErrorMessage LastErrorMessage;
        /// <summary>
        /// Read from the boolean "FROM" extra, defaulting to false. It chooses whether the pager
        /// opens on the first tab or on tab 3.
        /// </summary>
        bool isHLVActivity;
        /// <summary>
        /// OnConfigureTab looks titles up by position, so this order must match the fragment order
        /// in SetUpViewPager.
        /// </summary>
        public string[] tabTtiles;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cdilive);
            _mCDIDL = new CDIDL();
            _progressDialogViews = new ProgressDialogViews(this);
            InitializeToolBar(Resources.GetString(Resource.String.title_activity_cdilive), null);
            FindViewsID();
            isHLVActivity = Intent.GetBooleanExtra("FROM", false);
            // LoadDataAsync is async void, so OnCreate returns while the fetch is still running
            // and the fields depending on _mCDILiveBO are not ready yet.
            LoadDataAsync();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _mActivity = this;
            // Before the load completes _mCDILiveBO is null, so the popup is left for
            // LoadDataAsync to raise after PopulateData.
            if (_isClicked && _mCDILiveBO != null)
                AdviseFromSAR();

            InitializeReminderCount();
        }

        /// <summary>
        /// Keeps the progress dialog up from before the fetch until after the pager and the
        /// optional advisory popup are set up.
        /// </summary>
        private async void LoadDataAsync()
        {
            _progressDialogViews.ShowProgress();

            // This await captures the UI context. The ConfigureAwait(false) inside
            // PrepareDataAsync affects only that method, so PopulateData still runs on the UI
            // thread and may touch views.
            await PrepareDataAsync();

            PopulateData();
            if (_isClicked)
                AdviseFromSAR();

            _progressDialogViews.Dismiss();
        }

        private async System.Threading.Tasks.Task PrepareDataAsync()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                // Runs on a thread-pool thread so the database read does not block the UI. The
                // result is assigned before the await resumes.
                _mCDILiveBO = CDIDL.FetchCDIDetails(DataFlowClass.ProjectId);
                // The flag starts false, so leaving without edits skips SaveCDI; some later edit
                // must set it to true for a save to happen.
                _mCDILiveBO.HasChanged = new ValueWrapper<bool>(false);

                return;
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// Must run on the UI thread after _mCDILiveBO is loaded, because Initialize creates
        /// fragments that receive that object.
        /// </summary>
        private void PopulateData()
        {
            FetchALLRequiredData();
            Initialize();
            // A null or empty advice string leaves the flag unchanged.
            if (_mCDILiveBO.AdviceFromSAR != null && _mCDILiveBO.AdviceFromSAR.Length > 0)
                _isAdviceFromSAR = true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops other code from reaching a destroyed activity through the static reference.
            _mActivity = null;
        }

        /// <summary>
        /// Besides caching views, this wires the three error-bar handlers and builds tabTtiles, so
        /// it must run before SetUpViewPager hands those titles to the tab mediators.
        /// </summary>
        private void FindViewsID(){
            cdiViewPager = (AndroidX.ViewPager2.Widget.ViewPager2)FindViewById(Resource.Id.view_pager);
            cdiTabLayout = (TabLayout)FindViewById(Resource.Id.tabs);
            cdiTabLayout1 = (TabLayout)FindViewById(Resource.Id.tabs1);
            nextErrorMessage = (RelativeLayout)FindViewById(Resource.Id.next_error);
            previousErrorMessage = (RelativeLayout)FindViewById(Resource.Id.previous_error);
            txtError = (TextView)FindViewById(Resource.Id.error_message);
            txtError.Click += TxtError_Click;
            previousErrorMessage.Click += PreviousErrorMessage_Click;
            nextErrorMessage.Click += NextErrorMessage_Click;
            tabTtiles = new string[]{Utility.GetLocalizedString(this,"VESSEL_DATA"),Utility.GetLocalizedString(this,"SCHEDULE_TECH"),Utility.GetLocalizedString(this,"CONTACTS"),Utility.GetLocalizedString(this,"COATING_ADVISOR"),Utility.GetLocalizedString(this,"HISTORY_LAST") };
        }
        /// <summary>
        /// Hides the soft keyboard when the pager scroll state changes.
        /// </summary>
        private void CdiViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            if (CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            else
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                // With no focused view, the window root's token is used instead. The
                // null-conditional chain passes null if the window is unavailable.
                imm.HideSoftInputFromWindow(this.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
            }

        }
        private void FetchALLRequiredData()
        {
            // A missing extra gives 0. Convert.ToInt32 throws OverflowException for a long outside
            // the int range.
            var recentEdit = Intent.GetLongExtra("RecentEdit", 0);
            if (_mCDILiveBO != null)
                _mCDILiveBO.RecentEidtID = Convert.ToInt32(recentEdit);
        }
        private void Initialize()
        {
            // The first load creates the adapter and its five fragments. If the adapter already
            // exists, it is only told to redraw.
            if (cdiViewPager.Adapter == null)
                SetUpViewPager(cdiViewPager);
            else
                cdiViewPager.Adapter.NotifyDataSetChanged();
            // Index 0 is vessel data and index 3 is the coating advisor, matching the order in
            // SetUpViewPager.
            if (isHLVActivity)
                cdiViewPager.SetCurrentItem(0, true);
            else
            cdiViewPager.SetCurrentItem(3, true);       //For Advisor tab
        }

        /// <summary>
        /// Builds the five pages in a fixed order: 0 vessel data, 1 schedule and tech service, 2
        /// contacts, 3 coating advisor, 4 history. GetPosition in IdentifyControl depends on that
        /// order.
        /// </summary>
        private void SetUpViewPager(AndroidX.ViewPager2.Widget.ViewPager2 hlv_ViewPager)
        {
            cdiAdapter = new AdapterClass(SupportFragmentManager, Lifecycle);
            cdiAdapter.AddFragment(new CDIVesselDataTabSection(this, _mCDILiveBO), Utility.GetLocalizedString(this, "VESSEL_DATA"));
            cdiAdapter.AddFragment(new CDIScheduleAndTechService(this, _mCDILiveBO), Utility.GetLocalizedString(this, "SCHEDULE_TECH"));
            cdiAdapter.AddFragment(new CDIContacts(this, _mCDILiveBO), Utility.GetLocalizedString(this, "CONTACTS"));
            cdiAdapter.AddFragment(new CDICoatingAdvisor(this, _mCDILiveBO), Utility.GetLocalizedString(this, "COATING_ADVISOR"));
            cdiAdapter.AddFragment(new CDIHistoryLastAFApp(this, _mCDILiveBO), Utility.GetLocalizedString(this, "HISTORY_LAST"));
            // With five pages the limit is 4, so every page stays created once built, and
            // IdentifyControl can look up views on tabs that are not on screen.
            cdiViewPager.OffscreenPageLimit = cdiAdapter.ItemCount - 1;
            hlv_ViewPager.Adapter = cdiAdapter;
            cdiViewPager.Adapter.NotifyDataSetChanged();
            var Count = cdiAdapter.ItemCount;
            // Two tab strips are bound to the same pager, each with its own strategy, and both
            // take their titles from tabTtiles.
            new TabLayoutMediator(cdiTabLayout, cdiViewPager, new TabFullFilterConfigurationStrategy(this, tabTtiles)).Attach();
            new TabLayoutMediator(cdiTabLayout1, cdiViewPager, new TabFullFilterConfigurationStrategyForCI(this, tabTtiles)).Attach();

            // Passes this instance, so the callback always holds the activity that owns the pager.
            OnPageChangeCallback onPageChangeCallback = new OnPageChangeCallback(cdiViewPager, this);
            cdiViewPager.RegisterOnPageChangeCallback(onPageChangeCallback);
        }

	    /// <summary>
	    /// Save path used when the user leaves through the drawer menu. Unlike OnBackPress, it
	    /// never calls Finish itself; leaving happens only through the dialog buttons.
	    /// </summary>
	    public void ValidateAndSaveCDILiveData()
        {
            try
            {
                isFromDrawerMenu = true;
                isExceptionCaptured = false;
                // The error still shown from an earlier attempt is redrawn in the neutral colors
                // before the new save attempt.
                LastErrorMessage = errorMessageManagement?.GetCurrentError();
                if (LastErrorMessage != null)
                {
                    IdentifyControl(LastErrorMessage, true);
                }

                // HasChanged can be null or false, and then nothing is saved and no dialog
                // appears.
                if (_mCDILiveBO != null && _mCDILiveBO.HasChanged != null && _mCDILiveBO.HasChanged.Value)
                {
                    _mCDIDL.SaveCDI(_mCDILiveBO);
                    // A failed save stored nothing: the user is asked whether to leave unsaved.
                    if (_mCDIDL.isErrorMessage)
                    {
                        isExceptionCaptured = true;
                        _mDialogViews = new DialogViews(this);
                        _mDialogViews.AddButtonClick(this);
                        _mDialogViews.ShowAlert(Utility.GetLocalizedString(this.BaseContext, "UnSaved"), -1);
                        return;
                    }
                    // A successful save that changed LOA or draught raises a separate dialog for
                    // that project.
                    if (CDIVesselDataTabSection.isLoaChanged || CDIVesselDataTabSection.isDraughtChanged)
                    {
                        isExceptionCaptured = true;
                        _mDialogViews = new DialogViews(this);
                        _mDialogViews.AddButtonClick(this);
                        _mDialogViews.ShowLoaDraughtAlert(DataFlowClass.ProjectId);
                        // The flags are cleared after the dialog is raised, so the next save does
                        // not raise it again.
                        CDIVesselDataTabSection.isLoaChanged = false;
                        CDIVesselDataTabSection.isDraughtChanged = false;
                    }
                }
            }
            catch (IRValidationException exception)
            {
                // A validation failure in this block shows the unsaved-changes alert and replaces
                // the error list, so the error bar can walk the new set.
                isExceptionCaptured = true;
                _mDialogViews = new DialogViews(this);
                _mDialogViews.AddButtonClick(this);
                _mDialogViews.ShowAlert(Utility.GetLocalizedString(this.BaseContext, "UnSaved"), -1);
                errorMessageManagement = new ErrorMessageManagement(exception.ErrorMessages);
            }
        }

        /// <summary>
        /// When nothing changed, or the save succeeded without an LOA or draught change, the screen
        /// finishes at once. Otherwise a dialog is raised and the dialog's buttons decide whether
        /// to leave.
        /// </summary>
        public override void OnBackPress()
        {
            try
            {
                isFromDrawerMenu = false;
                LastErrorMessage = errorMessageManagement?.GetCurrentError();
                if (LastErrorMessage != null)
                {
                    IdentifyControl(LastErrorMessage, true);
                }

                if (_mCDILiveBO != null && _mCDILiveBO.HasChanged != null && _mCDILiveBO.HasChanged.Value)
                {
                    _mCDIDL.SaveCDI(_mCDILiveBO);
                    if (_mCDIDL.isErrorMessage)
                    {
                        _mDialogViews = new DialogViews(this);
                        _mDialogViews.AddButtonClick(this);
                        _mDialogViews.ShowAlert(Utility.GetLocalizedString(this.BaseContext, "UnSaved"), -1);
                        return;
                    }
                    if (CDIVesselDataTabSection.isLoaChanged || CDIVesselDataTabSection.isDraughtChanged)
                    {
                        _mDialogViews = new DialogViews(this);
                        _mDialogViews.AddButtonClick(this);
                        _mDialogViews.ShowLoaDraughtAlert(DataFlowClass.ProjectId);
                        CDIVesselDataTabSection.isLoaChanged = false;
                        CDIVesselDataTabSection.isDraughtChanged = false;
                        // Returning here leaves the screen open, so the user sees the LOA/draught
                        // dialog before leaving.
                        return;
                    }

                    Finish();
                }
                else
                    Finish();
            }
            catch (IRValidationException exception)
            {
                _mDialogViews = new DialogViews(this);
                _mDialogViews.AddButtonClick(this);
                _mDialogViews.ShowAlert(Utility.GetLocalizedString(this.BaseContext, "UnSaved"), -1);
                errorMessageManagement = new ErrorMessageManagement(exception.ErrorMessages);
            }
        }
        /// <summary>
        /// Leaves without saving. For the drawer path, the flag is cleared before Finish so a later
        /// call does not navigate twice.
        /// </summary>
        public void DiscardChanges()
        {
            //For Navigation
            if (isFromDrawerMenu)
            {
                isFromDrawerMenu = false;
                Finish();
                StartActivityBasedOnMenuItemClicked();
                return;
            }
            else
            {
                Finish();
                return;
            }

        }

        /// <summary>
        /// Keeps the activity open and, if validation errors exist, shows the bar for the current
        /// one. When there are none, nothing changes.
        /// </summary>
        public void StayOnPage()
        {
            if (errorMessageManagement != null)
                ShowErrorView(errorMessageManagement.GetCurrentError()?.Text);
        }

        /// <summary>
        /// Only OK_CLICKED is handled, and it leaves the screen the same way DiscardChanges does.
        /// Any other button type leaves the activity open.
        /// </summary>
        public void OnButtonClicked(int type)
        {
            if (type.Equals(DialogViews.OK_CLICKED))
            {
               
                if (isFromDrawerMenu)
                {
                    isFromDrawerMenu = false;
                    Finish();
                    StartActivityBasedOnMenuItemClicked();
                    return;
                }
                else
                {
                    Finish();
                    return;
                }
              
            }
        }

        public void SetContactsReference(CDIContactsListAdapter contactsListAdapter)
        {
            _mcontactsListAdapter = contactsListAdapter;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Only request code 10 with the call-phone permission first and granted starts the
            // call; every other result goes to the base handler.
            if (permissions != null && permissions.Length > 0 && grantResults != null && grantResults.Length > 0 && permissions[0] == Android.Manifest.Permission.CallPhone && requestCode == 10 && grantResults[0] == Android.Content.PM.Permission.Granted)
            {
                _mcontactsListAdapter.StartCallIntent();
            }
            else
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        /// <summary>
        /// Builds a new dialog on each call. The click flag is cleared first, so a later OnResume
        /// does not show the popup again.
        /// </summary>
        public void AdviseFromSAR()
        {
            _isClicked = false;

            Android.Views.View view = Android.Views.LayoutInflater.From(this).Inflate(Resource.Layout.activity_saradvise, null);
            Button cancel = view.FindViewById<Button>(Resource.Id.btnOK);
            txtSARAdvis = view.FindViewById<TextView>(Resource.Id.txtSARAdvise);
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);

            dialogBuilder.SetView(view);
            AlertDialog alertDialog = dialogBuilder.Create();
            alertDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.background);
            // When data has not loaded yet, the dialog shows the layout's default text.
            if (_mCDILiveBO != null)
            {
                txtSARAdvis.Text = _mCDILiveBO.AdviceFromSAR;

            }
            cancel.Click += delegate
            {
                alertDialog.Dismiss();
            };
            
            alertDialog.Show();

        }
        /// <summary>
        /// Redraws the previously shown error in the neutral colors, then highlights the current
        /// one. For example, after the next button moves from error A to error B, A's controls are
        /// reset and B's turn red.
        /// </summary>
        private void TxtError_Click(object sender, EventArgs e)
        {
            if (LastErrorMessage != null)
            {
                IdentifyControl(LastErrorMessage, true);
            }

            IdentifyControl(errorMessageManagement.GetCurrentError());
        }
        /// <summary>
        /// Maps the error's ModelProperty to a tab and view IDs, switches the pager to that tab and
        /// colors the matching controls. isPrevious selects the neutral colors used to undo an
        /// earlier highlight.
        /// </summary>
        private void IdentifyControl(ErrorMessage errorMessage, bool isPrevious = false)
        {
            try
            {
                // The mapping gives the tab type, the control's view ID, an optional second view,
                // a label ID and an optional row index for list-like layouts.
                ExceptionControl exceptionControl = ErrorMessageMapping.GetUIControl(errorMessage.ModelProperty);
                View currentView = null;
                View secondView = null;
                // The mapped tab type is turned into a page index of the adapter.
                int position = cdiAdapter.GetPosition(exceptionControl.TabType);
                AndroidX.Fragment.App.Fragment fragment = cdiAdapter.CreateFragment(position);
                if (position >= 0 && position < cdiAdapter.ItemCount)
                {
                    cdiViewPager.SetCurrentItem(position, true);
                    // The explicit cast throws if the fragment does not implement IErrorMessage,
                    // and the catch below then ends the highlighting.
                    var viewPagerFragment = (IErrorMessage)fragment;
                    currentView = viewPagerFragment?.CurrentView.FindViewById(exceptionControl.ViewID);
                    if (exceptionControl.SecondViewId != null)
                    {
                        secondView = viewPagerFragment?.CurrentView.FindViewById(exceptionControl.SecondViewId.Value);
                    }

                    // The label is colored directly when it is a standalone field (a positive
                    // label ID with no row index), or when a second view is mapped.
                    if ((exceptionControl.LabelId > 0 && exceptionControl.ViewCellIndex == null) || exceptionControl.SecondViewId != null)
                    {
                        SetLableColor(viewPagerFragment?.CurrentView.FindViewById(exceptionControl.LabelId), isPrevious);
                    }
                }


                if (currentView != null)
                {
                    // On the coating advisor tab, the label and the cell are looked up inside the
                    // found control rather than on the whole page.
                    if (fragment is CDICoatingAdvisor)
                    {
                        SetLableColor(currentView.FindViewById(exceptionControl.LabelId), isPrevious);
                        SetLableColor(currentView.FindViewById(exceptionControl.ViewCellId), isPrevious);
                    }
                    else if (fragment is CDIHistoryLastAFApp)
                    {
                        // On the history tab, only row-indexed errors are handled. The row is the
                        // child at ViewCellIndex of the LinearLayout container.
                        if (exceptionControl.ViewCellIndex != null)
                        {
                            // For HullExtend2, only the matching cell in the fairing view gets a
                            // new background. The row child fetched below is not colored.
                            if (exceptionControl.ViewCellId == Resource.Id.HullExtend2)
                            {
                                currentView = ((LinearLayout)currentView).GetChildAt(exceptionControl.ViewCellIndex.Value);
                                if (secondView != null)
                                {
                                    if (true == (exceptionControl.SecondViewId == Resource.Id.hlvFairing))
                                    {
                                        secondView = secondView.FindViewById(exceptionControl.ViewCellId);
                                        ChangeBackground(secondView, exceptionControl.ControlType, isPrevious);
                                    }

                                }
                            }
                            else
                            {
                                // The row is found by its index, then the row's own label and cell
                                // are found inside it. For example, index 2 colors the label and
                                // cell of the third child row.
                                currentView = ((LinearLayout)currentView).GetChildAt(exceptionControl.ViewCellIndex.Value);
                                SetLableColor(currentView.FindViewById(exceptionControl.LabelId), isPrevious);
                                currentView = currentView.FindViewById(exceptionControl.ViewCellId);
                                ChangeBackground(currentView, exceptionControl.ControlType, isPrevious);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any lookup or cast failure stops the highlighting here and does not propagate,
                // so error navigation does not crash the screen.
                System.Console.WriteLine("Exception from CDI Error Messaging :", e.Message);
            }

        }
        /// <summary>
        /// The text is treated as a localization key. The arrows reflect whether the list has more
        /// errors before or after the current one.
        /// </summary>
        public void ShowErrorView(string message)
        {
            txtError.Clickable = true;
            if (txtError != null)
            {
                txtError.Visibility = Android.Views.ViewStates.Visible;
            }

            if (nextErrorMessage != null)
            {
                // The arrow is shown only when a list exists and it reports a next error;
                // otherwise it is Gone, not just hidden.
                nextErrorMessage.Visibility = errorMessageManagement != null && errorMessageManagement.IsNextAvaiable ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            }

            if (previousErrorMessage != null)
            {
                previousErrorMessage.Visibility = errorMessageManagement != null && errorMessageManagement.IsPreviousAvaiable ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            }

            if (txtError != null)
            {
                txtError.Text = Utility.GetLocalizedString(this, message);
            }

            // Showing a message always re-highlights, so the tab switches to the failing control
            // as soon as the bar updates.
            TxtError_Click(this, new EventArgs());
        }

        /// <summary>
        /// The current error is stored before moving back so TxtError_Click can reset its colors.
        /// At the first error GetPreviousError returns null and nothing changes.
        /// </summary>
        private void PreviousErrorMessage_Click(object sender, EventArgs e)
        {
            LastErrorMessage = errorMessageManagement?.GetCurrentError();
            ErrorMessage errorMessage = errorMessageManagement?.GetPreviousError();
            if (errorMessage != null)
            {
                ShowErrorView(errorMessage.Text);
            }
        }

        private void NextErrorMessage_Click(object sender, EventArgs e)
        {
            LastErrorMessage = errorMessageManagement?.GetCurrentError();
            ErrorMessage errorMessage = errorMessageManagement?.GetNextError();
            if (errorMessage != null)
            {
                ShowErrorView(errorMessage.Text);
            }
        }

        /// <summary>
        /// Hides the bar and both arrows without touching the error list or any control colors.
        /// </summary>
        public void HideErrorView() {

            if (txtError != null)
            {
                txtError.Visibility = Android.Views.ViewStates.Gone;
            }

            if (nextErrorMessage != null)
            {
                nextErrorMessage.Visibility = Android.Views.ViewStates.Gone;
            }

            if (previousErrorMessage != null)
            {
                previousErrorMessage.Visibility = Android.Views.ViewStates.Gone;
            }
        }



        /// <summary>
        /// Only a plain View takes the isPrevious color (gray to reset, red to highlight). Every
        /// other control type, and a null type, gets the border_color_red drawable whatever
        /// isPrevious is.
        /// </summary>
        public void ChangeBackground(View view, Type viewType, bool isPrevious)
        {
            var color = isPrevious ? Android.Graphics.Color.Gray : Android.Graphics.Color.Red;
            if (viewType != null)
            {
                if (viewType == typeof(View))
                {
                    view.SetBackgroundColor(color);
                }
                else
                {
                    // A LinearLayout gets a white fill first, then the drawable is applied over
                    // it.
                    if (viewType == typeof(LinearLayout))
                    {
                        view.SetBackgroundColor(Android.Graphics.Color.White);
                    }

                    view.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.border_color_red));
                }
            }
            else
            {
                view.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.border_color_red));
            }
        }

        /// <summary>
        /// Black resets and red highlights. A null or non-text view matches no branch and is left
        /// unchanged.
        /// </summary>
        public void SetLableColor(View labelView, bool isPrevious)
        {
            var color = isPrevious ? Android.Graphics.Color.Black : Android.Graphics.Color.Red;
            if (labelView is TextView)
            {
                (labelView as TextView)?.SetTextColor(color);
            }
            else if (labelView is CheckBox)
            {
                (labelView as CheckBox)?.SetTextColor(color);
            }
            else if (labelView is RadioButton)
            {
                (labelView as RadioButton)?.SetTextColor(color);
            }
        }

        /// <summary>
        /// Gives each tab the title at its page position; tabTtiles needs an entry for every page,
        /// or OnConfigureTab throws.
        /// </summary>
        public class TabFullFilterConfigurationStrategy : Java.Lang.Object, TabLayoutMediator.ITabConfigurationStrategy
        {
            readonly Context context;
            string[] tabTtiles;
            public TabFullFilterConfigurationStrategy(Context context, string[] tabTtiles)
            {
                this.context = context;
                this.tabTtiles = tabTtiles;
            }
            public void OnConfigureTab(TabLayout.Tab tab, int position)
            {
                tab.SetText(tabTtiles[position]);
            }
        }
        /// <summary>
        /// Hides the soft keyboard whenever the pager's scroll state changes, so a keyboard opened
        /// on one tab does not stay over the next.
        /// </summary>
        public class OnPageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            readonly Activity _myActivity;
            public OnPageChangeCallback(AndroidX.ViewPager2.Widget.ViewPager2 _IRViewPager,Activity _mActivity)
            {
                _myActivity = _mActivity;
            }
            public override void OnPageScrollStateChanged(int state)
            {
                base.OnPageScrollStateChanged(state);
                // When nothing has focus, the window root's token is used; the null-conditionals
                // pass null if any part of the window is missing.
                if (_myActivity.CurrentFocus != null)
                {

                    InputMethodManager? imm = (InputMethodManager?)_myActivity.GetSystemService(InputMethodService);
                    imm?.HideSoftInputFromWindow(_myActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                else
                {

                    InputMethodManager? imm = (InputMethodManager?)_myActivity.GetSystemService(InputMethodService);
                    imm?.HideSoftInputFromWindow(_myActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }

            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
            }
        }
    }
}
