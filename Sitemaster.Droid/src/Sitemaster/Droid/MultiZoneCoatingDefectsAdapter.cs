/*
 * Shows one coating-defect row per multi-position entry, copies one filled row's ticks,
 * other-defect spinner choice and free text to the other rows, and writes the ticks back into each
 * MultiPositionBO's CoatingDefects. The constructor loads two reference lists: the coating
 * defects, and a filtered other-defect list with a select placeholder at position 0.
 * PrepareMultiPosDefectView must run before OnSaveClick or the copy handler, since both index
 * childView by position. Rows and adapter share the MultiPositionBO list and the static flags in
 * RowMultiZoneCoatingDefectObserved.isOthersSelected, which the copy handler both reads and sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "MultiZoneCoatingDefectsAdapter")]
    public class MultiZoneCoatingDefectsAdapter : IUpdateScreen
    {
        Activity activity;
        /// <summary>
        /// Rows are built in the same order as _multiPositionBOsCopy, so row i edits entry i.
        /// </summary>
        List<RowMultiZoneCoatingDefectObserved> childView;
        LinearLayout _mLayoutMultiPosDefect;
        CheckBox copyToAllCheckBox;
        public List<MultiPositionBO> _multiPositionBOsCopy = new List<MultiPositionBO>();
        /// <summary>
        /// Coating defect codes; a checkbox's Tag is read as an index into this list.
        /// </summary>
        List<Models.SM_SYS_ReferenceCodes> _coatingDefectdata;
        /// <summary>
        /// Other-defect choices that back the spinner; spinner position p maps to
        /// otherDefectData[p], with the placeholder at 0.
        /// </summary>
        List<Models.SM_SYS_ReferenceCodes> otherDefectData;
        DCIRDL dCIRDL;
        /// <summary>
        /// OtherscodeId is the id of the CDC16 coating defect, or 0 if there is none;
        /// _OtherFreeTextId is the id of the VDI18 other-defect entry, or 0 if it is absent or the
        /// list is null.
        /// </summary>
        long OtherscodeId, _OtherFreeTextId;
        public MultiZoneCoatingDefectsAdapter(Activity _activity, List<MultiPositionBO> multiPositionBOs, CheckBox copyToAll)
        {
            copyToAllCheckBox = copyToAll;
            // The handler runs on every change, including changes made by this class, and acts
            // only when the box becomes checked.
            copyToAllCheckBox.CheckedChange += CopyToAllCheckBox_CheckedChange;
            dCIRDL = new DCIRDL();
            _multiPositionBOsCopy = multiPositionBOs;
            activity = _activity;
            // Reads activity for the placeholder text, so activity must be set before this call.
            FetchRequiredData();
        }
        //Prepare spinner data for defects and others data.
        //While populating others data exclude the items mentioned below.
        private void FetchRequiredData()
        {
            _coatingDefectdata = new List<Models.SM_SYS_ReferenceCodes>();
            _coatingDefectdata = RCDL.GetReferenceList(RCDL.COATING_DEFECTS);
            otherDefectData = new List<Models.SM_SYS_ReferenceCodes>();
            otherDefectData = dCIRDL.GetReferenceList();
            if (otherDefectData != null)
            {
                for (int i = 0; i < otherDefectData.Count; i++)
                {
                    // Entries whose ReferenceCode is in this fixed set are left out of the spinner
                    // choices.
                    if (otherDefectData[i].ReferenceCode == "VDI14" || otherDefectData[i].ReferenceCode == "SFCN7"
                        || otherDefectData[i].ReferenceCode == "VDAS7" || otherDefectData[i].ReferenceCode == "SFCN1"
                        || otherDefectData[i].ReferenceCode == "SFCN2" || otherDefectData[i].ReferenceCode == "SFCN6"
                        || otherDefectData[i].ReferenceCode == "VDAS8" || otherDefectData[i].ReferenceCode == "DNVD8"
                        || otherDefectData[i].ReferenceCode == "SFCN8")
                    {
                        otherDefectData.RemoveAt(i);
                        // Stepping back after RemoveAt re-checks the item that moved into slot i.
                        // For example, with matches at 3 and 4, removing 3 shifts the old item 4
                        // to slot 3, which is then checked next instead of being skipped.
                        i--;
                    }
                }
                // The placeholder at 0 with id -1 shifts every real entry up by one, so spinner
                // positions index this list directly; a saved position of 0 stores -1 as the
                // other-defect id.
                otherDefectData.Insert(0, new Models.SM_SYS_ReferenceCodes { Value = activity.GetString(Resource.String.spinner_item_select), ReferenceCodeId = -1 });
                _OtherFreeTextId = otherDefectData.Where(referenceData => referenceData.ReferenceCode == "VDI18").Select(referenceData => referenceData.ReferenceCodeId).FirstOrDefault();
            }
            // FirstOrDefault gives 0 when there is no CDC16 entry.
            OtherscodeId = _coatingDefectdata.Where(a => a.ReferenceCode == "CDC16").Select(a => a.ReferenceCodeId).FirstOrDefault();

        }
        //prepare child views for stations based on the positions captured during start survey
        public void PrepareMultiPosDefectView(LinearLayout _LayoutMultiPosDefect)
        {
            // The layout is kept in a field and cleared, so repeated calls do not stack rows.
            _mLayoutMultiPosDefect = _LayoutMultiPosDefect;
            _mLayoutMultiPosDefect.RemoveAllViews();
            if (childView == null)
            {
                childView = new List<RowMultiZoneCoatingDefectObserved>();
            }
            childView.Clear();
            for (int i = 0; i < _multiPositionBOsCopy.Count; i++)
            {
                RowMultiZoneCoatingDefectObserved coatingDefectsObserved = new RowMultiZoneCoatingDefectObserved(activity, _multiPositionBOsCopy, i, this);
                childView.Add(coatingDefectsObserved);
                _mLayoutMultiPosDefect.AddView(childView[i].GetView());
            }
            // Runs even when there are no positions; zero rows count as no filled row, which
            // disables the copy box.
            EnableOrDisableCopyAllCheckBox();
        }
        //save all the data entered in the child views into the defect table and other free text table
        public void OnSaveClick()
        {
            // Rebuilds CoatingDefects for every position from the current ticks, so a defect that
            // has been unticked is dropped.
            for (int i = 0; i < childView.Count; i++)
            {
                _multiPositionBOsCopy[i].CoatingDefects.Clear();
                List<CheckBox> alldefectCheckboxes = childView[i].alldefectCheckboxes;
                int spinnerSelectPos = childView[i].spinnerSelectPos;
                EditText edtOtherFreeText = childView[i].edtOtherFreeText;
                for (int j = 0; j < alldefectCheckboxes.Count; j++)
                {
                    CheckBox checkBox = alldefectCheckboxes[j];
                    if (checkBox.Checked)
                    {
                        // Tag is the checkbox's index in _coatingDefectdata; for example, Tag 4
                        // saves _coatingDefectdata[4].ReferenceCodeId.
                        _multiPositionBOsCopy[i].CoatingDefects.Add(new CoatingDefectsBO
                        {
                            DefectId = _coatingDefectdata[(int)checkBox.Tag].ReferenceCodeId,
                            IsDeleted = false
                        });
                    }
                }
                // Only the defect whose id equals OtherscodeId carries the spinner choice and the
                // free text; if that defect is unticked, neither is saved.
                CoatingDefectsBO coatingDefectsBO =
                    _multiPositionBOsCopy[i].CoatingDefects.Where(x => x.DefectId == OtherscodeId).FirstOrDefault();
                if (coatingDefectsBO != null)
                {
                    int index = _multiPositionBOsCopy[i].CoatingDefects.IndexOf(coatingDefectsBO);
                    // spinnerSelectPos indexes otherDefectData directly, so a selection at the
                    // placeholder (position 0) stores -1.
                    _multiPositionBOsCopy[i].CoatingDefects[index].OtherCoatingDefectId = otherDefectData[spinnerSelectPos].ReferenceCodeId;
                    _multiPositionBOsCopy[i].CoatingDefects[index].OthersFreeText = edtOtherFreeText.Text;
                }
            }
        }

        /// <summary>
        /// Copying is enabled only when exactly one row has a tick. Ticks per row of 0,1,0 give a
        /// count of 1 and enable it; 2,1,0 give 2 and 0,0,0 give 0, and both disable it. The box is
        /// unchecked in every case.
        /// </summary>
        public void EnableOrDisableCopyAllCheckBox()
        {
            int count = 0;
            for (int i = 0; i < childView.Count; i++)
            {
                List<CheckBox> allDefectCheckboxes = childView[i].alldefectCheckboxes;
                EditText edtOtherFreeText = childView[i].edtOtherFreeText;
                int checkboxCount = 0;
                for (int j = 0; j < allDefectCheckboxes.Count; j++)
                {
                    if (allDefectCheckboxes[j].Checked)
                    {
                        checkboxCount++;
                    }
                }
                if(checkboxCount != 0) 
                {
                    count++;
                } 
            }
            if(count > 1)
            {
                copyToAllCheckBox.Checked = false;
                copyToAllCheckBox.Enabled = false;
                return;
            }
            else if(count == 0)
            {
                copyToAllCheckBox.Checked = false;
                copyToAllCheckBox.Enabled = false;
                return;
            }
            copyToAllCheckBox.Checked = false;
            copyToAllCheckBox.Enabled = true;
        }
        //Once the user selects the copy all check box all the contents will be copied to the child views with only one filled data
        private void CopyToAllCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only the change to checked acts here; unchecks, including the ones this class makes,
            // pass through.
            if (copyToAllCheckBox.Checked == true)
            {
                // The box stays disabled after the copy until EnableOrDisableCopyAllCheckBox runs
                // again.
                copyToAllCheckBox.Enabled = false;
                int viewIndex = ChildViewIndexToBeCopied();
                if (viewIndex != -1)
                {
                    
                    // The flags are read before this copy sets any of them. Each false entry up to
                    // the first true one enables the shared save button, if it exists; for
                    // example, false,false,true enables it twice and then stops, and a leading
                    // true leaves it as it is.
                    foreach (bool item in RowMultiZoneCoatingDefectObserved.isOthersSelected)
                    {
                        if(item == true) 
                        {
                            break;
                        }
                        else
                        {
                            if (RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton != null)
                            {
                                RowCoatingDefectsObserved.multiPosCoatingDefectSaveButton.Enabled = true;
                            }
                        }
                    }
                    List<CheckBox> srcCheckBoxList = childView[viewIndex].alldefectCheckboxes;
                    EditText srcOthersFreeText = childView[viewIndex].edtOtherFreeText;
                    Spinner srcOtherSpinner = childView[viewIndex].spinnerOtherDD;
                    //Start with index 0
                    for (int i = 0; i < childView.Count; i++)
                    {
                        if (i != viewIndex)
                        {
                            List<CheckBox> destCheckBoxList = childView[i].alldefectCheckboxes;
                            EditText destOthersFreeText = childView[i].edtOtherFreeText;
                            Spinner destOtherSpinner = childView[i].spinnerOtherDD;
                            // Ticks are matched by position j, so all rows must share one checkbox
                            // order, and the source list must be at least as long as the
                            // destination.
                            for (int j = 0; j < destCheckBoxList.Count; j++)
                            {
                                destCheckBoxList[j].Checked = srcCheckBoxList[j].Checked;
                            }
                            // The spinner choice is copied only when the source row shows its
                            // other-defect layout. spinnerSelectPos is set as well, so OnSaveClick
                            // sees the copied choice.
                            if (childView[viewIndex].layoutOthers.Visibility == Android.Views.ViewStates.Visible)
                            {
                                childView[i].layoutOthers.Visibility = Android.Views.ViewStates.Visible;
                                destOtherSpinner.SetSelection(srcOtherSpinner.SelectedItemPosition);
                                childView[i].spinnerSelectPos = srcOtherSpinner.SelectedItemPosition;
                                // Flags the row when the copied choice's id equals OtherscodeId or
                                // is the placeholder -1; for example, copying position 0 flags
                                // every destination row.
                                if (otherDefectData[childView[i].spinnerSelectPos].ReferenceCodeId == OtherscodeId 
                                    || otherDefectData[childView[i].spinnerSelectPos].ReferenceCodeId == -1)
                                {
                                    RowMultiZoneCoatingDefectObserved.isOthersSelected[i] = true;
                                }
                            }
                            // Free text is copied only when the source row shows it; an empty
                            // copied text also flags the destination row.
                            if (childView[viewIndex].layoutOtherFreeText.Visibility == Android.Views.ViewStates.Visible)
                            {
                                childView[i].layoutOtherFreeText.Visibility = Android.Views.ViewStates.Visible;
                                destOthersFreeText.Text = srcOthersFreeText.Text;
                                if(String.IsNullOrEmpty(destOthersFreeText.Text))
                                {
                                    RowMultiZoneCoatingDefectObserved.isOthersSelected[i] = true;
                                }
                            }
                        }
                    }
                    // The box is kept ticked to mark that the copy is done.
                    copyToAllCheckBox.Checked = true;
                }
                else
                {
                    // No row is filled, so the box is unchecked, which re-enters this handler as a
                    // no-op, and it stays disabled.
                    copyToAllCheckBox.Checked = false;
                }
            }
        }
        //Once the user checks the copy all check box the filledData child view will be copied to all the child views
        //this fucntion checks which child row is been filledData.
        private int ChildViewIndexToBeCopied()
        {
            int viewIndex = 0;
            for (int i = 0; i < childView.Count; i++)
            {
                viewIndex = i;
                List<CheckBox> srcCheckBoxList = childView[i].alldefectCheckboxes;
                EditText srcOthersFreeText = childView[i].edtOtherFreeText;
                int checkBoxcount = 0;
                for (int j = 0; j < srcCheckBoxList.Count; j++)
                {
                    if (srcCheckBoxList[j].Checked)
                    {
                        checkBoxcount++;
                    }
                }
                // The first match wins; for example, ticks per row of 0,2,1 return 1, and a list
                // with no ticks falls through to -1.
                if(checkBoxcount != 0) 
                {
                    return viewIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// These IUpdateScreen members are left empty and do nothing when called.
        /// </summary>
        public void NavigateToScreen()
        {
        }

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
    }
}
