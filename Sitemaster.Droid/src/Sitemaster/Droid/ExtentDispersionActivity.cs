/*
 * Edits one finding's extent and dispersion and writes it back into the record held by
 * DataContainer.baseController. OnCreate runs PrepareData, FindViews and PopulateViews in that
 * order, because each step reads fields set by the one before it. Every change of the extent text
 * or the dispersion runs ShowExtentAndDispersion, which updates the working finding, its picture,
 * the error text and whether Save is enabled. Save puts the finding into the record's
 * InspectionFindings, marks the controller as changed and closes the screen.
 */
using System;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.Utils;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Extent and dispersion of one fouling finding of the record in DataContainer.baseController.
    /// A new finding takes its fouling type from the intent; an existing one is found by RowId.
    /// </summary>
    [Activity(Label = "ExtentDispersionActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ExtentDispersionActivity : BaseActivity, IUpdateScreen
    {
        /// <summary>
        /// Intent extra with the InspectionFindingsID of the finding to edit; without it a new
        /// finding is made.
        /// </summary>
        public const string RowId = "RowId";
        public const string FoulingConditionText = "FoulingConditionText";
        /// <summary>
        /// Intent extra with a fouling type code; when it is 0 or absent, the finding keeps its own
        /// type.
        /// </summary>
        public const string FoulingTypeCode = "FoulingTypeCode";
        /// <summary>
        /// Placeholder at position 0 of the dispersion list; that position means no dispersion is
        /// chosen.
        /// </summary>
        private const string Select = "Select ";
        /// <summary>
        /// rowId value for a new finding.
        /// </summary>
        private const int NoRow = -1;
        /// <summary>
        /// Upper limit for the sum of the record's fouling extents.
        /// </summary>
        private const decimal FullExtent = 100;

        private BaseController baseController;
        private InspectionFindingsBO finding;
        private long rowId;
        /// <summary>
        /// Id of the extent whose ReferenceCode is "IX100", or 0 if the list has none; a finding
        /// with this extent may be saved without a dispersion.
        /// </summary>
        private long fullExtentReferenceCodeId;
        private List<SM_SYS_ReferenceCodes> extentReferenceCodes;
        private List<SM_SYS_ReferenceCodes> dispersionReferenceCodes;
        private ReferenceCodeCheck referenceCodeCheck = new ReferenceCodeCheck();
        private AutoCompleteTextView selectExtent;
        private Spinner selectDispersion;
        private ImageView imgExtentDispersion;
        private TextView txtError;
        private Button btnSave;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.extent_dispersion);
            PrepareData();
            FindViews();
            PopulateViews();
        }

        private void PrepareData()
        {
            baseController = DataContainer.baseController;
            extentReferenceCodes = baseController.GetExtentReferenceList();
            dispersionReferenceCodes = baseController.GetDispersionReferenceList();
            // Because of this placeholder, spinner positions run one ahead of the dispersion
            // codes.
            dispersionReferenceCodes.Insert(0, new SM_SYS_ReferenceCodes { Value = Select });
            fullExtentReferenceCodeId = extentReferenceCodes.Where(x => x.ReferenceCode == "IX100").Select(x => x.ReferenceCodeId).FirstOrDefault();
            // The fouling list sends the row id as an int, the fouling type screen as a long.
            rowId = Intent.GetLongExtra(RowId, Intent.GetIntExtra(RowId, NoRow));
            // Example: an int extra of 7 misses the long lookup and falls back to 7; with no extra
            // at all, both lookups give NoRow.
            if (rowId == NoRow)
            {
                finding = new InspectionFindingsBO();
            }
            else
            {
                // Works on a copy, so Go Back leaves the stored finding as it was.
                finding = baseController.sM_IR_InspectionRecords.InspectionFindings.First(x => x.InspectionFindingsID == rowId).copyByValue();
            }
            long foulingTypeCode = Intent.GetLongExtra(FoulingTypeCode, 0);
            // An existing finding keeps its stored type unless a non-zero code is sent.
            if (foulingTypeCode != 0)
            {
                finding.FoulingTypeCode = foulingTypeCode;
            }
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.title_text).Text = GetString(Resource.String.sm_condition_afp13);
            // Uses the text from the intent if there is one, otherwise the value of the finding's
            // fouling type (code 0 when unset).
            FindViewById<TextView>(Resource.Id.txtFoulingHeader).Text = Intent.GetStringExtra(FoulingConditionText) ?? baseController.GetReferenceCodeModel(finding.FoulingTypeCode.GetValueOrDefault())?.Value;
            imgExtentDispersion = FindViewById<ImageView>(Resource.Id.imgCurrentFoulingCondition);
            selectExtent = FindViewById<AutoCompleteTextView>(Resource.Id.cbSelectExtent);
            selectExtent.Adapter = new SpinnerAdaptor(extentReferenceCodes, this);
            selectDispersion = FindViewById<Spinner>(Resource.Id.edtDispersion);
            selectDispersion.Adapter = new SpinnerAdaptor(dispersionReferenceCodes, this);
            txtError = FindViewById<TextView>(Resource.Id.txtError);
            btnSave = FindViewById<Button>(Resource.Id.btnAdd);
            btnSave.Click += BtnSave_Click;
            // Closes without writing anything back, so the edited copy is dropped.
            FindViewById<Button>(Resource.Id.btnGoBack).Click += (sender, e) => Finish();
        }

        private void PopulateViews()
        {
            if (finding.ExtentCode != null)
            {
                // Passing false as the second argument shows the value without filtering the
                // drop-down list.
                selectExtent.SetText(baseController.GetReferenceCodeModel(finding.ExtentCode.Value).Value, false);
            }
            else if (finding.NoFoulingExtentType != null)
            {
                selectExtent.SetText(finding.NoFoulingExtentType.ToString(), false);
            }
            // If no dispersion matches (or the finding has none), FindIndex gives -1 and Math.Max
            // turns it into 0, the placeholder.
            selectDispersion.SetSelection(Math.Max(0, dispersionReferenceCodes.FindIndex(x => x.ReferenceCodeId == finding.DispersionCode && finding.DispersionCode != null)));
            // The handlers go on after the stored values are shown, so showing them is no edit.
            selectExtent.TextChanged += SelectExtent_TextChanged;
            selectDispersion.ItemSelected += SelectDispersion_ItemSelected;
            // Runs once for the stored values, so the picture and the Save state are right before
            // any edit.
            ShowExtentAndDispersion();
        }

        private void SelectExtent_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            ShowExtentAndDispersion();
        }

        private void SelectDispersion_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerAdaptor)selectDispersion.Adapter).selectedPosition = e.Position;
            ShowExtentAndDispersion();
        }

        /// <summary>
        /// Puts the typed extent and the picked dispersion on the finding, shows their picture and
        /// allows Save only for a complete finding that keeps the record's extents within 100.
        /// </summary>
        private void ShowExtentAndDispersion()
        {
            // The returned finding replaces the working one; its ExtentCode or NoFoulingExtentType
            // is read below.
            finding = referenceCodeCheck.CheckExtentInArray(finding, selectExtent.Text, extentReferenceCodes);
            int dispersion = selectDispersion.SelectedItemPosition;
            // Position 0, the placeholder, clears the dispersion code.
            finding.DispersionCode = dispersion > 0 ? dispersionReferenceCodes[dispersion].ReferenceCodeId : (long?)null;
            // The extent code's value is parsed as a number; without a code, NoFoulingExtentType
            // is used, and null if neither is set.
            decimal? extent = finding.ExtentCode != null ? decimal.Parse(baseController.GetReferenceCodeModel(finding.ExtentCode.Value).Value) : finding.NoFoulingExtentType;
            CheckExtent(extent?.ToString(), imgExtentDispersion);
            CheckDispersion(dispersion > 0 ? dispersionReferenceCodes[dispersion].Value : null, imgExtentDispersion);

            bool fullExtent = finding.ExtentCode == fullExtentReferenceCodeId;
            // Example: other findings total 60; an extent of 50 gives 110, which is over 100, so
            // the error shows; 40 gives exactly 100, which passes.
            bool overFull = extent != null && OtherFindingsExtent() + extent.Value > FullExtent;
            txtError.Visibility = overFull ? ViewStates.Visible : ViewStates.Gone;
            txtError.Text = overFull ? Utility.GetLocalizedString(this, "ValidateExtent") : string.Empty;
            // A null extent makes the lifted comparison false. A full extent may be saved without
            // a dispersion; any other extent needs one.
            btnSave.Enabled = extent > 0 && !overFull && (finding.DispersionCode != null || fullExtent);
        }

        /// <summary>
        /// Extent of the record's other fouling findings; the no fouling share is left out.
        /// </summary>
        private decimal OtherFindingsExtent()
        {
            decimal total = 0;
            // Needs at least one no-fouling type; the first one's id is taken.
            long noFoulingType = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0].ReferenceCodeId;
            var findings = baseController.sM_IR_InspectionRecords.InspectionFindings;
            if (findings == null)
            {
                return total;
            }
            // Leaves out the finding being edited, so its stored extent is not added on top of the
            // new value.
            foreach (var item in findings.Where(x => x.FoulingTypeCode != noFoulingType && x.InspectionFindingsID != rowId))
            {
                if (item.ExtentCode != null)
                {
                    total += decimal.Parse(baseController.GetReferenceCodeModel(item.ExtentCode.Value).Value);
                }
                else if (item.NoFoulingExtentType != null)
                {
                    total += item.NoFoulingExtentType.Value;
                }
            }
            return total;
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // Stops a second tap from adding the finding twice before the screen closes.
            btnSave.Clickable = false;
            var record = baseController.sM_IR_InspectionRecords;
            if (record.InspectionFindings == null)
            {
                // A record with no findings yet gets an empty collection before the finding is
                // added.
                record.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
            }
            if (rowId == NoRow)
            {
                // A new finding gets an id from GenerateTempInspectionFindingId and is appended to
                // the record.
                finding.InspectionFindingsID = GenerateTempInspectionFindingId();
                record.InspectionFindings.Add(finding);
            }
            else
            {
                // The edited copy replaces the stored finding at the same index, so the order of
                // findings is kept.
                int index = record.InspectionFindings.IndexOf(record.InspectionFindings.First(x => x.InspectionFindingsID == rowId));
                record.InspectionFindings[index] = finding;
            }
            // Marks the record as changed for the controller.
            baseController.UpdateHasChanged(true);
            Finish();
        }
    }
}
