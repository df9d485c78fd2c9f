/*
 * Binds one form section to the CDIHistoryOfLastAFApplicatioBO carried by a CDILiveBO. The section
 * has dropdowns, a date picker, an unknown-date checkbox, four numeric fields and a grid of three
 * areas by three coats, and each user change is written straight into that object. The constructor
 * loads the lookup lists and puts a Select row at the top of each. OnCreateView inflates the
 * layout, builds the coat rows, restores saved values and only then attaches the text listeners.
 * The supplier choice drives the coat spinners and the product picker, while touched counters, the
 * unknown-supplier flag and _mCurrentSpinner are shared between handlers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Views.Animations;
using static Android.Graphics.Paint;
using Sitemaster.Constants;
using AndroidX.Core.Content;
using static Sitemaster.Models.BusinessModel.CDILiveBO;
using System.ComponentModel;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// Nothing is returned to a caller. The handlers write into the business object, and that
    /// object's PropertyChanged event raises the shared change flags.
    /// </summary>
    public class CDIHistoryLastAFApp : AndroidX.Fragment.App.Fragment, IErrorMessage
    {
        /// <summary>
        /// SelectProductDialog sets this from the supplier code. BtnSelectProduct_Click and the two
        /// dialog spinner handlers read it to choose between _mproductDetailsFetch and
        /// _mcompetitorDetailsFetch.
        /// </summary>
        bool _isCompetitor;
        /// <summary>
        /// _mIsUnknownSelected goes up when the supplier code "LSMUN" is picked and comes down on
        /// the next supplier change. While it is up, the first and second coat handlers skip their
        /// cascades. The three touched flags are recomputed from the counters on each event of
        /// their handler rather than kept on their own.
        /// </summary>
        bool _mIsUnknownSelected, _mIsFirstCoatTouched, _mIsSecondCoatTouched, _mIsYearFullBlastTouched;
        /// <summary>
        /// Holds the most recently created product dialog, so DismissAlert can close it from the
        /// Select or Cancel path.
        /// </summary>
        AlertDialog alert;
        /// <summary>
        /// Assigned near the end of OnCreateView to the same view that method returns.
        /// </summary>
        public View CurrentView { get; set; }
        View viewHistoryLast;
        public View ViewForScroll { get; set; }
        /// <summary>
        /// SetPositionData fills this with three buttons per area in the order first, second,
        /// final, nine entries in total. DisableAllFields and the supplier handler index it as 3 *
        /// area + coat.
        /// </summary>
        List<ImageButton> _mLstImage = new List<ImageButton>();
        Activity _mActivity;
        LinearLayout _mLayoutHistoryLastAFApp, _mLayoutLastUndockingDate,_mlayoutCDIHistory;
        RelativeLayout _mLayoutCompetitor;
        Button _mOpenCalander;
        TextView _mSetLastUndockingDate;
        TextView _mtxtLastUnDockingDate;
        EditText edtSpecifiedAFLife;
        EditText edtSpecifiedSpeed;
        EditText edtSpecifiedVoyage;
        EditText edtSpecifiedOperationalTemp;
        Spinner spinnerFullMarketName;
        Spinner spinnerNewDocking;
        Spinner spinnerLastAFSupplier;
        Spinner spinnerLastAFCompetitor;
        Spinner spinnerYearOfFullBlast;
        /// <summary>
        /// The coat spinner that opened the product dialog. UpdateSelectedProduct appends the
        /// picked product to this spinner's adapter list, so it must be set before the dialog's
        /// Select button is pressed.
        /// </summary>
        Spinner _mCurrentSpinner;
        CheckBox _mCkbUnKnown;
        /// <summary>
        /// In each coat list, index 0, 1 and 2 is one area, in the order of _mListPositionName. The
        /// constructor creates the lists empty and SetPositionData refills them.
        /// </summary>
        List<Spinner> _mlstSpinnerFirstCoat, _mlstspinnerSecondCoat, _mlstspinnerFinalCoat, _mlstspinnerLastYearBlast;
        /// <summary>
        /// Running totals of ItemSelected events. Each coat counter is shared across the three
        /// spinners of one kind. None of them is reset in this class, so once a threshold is
        /// passed, every later event counts as user input.
        /// </summary>
        int firstCoatItemSelected, secondCoatItemSelected, yearFullBlastTouched;
        List<View> _mlstViewFirstCoat, _mlstViewSecondCoat, _mlstViewFinalCoat;
        /// <summary>
        /// Three area labels read from resources in the constructor. Their order fixes which area
        /// uses the FB, SB or BT lists.
        /// </summary>
        List<string> _mListPositionName = new List<string>();
        TextView _mtxtMonths, _mtxtSpeed, _mtxtFactor, _mtxtTemp;
        ImageButton _mDropDownImage1, _mDropDownImage2, _mDropDownImage3,_mDropDownImage4;
        /// <summary>
        /// Holds the digits 1 to 9 but not 0. IndexOfAny therefore returns the position of the
        /// first non-zero digit in the AF life text.
        /// </summary>
        char[] numericVal = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        /// <summary>
        /// The handlers write their changes into this object. Its PropertyChanged event drives the
        /// two change flags.
        /// </summary>
        CDIHistoryOfLastAFApplicatioBO _mCDIHistoryBO;
        /// <summary>
        /// These objects are passed to the IRCommonDL lookups behind the product dialog. The first
        /// carries brand family and detail, and the second carries competitor family and product
        /// name. SelectProductDialog clears their chosen levels before each dialog opens.
        /// </summary>
        ProductDetailsFetch _mproductDetailsFetch = new ProductDetailsFetch();
        CompetitorDetailsFetch _mcompetitorDetailsFetch = new CompetitorDetailsFetch();
        /// <summary>
        /// Items for the dialog's two spinners. Each list is replaced by a lookup result and then
        /// gets "Select" at index 0, so dialog position n maps to list index n.
        /// </summary>
        List<string> _mProductDetailsBrandFamily = new List<string>();
        List<string> _mProductDetailsFullMarketname = new List<string>();
        SpinnerDropDownDetailsAdapter _mspinnerDropDownFirstCoatAdapter, _mspinnerDropDownSecondCoatAdapter, _mspinnerDropDownFinalCoatAdapter, _mspinnerDropDownLastFullBlast;
        /// <summary>
        /// Lookup lists from CDIDL. AddSelectToDropDownDetailsList inserts a Select row at index 0
        /// of each, and the handlers index these lists directly by spinner position.
        /// </summary>
        List<DropdownDetailsBO> _mDockingNewBuilding, _mlstLastAfSupplier, _mlstCompetitor,_mLstLastFullBlast;
        SpinnerDropDownDetailsAdapter _mDockingNewbUildingAdapter, _mYearFullBlastAdapter,_mLastAfSupplierAdapter,_mCompetitorAdapter;
        /// <summary>
        /// The product id resolved when the dialog's Select button is pressed.
        /// UpdateSelectedProduct uses it as the id of the appended row, and the coat handler then
        /// stores it as the coat value.
        /// </summary>
        long _mMasterProductId;
        /// <summary>
        /// Created for the first dialog and reused afterwards by pointing them at the newly fetched
        /// lists.
        /// </summary>
        PopulateStringAdapter stringAdapterBrandFamily, stringAdapterFullMarket;
        /// <summary>
        /// Posts the delayed placeholder-text updates in the coat handlers. It is created in the
        /// constructor, so it posts to the looper of the thread that built the fragment.
        /// </summary>
        Handler handler;
        /// <summary>
        /// Copied from cDILive.IsEnabled at construction. When it is false, OnCreateView calls
        /// DisableAllFields.
        /// </summary>
        bool _mIsEnabled;
        /// <summary>
        /// Shared with CDILiveBO. This class only ever sets it to true.
        /// </summary>
        ValueWrapper<bool> _mHasChanged;

        /// <summary>
        /// Leaves the activity, the business object and the lookup lists unset. OnCreateView and
        /// the handlers read those fields, so the two-argument constructor is needed before the
        /// view is created.
        /// </summary>
        public CDIHistoryLastAFApp() { }

        /// <summary>
        /// Order matters here. _mLstLastFullBlast and _mActivity must be set before
        /// AddSelectToDropDownDetailsList, because that method inserts into the year list and reads
        /// resource strings through the activity. The coat spinner and marker lists start empty and
        /// are filled once the view exists.
        /// </summary>
        public CDIHistoryLastAFApp(Activity activity, CDILiveBO cDILive)
        {
            _mActivity = activity;
            _mCDIHistoryBO = cDILive.CDIHistoryOfLastAFApplicationBOData;
            _mLstLastFullBlast = CDIDL.GetYearsOfLastBlast();
            _mIsEnabled = cDILive.IsEnabled;
            AddSelectToDropDownDetailsList();
            handler = new Handler();
            _mlstSpinnerFirstCoat = new List<Spinner>();
            _mlstspinnerSecondCoat = new List<Spinner>();
            _mlstspinnerFinalCoat = new List<Spinner>();
            _mlstViewFirstCoat = new List<View>();
            _mlstViewSecondCoat = new List<View>();
            _mlstViewFinalCoat = new List<View>();
            _mListPositionName.Add(_mActivity.GetString(Resource.String.lbl_sb));
            _mListPositionName.Add(_mActivity.GetString(Resource.String.lbl_fb));
            _mListPositionName.Add(_mActivity.GetString(Resource.String.lbl_bt));
            _mHasChanged = cDILive.HasChanged;
            // Any property change on the history object marks both the shared live record and this
            // section as changed.
            _mCDIHistoryBO.PropertyChanged += _mCDIHistoryBO_PropertyChanged;
        }

        /// <summary>
        /// Which property changed is ignored, so any write from this class's handlers raises both
        /// flags. That includes writes made while saved values are restored. Nothing in this class
        /// sets either flag back to false.
        /// </summary>
        void _mCDIHistoryBO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _mHasChanged.Value = true;
            _mCDIHistoryBO.LastAFHasChanged = true;
        }

        void AddSelectToDropDownDetailsList()
        {
            // Every coat list gets a "Select" row with id -1 at position 0. The handlers treat
            // position 0 as clearing the value. The lists are modified in place, so creating this
            // fragment again with the same business object would insert another row each time.
            if(_mCDIHistoryBO.lstFBFirstCoatDetails != null) {
                _mCDIHistoryBO.lstFBFirstCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstFBFinalCoatDetails != null)
            {
                _mCDIHistoryBO.lstFBFinalCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstFBSecondCoatDetails != null)
            {
                _mCDIHistoryBO.lstFBSecondCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstSBFirstCoatDetails != null)
            {
                _mCDIHistoryBO.lstSBFirstCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstSBFinalCoatDetails != null)
            {
                _mCDIHistoryBO.lstSBFinalCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstSBSecondCoatDetails != null)
            {
                _mCDIHistoryBO.lstSBSecondCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstBTFirstCoatDetails != null)
            {
                _mCDIHistoryBO.lstBTFirstCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstBTFinalCoatDetails != null)
            {
                _mCDIHistoryBO.lstBTFinalCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            if (_mCDIHistoryBO.lstBTSecondCoatDetails != null)
            {
                _mCDIHistoryBO.lstBTSecondCoatDetails.Insert(0, new DropdownDetailsBO
                {
                    Value = _mActivity.GetString(Resource.String.lbl_select),
                    id = -1
                });
            }
            // The competitor, docking, supplier and year lists use a literal "Select" label, while
            // the coat lists above use the lbl_select resource string. Every inserted row has id
            // -1.
            _mlstCompetitor = CDIDL.GetCompetitorList();
            _mlstCompetitor.Insert(0, new DropdownDetailsBO
            {
                Value = "Select",
                id = -1
            });
            _mDockingNewBuilding = CDIDL.GetDockingNewBuildingList();
            _mDockingNewBuilding.Insert(0, new DropdownDetailsBO
            {
                Value = "Select",
                id = -1
            });
            // The supplier list also gets a "Select" row, so position 0 is not a real supplier.
            _mlstLastAfSupplier = CDIDL.GetLastAFSupplierList();
            _mlstLastAfSupplier.Insert(0, new DropdownDetailsBO
            {
                Value = "Select",
                id = -1
            });

            // The year list was loaded in the constructor. The year handler stores a row's Value
            // text rather than its id, and it maps position 0 to null, so this row's text is never
            // written to the model.
            _mLstLastFullBlast.Insert(0, new DropdownDetailsBO
            {
                Value = "Select",
                id = -1
            });
        }

        #region CDIHistoryLastAFApplication Start
        /// <summary>
        /// Runs in a fixed order: find views, fill the four top dropdowns, restore the date and
        /// checkbox, build the coat rows, restore the text fields, attach text and focus listeners,
        /// lock the fields if read-only, then select the saved coats. DisableAllFields and
        /// PopulatePositionDropDown index the coat lists, so moving SetPositionData after either of
        /// them would make those calls index empty lists.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            viewHistoryLast = inflater.Inflate(Resource.Layout.cdi_lastaf_application_layout, container, false);
            spinnerNewDocking = viewHistoryLast.FindViewById<Spinner>(Resource.Id.spinnerNewDocking);
            spinnerYearOfFullBlast = viewHistoryLast.FindViewById<Spinner>(Resource.Id.spinnerLastFullBlastYear);
            _mtxtLastUnDockingDate = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtLastUnDockingDate);
            _mCkbUnKnown = viewHistoryLast.FindViewById<CheckBox>(Resource.Id.ckbLastAFUnknown);
            spinnerLastAFSupplier = viewHistoryLast.FindViewById<Spinner>(Resource.Id.spinnerLastAFSupplier);
            spinnerLastAFCompetitor = viewHistoryLast.FindViewById<Spinner>(Resource.Id.spinnerLastAFCompetitor);
            _mLayoutHistoryLastAFApp = viewHistoryLast.FindViewById<LinearLayout>(Resource.Id.cdi_history_llPositionTitle);
            edtSpecifiedAFLife = viewHistoryLast.FindViewById<EditText>(Resource.Id.edtSpecifiedAFLife);
            edtSpecifiedSpeed = viewHistoryLast.FindViewById<EditText>(Resource.Id.edtSpecifiedSpeed);
            edtSpecifiedVoyage = viewHistoryLast.FindViewById<EditText>(Resource.Id.edtSpecifiedVoyageFactor);
            edtSpecifiedOperationalTemp = viewHistoryLast.FindViewById<EditText>(Resource.Id.edtSpecifiedOperationalTemp);
            _mLayoutLastUndockingDate = viewHistoryLast.FindViewById<LinearLayout>(Resource.Id.llLastUndockingDate);
            _mOpenCalander = viewHistoryLast.FindViewById<Button>(Resource.Id.btnCalander);
            _mSetLastUndockingDate = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtSetLastUnDockingDate);
            _mtxtMonths = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtMonths);
            _mtxtFactor = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtFactor);
            _mtxtSpeed = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtSpeed);
            _mtxtTemp = viewHistoryLast.FindViewById<TextView>(Resource.Id.txtTemp);
            _mlayoutCDIHistory = viewHistoryLast.FindViewById<LinearLayout>(Resource.Id.cdi_history_sub);
            _mLayoutCompetitor = viewHistoryLast.FindViewById<RelativeLayout>(Resource.Id.rlyCompetitor);
            _mDropDownImage1 = viewHistoryLast.FindViewById<ImageButton>(Resource.Id.imgDropDownNewDocking);
            _mDropDownImage2 = viewHistoryLast.FindViewById<ImageButton>(Resource.Id.imgDropDownYearOfLastBlast);
            _mDropDownImage3 = viewHistoryLast.FindViewById<ImageButton>(Resource.Id.imgDropDownSupplier);
            _mDropDownImage4 = viewHistoryLast.FindViewById<ImageButton>(Resource.Id.imgDropDownCompetitor);
            // These two handlers are attached before their adapters are assigned. With no saved
            // supplier, an event at position 0 hits the supplier handler's early return. With a
            // saved supplier whose RefCode matches its row, the RefCode comparison finds no change
            // and the coats are kept.
            spinnerLastAFSupplier.ItemSelected += SpinnerLastAFSupplier_ItemSelected;
            spinnerLastAFCompetitor.ItemSelected += SpinnerLastAFCompetitor_ItemSelected;
            // The dropdowns are filled before their handlers or the coat rows are built. The
            // supplier handler indexes the coat spinner lists, so SetPositionData must have run
            // before the first user change of supplier.
            SetDockingData();
            SetYearFullBlastData();
            SetLastAFSupplier();
            SetCompetitorManufacturer();
            // Shows the stored undocking date, or leaves the field empty, before the checkbox
            // restore below may clear it.
            PopulateDateOfLastUndocking();
            _mOpenCalander.Click += SetLastUnDockingDate;
            _mCkbUnKnown.CheckedChange += CkbUnknown_CheckedChange;
            // CheckedChange is attached before the stored value is restored. Restoring "unknown"
            // therefore runs the handler, which hides the date row and clears DateOfLastUndocking.
            SetUnKnownCheckBox(_mCkbUnKnown);
            SetPositionData();
            PopulateDataOnEdit();
            // Text listeners are attached after PopulateDataOnEdit, so restoring saved values does
            // not send them back through the validators.
            edtSpecifiedAFLife.TextChanged += EdtSpecifiedAFLife_TextChanged;
            edtSpecifiedVoyage.TextChanged += EdtSpecifiedVoyage_TextChanged;
            edtSpecifiedSpeed.TextChanged += EdtSpecifiedSpeed_TextChanged;
            // The temperature handler takes the EditText instead of event arguments, so a lambda
            // adapts it to the TextChanged signature.
            edtSpecifiedOperationalTemp.TextChanged += (a, b) => { EdtSpecifiedOperationalTemp_TextChanged(edtSpecifiedOperationalTemp); };
            edtSpecifiedAFLife.FocusChange += EdtSpecifiedAFLife_FocusChange;
            edtSpecifiedVoyage.FocusChange += EdtSpecifiedVoyage_FocusChange;
            edtSpecifiedSpeed.FocusChange += EdtSpecifiedSpeed_FocusChange;
            edtSpecifiedOperationalTemp.FocusChange += EdtSpecifiedOperationalTemp_FocusChange;
            // Tapping the background of the section moves focus away from the edit fields and
            // hides the keyboard.
            _mlayoutCDIHistory.Click += (a, b) =>
            {
                _mOpenCalander.RequestFocus();
                // When a view has focus, its window token is used. Otherwise the token of the
                // activity's root view is tried, with null checks along that chain.
                if (_mActivity != null && _mActivity.CurrentFocus != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        // The focus is moved to the calendar button first, so whichever edit field
                        // had focus loses it and shows its unit label.
                        inputMethodManager.HideSoftInputFromWindow(_mActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
                else if (_mActivity != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
                    if (inputMethodManager != null)
                    {
                        inputMethodManager.HideSoftInputFromWindow(_mActivity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            };
            // This runs after SetPositionData, so the coat spinners and image buttons it locks
            // already exist.
            if (!_mIsEnabled)
            {
                DisableAllFields();
            }
            CurrentView = viewHistoryLast;
            // The saved coat selections are applied last, after the spinners and adapters exist.
            // The selection events they trigger are counted by the touched counters.
            PopulatePositionDropDown();
            return viewHistoryLast;
        }

        /// <summary>
        /// Only a stored true checks the box. False or null leaves it as the layout defines it, so
        /// the handler does not run and the date row keeps its layout visibility.
        /// </summary>
        void SetUnKnownCheckBox(CheckBox mUnKnownCB)
        {
            if (_mCDIHistoryBO.DateOfLastUndockingUnknown != null)
            {
                if(_mCDIHistoryBO.DateOfLastUndockingUnknown == true)
                    mUnKnownCB.Checked = true;
            }
        }

        /// <summary>
        /// The adapter is kept in a field, so a second OnCreateView on the same instance reuses it
        /// with the newly inflated spinner.
        /// </summary>
        void SetDockingData()
        {
            if(_mDockingNewbUildingAdapter == null)
            {
                _mDockingNewbUildingAdapter = new SpinnerDropDownDetailsAdapter(_mDockingNewBuilding, _mActivity);
            }
            spinnerNewDocking.Adapter = _mDockingNewbUildingAdapter;
            if (_mCDIHistoryBO.DockingOrNewBuilding != null)
            {
                // SetDataInDropDown does not stop at the first match, so if ids repeat, the last
                // matching row is selected.
                SetDataInDropDown((long)_mCDIHistoryBO.DockingOrNewBuilding, _mDockingNewBuilding, spinnerNewDocking);
            }
            // Position 0 maps back to null, so choosing Select clears the stored docking value
            // instead of storing -1.
            spinnerNewDocking.ItemSelected += SpinnerNewDocking_ItemSelected;
        }

        /// <summary>
        /// Unlike the other dropdowns, the saved year is a string matched against each row's Value,
        /// not an id.
        /// </summary>
        void SetYearFullBlastData()
        {
            if (_mYearFullBlastAdapter == null)
            {
                _mYearFullBlastAdapter = new SpinnerDropDownDetailsAdapter(_mLstLastFullBlast, _mActivity);
            }
            spinnerYearOfFullBlast.Adapter = _mYearFullBlastAdapter;
            if (_mCDIHistoryBO.yearOfLastFullBlast != null)
            {
                SetDataInDropDownForLastFullBlast(_mCDIHistoryBO.yearOfLastFullBlast, spinnerYearOfFullBlast);
            }
            spinnerYearOfFullBlast.ItemSelected += SpinnerYearOfFullBlast_ItemSelected;
        }

        /// <summary>
        /// Writes the chosen row's id to the model. The Select row at position 0 stores null rather
        /// than its own id of -1.
        /// </summary>
        void SpinnerNewDocking_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerDropDownDetailsAdapter)this.spinnerNewDocking.Adapter).selectedPosition = e.Position;
            if (e.Position!=0)
            {
                _mCDIHistoryBO.DockingOrNewBuilding = _mDockingNewBuilding[e.Position].id;
            }
            else
            {
                _mCDIHistoryBO.DockingOrNewBuilding = null;
            }
        }

        void SpinnerYearOfFullBlast_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerDropDownDetailsAdapter)spinnerYearOfFullBlast.Adapter).selectedPosition = e.Position;
            // Only this one spinner feeds the counter, so the threshold is a single event rather
            // than the three used for the coat rows.
            yearFullBlastTouched++;
            // The first ItemSelected comes from attaching the adapter or restoring the saved year.
            // Ignoring it keeps a stored year from being overwritten, or cleared through position
            // 0, before the user touches the spinner.
            _mIsYearFullBlastTouched = yearFullBlastTouched > 1 ? true : false;
            if (_mIsYearFullBlastTouched)
            {
                if (e.Position != 0)
                {
                    // The stored year is the row's display text, the same text
                    // SetDataInDropDownForLastFullBlast matches when restoring.
                    _mCDIHistoryBO.yearOfLastFullBlast = _mLstLastFullBlast[e.Position].Value;
                }
                else
                {
                    _mCDIHistoryBO.yearOfLastFullBlast = null;
                }
            }
        }

        /// <summary>
        /// No handler is attached here. SpinnerLastAFSupplier_ItemSelected was already attached in
        /// OnCreateView before this runs.
        /// </summary>
        void SetLastAFSupplier()
        {
            if (_mLastAfSupplierAdapter == null)
            {
                _mLastAfSupplierAdapter = new SpinnerDropDownDetailsAdapter(_mlstLastAfSupplier, _mActivity);
            }
            spinnerLastAFSupplier.Adapter = _mLastAfSupplierAdapter;
            if (_mCDIHistoryBO.LastAFSupplierType != null)
            {
                SetDataInDropDown((long)_mCDIHistoryBO.LastAFSupplierType, _mlstLastAfSupplier, spinnerLastAFSupplier);
                // A competitor saved earlier shows its manufacturer row right away, without
                // waiting for a supplier event.
                if (_mCDIHistoryBO.LastAFSupplierRefCode == "LSMCO")
                {
                    _mLayoutCompetitor.Visibility = ViewStates.Visible;
                }
            }
        }

        void SpinnerLastAFSupplier_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerDropDownDetailsAdapter)spinnerLastAFSupplier.Adapter).selectedPosition = e.Position;
            // Choosing Select when no supplier is stored is ignored. The same check absorbs a
            // setup event on a fresh record, so no coats are reset there.
            if (e.Position == 0 && _mCDIHistoryBO.LastAFSupplierType == null)
            {
                return;
            }
            // The coats are cleared only when switching away from one of the two supplier codes
            // that drive the product lists, "LSMCO" or "LSMJN". Picking the same supplier again
            // keeps the coats as they are.
            if (_mCDIHistoryBO.LastAFSupplierRefCode == "LSMCO" || _mCDIHistoryBO.LastAFSupplierRefCode == "LSMJN")
            {
                // For example, with "LSMJN" stored, picking a row whose code is "LSMCO" makes the
                // codes differ, and all nine coats go back to Select. Switching away from "LSMUN"
                // skips this reset, but the unknown-state block below still moves the coats back
                // to Select.
                if (_mCDIHistoryBO.LastAFSupplierRefCode != _mlstLastAfSupplier[e.Position].RefCode)
                {
                    ResetCoatData();
                }
            }
            if (e.Position != 0)
            {
                _mCDIHistoryBO.LastAFSupplierType = _mlstLastAfSupplier[e.Position].id;
            }
            else
            {
                _mCDIHistoryBO.LastAFSupplierType = null;
            }
            // The RefCode is copied even at position 0. There it comes from the inserted Select
            // row, which this class creates without setting a RefCode.
            _mCDIHistoryBO.LastAFSupplierRefCode = _mlstLastAfSupplier[e.Position].RefCode;
            // The competitor row is hidden first and shown again below only when the new code is
            // "LSMCO".
            _mLayoutCompetitor.Visibility = ViewStates.Gone;
            if (_mIsUnknownSelected)
            {
                // This undoes the locked state set by an earlier "LSMUN" choice. It reselects
                // "Select" and re-enables all nine coat spinners and their image buttons. The
                // image index 3*i+k follows the order the buttons are added in SetPositionData,
                // which is first, second, final.
                for (int i = 0; i < 3; i++)
                {
                    _mlstSpinnerFirstCoat[i].SetSelection(0);
                    _mlstspinnerSecondCoat[i].SetSelection(0);
                    _mlstspinnerFinalCoat[i].SetSelection(0);
                    _mlstSpinnerFirstCoat[i].Alpha = 1;
                    _mlstspinnerSecondCoat[i].Alpha = 1;
                    _mlstspinnerFinalCoat[i].Alpha = 1;
                    _mLstImage[3 * i].Enabled = true;
                    _mLstImage[3 * i + 1].Enabled = true;
                    _mLstImage[3 * i + 2].Enabled = true;
                    _mlstSpinnerFirstCoat[i].Enabled = true;
                    _mlstspinnerSecondCoat[i].Enabled = true;
                    _mlstspinnerFinalCoat[i].Enabled = true;
                }
                _mIsUnknownSelected = false;
            }
            if (_mCDIHistoryBO.LastAFSupplierRefCode == "LSMCO")
            {
                _mLayoutCompetitor.Visibility = ViewStates.Visible;
            }
            else if (_mCDIHistoryBO.LastAFSupplierRefCode == "LSMUN")
            {
                spinnerLastAFCompetitor.SetSelection(0);
                _mCDIHistoryBO.LastAFManufacturerId = null;
                _mIsUnknownSelected = true;
                // For "LSMUN", every coat spinner is forced to position 2 and then locked.
                // Position 0 is the inserted "Select" row, so 2 is the second real item in each
                // list. These SetSelection calls run before _mIsUnknownSelected takes effect in
                // the coat handlers, which is why the coat handlers check that flag before
                // cascading resets.
                for (int i = 0; i < 3; i++)
                {
                    _mlstSpinnerFirstCoat[i].SetSelection(2);
                    _mlstspinnerSecondCoat[i].SetSelection(2);
                    _mlstspinnerFinalCoat[i].SetSelection(2);
                    _mlstSpinnerFirstCoat[i].Alpha = 0.5f;
                    _mlstspinnerSecondCoat[i].Alpha = 0.5f;
                    _mlstspinnerFinalCoat[i].Alpha = 0.5f;
                    _mLstImage[3 * i].Enabled = false;
                    _mLstImage[3 * i + 1].Enabled = false;
                    _mLstImage[3 * i + 2].Enabled = false;
                    _mlstSpinnerFirstCoat[i].Enabled = false;
                    _mlstspinnerSecondCoat[i].Enabled = false;
                    _mlstspinnerFinalCoat[i].Enabled = false;
                }
            }
            else
            {
                // Any other code, Select included, clears the competitor choice, so a manufacturer
                // id does not stay stored once the supplier is no longer "LSMCO".
                spinnerLastAFCompetitor.SetSelection(0);
                _mCDIHistoryBO.LastAFManufacturerId = null;
            }
        }

        /// <summary>
        /// Moves all nine coat spinners back to Select. The coat handlers then clear the model
        /// values as they react to those selections. For first and second coats this happens only
        /// once their touched thresholds have been passed.
        /// </summary>
        void ResetCoatData()
        {
            for (int i = 0; i < 3; i++)
            {
                _mlstSpinnerFirstCoat[i].SetSelection(0);
                _mlstspinnerSecondCoat[i].SetSelection(0);
                _mlstspinnerFinalCoat[i].SetSelection(0);
            }
        }

        /// <summary>
        /// Unlike SetDataInDropDown, this stops at the first matching id. Its handler was attached
        /// earlier in OnCreateView, not here.
        /// </summary>
        void SetCompetitorManufacturer()
        {
            if (_mCompetitorAdapter == null)
            {
                _mCompetitorAdapter = new SpinnerDropDownDetailsAdapter(_mlstCompetitor, _mActivity);
            }
            spinnerLastAFCompetitor.Adapter = _mCompetitorAdapter;
            if (_mCDIHistoryBO.LastAFManufacturerId != null)
            {
                for (int i = 0; i < _mlstCompetitor.Count; i++)
                {
                    if (_mCDIHistoryBO.LastAFManufacturerId == _mlstCompetitor[i].id)
                    {
                        spinnerLastAFCompetitor.SetSelection(i);
                        break;
                    }
                }
            }
        }

        void SpinnerLastAFCompetitor_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerDropDownDetailsAdapter)spinnerLastAFCompetitor.Adapter).selectedPosition = e.Position;
            // The comparison runs before the model is updated. A real change of competitor resets
            // the coat selections, while reselecting the same competitor leaves them alone. At
            // position 0 the coats are reset only when a competitor was stored.
            if (e.Position == 0 ? _mCDIHistoryBO.LastAFManufacturerId != null : _mCDIHistoryBO.LastAFManufacturerId != _mlstCompetitor[e.Position].id)
            {
                ResetCoatData();
            }
            if (e.Position != 0)
            {
                _mCDIHistoryBO.LastAFManufacturerId = _mlstCompetitor[e.Position].id;
                // The competitor id is also copied into the competitor fetch object that the
                // product dialog passes to its competitor lookups.
                _mcompetitorDetailsFetch.competitorNameId = _mlstCompetitor[e.Position].id;
            }
            else
            {
                // The competitor name becomes an empty string, while the manufacturer id and the
                // fetch id become null.
                _mCDIHistoryBO.CompetitorName = "";
                _mcompetitorDetailsFetch.competitorNameId = null;
                _mCDIHistoryBO.LastAFManufacturerId = null;
            }
        }

        /// <summary>
        /// The date is shown in ResourceConstants.DateFormat, the same format SetLastUnDockingDate
        /// later reads back from this text.
        /// </summary>
        void PopulateDateOfLastUndocking()
        {
            if (_mCDIHistoryBO.DateOfLastUndocking != null)
            {
                _mSetLastUndockingDate.Text = Convert.ToDateTime(_mCDIHistoryBO.DateOfLastUndocking).ToString(ResourceConstants.DateFormat);
            }
            else
            {
                _mSetLastUndockingDate.Text = "";
            }
        }

        void SetLastUnDockingDate(object sender, EventArgs e)
        {
            // The callback writes both the shown text and the model, so the field and
            // DateOfLastUndocking stay in step.
            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                _mSetLastUndockingDate.Text = time.ToString(ResourceConstants.DateFormat);
                _mCDIHistoryBO.DateOfLastUndocking = time;
            });
            // The picker opens on today's date unless a date is already shown. The shown text is
            // parsed back using the current culture, so it must match
            // ResourceConstants.DateFormat.
            frag.UpdateSelectedDate(DateTime.Now);
            // With an empty field, the picker keeps today's date as its start. Otherwise this
            // second call replaces it with the shown date.
            if (_mSetLastUndockingDate.Text.Length > 0)
            {
                frag.UpdateSelectedDate(Convert.ToDateTime(_mSetLastUndockingDate.Text));
            }
            // The picker is shown through the activity's framework FragmentManager under the tag
            // "date".
            frag.Show(_mActivity.FragmentManager, "date");
        }

        /// <summary>
        /// Checking hides the date row and clears the date. Unchecking only shows the row again, so
        /// the cleared date stays empty until a new one is picked.
        /// </summary>
        void CkbUnknown_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                // While the box is checked, the separate unknown label takes the place of the date
                // row.
                _mtxtLastUnDockingDate.Visibility = ViewStates.Visible;
                _mLayoutLastUndockingDate.Visibility = ViewStates.Gone;
                _mSetLastUndockingDate.Text = "";
                _mCDIHistoryBO.DateOfLastUndocking = null;
                _mCDIHistoryBO.DateOfLastUndockingUnknown = true;
            }
            else
            {
                _mtxtLastUnDockingDate.Visibility = ViewStates.Gone;
                _mLayoutLastUndockingDate.Visibility = ViewStates.Visible;
                _mCDIHistoryBO.DateOfLastUndockingUnknown = false;
            }
        }

        void EdtSpecifiedAFLife_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (edtSpecifiedAFLife.Text.Length > 0)
            {
                int index = edtSpecifiedAFLife.Text.IndexOfAny(numericVal);
                // This limits the value to three significant digits. The index is the first
                // non-zero digit, so leading zeros are not counted. For example, "120" gives 3 - 0
                // = 3, which is accepted, while "1200" gives 4, which is rejected. When there is
                // no non-zero digit, such as "000", index is -1 and the text is parsed as 0.
                if (edtSpecifiedAFLife.Text.Length - index < 4 || index<0)
                {
                    _mCDIHistoryBO.SpecifiedAFLife = int.Parse(edtSpecifiedAFLife.Text);
                }
                else
                {
                    // The text is rebuilt from the leading zeros plus the last accepted model
                    // value. Setting Text fires this handler again with the shorter value, which
                    // is then accepted.
                    edtSpecifiedAFLife.Text = edtSpecifiedAFLife.Text.Substring(0, index) +  _mCDIHistoryBO.SpecifiedAFLife;
                    // The cursor moves to the end so typing continues after the rebuilt text. If
                    // the model holds null when text is rejected, the rebuilt text is just the
                    // leading zeros. For example, "01234" has index 1 and 5 - 1 = 4, so it is
                    // rejected and becomes "0", which the re-entered handler stores as 0.
                    edtSpecifiedAFLife.SetSelection(edtSpecifiedAFLife.Text.Length);
                }
            }
            else
            {
                // An empty field clears the stored life to null rather than 0.
                _mCDIHistoryBO.SpecifiedAFLife = null;
            }
        }

        void EdtSpecifiedVoyage_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (edtSpecifiedVoyage.Text.Length > 0)
            {
                // Convert.ToInt16 throws on non-numeric text, and on values above 32767 before the
                // 100 check is reached. This depends on the input type allowing only digits.
                if (Convert.ToInt16(edtSpecifiedVoyage.Text) <= 100)
                {
                    // Whole values from 0 up to and including 100 are stored.
                    _mCDIHistoryBO.SpecifiedVoyageFactor = int.Parse(edtSpecifiedVoyage.Text);
                }
                else
                {
                    ShowErrorDialog(_mActivity.GetString(Resource.String.lblvoyagefactormessage));
                    // The last typed character is removed. For example, "101" becomes "10", and
                    // the handler re-enters and stores 10.
                    edtSpecifiedVoyage.Text = edtSpecifiedVoyage.Text.Substring(0, edtSpecifiedVoyage.Text.Length - 1);
                    edtSpecifiedVoyage.SetSelection(edtSpecifiedVoyage.Text.Length);
                }
            }
            else
            {
                _mCDIHistoryBO.SpecifiedVoyageFactor = null;
            }
        }

        void EdtSpecifiedSpeed_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtSpecifiedSpeed.Text.Length > 0)
            {
                // A lone "." is cleared instead of parsed. Setting Text to "" re-enters this
                // handler, which then stores null.
                if (edtSpecifiedSpeed.Text != ".")
                {
                    // Speed must stay below 100 and have at most one decimal place. For example,
                    // "12.34" is trimmed to "12.3", and "100" is trimmed to "10". Setting Text
                    // fires this handler again to store the trimmed value.
                    if (Decimal.Parse(edtSpecifiedSpeed.Text) >= 100 || (edtSpecifiedSpeed.Text.Contains(".") && edtSpecifiedSpeed.Text.Substring(edtSpecifiedSpeed.Text.IndexOf(".", System.StringComparison.CurrentCulture) + 1).Length == 2))
                    {
                        edtSpecifiedSpeed.Text = edtSpecifiedSpeed.Text.Substring(0, edtSpecifiedSpeed.Text.Length - 1);
                        // The cursor goes one character before the end of the trimmed text. If the
                        // trimmed text is empty, for example when "." was entered alone, Length -
                        // 1 is -1.
                        edtSpecifiedSpeed.SetSelection(edtSpecifiedSpeed.Text.Length - 1);
                    }
                    else
                    {
                        // Values below 100 with at most one decimal place reach this line. For
                        // example, "12.3" stores 12.3.
                        _mCDIHistoryBO.SpecifiedSpeed = Decimal.Parse(edtSpecifiedSpeed.Text);
                    }
                }
                else
                    edtSpecifiedSpeed.Text = "";
            }
            else
            {
                _mCDIHistoryBO.SpecifiedSpeed = null;
            }
        }

        void EdtSpecifiedOperationalTemp_TextChanged(EditText edtSpecifiedOperationalTemp)
        {
            // Text that contains the " °C" suffix stores no temperature.
            if (!edtSpecifiedOperationalTemp.Text.Contains(" °C"))
            {
                // A lone "." or "-." cannot be parsed as a decimal, so it is cleared instead of
                // being passed to Decimal.Parse.
                if (edtSpecifiedOperationalTemp.Text.Length==1 && edtSpecifiedOperationalTemp.Text.StartsWith(".", System.StringComparison.CurrentCulture))
                {
                    edtSpecifiedOperationalTemp.Text = "";
                }
                else if(edtSpecifiedOperationalTemp.Text.Length==2 && edtSpecifiedOperationalTemp.Text=="-.")
                {
                    edtSpecifiedOperationalTemp.Text = "";
                }
                else if (edtSpecifiedOperationalTemp.Text == "-" || edtSpecifiedOperationalTemp.Text.Length==0)
                {
                    _mCDIHistoryBO.SpecifiedOperationalTemp = null;
                }
                else  if (edtSpecifiedOperationalTemp.Text.Length > 0 && Decimal.Parse(edtSpecifiedOperationalTemp.Text) < 100)
                {
                    string newTemp = edtSpecifiedOperationalTemp.Text;
                    // This allows one decimal place. For example, "12.34" becomes "12.3".
                    if (newTemp.Contains(".") && newTemp.Substring(newTemp.IndexOf(".", System.StringComparison.CurrentCulture) + 1).Length == 2)
                    {
                        newTemp = newTemp.Substring(0,newTemp.Length-1);
                        edtSpecifiedOperationalTemp.Text = newTemp;
                    }
                    else if (newTemp.Contains("-") && newTemp.Substring(newTemp.IndexOf("-",System.StringComparison.CurrentCulture)+1).Length == 3 && !newTemp.Contains("."))
                    {
                        newTemp = newTemp.Substring(0, newTemp.Length - 1);
                        edtSpecifiedOperationalTemp.Text = newTemp;
                    }
                    // Setting Text above re-enters this handler with the trimmed text. This outer
                    // call then parses the same trimmed string, so the model matches what the
                    // field shows.
                    _mCDIHistoryBO.SpecifiedOperationalTemp = Convert.ToDecimal(newTemp);
                    edtSpecifiedOperationalTemp.SetSelection(edtSpecifiedOperationalTemp.Text.Length);
                }
                else if (edtSpecifiedOperationalTemp.Text.Length > 0)
                {
                    string newTemp = edtSpecifiedOperationalTemp.Text.ToString();
                    newTemp = newTemp.Substring(0, newTemp.Length - 1);
                    edtSpecifiedOperationalTemp.Text = newTemp;  
                }
            }
            else
            {
                _mCDIHistoryBO.SpecifiedOperationalTemp = null;
            }
        }

        void EdtSpecifiedAFLife_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // The unit label is hidden while the field is being edited. It is placed again
                // after the text once focus leaves, because its left margin is measured from the
                // text width.
                _mtxtMonths.Visibility = ViewStates.Invisible;
                return;
            }
            if (edtSpecifiedAFLife.Text.Length > 0)
            {
                _mtxtMonths.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedAFLife, _mtxtMonths);
            }
            // The keyboard is hidden on each loss of focus, even when the field is empty and no
            // unit label is shown.
            CloseKeyBoard();
        }

        void EdtSpecifiedVoyage_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                _mtxtFactor.Visibility = ViewStates.Invisible;
                return;
            }
            if (edtSpecifiedVoyage.Text.Length > 0)
            {
                _mtxtFactor.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedVoyage, _mtxtFactor);
            }
            CloseKeyBoard();
        }

        void EdtSpecifiedSpeed_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                _mtxtSpeed.Visibility = ViewStates.Invisible;
                return;
            }
            if (edtSpecifiedSpeed.Text.Length > 0)
            {
                _mtxtSpeed.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedSpeed, _mtxtSpeed);
            }
            CloseKeyBoard();
        }

        void EdtSpecifiedOperationalTemp_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                _mtxtTemp.Visibility = ViewStates.Invisible;
                return;
            }
            if (edtSpecifiedOperationalTemp.Text.Length > 0)
            {
                // A lone "-" is removed when focus leaves, so no invalid partial value stays in
                // the field.
                if (edtSpecifiedOperationalTemp.Text == "-")
                {
                    edtSpecifiedOperationalTemp.Text = "";
                    _mtxtTemp.Visibility = ViewStates.Invisible;
                }
                else
                {
                    _mtxtTemp.Visibility = ViewStates.Visible;
                    SetTextViewPosition(edtSpecifiedOperationalTemp, _mtxtTemp);
                }
            }
            CloseKeyBoard();
        }

        /// <summary>
        /// Uses the window token of this fragment's root view, so OnCreateView must already have
        /// assigned viewHistoryLast.
        /// </summary>
        void CloseKeyBoard()
        {
            InputMethodManager inputMethodManager = (InputMethodManager)_mActivity.GetSystemService(Context.InputMethodService);
            if (inputMethodManager != null)
            {
                inputMethodManager.HideSoftInputFromWindow(viewHistoryLast.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        /// <summary>
        /// Each unit label starts hidden and is shown only for a field that has a stored value,
        /// placed after the restored text.
        /// </summary>
        void PopulateDataOnEdit()
        {
            _mtxtMonths.Visibility = ViewStates.Invisible;
            _mtxtFactor.Visibility = ViewStates.Invisible;
            _mtxtSpeed.Visibility = ViewStates.Invisible;
            _mtxtTemp.Visibility = ViewStates.Invisible;
            if (_mCDIHistoryBO.SpecifiedAFLife != null)
            {
                edtSpecifiedAFLife.Text = _mCDIHistoryBO.SpecifiedAFLife.ToString();
                _mtxtMonths.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedAFLife, _mtxtMonths);
            }
            if (_mCDIHistoryBO.SpecifiedVoyageFactor != null)
            {
                edtSpecifiedVoyage.Text = _mCDIHistoryBO.SpecifiedVoyageFactor.ToString();
                _mtxtFactor.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedVoyage, _mtxtFactor);
            }
            if (_mCDIHistoryBO.SpecifiedSpeed != null)
            {
                edtSpecifiedSpeed.Text = _mCDIHistoryBO.SpecifiedSpeed.ToString();
                // An integral value is shown as, for example, "12.0". Setting Text fires the
                // TextChanged handler, but that handler is attached only after PopulateDataOnEdit
                // runs.
                if (!_mCDIHistoryBO.SpecifiedSpeed.ToString().Contains("."))
                {
                    edtSpecifiedSpeed.Text = _mCDIHistoryBO.SpecifiedSpeed.ToString() + ".0";
                }
                _mtxtSpeed.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedSpeed, _mtxtSpeed);
            }
            if (_mCDIHistoryBO.SpecifiedOperationalTemp != null)
            {
                // Temperature follows the same pattern as speed. For example, a stored 25 is shown
                // as "25.0".
                edtSpecifiedOperationalTemp.Text = _mCDIHistoryBO.SpecifiedOperationalTemp.ToString();
                if (!_mCDIHistoryBO.SpecifiedOperationalTemp.ToString().Contains("."))
                {
                    edtSpecifiedOperationalTemp.Text = _mCDIHistoryBO.SpecifiedOperationalTemp.ToString() + ".0";
                }
                _mtxtTemp.Visibility = ViewStates.Visible;
                SetTextViewPosition(edtSpecifiedOperationalTemp, _mtxtTemp);
            }
        }

        void SetTextViewPosition(EditText edtCurrent, TextView txtCurrent)
        {
            Rect bounds = new Rect();
            // The text is measured with the label's Paint, not the edit field's, so the margin
            // matches the typed width only when both use the same text size.
            txtCurrent.Paint.GetTextBounds(edtCurrent.Text, 0, edtCurrent.Text.Length, bounds);
            // The unit label sits just after the typed value. Its left margin is the text width
            // plus 25 px. For example, text 40 px wide gives a margin of 65.
            int widthSize = bounds.Width() + 25;
            // The new parameters replace whatever the layout set and carry no RelativeLayout
            // rules, so the left margin alone places the label within its parent.
            var relativeParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            relativeParams.SetMargins(widthSize, 0, 0, 0);
            txtCurrent.LayoutParameters = relativeParams;
        }

        /// <summary>
        /// Area index 0, 1 and 2 maps to the FB, SB and BT values and lists, the same mapping
        /// SetPositionData used for the adapters. A null stored coat leaves its spinner on its
        /// current row.
        /// </summary>
        public void PopulatePositionDropDown()
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    if (_mCDIHistoryBO.FBFirstAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.FBFirstAFCoat.Value, _mCDIHistoryBO.lstFBFirstCoatDetails, _mlstSpinnerFirstCoat[i]);
                    }
                    if (_mCDIHistoryBO.FBSecondAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.FBSecondAFCoat.Value, _mCDIHistoryBO.lstFBSecondCoatDetails, _mlstspinnerSecondCoat[i]);
                    }
                    if (_mCDIHistoryBO.FBFinalAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.FBFinalAFCoat.Value, _mCDIHistoryBO.lstFBFinalCoatDetails, _mlstspinnerFinalCoat[i]);
                    }
                }
                else if (i == 1)
                {
                    if (_mCDIHistoryBO.SBFirstAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.SBFirstAFCoat.Value, _mCDIHistoryBO.lstSBFirstCoatDetails, _mlstSpinnerFirstCoat[i]);
                    }
                    if (_mCDIHistoryBO.SBSecondAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.SBSecondAFCoat.Value, _mCDIHistoryBO.lstSBSecondCoatDetails, _mlstspinnerSecondCoat[i]);
                    }
                    if (_mCDIHistoryBO.SBFinalAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.SBFinalAFCoat.Value, _mCDIHistoryBO.lstSBFinalCoatDetails, _mlstspinnerFinalCoat[i]);
                    }
                }
                else
                {
                    if (_mCDIHistoryBO.BTFirstAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.BTFirstAFCoat.Value, _mCDIHistoryBO.lstBTFirstCoatDetails, _mlstSpinnerFirstCoat[i]);
                    }
                    if (_mCDIHistoryBO.BTSecondAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.BTSecondAFCoat.Value, _mCDIHistoryBO.lstBTSecondCoatDetails, _mlstspinnerSecondCoat[i]);
                    }
                    if (_mCDIHistoryBO.BTFinalAFCoat != null)
                    {
                        SetDataInDropDown(_mCDIHistoryBO.BTFinalAFCoat.Value, _mCDIHistoryBO.lstBTFinalCoatDetails, _mlstspinnerFinalCoat[i]);
                    }
                }
            }
        }

        /// <summary>
        /// When no row has the id, no selection is made and the spinner keeps its current row.
        /// </summary>
        void SetDataInDropDown(long coatId, List<DropdownDetailsBO> detailsBOs, Spinner currentSpinner)
        {
            for (int i = 0; i < detailsBOs.Count; i++)
            {
                if (coatId == detailsBOs[i].id)
                {
                    currentSpinner.SetSelection(i);
                }
            }
        }

        void SetDataInDropDownForLastFullBlast(string mYear, Spinner mCurrentSpinner)
        {
            // The spinner is set to "Select" first, so a stored year that is not in the list shows
            // no value.
            mCurrentSpinner.SetSelection(0);
            for (int i = 0; i < _mLstLastFullBlast.Count; i++)
            {
                if (mYear == _mLstLastFullBlast[i].Value)
                {
                    mCurrentSpinner.SetSelection(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Everything is cleared first, so a second call rebuilds the three rows instead of
        /// appending to the old ones.
        /// </summary>
        void SetPositionData()
        {
            _mLstImage.Clear();
            _mLayoutHistoryLastAFApp.RemoveAllViews();
            _mlstSpinnerFirstCoat.Clear();
            _mlstspinnerSecondCoat.Clear();
            _mlstspinnerFinalCoat.Clear();
            _mlstViewFirstCoat.Clear();
            _mlstViewSecondCoat.Clear();
            _mlstViewFinalCoat.Clear();
            for (int i = 0; i < 3; i++)
            {
                // The rows are built in the fixed order of the _mListPositionName labels. Position
                // 0 uses the FB lists, position 1 the SB lists, and position 2 the BT lists. Each
                // spinner's Tag holds that position for the handlers.
                View viewLayout = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.cdi_position_layout, null);
                TextView txtCoatPosation = viewLayout.FindViewById<TextView>(Resource.Id.txtCoatPosition);
                Spinner spinnerFirstCoat = viewLayout.FindViewById<Spinner>(Resource.Id.spinnerFirstCoat);
                Spinner spinnerFinalCoat = viewLayout.FindViewById<Spinner>(Resource.Id.spinnerFinalCoat);
                Spinner spinnerSecondCoat = viewLayout.FindViewById<Spinner>(Resource.Id.spinnerSecondCoat);
                ImageButton imgAddFirstCoat = viewLayout.FindViewById<ImageButton>(Resource.Id.imgButtonFirstCoat);
                ImageButton imgAddFinalCoat = viewLayout.FindViewById<ImageButton>(Resource.Id.imgButtonFinalCoat);
                ImageButton imgAddSecondCoat = viewLayout.FindViewById<ImageButton>(Resource.Id.imgButtonSecondCoat);
                View firstCoatView = viewLayout.FindViewById<View>(Resource.Id.viewFirstCoat);
                View secondCoatView = viewLayout.FindViewById<View>(Resource.Id.viewSecondCoat);
                View finalCoatView = viewLayout.FindViewById<View>(Resource.Id.viewFinalCoat);
                txtCoatPosation.Text = _mListPositionName[i];
                spinnerFirstCoat.Tag = i;
                spinnerSecondCoat.Tag = i;
                spinnerFinalCoat.Tag = i;
                _mLstImage.Add(imgAddFirstCoat);
                _mLstImage.Add(imgAddSecondCoat);
                _mLstImage.Add(imgAddFinalCoat);
                _mlstSpinnerFirstCoat.Add(spinnerFirstCoat);
                _mlstspinnerSecondCoat.Add(spinnerSecondCoat);
                _mlstspinnerFinalCoat.Add(spinnerFinalCoat);
                _mlstViewFirstCoat.Add(firstCoatView);
                _mlstViewSecondCoat.Add(secondCoatView);
                _mlstViewFinalCoat.Add(finalCoatView);
                _mlstViewFirstCoat[i].SetTag(Resource.Id.viewFirstCoat, "Spinner1");
                _mlstViewSecondCoat[i].SetTag(Resource.Id.viewSecondCoat, "Spinner2");
                _mlstViewFinalCoat[i].SetTag(Resource.Id.viewFinalCoat, "Spinner3");
                // The three adapter fields are overwritten on each pass, so after the loop they
                // hold the BT area's adapters. The handlers read the adapter from the sender
                // spinner instead of from these fields.
                if (i == 0)
                {
                    _mspinnerDropDownFirstCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstFBFirstCoatDetails, _mActivity);
                    spinnerFirstCoat.Adapter = _mspinnerDropDownFirstCoatAdapter;
                    _mspinnerDropDownSecondCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstFBSecondCoatDetails, _mActivity);
                    spinnerSecondCoat.Adapter = _mspinnerDropDownSecondCoatAdapter;
                    _mspinnerDropDownFinalCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstFBFinalCoatDetails, _mActivity);
                    spinnerFinalCoat.Adapter = _mspinnerDropDownFinalCoatAdapter;
                }
                else if (i == 1)
                {
                    _mspinnerDropDownFirstCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstSBFirstCoatDetails, _mActivity);
                    spinnerFirstCoat.Adapter = _mspinnerDropDownFirstCoatAdapter;
                    _mspinnerDropDownSecondCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstSBSecondCoatDetails, _mActivity);
                    spinnerSecondCoat.Adapter = _mspinnerDropDownSecondCoatAdapter;
                    _mspinnerDropDownFinalCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstSBFinalCoatDetails, _mActivity);
                    spinnerFinalCoat.Adapter = _mspinnerDropDownFinalCoatAdapter;
                }
                else
                {
                    _mspinnerDropDownFirstCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstBTFirstCoatDetails, _mActivity);
                    spinnerFirstCoat.Adapter = _mspinnerDropDownFirstCoatAdapter;
                    _mspinnerDropDownSecondCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstBTSecondCoatDetails, _mActivity);
                    spinnerSecondCoat.Adapter = _mspinnerDropDownSecondCoatAdapter;
                    _mspinnerDropDownFinalCoatAdapter = new SpinnerDropDownDetailsAdapter(_mCDIHistoryBO.lstBTFinalCoatDetails, _mActivity);
                    spinnerFinalCoat.Adapter = _mspinnerDropDownFinalCoatAdapter;
                }
                // One handler per coat kind serves all three areas, and the spinner's Tag tells
                // them apart.
                spinnerFirstCoat.ItemSelected += SpinnerFirstCoat_ItemSelected;
                spinnerSecondCoat.ItemSelected += SpinnerSecondCoat_ItemSelected;
                spinnerFinalCoat.ItemSelected += SpinnerFinalCoat_ItemSelected;
                _mLayoutHistoryLastAFApp.AddView(viewLayout);
            }
        }

        void SpinnerFirstCoat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The handler is attached only to coat spinners in SetPositionData, so the sender is
            // one of those spinners.
            Spinner firstCoat = sender as Spinner;
            ((SpinnerDropDownDetailsAdapter)firstCoat.Adapter).selectedPosition = e.Position;

            // SetPositionData stored the area index in Tag as a boxed int, and this cast unboxes
            // it.
            int pos = (int)firstCoat.Tag;
            firstCoatItemSelected++;
            // Each of the three first-coat spinners fires ItemSelected once when the adapter is
            // attached, and PopulatePositionDropDown may fire it again. The counter is shared
            // across all three areas, so only events after the third are treated as user input. If
            // an area is added or removed, the threshold of 3 stops matching the number of initial
            // events.
            _mIsFirstCoatTouched = firstCoatItemSelected > 3 ? true : false;
            if (_mIsFirstCoatTouched)
            {
                if (e.Position != 0)
                {
                    View firstCoatView=_mlstViewFirstCoat[pos];
                    if (pos == 0)
                    {
                        // If the first coat picked carries one of these two codes, the second and
                        // final coats in the same area are set to the row with the same display
                        // Value. This only happens when the supplier is not in the locked unknown
                        // state.
                        if(_mCDIHistoryBO.lstFBFirstCoatDetails[e.Position].RefCode == "HPNAA" ||
                            _mCDIHistoryBO.lstFBFirstCoatDetails[e.Position].RefCode == "His11")
                        {
                            // While the supplier is in the locked unknown state, the second and
                            // final coats keep the rows the supplier handler forced, instead of
                            // being moved to match this first coat.
                            if (!_mIsUnknownSelected)
                            {
                                ResetSecondCoat(pos, _mCDIHistoryBO.lstFBFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstFBSecondCoatDetails);
                                ResetFinalCoat(pos, _mCDIHistoryBO.lstFBFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstFBFinalCoatDetails);
                            }
                        }
                        // The id is stored before the product check. A trigger id therefore stays
                        // in the model until a product is picked, which stores the product's id,
                        // or the dialog is cancelled, which moves back to Select and clears it.
                        _mCDIHistoryBO.FBFirstAFCoat = _mCDIHistoryBO.lstFBFirstCoatDetails[e.Position].id;
                        // The first coat id 2092 opens the product picker for this spinner, and
                        // the second and final coats use 54 for the same purpose. The chosen
                        // product is appended as an isCDIProduct row, and that row is then
                        // selected.
                        if (_mCDIHistoryBO.FBFirstAFCoat == 2092)
                        {
                            SelectProductDialog(firstCoat);
                        }
                        firstCoatView.SetBackgroundColor(Color.Gray);
                    }
                    else if(pos == 1)
                    {
                        if (_mCDIHistoryBO.lstSBFirstCoatDetails[e.Position].RefCode == "HPNAA" ||
                           _mCDIHistoryBO.lstSBFirstCoatDetails[e.Position].RefCode == "His11")
                        {
                            if (!_mIsUnknownSelected)
                            {
                                ResetSecondCoat(pos, _mCDIHistoryBO.lstSBFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstSBSecondCoatDetails);
                                ResetFinalCoat(pos, _mCDIHistoryBO.lstSBFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstSBFinalCoatDetails);
                            }
                        }
                        _mCDIHistoryBO.SBFirstAFCoat = _mCDIHistoryBO.lstSBFirstCoatDetails[e.Position].id;
                        if (_mCDIHistoryBO.SBFirstAFCoat == 2092)
                        {
                            SelectProductDialog(firstCoat);
                        }
                        firstCoatView.SetBackgroundColor(Color.Gray);
                    }
                    else
                    {
                        if (_mCDIHistoryBO.lstBTFirstCoatDetails[e.Position].RefCode == "HPNAA" ||
                          _mCDIHistoryBO.lstBTFirstCoatDetails[e.Position].RefCode == "His11")
                        {
                            if (!_mIsUnknownSelected)
                            {
                                ResetSecondCoat(pos, _mCDIHistoryBO.lstBTFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstBTSecondCoatDetails);
                                ResetFinalCoat(pos, _mCDIHistoryBO.lstBTFirstCoatDetails[e.Position].Value, _mCDIHistoryBO.lstBTFinalCoatDetails);
                            }
                        }
                        _mCDIHistoryBO.BTFirstAFCoat = _mCDIHistoryBO.lstBTFirstCoatDetails[e.Position].id;
                        if (_mCDIHistoryBO.BTFirstAFCoat == 2092)
                        {
                            SelectProductDialog(firstCoat);
                        }
                        firstCoatView.SetBackgroundColor(Color.Gray);
                    }
                   
                }
                else
                {
                    // Position 0 clears this area's first coat. The FB, SB and BT branches differ
                    // only in which property they write.
                    if (pos == 0)
                    {
                        _mCDIHistoryBO.FBFirstAFCoat = null;
                    }
                    else if (pos == 1)
                    {
                        _mCDIHistoryBO.SBFirstAFCoat = null;
                    }
                    else
                    {
                        _mCDIHistoryBO.BTFirstAFCoat = null;
                    }
                    // The Remarks placeholder is written after a 100 ms delay. This gives the
                    // spinner time to lay out its selected view before GetChildAt(0) is read. If
                    // the spinner has no child by then, the lookup throws.
                    Action delayedAction = () =>
                    {
                        TextView txtRemarks = firstCoat.GetChildAt(0).FindViewById<TextView>(Resource.Id.txtRemarks);
                        txtRemarks.SetText(Resource.String.lblRemarks);
                        txtRemarks.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
                    };
                    handler.PostDelayed(delayedAction, 100);
                }
                // This runs for every event past the threshold, position 0 included, so picking
                // Select also drops a previously picked product row.
                RemoveProductFromPopup(firstCoat, e.Position);
            }
        }

        void SpinnerSecondCoat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner secondCoat = sender as Spinner;
            ((SpinnerDropDownDetailsAdapter)secondCoat.Adapter).selectedPosition = e.Position;

            int pos = (int)secondCoat.Tag;
            secondCoatItemSelected++;
            // This uses the same rule as the first coat. The counter is shared by the three
            // second-coat spinners, and the first three events come from setup rather than the
            // user.
            _mIsSecondCoatTouched = secondCoatItemSelected > 3 ? true : false;
            if (_mIsSecondCoatTouched)
            {
                if (e.Position != 0)
                {
                    View secondCoatView=_mlstViewSecondCoat[pos];
                    if (pos == 0)
                    {
                        // Only the second coat's "BTOCO" code cascades here, and only to the final
                        // coat. The first coat stays as chosen.
                        if (_mCDIHistoryBO.lstFBSecondCoatDetails[e.Position].RefCode == "BTOCO")
                        {
                            if (!_mIsUnknownSelected)
                            {
                                // When the second coat is "BTOCO", the final coat for this area is
                                // moved to the row whose Value matches the chosen second-coat
                                // text.
                                ResetFinalCoatWhenOneCoatOnly(pos, _mCDIHistoryBO.lstFBSecondCoatDetails[e.Position].Value, _mCDIHistoryBO.lstFBFinalCoatDetails);
                            }
                        }
                        _mCDIHistoryBO.FBSecondAFCoat = _mCDIHistoryBO.lstFBSecondCoatDetails[e.Position].id;
                        if (_mCDIHistoryBO.FBSecondAFCoat == 54)
                        {
                            SelectProductDialog(secondCoat);
                        }
                        secondCoatView.SetBackgroundColor(Color.Gray);
                    }
                    else if(pos == 1)
                    {
                        if (_mCDIHistoryBO.lstSBSecondCoatDetails[e.Position].RefCode == "BTOCO")
                        {
                            if (!_mIsUnknownSelected)
                            {
                                ResetFinalCoatWhenOneCoatOnly(pos, _mCDIHistoryBO.lstSBSecondCoatDetails[e.Position].Value, _mCDIHistoryBO.lstSBFinalCoatDetails);
                            }
                        }
                        _mCDIHistoryBO.SBSecondAFCoat = _mCDIHistoryBO.lstSBSecondCoatDetails[e.Position].id;
                        if (_mCDIHistoryBO.SBSecondAFCoat == 54)
                        {
                            SelectProductDialog(secondCoat);
                        }
                        secondCoatView.SetBackgroundColor(Color.Gray);
                    }
                    else
                    {
                        if (_mCDIHistoryBO.lstBTSecondCoatDetails[e.Position].RefCode == "BTOCO")
                        {
                            if (!_mIsUnknownSelected)
                            {
                                ResetFinalCoatWhenOneCoatOnly(pos, _mCDIHistoryBO.lstBTSecondCoatDetails[e.Position].Value, _mCDIHistoryBO.lstBTFinalCoatDetails);
                            }
                        }
                        _mCDIHistoryBO.BTSecondAFCoat = _mCDIHistoryBO.lstBTSecondCoatDetails[e.Position].id;
                        if (_mCDIHistoryBO.BTSecondAFCoat == 54)
                        {
                            SelectProductDialog(secondCoat);
                        }
                        secondCoatView.SetBackgroundColor(Color.Gray);
                    }
                   
                }
                else
                {
                    if (pos == 0)
                    {
                        _mCDIHistoryBO.FBSecondAFCoat = null;
                    }
                    else if (pos == 1)
                    {
                        _mCDIHistoryBO.SBSecondAFCoat = null;
                    }
                    else
                    {
                        _mCDIHistoryBO.BTSecondAFCoat = null;
                    }
                    // The second coat's placeholder reads lblNA. The first coat uses lblRemarks
                    // and the final coat uses lblUnknown.
                    Action delayedAction = () =>
                    {
                        TextView txtRemarks = secondCoat.GetChildAt(0).FindViewById<TextView>(Resource.Id.txtRemarks);
                        txtRemarks.SetText(Resource.String.lblNA);
                        txtRemarks.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
                    };
                    handler.PostDelayed(delayedAction, 100);
                }
                RemoveProductFromPopup(secondCoat, e.Position);
            }
        }

        void SpinnerFinalCoat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner finalCoat = sender as Spinner;
            // The final coat reads ids from the adapter's own list, so e.Position refers to the
            // rows this spinner shows, including an appended product row.
            SpinnerDropDownDetailsAdapter adapter = (SpinnerDropDownDetailsAdapter)finalCoat.Adapter;
            adapter.selectedPosition = e.Position;
            int pos = (int)finalCoat.Tag;
            // Unlike the first and second coats, the final coat has no touched counter. Setup-time
            // selection events therefore write straight to the model, and position 0 clears the
            // stored final coat to null.
            if (e.Position != 0)
            {
                View finalCoatView=_mlstViewFinalCoat[pos];
                if ((int)finalCoat.Tag == 0)
                {
                    _mCDIHistoryBO.FBFinalAFCoat = adapter._mlstdropdownDetailsBOs[e.Position].id;
                    if (_mCDIHistoryBO.FBFinalAFCoat == 54)
                    {
                        SelectProductDialog(finalCoat);
                    }
                    finalCoatView.SetBackgroundColor(Color.Gray);
                }
                else if ((int)finalCoat.Tag == 1)
                {
                    _mCDIHistoryBO.SBFinalAFCoat = adapter._mlstdropdownDetailsBOs[e.Position].id;
                    if (_mCDIHistoryBO.SBFinalAFCoat == 54)
                    {
                        SelectProductDialog(finalCoat);
                    }
                    finalCoatView.SetBackgroundColor(Color.Gray);
                }
                else
                {
                    _mCDIHistoryBO.BTFinalAFCoat = adapter._mlstdropdownDetailsBOs[e.Position].id;
                    if (_mCDIHistoryBO.BTFinalAFCoat == 54)
                    {
                        SelectProductDialog(finalCoat);
                    }
                    finalCoatView.SetBackgroundColor(Color.Gray);
                }
            }
            else
            {
                if ((int)finalCoat.Tag == 0)
                {
                    _mCDIHistoryBO.FBFinalAFCoat = null;
                }
                else if ((int)finalCoat.Tag == 1)
                {
                    _mCDIHistoryBO.SBFinalAFCoat = null;
                }
                else
                {
                    _mCDIHistoryBO.BTFinalAFCoat = null;
                }
                // The final coat's placeholder uses the same 100 ms delay and GetChildAt(0) lookup
                // as the other two coats.
                Action delayedAction = () =>
                {
                    TextView txtRemarks = finalCoat.GetChildAt(0).FindViewById<TextView>(Resource.Id.txtRemarks);
                    txtRemarks.SetText(Resource.String.lblUnknown);
                    txtRemarks.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
                };
                handler.PostDelayed(delayedAction, 100);   
            }
            // This runs for every event, setup events included, because the final coat has no
            // threshold.
            RemoveProductFromPopup(finalCoat, e.Position);
        }

        /// <summary>
        /// Looks up the row whose Value equals the passed text in the second-coat spinner's own
        /// adapter list for that area. Selecting that row fires the second-coat handler, which
        /// stores the row's id once its threshold has been passed.
        /// </summary>
        void ResetSecondCoat(int _pos, string _refCode, List<DropdownDetailsBO> dropdownDetails)
        {
            SpinnerDropDownDetailsAdapter adapter = (SpinnerDropDownDetailsAdapter)_mlstspinnerSecondCoat[_pos].Adapter;
            // If no row has a matching Value, FirstOrDefault returns null, IndexOf returns -1, and
            // -1 is passed to SetSelection.
            var productDetails = adapter._mlstdropdownDetailsBOs.FirstOrDefault(x => x.Value == _refCode);
            int index = adapter._mlstdropdownDetailsBOs.IndexOf(productDetails);
            _mlstspinnerSecondCoat[_pos].SetSelection(index);
        }

        /// <summary>
        /// Does the same Value lookup as ResetSecondCoat, on the final-coat spinner of the area.
        /// The final handler then stores the matched row's id.
        /// </summary>
        void ResetFinalCoat(int _pos, string _refCode, List<DropdownDetailsBO> dropdownDetails)
        {
            SpinnerDropDownDetailsAdapter adapter = (SpinnerDropDownDetailsAdapter)_mlstspinnerFinalCoat[_pos].Adapter;
            var productDetails = adapter._mlstdropdownDetailsBOs.FirstOrDefault(x => x.Value == _refCode);
            int index = adapter._mlstdropdownDetailsBOs.IndexOf(productDetails);
            _mlstspinnerFinalCoat[_pos].SetSelection(index);
        }

        /// <summary>
        /// Called from the second-coat handler. It does the same Value match on the final-coat
        /// spinner as ResetFinalCoat.
        /// </summary>
        void ResetFinalCoatWhenOneCoatOnly(int _pos, string _refCode, List<DropdownDetailsBO> dropdownDetails)
        {
            SpinnerDropDownDetailsAdapter adapter = (SpinnerDropDownDetailsAdapter)_mlstspinnerFinalCoat[_pos].Adapter;
            var productDetails = adapter._mlstdropdownDetailsBOs.FirstOrDefault(x => x.Value == _refCode);
            int index = adapter._mlstdropdownDetailsBOs.IndexOf(productDetails);
            _mlstspinnerFinalCoat[_pos].SetSelection(index);
        }

        void RemoveProductFromPopup(Spinner _currentSpinner, int position)
        {
            SpinnerDropDownDetailsAdapter dropdownDetailsAdapter = (SpinnerDropDownDetailsAdapter)_currentSpinner.Adapter;
            // Each spinner holds at most one picked-product row. Choosing any other row removes
            // that row. If the list has no such row, Remove(null) removes nothing, but
            // NotifyDataSetChanged still refreshes the adapter.
            if (dropdownDetailsAdapter._mlstdropdownDetailsBOs[position].isCDIProduct != true)
            {
                dropdownDetailsAdapter._mlstdropdownDetailsBOs.Remove(dropdownDetailsAdapter._mlstdropdownDetailsBOs.Where(details => details.isCDIProduct == true).FirstOrDefault());
                dropdownDetailsAdapter.NotifyDataSetChanged();
            }
        }

        #region Popups
        void SelectProductDialog(Spinner mcurrentSpinner)
        {
            // Stored so UpdateSelectedProduct knows which coat spinner receives the picked
            // product. Opening the dialog from another spinner replaces it.
            _mCurrentSpinner = mcurrentSpinner;
            _mProductDetailsBrandFamily.Clear();
            _mProductDetailsFullMarketname.Clear();
            // Levels chosen in a previous dialog are cleared, so Select cannot reuse them.
            // competitorNameId is kept, because it follows the competitor spinner.
            _mproductDetailsFetch.BrandFamily = null;
            _mproductDetailsFetch.BrandFamilyDetail = null;
            _mcompetitorDetailsFetch.ProductFamily = null;
            _mcompetitorDetailsFetch.ProductName = null;
            // The dialog lists only depend on the supplier code. For any code other than "LSMJN"
            // or "LSMCO", the brand list stays cleared and _isCompetitor keeps its previous value.
            if (_mCDIHistoryBO.LastAFSupplierRefCode == "LSMJN")
            {             
                _isCompetitor = false;
                _mproductDetailsFetch.BasicProductType = "Antifouling"; 
                // The lookup result replaces the list that was cleared above, so "Select" is
                // inserted into the new list at index 0.
                _mProductDetailsBrandFamily = IRCommonDL.GetProductDetails(_mproductDetailsFetch);
                _mProductDetailsBrandFamily.Insert(0, "Select");
            }
            else if(_mCDIHistoryBO.LastAFSupplierRefCode == "LSMCO")
            {
                _isCompetitor = true;
                _mcompetitorDetailsFetch.FunctionalArea = "Antifouling";
                _mProductDetailsBrandFamily = IRCommonDL.GetCompetitorDetails(_mcompetitorDetailsFetch);
                _mProductDetailsBrandFamily.Insert(0, "Select");
            }
            // A new layout and dialog are built on each call, and alert now points at this dialog.
            View viewLayout = LayoutInflater.From(_mActivity).Inflate(Resource.Layout.popup_populateidlecondition_competitive_layout, null);
            AlertDialog.Builder dialog = new AlertDialog.Builder(_mActivity);
            dialog.SetView(viewLayout);
            alert = dialog.Create();
            // Touching outside the dialog does not dismiss it.
            alert.SetCanceledOnTouchOutside(false);
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_border);
            TextView txtTitle = viewLayout.FindViewById<TextView>(Resource.Id.txtTitle);
            Spinner spinnerBrandFamily = viewLayout.FindViewById<Spinner>(Resource.Id.spinnerBrandfamily);
            spinnerFullMarketName = viewLayout.FindViewById<Spinner>(Resource.Id.spinnerFullMarketname);
            Button buttonSelect = viewLayout.FindViewById<Button>(Resource.Id.btnPopSelect);
            Button buttonCancel = viewLayout.FindViewById<Button>(Resource.Id.btnPopCancel);
            if (stringAdapterBrandFamily == null)
            {
                stringAdapterBrandFamily = new PopulateStringAdapter(_mProductDetailsBrandFamily);
            }
            else
            {
                // The existing adapter is reused, but it is pointed at the new list instance,
                // because the lookups replace the list rather than refilling it.
                stringAdapterBrandFamily._mLstStringData = _mProductDetailsBrandFamily;
                stringAdapterBrandFamily.NotifyDataSetChanged();
            }
                spinnerBrandFamily.Adapter = stringAdapterBrandFamily;
            // A new layout is inflated on every call, so these handlers are attached to fresh
            // spinners each time and are not added twice to the same view.
            spinnerBrandFamily.ItemSelected += SpinnerBrandFamily_ItemSelected;
            spinnerFullMarketName.ItemSelected += SpinnerFullMarketName_ItemSelected;
            buttonCancel.Click += (a, b) =>
            {
                DismissAlert();
                // Cancelling sets the coat back to "Select", so the trigger id that opened the
                // dialog is not left stored without a product.
                mcurrentSpinner.SetSelection(0);
            };
            buttonSelect.Click += BtnSelectProduct_Click;
            alert.Show();
        }

        /// <summary>
        /// Closes the last dialog only if it exists and is still showing, so a second call does
        /// nothing.
        /// </summary>
        void DismissAlert()
        {
            if (alert != null)
            {
                if (alert.IsShowing)
                {
                    alert.Dismiss();
                }
            }
        }

        /// <summary>
        /// Checks that both levels are chosen for the active mode, resolves the product id, adds
        /// the product to the current coat spinner and then closes the dialog.
        /// </summary>
        void BtnSelectProduct_Click(object sender, EventArgs e)
        {
            if (!_isCompetitor)
            {
                // Both levels must be chosen before the product id is looked up. Picking a new
                // brand family sets BrandFamilyDetail back to null, so a detail left from an
                // earlier family cannot be used.
                if (_mproductDetailsFetch.BrandFamily == null || _mproductDetailsFetch.BrandFamilyDetail == null)
                {
                    ShowErrorDialog(_mActivity.GetString(Resource.String.lblenterprductmessage));
                    return;
                }
                // The product id is resolved from the chosen family and detail, and the detail
                // text becomes the label of the new row.
                _mMasterProductId = IRCommonDL.GetProductIdForCDI(_mproductDetailsFetch);
                UpdateSelectedProduct(_mproductDetailsFetch.BrandFamilyDetail);
            }
            else
            {
                if (_mcompetitorDetailsFetch.ProductName == null || _mcompetitorDetailsFetch.ProductFamily == null)
                {
                    ShowErrorDialog(_mActivity.GetString(Resource.String.lblenterprductmessage));
                    return;
                }
                // In competitor mode, the product name becomes the label and the id comes from the
                // competitor lookup.
                _mMasterProductId = IRCommonDL.GetCompetitorIdForCDI(_mcompetitorDetailsFetch);
                UpdateSelectedProduct(_mcompetitorDetailsFetch.ProductName);
            }
            // The dialog closes only after a successful pick. When a check fails, the early return
            // leaves it open behind the error message.
            DismissAlert();
        }

        void UpdateSelectedProduct(string selectedProductName)
        {

            SpinnerDropDownDetailsAdapter dropdownDetailsAdapter = (SpinnerDropDownDetailsAdapter)_mCurrentSpinner.Adapter;
            // The earlier picked product is replaced rather than stacked, which keeps the
            // one-picked-row rule. The new row goes last, and Count - 1 selects it. That selection
            // fires ItemSelected again, this time on an isCDIProduct row, so
            // RemoveProductFromPopup keeps it.
            DropdownDetailsBO details = dropdownDetailsAdapter._mlstdropdownDetailsBOs.Where(detail => detail.isCDIProduct == true).FirstOrDefault();
            if (details != null)
            {
                dropdownDetailsAdapter._mlstdropdownDetailsBOs.Remove(details);
            }
            dropdownDetailsAdapter._mlstdropdownDetailsBOs.Add(new DropdownDetailsBO()
            {
                Value = selectedProductName,
                id = _mMasterProductId,
                isCDIProduct = true
            });
            dropdownDetailsAdapter.NotifyDataSetChanged();
            _mCurrentSpinner.SetSelection(dropdownDetailsAdapter._mlstdropdownDetailsBOs.Count - 1);
        }

        /// <summary>
        /// Wraps DialogViews so the validators and the dialog can show a message with one call.
        /// </summary>
        void ShowErrorDialog(string errorMessage)
        {
            DialogViews dialogViews = new DialogViews(_mActivity);
            dialogViews.ShowError(errorMessage, false);
        }


        /// <summary>
        /// Fills the name spinner from the family chosen here. The two dialog spinners are new
        /// views each time the dialog opens, while the adapters and lists are fields shared with
        /// SelectProductDialog.
        /// </summary>
        void SpinnerBrandFamily_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((PopulateStringAdapter)(sender as Spinner).Adapter).selectedPosition = e.Position;
            if (e.Position != 0)
            {
                // Changing the family clears the lower-level choice first. Otherwise Select could
                // pair the new family with a product name from the old one.
                _mProductDetailsFullMarketname.Clear();
                if (!_isCompetitor)
                {
                    _mproductDetailsFetch.BrandFamilyDetail = null;
                    // The text of the clicked family row goes into the fetch object, and the next
                    // lookup returns the names for that family.
                    _mproductDetailsFetch.BrandFamily = _mProductDetailsBrandFamily[e.Position];
                    _mProductDetailsFullMarketname = IRCommonDL.GetProductDetails(_mproductDetailsFetch);
                }
                else
                {
                    _mcompetitorDetailsFetch.ProductName = null;
                    _mcompetitorDetailsFetch.ProductFamily = _mProductDetailsBrandFamily[e.Position];
                    _mProductDetailsFullMarketname = IRCommonDL.GetCompetitorDetails(_mcompetitorDetailsFetch);
                }
                // As with the brand list, "Select" goes in at index 0 so name positions line up
                // with the list.
                _mProductDetailsFullMarketname.Insert(0, "Select");
                if (stringAdapterFullMarket == null)
                {
                    stringAdapterFullMarket = new PopulateStringAdapter(_mProductDetailsFullMarketname);
                }
                else
                {
                    stringAdapterFullMarket._mLstStringData = _mProductDetailsFullMarketname;
                    stringAdapterFullMarket.NotifyDataSetChanged();
                }
                // The adapter is assigned again because this dialog's name spinner is a new view
                // each time the dialog opens.
                spinnerFullMarketName.Adapter = stringAdapterFullMarket;
            }
            else
            {
                // Choosing Select for the family moves the name spinner back to its first row. If
                // its position changes, its handler clears the chosen name. The chosen family
                // itself is not cleared here.
                spinnerFullMarketName.SetSelection(0);
            }
        }

        void SpinnerFullMarketName_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((PopulateStringAdapter)(sender as Spinner).Adapter).selectedPosition = e.Position;
            if (e.Position != 0)
            {
                if (!_isCompetitor)
                {
                    _mproductDetailsFetch.BrandFamilyDetail = _mProductDetailsFullMarketname[e.Position];
                }
                else
                {
                    _mcompetitorDetailsFetch.ProductName = _mProductDetailsFullMarketname[e.Position];
                }
            }
            else
            {
                // Both fetch objects are cleared, because this handler does not know which mode is
                // active when "Select" is chosen.
                _mproductDetailsFetch.BrandFamilyDetail = null;
                _mcompetitorDetailsFetch.ProductName = null;
            }
        }
        #endregion
        #endregion CDIHistoryLastAFApplication End

        #region Disable

        /// <summary>
        /// This is used when the record is read-only. It greys out and locks every input, including
        /// the coat rows, so SetPositionData must have run first.
        /// </summary>
        void DisableAllFields()
        {
            spinnerNewDocking.Enabled = false;
            spinnerLastAFSupplier.Enabled = false;
            spinnerLastAFCompetitor.Enabled = false;
            spinnerYearOfFullBlast.Enabled = false;

            // The four dropdown arrow images are only dimmed here. The nine coat image buttons are
            // disabled further down.
            spinnerNewDocking.Alpha = 0.5f;
            spinnerYearOfFullBlast.Alpha = 0.5f;
            spinnerLastAFSupplier.Alpha = 0.5f;
            spinnerLastAFCompetitor.Alpha = 0.5f;
            _mDropDownImage1.Alpha = 0.5f;
            _mDropDownImage2.Alpha = 0.5f;
            _mDropDownImage3.Alpha = 0.5f;
            _mDropDownImage4.Alpha = 0.5f;

            // Disabling the calendar button and the checkbox stops the date from changing. The
            // date text itself is only greyed.
            _mOpenCalander.Enabled = false;
            _mCkbUnKnown.Enabled = false;

            _mSetLastUndockingDate.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            _mtxtLastUnDockingDate.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            edtSpecifiedSpeed.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            edtSpecifiedAFLife.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            edtSpecifiedVoyage.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            edtSpecifiedOperationalTemp.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            edtSpecifiedSpeed.Enabled = false;
            edtSpecifiedAFLife.Enabled = false;
            edtSpecifiedVoyage.Enabled = false;
            edtSpecifiedOperationalTemp.Enabled = false;
            // The edit fields are made non-clickable as well as disabled.
            edtSpecifiedSpeed.Clickable = false;
            edtSpecifiedAFLife.Clickable = false;
            edtSpecifiedVoyage.Clickable = false;
            edtSpecifiedOperationalTemp.Clickable = false;
            _mtxtMonths.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            _mtxtSpeed.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            _mtxtFactor.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));
            _mtxtTemp.SetTextColor(ContextCompat.GetColorStateList(_mActivity, Resource.Color.disabledTextColor));

            for (int i = 0; i < 3; i++)
            {
                _mlstSpinnerFirstCoat[i].Enabled = false;
                _mlstspinnerSecondCoat[i].Enabled = false;
                _mlstspinnerFinalCoat[i].Enabled = false;
                _mlstSpinnerFirstCoat[i].Alpha = 0.5f;
                _mlstspinnerSecondCoat[i].Alpha = 0.5f;
                _mlstspinnerFinalCoat[i].Alpha = 0.5f;
            }
            // There are nine image buttons, three per area, one for each coat.
            for (int i = 0; i < 9; i++)
            {
                _mLstImage[i].Enabled = false;
            }
        }
        #endregion
    }
}
