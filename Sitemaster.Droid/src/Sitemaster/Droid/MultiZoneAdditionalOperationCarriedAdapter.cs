/*
 * Shows one row of additional-operation checkboxes per multi-position entry, lets the user copy
 * one filled row's ticks and free text to every other row, and writes the ticks back into each
 * MultiPositionBO's AdditionalOperations. The constructor loads the reference codes and hooks the
 * copy-all checkbox. PrepareChildView must run before SaveOnClick or the copy handler, because
 * both index childView by position. Rows and this adapter use the same MultiPositionBO list and
 * the static flags in RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected, which
 * SaveOnClick sets and the copy handler reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Row;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    [Activity(Label = "MultiZoneAdditionalOperationCarriedAdapter")]
    public class MultiZoneAdditionalOperationCarriedAdapter : IUpdateScreen
    {
        Activity activity;
        /// <summary>
        /// Rows are built in the same order as multiPositionBOs, so row i edits
        /// multiPositionBOs[i]; SaveOnClick and the copy handler rely on that index match.
        /// </summary>
        List<RowMultiZoneAdditionalOperationCarried> childView;
        /// <summary>
        /// Reference codes for additional operations; a checkbox's Tag is read as an index into
        /// this list.
        /// </summary>
        List<Models.SM_SYS_ReferenceCodes> additionalOperationsDataList;
        public List<MultiPositionBO> multiPositionBOs = new List<MultiPositionBO>();
        /// <summary>
        /// ReferenceCodeId of the entry whose ReferenceCode is ADO05, or 0 when there is no such
        /// entry.
        /// </summary>
        long otherReferenceCodeId;
        CheckBox copyToAllCheckBox;
        public MultiZoneAdditionalOperationCarriedAdapter(Activity _activity, BaseController _baseController, CheckBox copyToAll)
        {
            activity = _activity;
            multiPositionBOs = _baseController.sM_IR_InspectionRecords.MultiPositionList;
            copyToAllCheckBox = copyToAll;
            // The handler also runs when this class itself sets Checked, so it has to ignore
            // unchecks, which it does by testing Checked first.
            copyToAllCheckBox.CheckedChange += CopyToAllCheckBox_CheckedChange;
            // childView has no initializer, so this branch always runs on construction; rows
            // themselves are only built later by PrepareChildView.
            if (childView == null)
            {
                childView = new List<RowMultiZoneAdditionalOperationCarried>();
                FetchAllRequiredData();
            }
        }
        private void FetchAllRequiredData()
        {
            //Populate additional operation spinner data
            if (additionalOperationsDataList == null)
            {
                additionalOperationsDataList = new List<Models.SM_SYS_ReferenceCodes>();
            }
            additionalOperationsDataList = RCDL.GetReferenceSortList(RCDL.ADDITIONAL_OPN_DC);
            // SingleOrDefault gives 0 when no entry matches and throws InvalidOperationException
            // if more than one does.
            otherReferenceCodeId = additionalOperationsDataList.Where(additionalOp => additionalOp.ReferenceCode == "ADO05").Select(additionalOp => additionalOp.ReferenceCodeId).SingleOrDefault();

        }
        public void PrepareChildView(LinearLayout _LayoutMultiPosImmersion)
        {
            // Clearing both the layout and childView first lets this method be called again
            // without stacking duplicate rows.
            _LayoutMultiPosImmersion.RemoveAllViews();
            childView.Clear();
            // With no positions nothing is built, and the copy-all checkbox keeps whatever state
            // it had.
            if (multiPositionBOs.Count > 0)
            {
                for (int i = 0; i < multiPositionBOs.Count; i++)
                {
                    // Each row receives the whole list plus its index i, so the row and this
                    // adapter refer to the same MultiPositionBO at i.
                    RowMultiZoneAdditionalOperationCarried rowMultiZoneAdditional = new RowMultiZoneAdditionalOperationCarried(activity, multiPositionBOs, i, this);
                    childView.Add(rowMultiZoneAdditional);
                    _LayoutMultiPosImmersion.AddView(rowMultiZoneAdditional.GetView());
                }
                EnableOrDisableCopyAllCheckBox();
            }
        }
        //save all the data entered in the child views into the additional operations table
        public void SaveOnClick()
        {
            // Rebuilds each position's AdditionalOperations from scratch, so unticking a box drops
            // that operation on save.
            for (int i = 0; i < childView.Count; i++)
            {
                multiPositionBOs[i].AdditionalOperations.Clear();
                List<CheckBox> allOperationCheckboxes = childView[i].allOperationCheckboxes;
                EditText othersfreetext = childView[i].othersfreetext;
                for (int j = 0; j < allOperationCheckboxes.Count; j++)
                {
                    CheckBox checkBox = allOperationCheckboxes[j];
                    if (checkBox.Checked)
                    {
                        // Tag holds the checkbox's position in additionalOperationsDataList; for
                        // example, Tag 2 saves additionalOperationsDataList[2].ReferenceCodeId.
                        multiPositionBOs[i].AdditionalOperations.Add(new AdditionalOperationsBO
                        {
                            OperationId = additionalOperationsDataList[(int)checkBox.Tag].ReferenceCodeId,
                            IsDeleted = false
                        });
                    }
                }
                // Free text is stored only on the operation whose id matches the ADO05 entry; if
                // that box is not ticked, the text in the field is not saved.
                AdditionalOperationsBO additionalOperationsBOOthers =
                    multiPositionBOs[i].AdditionalOperations.Where(x => x.OperationId == otherReferenceCodeId).FirstOrDefault();
                if (additionalOperationsBOOthers != null)
                {
                    int index = multiPositionBOs[i].AdditionalOperations.IndexOf(additionalOperationsBOOthers);
                    multiPositionBOs[i].AdditionalOperations[index].OthersFreeText = othersfreetext.Text;
                    // An empty free text while the ADO05 operation is ticked sets this row's
                    // static flag, which the copy handler later reads.
                    if(String.IsNullOrEmpty(othersfreetext.Text)) 
                    {
                        RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected[i] = true;
                    }
                }
                
            }
        }
        /// <summary>
        /// Copying needs exactly one filled row as its source, so this counts the rows with at
        /// least one tick. Ticks per row of 0,2,0 give a count of 1 and enable the box; 1,1,0 give
        /// 2 and 0,0,0 give 0, and both disable it. The box is unchecked in every case.
        /// </summary>
        public void EnableOrDisableCopyAllCheckBox()
        {
            int count = 0;
            for (int i = 0; i < childView.Count; i++)
            {
                List<CheckBox> allOperationCheckboxes = childView[i].allOperationCheckboxes;
                EditText othersfreetext = childView[i].othersfreetext;
                int checkboxCount = 0;
                for (int j = 0; j < allOperationCheckboxes.Count; j++)
                {
                    if (allOperationCheckboxes[j].Checked)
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
                    // Walks the static flags in order and enables the shared save button, if it
                    // exists, once for each false entry before the first true one. For example,
                    // flags false,true enable it once and stop, while a leading true leaves it
                    // untouched.
                    foreach (bool item in RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected)
                    {
                        if (item == true)
                        {
                            break;
                        }
                        else
                        {
                            if (RowAdditionalOperationCarried.additionalPopupSaveButton != null)
                            {

                                RowAdditionalOperationCarried.additionalPopupSaveButton.Enabled = true; ;
                            }
                        }
                    }
                    List<CheckBox> srcCheckBoxList = childView[viewIndex].allOperationCheckboxes;
                    EditText srcOthersFreeText = childView[viewIndex].othersfreetext;

                    //Start with index 0
                    for (int i = 0; i < childView.Count; i++)
                    {
                        if (i != viewIndex)
                        {
                            List<CheckBox> destCheckBoxList = childView[i].allOperationCheckboxes;
                            EditText destOthersFreeText = childView[i].othersfreetext;
                            // Ticks are copied by position j, so every row must list the same
                            // operations in the same order, and the source list must be at least
                            // as long as the destination.
                            for (int j = 0; j < destCheckBoxList.Count; j++)
                            {
                                destCheckBoxList[j].Checked = srcCheckBoxList[j].Checked;
                            }
                            // Free text is copied only when the source row's other-operation
                            // layout is visible; otherwise the destination text is left as it was.
                            if (childView[viewIndex].layoutOtherAddiOper.Visibility == Android.Views.ViewStates.Visible)
                            {
                                childView[i].layoutOtherAddiOper.Visibility = Android.Views.ViewStates.Visible;
                                destOthersFreeText.Text = srcOthersFreeText.Text;
                            }
                        }
                    }
                    // The box is kept ticked to show that the copy was applied.
                    copyToAllCheckBox.Checked = true;
                }
                else
                {
                    // No row has a tick, so there is nothing to copy. The box is unchecked, which
                    // re-enters this handler as a no-op, and it stays disabled.
                    copyToAllCheckBox.Checked = false;
                }
            }
        }
        /// <summary>
        /// Returns the index of the first row with any tick, or -1 when no row has one; for
        /// example, ticks per row of 0,0,3 give 2.
        /// </summary>
        private int ChildViewIndexToBeCopied()
        {
            int viewIndex = 0;
            for (int i = 0; i < childView.Count; i++)
            {
                viewIndex = i;
                List<CheckBox> srcCheckBoxList = childView[i].allOperationCheckboxes;
                EditText srcOthersFreeText = childView[i].othersfreetext;
                int checkBoxcount = 0;
                for (int j = 0; j < srcCheckBoxList.Count; j++)
                {
                    if (srcCheckBoxList[j].Checked)
                    {
                        checkBoxcount++;
                    }
                }
                if(checkBoxcount != 0) 
                {
                    return viewIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// These IUpdateScreen members have empty bodies, so calls to them do nothing here.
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
