/*
 * Shows a single spinner for the record's core assessment and writes the user's choice to the
 * controller's inspection record. The options come from MiscSPIRDL.LoadCoreAssessmentOnChange,
 * which is given the record's products and surface preparation methods. A "Select" placeholder is
 * always at position 0 and stands for no value. When exactly one real option exists, it is
 * assigned to the record automatically. The constructor registers this instance in static fields
 * on RowReworkMESub, RowReworkFCSSub and RowSSFIGeneral, so those rows can trigger a recompute
 * through SetCoreAssessmentOnSwitchChange.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    public class RowSecondaryAssessment : BaseRow, ICoreAssessment
    {
        Activity activity;
        View view;
        private BaseController baseController;

        private Spinner SpinnerAssessmentCore;

        private List<ReferenceCodesBO> CoreAssessmentList;

        public RowSecondaryAssessment()
        {

        }
        public RowSecondaryAssessment(Activity _activity, BaseController baseController)
        {
            this.activity = _activity;
            this.baseController = baseController;
            // Each new instance replaces the one stored before in these static fields.
            RowReworkMESub.isetCoreAssessment = this;
            RowReworkFCSSub.isetCoreAssessment = this;
            RowSSFIGeneral.isetCoreAssessment = this;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reads the changed flag and restores it after inflating, so building the view does
            // not count as an edit.
            bool isEdited = baseController.GetHasChangedFromBaseController();

            view = activity.LayoutInflater.Inflate(Resource.Layout.RowCoreAssessment, null);
            FindViews();
            CurrentView = view;

            baseController.UpdateHasChanged(isEdited);
            return view;
        }
        /// <summary>
        /// Blocks ItemSelected from writing to the record unless the row is between OnResume and
        /// OnPause.
        /// </summary>
        bool _mIsResumed;

        public override void OnResume()
        {
            base.OnResume();
            bool isEdited = baseController.GetHasChangedFromBaseController();

            PopulateSpinners();

            // Set before SetCoreAssesmentData so the selections made there reach the record
            // through ItemSelected.
            _mIsResumed = true;
            SetCoreAssesmentData();
            baseController.UpdateHasChanged(isEdited);
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            if (menuVisible && view != null)
            {
                PopulateSpinners();
                // Count 2 means the placeholder plus exactly one real option.
                if (CoreAssessmentList.Count == 2)
                {
                    SpinnerAssessmentCore.SetSelection(1);
                    baseController.sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[1].ReferenceCodeId;
                }
            }
        }

        /// <summary>
        /// First auto-selects a single option. Then, when the record has a value, selects its
        /// matching position. If nothing matches, the current selection is left unchanged. With no
        /// value it selects the placeholder. Example: list [Select, A] sets the value to A's id,
        /// and the loop then finds A at position 1.
        /// </summary>
        private void SetCoreAssesmentData()
        {
            if (CoreAssessmentList.Count == 2)
            {
                SpinnerAssessmentCore.SetSelection(1);
                baseController.sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[1].ReferenceCodeId;
            }
            if (baseController.sM_IR_InspectionRecords.CoreAssessment != null)
            {
                for (int i = 0; i <= CoreAssessmentList.Count; i++)
                {
                    if (i < CoreAssessmentList.Count)
                    {
                        if (CoreAssessmentList[i].ReferenceCodeId == baseController.sM_IR_InspectionRecords.CoreAssessment)
                        {
                            SpinnerAssessmentCore.SetSelection(i);
                            break;
                        }
                    }
                }
            }
            else
                SpinnerAssessmentCore.SetSelection(0);
        }

        public void FindViews()
        {
            SpinnerAssessmentCore = view.FindViewById<Spinner>(Resource.Id.SpinnerAssessmentCore);

            SpinnerAssessmentCore.ItemSelected += SpinnerAssessmentCore_ItemSelected;
        }

        /// <summary>
        /// Reuses the existing adapter by giving it the new list and notifying it. An adapter is
        /// created only on the first call.
        /// </summary>
        private void PopulateSpinners()
        {
            PrepareCoreAssessmentData();
            if (SpinnerAssessmentCore.Adapter != null)
            {
                var adaptor = (SpinnerReferenceAdaptor)SpinnerAssessmentCore.Adapter;
                adaptor.UpdateReferneceData(CoreAssessmentList, "");
                adaptor.NotifyDataSetChanged();
            }
            else
            {
                SpinnerReferenceAdaptor adapter = new SpinnerReferenceAdaptor(CoreAssessmentList);
                SpinnerAssessmentCore.Adapter = adapter;
            }
        }

        /// <summary>
        /// Works on a copy of the products list, which is empty when ProductInfo is null. It adds a
        /// default entry to SurfacePrepMethodsInfo when that list is null or empty, the same rule
        /// the rework rows apply.
        /// </summary>
        private void PrepareCoreAssessmentData()
        {
            var productList = new List<BELRANIXProductsInfoBO>();
            if (baseController.sM_IR_InspectionRecords.ProductInfo != null)
            {
                productList.AddRange(baseController.sM_IR_InspectionRecords.ProductInfo);
            }

            if (baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo == null)
            {
                baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo = new List<BELRANIXSurfacePrepMethodBO>();
            }
            if (baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Count == 0)
            {
                baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo.Add(new BELRANIXSurfacePrepMethodBO());
            }

            CoreAssessmentList = MiscSPIRDL.LoadCoreAssessmentOnChange(productList, baseController.sM_IR_InspectionRecords.SurfacePrepMethodsInfo);

            // The placeholder has no ReferenceCodeId; ItemSelected maps position 0 to a null
            // assessment.
            CoreAssessmentList.Insert(0, new ReferenceCodesBO() { Value = "Select" });
            if (CoreAssessmentList.Count == 2)
            {
                baseController.sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[1].ReferenceCodeId;
            }
        }
        private void SpinnerAssessmentCore_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_mIsResumed)
            {
                // The adapter is told the chosen position, then the record is updated from the
                // same position in CoreAssessmentList.
                var spinnerAdpater = (SpinnerReferenceAdaptor)SpinnerAssessmentCore.Adapter;
                spinnerAdpater.selectedPosition = e.Position;

                if (e.Position == 0)
                    baseController.sM_IR_InspectionRecords.CoreAssessment = null;
                else
                    baseController.sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[e.Position].ReferenceCodeId;
            }
        }


        public override void OnPause()
        {
            base.OnPause();
            _mIsResumed = false;
        }

        public override View GetView()
        {
            return view;
        }

        public override void DeleteRowData()
        {

        }

        public override void OnBackBtnClick()
        {

        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }
        /// <summary>
        /// Recomputes only the option list and the single-option auto-assignment. The spinner's
        /// adapter is not refreshed here.
        /// </summary>
        public void SetCoreAssessmentOnSwitchChange()
        {
            PrepareCoreAssessmentData();
        }
    }
}
