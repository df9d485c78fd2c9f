/*
 * Edits one coating finding of the record held by the shared base controller. Three linked
 * spinners pick the group, defect and detail; a box takes free text for some defects; an extent
 * box and a dispersion spinner give the size. OnCreate loads the lists, then builds adapters over
 * them, then restores an edited finding and wires the events, in that order. Each input change
 * runs ShowDefect, which copies every pick onto the finding and decides whether Add is enabled.
 * Add puts the finding into the record, marks the controller changed and closes.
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
    /// Adds or edits an uncommon coating defect of the record in DataContainer.baseController: a
    /// defect group, its defect and detail from the CCS defect scheme, then extent and dispersion.
    /// </summary>
    [Activity(Label = "CCSAddUncommonDefects", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CCSAddUncommonDefects : BaseActivity, IUpdateScreen
    {
        /// <summary>
        /// Placeholder put at index 0 of the group, defect, detail and dispersion lists; Picked
        /// reads index 0 as no pick.
        /// </summary>
        private const string Select = "Select ";
        /// <summary>
        /// Intent default meaning a new finding; any other value is the InspectionFindingsID of the
        /// finding being edited.
        /// </summary>
        private const int NoEdit = -1;
        private const decimal FullExtent = 100;
        // Defects whose name the inspector types in.
        private static readonly string[] FreeTextDefects = { "SFCN8", "VDI18", "DNVD8", "VDAS8" };

        private BaseController baseController;
        private InspectionRecordBO inspectionRecord;
        private InspectionFindingsBO finding;
        private int isEdit;
        /// <summary>
        /// Id of the IX100 extent code, or 0 if the list has none. With that extent, Add needs no
        /// dispersion.
        /// </summary>
        private long fullExtentReferenceCodeId;
        private List<SM_SYS_ReferenceCodes> groupCodes;
        private List<SM_SYS_ReferenceCodes> defectCodes = new List<SM_SYS_ReferenceCodes>();
        private List<SM_SYS_ReferenceCodes> detailCodes = new List<SM_SYS_ReferenceCodes>();
        private List<SM_SYS_ReferenceCodes> extentReferenceCodes;
        private List<SM_SYS_ReferenceCodes> dispersionReferenceCodes;
        private ReferenceCodeCheck referenceCodeCheck = new ReferenceCodeCheck();
        private Spinner spinnerGroup, spinnerDefect, spinnerDetail, selectDispersion;
        private EditText edtFreeText;
        private AutoCompleteTextView selectExtent;
        private ImageView imgExtentDispersion;
        private TextView txtError;
        private Button btnAdd;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ccs_add_uncommon_defect);
            PrepareData();
            FindViews();
            PopulateViews();
        }

        private void PrepareData()
        {
            // The record is the controller's own object, so findings added here are seen by
            // whoever holds the controller.
            baseController = DataContainer.baseController;
            inspectionRecord = baseController.sM_IR_InspectionRecords;
            baseController.ParseFoulingData();
            // A null list from the controller becomes empty, so the placeholder can still go in at
            // 0.
            groupCodes = baseController.FetchingDefectReferneceValues() ?? new List<SM_SYS_ReferenceCodes>();
            groupCodes.Insert(0, new SM_SYS_ReferenceCodes { Value = Select });
            // No placeholder here: the extent list feeds an autocomplete box, not a spinner.
            extentReferenceCodes = baseController.GetExtentReferenceList();
            dispersionReferenceCodes = baseController.GetDispersionReferenceList();
            dispersionReferenceCodes.Insert(0, new SM_SYS_ReferenceCodes { Value = Select });
            fullExtentReferenceCodeId = extentReferenceCodes.Where(x => x.ReferenceCode == "IX100").Select(x => x.ReferenceCodeId).FirstOrDefault();
            isEdit = Intent.GetIntExtra("inspectionFindingId", NoEdit);
            // An edit works on a copy, so Go Back leaves the stored finding as it was.
            finding = isEdit == NoEdit ? new InspectionFindingsBO() : inspectionRecord.InspectionFindings.First(x => x.InspectionFindingsID == isEdit).copyByValue();
        }

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.txtHederText).Text = isEdit == NoEdit ? "Uncommon Defects" : "Edit Uncommon Defects";
            spinnerGroup = FindViewById<Spinner>(Resource.Id.edtDefectType);
            spinnerDefect = FindViewById<Spinner>(Resource.Id.edtDefectSubType);
            spinnerDetail = FindViewById<Spinner>(Resource.Id.edtDefectDetail);
            edtFreeText = FindViewById<EditText>(Resource.Id.otherCoatingDefectFreeText);
            imgExtentDispersion = FindViewById<ImageView>(Resource.Id.imgCurrentFoulingCondition);
            selectExtent = FindViewById<AutoCompleteTextView>(Resource.Id.cbSelectExtent);
            selectDispersion = FindViewById<Spinner>(Resource.Id.edtDispersion);
            txtError = FindViewById<TextView>(Resource.Id.txtError);
            btnAdd = FindViewById<Button>(Resource.Id.btnAdd);
            spinnerGroup.Adapter = new SpinnerAdaptor(groupCodes, this);
            spinnerDefect.Adapter = new SpinnerAdaptor(defectCodes, this);
            spinnerDetail.Adapter = new SpinnerAdaptor(detailCodes, this);
            selectExtent.Adapter = new SpinnerAdaptor(extentReferenceCodes, this);
            selectDispersion.Adapter = new SpinnerAdaptor(dispersionReferenceCodes, this);
            btnAdd.Click += BtnAdd_Click;
            FindViewById<Button>(Resource.Id.btnGoBack).Click += (sender, e) => Finish();
        }

        private void PopulateViews()
        {
            if (isEdit != NoEdit)
            {
                btnAdd.Text = "Update";
                // Math.Max turns a not-found -1 into the placeholder at 0, so a stored code
                // missing from the list shows as Select.
                spinnerGroup.SetSelection(Math.Max(0, groupCodes.FindIndex(x => x.ReferenceCodeId == finding.CoatingConditionTypeCode)));
                // Loaded right after the group is set, because LoadDefects reads the group
                // spinner's selected position; details follow the defect the same way.
                LoadDefects();
                spinnerDefect.SetSelection(Math.Max(0, defectCodes.FindIndex(x => x.ReferenceCodeId == finding.CoatingDefectsTypeCode)));
                LoadDetails();
                spinnerDetail.SetSelection(Math.Max(0, detailCodes.FindIndex(x => x.ReferenceCodeId == finding.CoatingDefectDetailsTypeCode)));
                edtFreeText.Text = finding.CoatingDefectFreeText;
                if (finding.ExtentCode != null)
                {
                    // The false argument keeps the autocomplete from filtering and opening its
                    // drop-down for the restored text.
                    selectExtent.SetText(baseController.GetReferenceCodeModel(finding.ExtentCode.Value).Value, false);
                }
                else if (finding.NoFoulingExtentType != null)
                {
                    selectExtent.SetText(finding.NoFoulingExtentType.ToString(), false);
                }
                selectDispersion.SetSelection(Math.Max(0, dispersionReferenceCodes.FindIndex(x => x.ReferenceCodeId == finding.DispersionCode && finding.DispersionCode != null)));
            }
            // A spinner reports its shown pick too, so the lists below it are only reloaded when
            // the pick differs from the finding's.
            spinnerGroup.ItemSelected += (sender, e) =>
            {
                // Example: moving from group A to B finds B unlike the finding's A, so both lists
                // drop back to their placeholders. The restored group of an edit matches, so its
                // defect and detail stay.
                if (Picked(spinnerGroup, groupCodes) != finding.CoatingConditionTypeCode)
                {
                    LoadDefects();
                    LoadDetails();
                }
                ShowDefect();
            };
            spinnerDefect.ItemSelected += (sender, e) =>
            {
                if (Picked(spinnerDefect, defectCodes) != finding.CoatingDefectsTypeCode)
                {
                    LoadDetails();
                }
                ShowDefect();
            };
            spinnerDetail.ItemSelected += (sender, e) => ShowDefect();
            selectDispersion.ItemSelected += (sender, e) => ShowDefect();
            selectExtent.TextChanged += (sender, e) => ShowDefect();
            edtFreeText.TextChanged += (sender, e) => ShowDefect();
            ShowDefect();
        }

        /// <summary>
        /// The defects of the picked group; the list keeps its adapter, so it is filled in place.
        /// </summary>
        private void LoadDefects()
        {
            defectCodes.Clear();
            defectCodes.Add(new SM_SYS_ReferenceCodes { Value = Select });
            // Index 0 is the placeholder, so the controller's group index is the spinner position
            // minus one: position 3 asks for group 2.
            if (spinnerGroup.SelectedItemPosition > 0)
            {
                defectCodes.AddRange(baseController.FetchingSubTypeReferneceValues(spinnerGroup.SelectedItemPosition - 1) ?? new List<SM_SYS_ReferenceCodes>());
            }
            ((SpinnerAdaptor)spinnerDefect.Adapter).UpdateReferneceData(defectCodes, string.Empty);
            ((SpinnerAdaptor)spinnerDefect.Adapter).NotifyDataSetChanged();
            // Reset to the placeholder, so no defect of the previous group stays picked.
            spinnerDefect.SetSelection(0);
        }

        private void LoadDetails()
        {
            detailCodes.Clear();
            detailCodes.Add(new SM_SYS_ReferenceCodes { Value = Select });
            // Details need both a group and a defect, and both indexes drop the placeholder the
            // same way.
            if (spinnerGroup.SelectedItemPosition > 0 && spinnerDefect.SelectedItemPosition > 0)
            {
                detailCodes.AddRange(baseController.FetchingDetailReferneceValues(spinnerGroup.SelectedItemPosition - 1, spinnerDefect.SelectedItemPosition - 1) ?? new List<SM_SYS_ReferenceCodes>());
            }
            ((SpinnerAdaptor)spinnerDetail.Adapter).UpdateReferneceData(detailCodes, string.Empty);
            ((SpinnerAdaptor)spinnerDetail.Adapter).NotifyDataSetChanged();
            spinnerDetail.SetSelection(0);
        }

        /// <summary>
        /// Puts the picks on the finding, shows the free text box for the defects named by the
        /// inspector, and allows Add only for a complete defect that keeps the extents within 100.
        /// </summary>
        private void ShowDefect()
        {
            finding.CoatingConditionTypeCode = Picked(spinnerGroup, groupCodes);
            finding.CoatingDefectsTypeCode = Picked(spinnerDefect, defectCodes);
            finding.CoatingDefectDetailsTypeCode = Picked(spinnerDetail, detailCodes);
            // The detail's code decides when a detail is picked; otherwise the defect's code
            // decides.
            var named = finding.CoatingDefectDetailsTypeCode ?? finding.CoatingDefectsTypeCode;
            bool freeText = named != null && FreeTextDefects.Contains(baseController.GetReferenceCodeModel(named.Value)?.ReferenceCode);
            edtFreeText.Visibility = freeText ? ViewStates.Visible : ViewStates.Gone;
            // Text is kept only for a free-text defect, so text typed for an earlier pick is not
            // saved.
            finding.CoatingDefectFreeText = freeText ? edtFreeText.Text : null;

            // The reference check matches the typed extent against the extent codes; the lines
            // after read the outcome from ExtentCode or NoFoulingExtentType.
            finding = referenceCodeCheck.CheckExtentInArray(finding, selectExtent.Text, extentReferenceCodes);
            finding.DispersionCode = Picked(selectDispersion, dispersionReferenceCodes);
            // A coded extent counts as its code's Value parsed as a number, so a code whose Value
            // is 30 counts 30; decimal.Parse throws on a Value that is not a number. With neither
            // field set, the extent is null.
            decimal? extent = finding.ExtentCode != null ? decimal.Parse(baseController.GetReferenceCodeModel(finding.ExtentCode.Value).Value) : finding.NoFoulingExtentType;
            CheckExtent(extent?.ToString(), imgExtentDispersion);
            CheckDispersion(finding.DispersionCode != null ? dispersionReferenceCodes[selectDispersion.SelectedItemPosition].Value : null, imgExtentDispersion);

            // Example: other defects at 60 and this extent at 50 make 110, which is over 100, so
            // the error shows and Add stays off. An extent of 40 makes exactly 100, which passes.
            bool overFull = extent != null && OtherDefectsExtent() + extent.Value > FullExtent;
            txtError.Visibility = overFull ? ViewStates.Visible : ViewStates.Gone;
            txtError.Text = overFull ? Utility.GetLocalizedString(this, "ValidateExtent") : string.Empty;
            // Add needs a defect (the detail is optional), non-blank text for a free-text defect,
            // an extent above 0 (a null extent fails the lifted comparison), no overflow, and a
            // dispersion unless the extent is the IX100 code.
            btnAdd.Enabled = finding.CoatingDefectsTypeCode != null && (!freeText || !string.IsNullOrWhiteSpace(edtFreeText.Text))
                && extent > 0 && !overFull && (finding.DispersionCode != null || finding.ExtentCode == fullExtentReferenceCodeId);
        }

        private static long? Picked(Spinner spinner, List<SM_SYS_ReferenceCodes> codes)
        {
            // Returns null for the placeholder, for -1 when nothing is selected, and for a
            // position past the list; otherwise it returns the picked code's id.
            return spinner.SelectedItemPosition > 0 && spinner.SelectedItemPosition < codes.Count ? codes[spinner.SelectedItemPosition].ReferenceCodeId : (long?)null;
        }

        /// <summary>
        /// Extent of the record's other defects; the no defect share is left out.
        /// </summary>
        private decimal OtherDefectsExtent()
        {
            decimal total = 0;
            // Findings in the group of the first no defect code are left out; indexing [0] needs
            // that list to hold a code.
            long noDefect = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant)[0].ReferenceCodeId;
            if (inspectionRecord.InspectionFindings == null)
            {
                return total;
            }
            // The finding being edited is left out by its id, because ShowDefect adds its new
            // extent separately and it would otherwise count twice.
            foreach (var item in inspectionRecord.InspectionFindings.Where(x => x.CoatingConditionTypeCode != noDefect && x.InspectionFindingsID != isEdit))
            {
                // Same rule as ShowDefect: a code's Value parsed as a number, else the typed
                // number, else nothing.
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

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // Stops a second tap from adding the defect twice before the screen closes.
            btnAdd.Clickable = false;
            if (inspectionRecord.InspectionFindings == null)
            {
                inspectionRecord.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
            }
            finding.CommonDefectType = false;
            if (isEdit == NoEdit)
            {
                // A new finding gets its id before it joins the list, so later edits can find it
                // by id.
                finding.InspectionFindingsID = GenerateTempInspectionFindingId();
                inspectionRecord.InspectionFindings.Add(finding);
            }
            else
            {
                // The edited copy replaces the stored finding at the same index, keeping the list
                // order; First throws if no finding has that id.
                int index = inspectionRecord.InspectionFindings.IndexOf(inspectionRecord.InspectionFindings.First(x => x.InspectionFindingsID == isEdit));
                inspectionRecord.InspectionFindings[index] = finding;
            }
            baseController.UpdateHasChanged(true);
            Finish();
        }
    }
}
