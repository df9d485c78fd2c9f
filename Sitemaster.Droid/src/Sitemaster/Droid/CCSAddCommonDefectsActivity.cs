/*
 * Lets the user add a new common-defect finding to the inspection record held by
 * DataContainer.baseController, or edit an existing one. OnCreate runs PrepareData, FindView and
 * PopulateView in that order: reference-code lists are loaded, then the views and their adapters
 * are bound, then the model is filled from the "inspectionFindingId" intent extra. Each change to
 * the extent text goes through OnTextChanged, which tidies the text and calls ValidateInputData
 * and then SetEnableDisableAddButton. ValidateInputData sums the extents of the record's findings
 * and blocks Add when the total passes 100. Spinner handlers and carousel buttons write
 * dispersion, defect type and extent into the shared working model _mInspectionFindingsBO, which
 * SaveInspectionFinding stores before the screen finishes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Text;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The screen is locked to portrait. The activity is its own ITextWatcher, so it receives every
    /// change to the extent field.
    /// </summary>
    [Activity(Label = "CCSAddCommonDefectsActivity", Theme = "@style/AppThemeStyle",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class CCSAddCommonDefectsActivity : BaseActivity, IUpdateScreen, ITextWatcher
    {
        #region Field

        /// <summary>
        /// Placeholder at index 0 of the normal dispersion list. It ends in a space, and
        /// SetDispersionInModal compares item values against it exactly to clear DispersionCode.
        /// </summary>
        private const string Select = "Select ";
        /// <summary>
        /// Placeholder at index 0 of the defect type list. SetDefectInModal treats a match as "no
        /// defect type chosen".
        /// </summary>
        private const string SelectDefectType = "Select Defect Type";
        /// <summary>
        /// These four direction keys are passed to SetImageonMovement, which compares them with
        /// Equals. Left and right move the extent; up and down move the dispersion.
        /// </summary>
        private const string Left = "left";
        private const string Right = "right";
        private const string Up = "up";
        private const string Down = "down";
        /// <summary>
        /// PopulateView compares _mIsEdit with this value to choose add or edit mode.
        /// ValidateInputData and SaveInspectionFinding branch on the same value.
        /// </summary>
        private const int NoEdit = -1; // the value which is send from previous activity when no add edit is there
        /// <summary>
        /// Upper limit for the summed extent of all counted findings. OnTextChanged also uses it to
        /// cap typed values, and the text "100" is the only three-digit integer it keeps.
        /// </summary>
        private const int FullExtent = 100;
        /// <summary>
        /// Holds the InspectionFindingsID of the finding being edited, or NoEdit when a new finding
        /// is added.
        /// </summary>
        private int _mIsEdit; // get the sent intent->getIntExtra;
        /// <summary>
        /// Left and right carousel clicks set this to false. While it is false, OnTextChanged gives
        /// the extent adapter an empty list instead of the extent codes.
        /// </summary>
        private bool _mIsExtentEditing; // var to check wheather extent selection is for editing (listview) or additional 
        private ReferenceCodeCheck _mReferenceCodeCheck;
        private ExtentAndDispersionController _mExtentAndDispersionController;
        private List<SM_SYS_ReferenceCodes> _mExtentReferenceCodes;
        private List<SM_SYS_ReferenceCodes> _mDispersionReferenceCodes;
        private List<SM_SYS_ReferenceCodes> _mDefectTypeReferenceCodes;
        /// <summary>
        /// Dispersion list for a full extent of 100. Its first entry is the NA reference code, and
        /// the spinner is switched to this list when the extent text parses to exactly 100.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> _mWhenExtent100Disp;
        /// <summary>
        /// Working model that every handler writes into. In edit mode it holds the copyByValue
        /// result of the stored finding, and SaveInspectionFinding puts it back into the record.
        /// </summary>
        private InspectionFindingsBO _mInspectionFindingsBO;
        private InspectionRecordBO _mInspectionRecordBO;
        private BaseController _mBaseController;
        private DialogViews _mDialogViews;
        private Spinner _mSelectDispersion, _mDefectType;
        /// <summary>
        /// Three adapters are kept: one for the extent list, one for the normal dispersion list,
        /// and one for the NA-first list. OnTextChanged swaps the dispersion spinner between the
        /// last two.
        /// </summary>
        private SpinnerAdaptor _mSpinnerAdaptor, scaleDispersionAdapter, _Dispersion_100Adaptor;
        private AutoCompleteTextView _mSelectExtent;
        private ImageButton _mImgBtnDropDownExt;
        private Button _mBtnGoBack, _mBtnCarouselRight, _mBtnCarouselLeft, _mBtnCarouselUp, _mBtnCarouselDown, _mBtnAdd;
        private ImageView _mImgCurrentFoulingCondition;
        private TextView _mHederText;
        /// <summary>
        /// Position chosen in the normal dispersion list. When the extent moves away from 100,
        /// OnTextChanged restores the spinner to this position. It stays -1 until a dispersion is
        /// picked.
        /// </summary>
        private int SelectedDispersion = -1;
        private TextView txtError;
        /// <summary>
        /// Holds extent reference values parsed to float. RoundOff searches it for the value
        /// closest to the typed one.
        /// </summary>
        private List<float> lisExtent = new List<float>();
        private ImageButton imgBtnDropDownExtent;
        /// <summary>
        /// Used to run the recolouring of the NA item shortly after the dispersion adapter is
        /// swapped.
        /// </summary>
        private Handler handler = new Handler();
        public LinearLayout _mLayoutCommonDefect { get; private set; }
        public static string RowId { get; set; } = "RowId";
        /// <summary>
        /// ReferenceCodeId of the extent entry whose ReferenceCode is "IX100", or 0 if there is
        /// none. Edit mode compares the stored ExtentCode against it to show the full-extent text
        /// directly.
        /// </summary>
        private long fullExtentReferenceCodeId;
        /// <summary>
        /// Running extent total computed by ValidateInputData. SetEnableDisableAddButton reads it
        /// afterwards to decide whether Add stays enabled.
        /// </summary>
        private decimal extentCode;

        #endregion

        #region CCSAddCommonDefectsActivity-OnCreate&AndroidOverridingFun

        /// <summary>
        /// The order matters. FindView builds adapters from the lists that PrepareData fills, and
        /// PopulateView writes into views that FindView binds.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Ccs_add_common_defect);

            PrepareData(); // Load Date 
            FindView(); // Find perticuler view
            PopulateView(); // poplate Date at screen
        }

        protected override void OnResume()
        {
            base.OnResume();
        }


        #endregion

        #region CCSAddCommonDefectsActivity-CustomeFun

        /// <summary>
        /// Reads the shared controller and its inspection record, and fetches the extent,
        /// dispersion and defect lists through ExtentAndDispersionController. A header entry is
        /// then inserted at index 0 of each spinner list, so spinner position 0 never maps to a
        /// real code except in the NA list.
        /// </summary>
        public void PrepareData()
        {
            _mBaseController = DataContainer.baseController;
            _mInspectionRecordBO = _mBaseController.sM_IR_InspectionRecords;
            _mExtentAndDispersionController = new ExtentAndDispersionController(this);
            _mExtentReferenceCodes = _mExtentAndDispersionController.GetExtentReferenceList();
            _mDispersionReferenceCodes = _mExtentAndDispersionController.GetDispersionReferenceList();
            // The extent-100 dispersion list is fetched by its own call. It receives the NA entry
            // at index 0, while _mDispersionReferenceCodes receives the Select placeholder.
            _mWhenExtent100Disp = _mExtentAndDispersionController.GetDispersionReferenceList();
            _mDispersionReferenceCodes.Insert(0, new SM_SYS_ReferenceCodes { Value = Select });
            // The NA entry takes both its value and its id from the first code in the NA_TYPE
            // reference list. SetDispersionInModal later matches on the text "NA".
            _mWhenExtent100Disp.Insert(0,
                new SM_SYS_ReferenceCodes
                {
                    Value = DataBase.RCDL.GetReferenceCodeList(DataBase.RCDL.NA_TYPE)[0].Value,
                    ReferenceCodeId = DataBase.RCDL.GetReferenceCodeList(DataBase.RCDL.NA_TYPE)[0].ReferenceCodeId
                });
            _mDefectTypeReferenceCodes = _mExtentAndDispersionController.GetDefectList();
            _mDefectTypeReferenceCodes.Insert(0, new SM_SYS_ReferenceCodes { Value = SelectDefectType });
            // Finds the id of the full-extent code. FirstOrDefault gives 0 when the list has no
            // "IX100" entry.
            fullExtentReferenceCodeId = _mExtentReferenceCodes.Where((x) => x.ReferenceCode == "IX100")
                .Select((x) => x.ReferenceCodeId).FirstOrDefault();
            _mReferenceCodeCheck = new ReferenceCodeCheck();
        }


        /// <summary>
        /// A touch anywhere that reaches the activity hides the soft keyboard opened for the extent
        /// field before normal touch handling.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            HideKeyboard(_mSelectExtent);
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Binds every view, attaches adapters and subscribes all click and selection handlers. It
        /// must run after PrepareData because the adapters wrap the prepared lists.
        /// </summary>
        public void FindView()
        {
            _mDialogViews = new DialogViews(this);
            _mHederText = FindViewById<TextView>(Resource.Id.txtHederText);
            _mImgCurrentFoulingCondition = FindViewById<ImageView>(Resource.Id.imgCurrentFoulingCondition);
            _mSelectExtent = FindViewById<AutoCompleteTextView>(Resource.Id.cbSelectExtent);
            _mSelectDispersion = FindViewById<Spinner>(Resource.Id.edtDispersion);
            _mDefectType = FindViewById<Spinner>(Resource.Id.edtDefectType);
            _mBtnAdd = FindViewById<Button>(Resource.Id.btnAdd);
            _mBtnCarouselRight = FindViewById<Button>(Resource.Id.btnCarouselRight);
            _mBtnCarouselLeft = FindViewById<Button>(Resource.Id.btnCarouselLeft);
            _mBtnCarouselUp = FindViewById<Button>(Resource.Id.btnCarouselUp);
            _mBtnCarouselDown = FindViewById<Button>(Resource.Id.btnCarouselDown);
            _mBtnGoBack = FindViewById<Button>(Resource.Id.btnGoBack);
            _mImgBtnDropDownExt = FindViewById<ImageButton>(Resource.Id.imgBtnDropDownExt);
            _mLayoutCommonDefect = FindViewById<LinearLayout>(Resource.Id.layoutCommonDefect);
            _mSpinnerAdaptor = new SpinnerAdaptor(_mExtentReferenceCodes, this);
            _mSelectExtent.Adapter = _mSpinnerAdaptor;
            // Registers this activity as the watcher, so every assignment to _mSelectExtent.Text
            // triggers OnTextChanged again, including assignments made inside OnTextChanged and
            // SetImageonMovement.
            _mSelectExtent.AddTextChangedListener(this);
            txtError = FindViewById<TextView>(Resource.Id.txtError);
            _Dispersion_100Adaptor = new SpinnerAdaptor(_mWhenExtent100Disp, this);
            scaleDispersionAdapter = new SpinnerAdaptor(_mDispersionReferenceCodes, this);
            _mSelectDispersion.Adapter = scaleDispersionAdapter;
            // Starts the dispersion spinner on the placeholder at index 0.
            _mSelectDispersion.SetSelection(0);
            SpinnerAdaptor defectTypeAdaptor = new SpinnerAdaptor(_mDefectTypeReferenceCodes, this);
            _mDefectType.Adapter = defectTypeAdaptor;
            _mDefectType.ItemSelected += DefectType_ItemSelected;
            _mSelectDispersion.ItemSelected += SelectDispersion_ItemSelected;
            _mBtnCarouselRight.Click += BtnCarouselRight_Click;
            _mBtnCarouselLeft.Click += BtnCarouselLeft_Click;
            _mBtnCarouselUp.Click += BtnCarouselUp_Click;
            _mBtnCarouselDown.Click += BtnCarouselDown_Click;
            _mBtnAdd.Click += BtnAdd_Click;
            _mBtnGoBack.Click += BtnGoBack_Click;
            _mImgBtnDropDownExt.Click += OnClickDropDownBtn;
            _mLayoutCommonDefect.Click += CloseKeyBoard;
            imgBtnDropDownExtent = FindViewById<ImageButton>(Resource.Id.imgBtnDropDownExt);
        }

        /// <summary>
        /// A tap on the layout background hides the keyboard and removes focus from the extent
        /// field.
        /// </summary>
        void CloseKeyBoard(object sender, EventArgs e)
        {
            HideKeyboard(_mSelectExtent);
            _mSelectExtent.ClearFocus();
        }

        /// <summary>
        /// Closes the keyboard and opens a custom popup of all extent reference codes, anchored to
        /// the extent field.
        /// </summary>
        void OnClickDropDownBtn(object sender, EventArgs e)
        {
            HideKeyboard(_mSelectExtent);
            _mSelectExtent.ClearFocus();
            CustomePopupMenuView customMenu = new CustomePopupMenuView(_mSelectExtent, _mExtentReferenceCodes, this);
            customMenu.DisplayPopupMenu();
        }

        /// <summary>
        /// In add mode the Add button stays disabled until SetEnableDisableAddButton allows it. In
        /// edit mode it is enabled at once, because the loaded finding is assumed complete.
        /// </summary>
        private void PopulateView()
        {
            _mIsEdit = Intent.GetIntExtra("inspectionFindingId", NoEdit);
            _mBtnAdd.Enabled = false;
            if (_mIsEdit != NoEdit) // Edit Mode 
            {
                _mBtnAdd.Enabled = true;
                _mHederText.Text = "Edit Common Defects"; // change header text
                _mBtnAdd.Text = "Update"; // Update  --->btn_Text

                // Looks up the stored finding whose id matches the intent extra. Its copyByValue
                // result becomes the working model.
                _mInspectionFindingsBO =
                    _mInspectionRecordBO.InspectionFindings.FirstOrDefault(coatingDefectType =>
                        coatingDefectType.InspectionFindingsID == _mIsEdit).copyByValue();// Generate Model

                #region PopulateExtent
                // A full-extent finding only shows its IX100 value text. The false argument to
                // SetText on the AutoCompleteTextView stops the suggestion filter from opening.
                if (_mInspectionFindingsBO.ExtentCode == fullExtentReferenceCodeId) {
                    _mSelectExtent.SetText(_mExtentReferenceCodes.Where((x) => x.ReferenceCodeId == fullExtentReferenceCodeId)
                                           .Select((x) => x.Value).FirstOrDefault(), false);
                }
                else
                {
                    // For other extents, the loop finds the reference entry with the stored
                    // ExtentCode, shows its value, and refreshes the fouling image through
                    // CheckExtent.
                    for (int i = 0; i < _mExtentReferenceCodes.Count(); i++)  // check data is in extent ref
                    {   // if data is there then popalate data
                        if (_mExtentReferenceCodes[i].ReferenceCodeId == _mInspectionFindingsBO.ExtentCode) { // when extentCode is there

                            _mSelectExtent.SetText(_mExtentReferenceCodes[i].Value, false);//chnage extent  
                            CheckExtent(RoundOff(_mExtentReferenceCodes[i].Value), _mImgCurrentFoulingCondition);
                            break;
                        }
                    }
                }
                #endregion

                #region PopulateDispersion

                // A finding without a dispersion shows the placeholder, which leaves
                // DispersionCode null.
                if (_mInspectionFindingsBO.DispersionCode == null)
                {
                    _mSelectDispersion.SetSelection(0);
                }
                else
                {
                    // The position found here is also stored in SelectedDispersion, so
                    // OnTextChanged can restore it after an extent change.
                    for (int i = 0; i < _mDispersionReferenceCodes.Count(); i++)  // check data is in dispersion ref
                    {   // if data is there then popalate data
                        if (_mDispersionReferenceCodes[i].ReferenceCodeId == _mInspectionFindingsBO.DispersionCode)
                        {
                            _mSelectDispersion.SetSelection(i);
                            SelectedDispersion = i;
                            CheckDispersion(_mDispersionReferenceCodes[i].Value, _mImgCurrentFoulingCondition);
                            break;
                        }
                    }
                }
                #endregion

                #region No Foulding Checkbox remove

                // A free numeric NoFoulingExtentType overrides the extent text set above. The
                // image is refreshed using the reference value nearest to it, found by RoundOff.
                if (_mInspectionFindingsBO.NoFoulingExtentType != null)
                {
                    if (_mInspectionFindingsBO.NoFoulingExtentType.ToString().Length > 0)
                    {
                        _mSelectExtent.SetText(_mInspectionFindingsBO.NoFoulingExtentType.ToString(), false);
                        CheckExtent(RoundOff(_mInspectionFindingsBO.NoFoulingExtentType.ToString()), _mImgCurrentFoulingCondition);
                    }
                }
                #endregion

                // Selects the defect type whose ReferenceCodeId equals the stored
                // CoatingConditionTypeCode. If none matches, the spinner keeps the placeholder.
                for (int i = 0; i < _mDefectTypeReferenceCodes.Count(); i++)
                {
                    if (_mDefectTypeReferenceCodes[i].ReferenceCodeId ==
                        _mInspectionFindingsBO.CoatingConditionTypeCode)
                    {
                        _mDefectType.SetSelection(i);
                        break;
                    }
                }
            }
            else // Normal Add Mode 
            {
                // Add mode starts from an empty model, which the spinner and text handlers fill
                // in.
                _mHederText.Text = "Common Defects";
                _mInspectionFindingsBO = new InspectionFindingsBO();
            }
        }

        /// <summary>
        /// Recomputes extentCode as the sum of the extents of the counted findings plus the value
        /// now being entered. It shows or hides txtError to match. It can disable Add but never
        /// enables it; that is left to SetEnableDisableAddButton.
        /// </summary>
        private void ValidateInputData()
        {
            // Resetting the total first stops repeated text changes from adding onto an earlier
            // sum.
            extentCode = 0;
            // The model returned by CheckExtentInArray for the typed text and extent list replaces
            // the working one. The checks below read its ExtentCode and NoFoulingExtentType.
            _mInspectionFindingsBO =
                _mReferenceCodeCheck.CheckExtentInArray(_mInspectionFindingsBO, _mSelectExtent.Text,
                    _mExtentReferenceCodes);


            // When neither an extent code nor a free value is present, for example with an empty
            // field, no error is shown but Add is disabled.
            if (_mInspectionFindingsBO.ExtentCode == null && _mInspectionFindingsBO.NoFoulingExtentType == null)
            {
                txtError.Visibility = ViewStates.Gone;
                _mBtnAdd.Enabled = false;
                return;
            }

            // A free value of 0 with no extent code shows the localized "Extent" message and stops
            // validation.
            if (_mInspectionFindingsBO.ExtentCode == null && _mInspectionFindingsBO.NoFoulingExtentType == 0)
            {
                txtError.Visibility = ViewStates.Visible;
                txtError.Text = Utility.GetLocalizedString(this, "Extent");
                _mBtnAdd.Enabled = false;
                return;
            }

            // Findings whose defect type is the "no defect or contaminant" code are left out of
            // the extent sum.
            SM_SYS_ReferenceCodes noDefectorData = DataBase.RCDL.GetReferenceCodeList(DataBase.RCDL.No_Defector_Contaminant)[0];

            // In edit mode the finding being edited is skipped here, because its new value is
            // added in ExtentAdd below. Without the skip its extent would be counted twice.
            if (_mIsEdit != -1) // Edit Mode for ExtentField Logic
            {
                if (_mInspectionRecordBO.InspectionFindings != null)
                {
                    foreach (var insPection in _mInspectionRecordBO.InspectionFindings)
                    {
                        if (insPection.CoatingConditionTypeCode != noDefectorData.ReferenceCodeId && insPection.InspectionFindingsID != _mIsEdit)
                        {
                            if (insPection.ExtentCode != null)
                            {
                                // A coded extent adds the numeric value text of its reference
                                // code, so a code whose Value is "25" adds 25.
                                extentCode = extentCode + decimal.Parse(_mExtentAndDispersionController
                                                .GetReferenceCodeModel((long)insPection.ExtentCode).Value);
                            }
                            else if (insPection.NoFoulingExtentType != null)
                            {
                                extentCode = extentCode + (decimal)insPection.NoFoulingExtentType;
                            }
                        }
                    }
                }
            }
            else
            {
                // In add mode every existing counted finding goes into the sum, because the new
                // one is not in the record yet.
                if (_mInspectionRecordBO.InspectionFindings != null)
                {
                    foreach (var insPection in _mInspectionRecordBO.InspectionFindings)
                    {
                        if (insPection.CoatingConditionTypeCode != noDefectorData.ReferenceCodeId) // Default
                        {
                            if (insPection.ExtentCode != null)
                            {
                                extentCode = extentCode + decimal.Parse(_mExtentAndDispersionController
                                                .GetReferenceCodeModel((long)insPection.ExtentCode).Value);
                            }
                            else if (insPection.NoFoulingExtentType != null)
                            {
                                extentCode = extentCode + (decimal)insPection.NoFoulingExtentType;
                            }

                        }
                    }
                }
            }

            #region ExtentAdd

            // Adds the value now in the working model, either the reference code's value or the
            // free value.
            if (_mInspectionFindingsBO.ExtentCode != null)
            {
                extentCode = extentCode + decimal.Parse(_mExtentAndDispersionController
                                .GetReferenceCodeModel((long)_mInspectionFindingsBO.ExtentCode).Value);
            }
            else if (_mInspectionFindingsBO.NoFoulingExtentType != null)
            {
                extentCode = extentCode + (decimal)_mInspectionFindingsBO.NoFoulingExtentType;
            }
            #endregion

            #region ValidationExtent
            // Example: existing counted findings of 60 and 30 plus a new 20 give 110, which is
            // above 100, so the message shows and Add is disabled. A total of 100 or less hides
            // and clears the message.
            if (extentCode.CompareTo(FullExtent) > 0)
            {
                txtError.Visibility = ViewStates.Visible;
                txtError.Text = Utility.GetLocalizedString(this, "ValidateExtent");
                _mBtnAdd.Enabled = false;
            }
            else if (extentCode.CompareTo(FullExtent) <= 0)
            {
                txtError.Visibility = ViewStates.Gone;
                txtError.Text = string.Empty;
            }
            #endregion
        }

        /// <summary>
        /// Check field is fill properly to make visible and invible Add btn
        /// </summary>
        private void SetEnableDisableAddButton()
        {
            /// 3 field need to fill 
            // 1--> extent 
            // 2--> dispersion 
            // 3--> DefectType 
            if (_mInspectionFindingsBO.DispersionCode != null && _mInspectionFindingsBO.CoatingConditionTypeCode != null &&
                (_mInspectionFindingsBO.ExtentCode != null || (_mInspectionFindingsBO.NoFoulingExtentType != null && _mInspectionFindingsBO.NoFoulingExtentType != 0)))
            {
                // extentCode is the total left by the last ValidateInputData run. OnTextChanged
                // calls validation first, while spinner changes reuse the total from the latest
                // text change.
                if (extentCode.CompareTo(FullExtent) > 0)
                {
                    _mBtnAdd.Enabled = false;
                }
                else
                {
                    _mBtnAdd.Enabled = true;
                }
            }
            else
            {
                _mBtnAdd.Enabled = false;
            }
        }

        /// <summary>
        /// common defect add Inspection - here 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // Blocks a second tap from saving the same finding again before Finish closes the
            // screen.
            _mBtnAdd.Clickable = false;
            SaveInspectionFinding();
        }

        /// <summary>
        /// Stores the working model in the record's InspectionFindings collection and marks the
        /// controller as changed. It creates the collection first when it is null.
        /// </summary>
        private void SaveInspectionFinding()
        {
            if (_mInspectionRecordBO.InspectionFindings == null)
            {
                _mInspectionRecordBO.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
            }

            // Both add and edit assign a fresh id from GenerateTempInspectionFindingId before
            // storing the model.
            _mInspectionFindingsBO.InspectionFindingsID = GenerateTempInspectionFindingId();
            _mInspectionFindingsBO.CommonDefectType = true;

            if (_mIsEdit == NoEdit) // Add
            {
                _mInspectionRecordBO.InspectionFindings.Add(_mInspectionFindingsBO);
                _mBaseController.UpdateHasChanged(true);
            }
            else // Edit
            {
                // Edit mode replaces every stored entry whose id equals the id passed in the
                // intent.
                for (int i = 0; i < _mInspectionRecordBO.InspectionFindings.Count; i++)
                {
                    if (_mInspectionRecordBO.InspectionFindings[i].InspectionFindingsID == _mIsEdit)
                    {
                        _mInspectionRecordBO.InspectionFindings[i] = _mInspectionFindingsBO;
                        _mBaseController.UpdateHasChanged(true);
                    }
                }
            }

            // Closes the activity. The shared record held by the controller already contains the
            // result.
            Finish();
        }

        private void BtnCarouselDown_Click(object sender, EventArgs e)
        {
            SetImageonMovement(Down);
        }

        private void BtnCarouselUp_Click(object sender, EventArgs e)
        {
            SetImageonMovement(Up);
        }

        /// <summary>
        /// Left and right change the extent. They also reset _mIsExtentEditing, so the next text
        /// change hands the extent adapter an empty list.
        /// </summary>
        private void BtnCarouselLeft_Click(object sender, EventArgs e)
        {
            _mIsExtentEditing = false;
            SetImageonMovement(Left);
        }

        private void BtnCarouselRight_Click(object sender, EventArgs e)
        {
            _mIsExtentEditing = false;
            SetImageonMovement(Right);
        }

        /// <summary>
        /// Records the chosen position in the adapter and pushes the matching dispersion code into
        /// the model.
        /// </summary>
        private void SelectDispersion_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var CustAdapter = ((SpinnerAdaptor)_mSelectDispersion.Adapter);
            CustAdapter.selectedPosition = e.Position;
            SetDispersionInModal(e.Position);
        }

        /// <summary>
        /// Records the chosen position in the adapter and pushes the matching defect type code into
        /// the model.
        /// </summary>
        private void DefectType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var CustAdapter = ((SpinnerAdaptor)_mDefectType.Adapter);
            CustAdapter.selectedPosition = e.Position;
            SetDefectInModal(e.Position);
        }

        private void BtnGoBack_Click(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Position 0 holds the placeholder, so it clears CoatingConditionTypeCode; any other
        /// position stores that entry's ReferenceCodeId. The spinner's first child is then
        /// restyled, and the Add button state is refreshed.
        /// </summary>
        private void SetDefectInModal(int index)
        {
            if (_mDefectTypeReferenceCodes[index].Value.Equals(SelectDefectType))
            {
                _mInspectionFindingsBO.CoatingConditionTypeCode = null;
            }
            else
            {
                _mInspectionFindingsBO.CoatingConditionTypeCode = _mDefectTypeReferenceCodes[index].ReferenceCodeId;
            }
            _mDefectType.GetChildAt(0).SetBackgroundResource(Resource.Color.buttoncheckmarkNormal);
            SetEnableDisableAddButton();
        }

        /// <summary>
        /// Stores the id of the extent entry at the given position. It is only called with
        /// positions that the carousel has just shown in the extent field.
        /// </summary>
        private void SetExtentInModal(int index)
        {
            _mInspectionFindingsBO.ExtentCode = _mExtentReferenceCodes[index].ReferenceCodeId;
        }

        /// <summary>
        /// When the extent text is exactly "100", only the NA entry of the extent-100 list is
        /// accepted. It sets DispersionCode to the NA id and shows the full-extent image. Otherwise
        /// the position is remembered in SelectedDispersion, and the placeholder clears
        /// DispersionCode. Text such as "100.0" takes the normal branch.
        /// </summary>
        private void SetDispersionInModal(int index)
        {
            if (_mSelectExtent.Text == "100")
            {
                if (_mWhenExtent100Disp[index].Value == "NA")
                {
                    _mInspectionFindingsBO.DispersionCode = _mWhenExtent100Disp[index].ReferenceCodeId;
                    CheckDispersion(_mWhenExtent100Disp[index].Value, _mImgCurrentFoulingCondition);
                    _mImgCurrentFoulingCondition.SetImageResource(Resource.Drawable.Dispersion100Showcase);
                }
            }
            else
            {
                SelectedDispersion = index;
                if (_mDispersionReferenceCodes[index].Value == Select)
                {
                    _mInspectionFindingsBO.DispersionCode = null;
                    CheckDispersion(null, _mImgCurrentFoulingCondition);
                }
                else
                {
                    _mInspectionFindingsBO.DispersionCode = _mDispersionReferenceCodes[index].ReferenceCodeId;
                    CheckDispersion(_mDispersionReferenceCodes[index].Value, _mImgCurrentFoulingCondition);
                }
            }
            SetEnableDisableAddButton();
        }

        /// <summary>
        /// set extent and Dip drop down by direction 
        /// Left , right === Extent
        /// </summary>
        /// <param name="MoveDirection"></param>
        private void SetImageonMovement(string MoveDirection)
        {
            HideKeyboard(_mSelectExtent);
            // indexDispersion is read before any move. The up and down branches compute the new
            // selection from it.
            int indexExtent = -1, indexDispersion = _mSelectDispersion.SelectedItemPosition;

            #region ExtentDrop Down Logic

            // Maps the typed extent to the nearest reference value with RoundOff, then finds that
            // value's position by exact string match. If nothing matches, indexExtent stays -1.
            string selectedExtent = RoundOff(_mSelectExtent.Text);
            for (int i = 0; i < _mExtentReferenceCodes.Count; i++) //*extentReferenceCode has all the ref. vallue for Extent
            {
                if (_mExtentReferenceCodes[i].Value.Equals(selectedExtent))
                {
                    indexExtent = i;
                }
            }

            // Right first snaps a value that lies below its nearest entry up to that entry and
            // returns. For example, typed 23 with nearest 25 shows 25. Otherwise it steps to the
            // previous list position and wraps from position 0, or from no match, to the last
            // entry.
            if (MoveDirection.Equals(Right)) // nextExtent vanese aagtu jay 
            {
                if (indexExtent != -1)//  seleted item hoy to karso
                {
                    // The first value is the nearest reference value and the second is the typed
                    // text. Both parse because indexExtent is only set for a non-empty, numeric
                    // text.
                    float nextExtent = float.Parse(_mExtentReferenceCodes[indexExtent].Value),
                        selectedExtentF = float.Parse(_mSelectExtent.Text);// nextExtentOriginalValue
                    if (nextExtent > selectedExtentF)
                    {
                        _mSelectExtent.Text = _mExtentReferenceCodes[indexExtent].Value;
                        SetExtentInModal(indexExtent);
                        CheckExtent(RoundOff(_mSelectExtent.Text), _mImgCurrentFoulingCondition);
                        return;
                    }
                }

                if ((indexExtent == 0) || (indexExtent == -1))
                {
                    _mSelectExtent.Text = _mExtentReferenceCodes[_mExtentReferenceCodes.Count - 1].Value;
                    indexExtent = _mExtentReferenceCodes.Count - 1;
                }
                else
                {
                    _mSelectExtent.Text = _mExtentReferenceCodes[indexExtent - 1].Value;
                    indexExtent = indexExtent - 1;
                }
                SetExtentInModal(indexExtent);
            }

            // Left mirrors Right. A value above its nearest entry snaps down to that entry and
            // returns. Otherwise it steps to the next list position and wraps from the last
            // position, or from no match, to position 0.
            if (MoveDirection.Equals(Left))
            {
                if (indexExtent != -1)
                {
                    float nextExtent = float.Parse(_mExtentReferenceCodes[indexExtent].Value),
                        selectedExtentF = float.Parse(_mSelectExtent.Text);
                    if (nextExtent < selectedExtentF)
                    {
                        _mSelectExtent.Text = _mExtentReferenceCodes[indexExtent].Value;
                        SetExtentInModal(indexExtent);
                        CheckExtent(RoundOff(_mSelectExtent.Text), _mImgCurrentFoulingCondition);
                        return;
                    }
                }

                if ((indexExtent == _mExtentReferenceCodes.Count - 1) || (indexExtent == -1))
                {
                    _mSelectExtent.Text = _mExtentReferenceCodes[0].Value;
                    indexExtent = 0;
                }
                else
                {
                    _mSelectExtent.Text = _mExtentReferenceCodes[indexExtent + 1].Value;
                    indexExtent = indexExtent + 1;
                }
                SetExtentInModal(indexExtent);
            }

            #endregion

            #region DispersionDrop Down Logic
            // Down moves to the next dispersion position. From the last position it wraps to 1,
            // skipping the placeholder at 0.
            if (MoveDirection.Equals(Down))
            {
                if (indexDispersion <= _mDispersionReferenceCodes.Count - 1)
                {
                    if (indexDispersion == _mDispersionReferenceCodes.Count - 1)
                    {
                        _mSelectDispersion.SetSelection(1);
                    }
                    else
                    {
                        _mSelectDispersion.SetSelection(indexDispersion + 1);
                    }
                    // SetDispersionInModal receives the position read before the move. The
                    // spinner's ItemSelected handler also reports the new position once the
                    // selection changes.
                    SetDispersionInModal(indexDispersion);
                }
            }
            // Up moves to the previous dispersion position. From 0 or 1 it wraps to the last
            // entry, so the placeholder is never reached. For example, with five entries, position
            // 1 goes to 4.
            if (MoveDirection.Equals(Up))
            {
                if (indexDispersion >= 0)
                {
                    if (indexDispersion == 0)
                    {
                        _mSelectDispersion.SetSelection(_mDispersionReferenceCodes.Count - 1);
                    }
                    else if (indexDispersion - 1 == 0)
                    {
                        _mSelectDispersion.SetSelection(_mDispersionReferenceCodes.Count - 1);
                    }
                    else
                    {
                        _mSelectDispersion.SetSelection(indexDispersion - 1);
                    }
                    SetDispersionInModal(indexDispersion);
                }
            }
            // Refreshes the fouling image from the current extent after every direction, including
            // up and down.
            CheckExtent(RoundOff(_mSelectExtent.Text), _mImgCurrentFoulingCondition);
            #endregion
        }


        /// <summary>
        /// text changing and compering it with reference text and change text with lower or greatest 
        /// every time it changes  
        /// </summary>
        /// <param name="value"> string extent value </param>
        /// <returns></returns>
        private string RoundOff(string value)
        {
            // Empty text and a lone "." return an empty string, so callers find no matching entry.
            string temp = "";
            if (value == temp || value == ".")
            {
                return temp;
            }
            else
            {
                for (int i = 0; i < _mExtentReferenceCodes.Count; i++)
                {
                    // Parses each extent reference value into lisExtent before searching.
                    // Non-numeric input makes float.Parse throw, and OnTextChanged's catch clears
                    // the field.
                    lisExtent.Add(float.Parse(_mExtentReferenceCodes[i].Value)); // fill list with reference codes to compare it 
                }
                float number = float.Parse(value);
                // A typed zero returns null rather than a nearest value.
                if (number == 0)
                {
                    return null;
                }
                else
                {
                    // Keeps the value with the smallest distance to the input. On a tie Aggregate
                    // keeps the later one, so with values 10 and 25, input 20 gives 25 and input
                    // 17.5 also gives 25.
                    float cNumber = lisExtent.Aggregate((x, y) => System.Math.Abs(x - number) < System.Math.Abs(y - number) ? x : y);
                    return cNumber.ToString();
                }
            }
        }

        #endregion

        #region TextWatcher

        /// <summary>
        /// Left empty; all extent handling happens in OnTextChanged.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Normalises the typed extent, switches the dispersion list between the full-extent and
        /// normal cases, and refreshes the image. It then revalidates the total and the Add button.
        /// Text assignments here trigger this method again, so each trim is followed by another
        /// pass over the shortened text.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (_mSelectExtent.Text != "")
            {
                try
                {
                    // Counts the dots. A second dot is removed by dropping the last character.
                    int temp = _mSelectExtent.Text.Split('.').Length - 1;
                    if (temp > 1)
                    {
                        _mSelectExtent.Text = _mSelectExtent.Text.Substring(0, _mSelectExtent.Text.Length - 1);
                    }
                    if (_mSelectExtent.Text != ".")
                    {
                        if (temp == 0)// no . its intiger 
                        {
                            // An integer with three or more digits other than "100" loses its last
                            // character, so "250" becomes "25". The cursor is then moved to the
                            // end.
                            if (_mSelectExtent.Text.Length >= 3) //check if char is more then();
                            {
                                if (_mSelectExtent.Text != FullExtent.ToString())
                                    //convert text from 1000-->100 
                                {
                                    _mSelectExtent.Text =
                                        _mSelectExtent.Text.Substring(0, _mSelectExtent.Text.Length - 1);
                                    //remove last char if no . found 
                                    _mSelectExtent.SetSelection(_mSelectExtent.Text.Length);
                                }
                            }
                        }
                        // Parses the text passed to the watcher. Any parse failure falls to the
                        // catch below and clears the field.
                        float a = Float.ParseFloat(s.ToString());
                        // Values above 100 are cut to the first two characters of the float's
                        // text; exactly 1000 keeps three. For example, 150.5 becomes "15".
                        if (a > FullExtent)
                        {
                            _mSelectExtent.Text = (a.ToString()).Substring(0, 2); // set text back
                            if (a.Equals(1000f))
                            {
                                _mSelectExtent.Text = (a.ToString()).Substring(0, 3);
                            }
                            else
                            {
                                _mSelectExtent.Text = (a.ToString()).Substring(0, 2);
                            }
                            _mSelectExtent.SetSelection(_mSelectExtent.Text.Length); // set cursor at end 
                        }
                        else if (a.Equals(100f))
                                                {
                                                    _mSelectDispersion.Adapter = _Dispersion_100Adaptor;
                                                    _mSelectDispersion.SetSelection(0);
                                                    // The recolouring is posted 10 ms later because the
                                                    // spinner's child views exist only after it lays out
                                                    // the new adapter. The null check covers a spinner
                                                    // with no child yet.
                                                    Action action = () =>
                                                    {
                                                        View firstItem = _mSelectDispersion.GetChildAt(0);
                                                        firstItem?.FindViewById<TextView>(Resource.Id.txtItemText).SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this, Resource.Color.available_topbar_button));
                                                    };
                                                    handler.PostDelayed(action, 10);
                                                    _mBtnCarouselUp.Enabled = false;
                                                    _mBtnCarouselDown.Enabled = false;
                                                    _mSelectDispersion.Enabled = false;
                                                    _mImgCurrentFoulingCondition.Visibility = ViewStates.Visible;
                                                    CheckExtent(RoundOff(_mSelectExtent.Text), _mImgCurrentFoulingCondition);
                                                }
                        else
                        {
                            // Any other value restores the normal dispersion list and the last
                            // chosen position, and re-enables the dispersion controls.
                            _mSelectDispersion.Adapter = scaleDispersionAdapter;
                            _mSelectDispersion.SetSelection(SelectedDispersion);
                            string Value = _mSelectExtent.Text;
                            // A value with two decimal digits loses the last one, except "0.05".
                            // For example, "12.34" becomes "12.3", while "0.05" is kept.
                            if (Value.Contains(".") && Value.Trim() != "0.05" &&
                                Value.Substring(Value.IndexOf(".", System.StringComparison.CurrentCulture) + 1).Length == 2)
                            {
                                Value = Value.Substring(0, Value.Length - 1);
                                _mSelectExtent.Text = Value;
                            }
                            _mSelectExtent.SetSelection(Value.Length);
                            _mBtnCarouselUp.Enabled = true;
                            _mBtnCarouselDown.Enabled = true;
                            _mSelectDispersion.Enabled = true;
                            CheckExtent(RoundOff(_mSelectExtent.Text), _mImgCurrentFoulingCondition);
                        }
                    }
                }
                catch
                {
                    // Any exception during the normalising clears the field, which runs this
                    // method again with empty text.
                    _mSelectExtent.Text = "";
                }
            }
            else
            {
                // An empty field passes null to CheckExtent.
                CheckExtent(null, _mImgCurrentFoulingCondition);
            }
            // Validation runs first because SetEnableDisableAddButton reads the extentCode total
            // that ValidateInputData has just computed.
            ValidateInputData();
            SetEnableDisableAddButton();
            // The extent adapter receives the full reference list only while _mIsExtentEditing is
            // true, and an empty list otherwise. The current text is passed in both cases.
            if (_mIsExtentEditing)
            {
                _mSpinnerAdaptor.UpdateReferneceData(_mExtentReferenceCodes, _mSelectExtent.Text);
            }
            else
            {
                _mSpinnerAdaptor.UpdateReferneceData(new List<SM_SYS_ReferenceCodes>(), _mSelectExtent.Text);
            }
        }
        #endregion --------------------------------
    }
}
