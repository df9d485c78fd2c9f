/*
 * Shows an inspection record's fouling findings as a list of rows and lets the user open, select
 * and delete them. AddFouling rebuilds the list each time the page is resumed or becomes visible.
 * It sets the no-fouling entry aside, and SortInspectionFindings orders the remaining findings by
 * extent, largest first, with the no-fouling entry placed last. Row view Ids index into
 * sortedFoulingConditions and row Tags hold InspectionFindingsIDs. Long-click starts selection
 * mode and fills selectedFoulings, which DeleteRowData consumes. The Add button is disabled once
 * the extents total 100 or more, when the record is published, or when it is marked no-survey.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sitemaster.Interfaces;
using Stream = System.IO.Stream;

namespace Sitemaster.Droid.UI.Row
{
    public class RowFoulingCondition : BaseRow, IUpdateScreen
    {
        /// <summary>
        /// Activity that hosts the row, used to inflate layouts and start the add and edit screens.
        /// </summary>
        private Activity activity;
        private BaseController baseController;
        private View view;
        /// <summary>
        /// Extent reference codes from the controller, read once in the constructor to find
        /// fullExtentReferenceCodeId.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> _mExtentReferenceCodes = new List<SM_SYS_ReferenceCodes>();
        private Button btnAdd;
        private LinearLayout layoutFoulingList;
        /// <summary>
        /// True while the list is in multi-select mode; a long-click sets it, and it is reset once
        /// the selection becomes empty.
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// ReferenceCodeId of the extent code "IX100", or 0 when no such code exists;
        /// SingleOrDefault throws if the code appears more than once. Findings with this extent
        /// show "N/a" as their dispersion.
        /// </summary>
        private long fullExtentReferenceCodeId;

        /// <summary>
        /// FoulingTypeCode of the no-fouling finding that AddFouling took out of the record;
        /// SortInspectionFindings keeps findings of this type out of the sorted body.
        /// </summary>
        private long? noFouling_TypeCode = null;
        /// <summary>
        /// InspectionFindingsIDs of the highlighted rows; stays null until the first long-click
        /// creates it.
        /// </summary>
        public List<long?> selectedFoulings;
        private InspectionRecordBO sM_IR_InspectionRecords;
        /// <summary>
        /// Findings in display order; each row's view Id is its position in this list.
        /// </summary>
        private List<SortedFoulingCondition> sortedFoulingConditions;

        public RowFoulingCondition() : base()
        {
        }

        public RowFoulingCondition(Activity _activity, BaseController baseController) : base()
        {
            activity = _activity;
            // The cast gives null when the host is not a SequentialInspectionProcess, which is why
            // OnResume calls it with ?.
            sequentialInspection = activity as SequentialInspectionProcess;
            this.baseController = baseController;
            _mExtentReferenceCodes = baseController.GetExtentReferenceList();
            fullExtentReferenceCodeId = _mExtentReferenceCodes.Where(x => x.ReferenceCode == "IX100").Select(x => x.ReferenceCodeId).SingleOrDefault();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            view = activity.LayoutInflater.Inflate(Resource.Layout.Row_inspection_and_findingsL1, null);

            // Re-read here because the controller may hold a different record object than the one
            // taken in the constructor.
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            FindViews();
            CurrentView = view;
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The flag is captured before rebuilding because AddFouling edits the findings and
            // calls the controller; restoring it afterwards means a plain resume does not leave
            // the record marked as changed.
            var currentChanged = baseController.GetHasChangedFromBaseController();
            AddFouling();
            if (sM_IR_InspectionRecords.IsPublished)
            {
                DisableAllFields();
            }
            // Undoes the Clickable = false set by the Add click, so the button works again after
            // returning from the add screen.
            btnAdd.Clickable = true;
            OnBackBtnClick();
            sequentialInspection?.DeletePhotoFromIR(this);

            baseController.UpdateHasChanged(currentChanged);
        }

        public void FindViews()
        {
            layoutFoulingList = view.FindViewById<LinearLayout>(Resource.Id.layoutFoulingList);
            btnAdd = view.FindViewById<Button>(Resource.Id.btnAdd);

            btnAdd.Click += (a, b) =>
            {
                // Blocks repeated taps from starting the add screen twice before this page
                // resumes.
                btnAdd.Clickable = false;
                AddClick();
            };
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // A null layoutFoulingList means OnCreateView has not run yet, so there are no views
            // to rebuild.
            if (menuVisible && layoutFoulingList != null)
            {
                AddFouling();
                OnBackBtnClick();
                if (sM_IR_InspectionRecords.IsPublished)
                {
                    DisableAllFields();
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the current record and then decides whether Add stays enabled.
        /// </summary>
        private void AddFouling()
        {
            decimal totalExtentValue = 0;
            layoutFoulingList.RemoveAllViews();
            // The first code of the no-fouling reference list identifies the no-fouling finding
            // type.
            var NOFoulingType =RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
            if (sM_IR_InspectionRecords.InspectionFindings == null)
            {
                sM_IR_InspectionRecords.InspectionFindings = new ObservableCollection<InspectionFindingsBO>();
            }

            if (sM_IR_InspectionRecords.InspectionFindings != null)
            {
                // The controller may return a new record object, so the field is reassigned both
                // before and after the no-fouling finding is removed.
                sM_IR_InspectionRecords = baseController.GetAFPRemainingExtent(sM_IR_InspectionRecords);
                // Only the first no-fouling finding is removed; its type code is kept in
                // noFouling_TypeCode for the sort.
                var noFoulingtype = sM_IR_InspectionRecords.InspectionFindings.Where(nofouling => nofouling.FoulingTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                if (noFoulingtype != null)
                {
                    noFouling_TypeCode = noFoulingtype.FoulingTypeCode;
                    sM_IR_InspectionRecords.InspectionFindings.Remove(noFoulingtype);
                }

                sM_IR_InspectionRecords = baseController.GetAFPRemainingExtent(sM_IR_InspectionRecords);
                SortInspectionFindings();
            }

            // Highlights again any rows whose finding ID is still selected, and restores selection
            // mode for them.
            if (selectedFoulings != null)
            {
                for (int i = 0; i < layoutFoulingList.ChildCount; i++)
                {
                    View v = layoutFoulingList.GetChildAt(i);

                    if (selectedFoulings.Contains((long)v.Tag))
                    {
                        isSelected = true;
                        v.SetBackgroundResource(Resource.Drawable.rowBGLGRAY);
                    }
                }
            }

            // For a no-survey record, the rows just built are replaced by a single empty
            // placeholder and Add is disabled.
            if (sM_IR_InspectionRecords.NoSurvey)
            {
                layoutFoulingList.RemoveAllViews();
                btnAdd.Enabled = false;
                AddFoulingView(false);
                return;
            }

            // Sums the extent percentages of every finding except no-fouling ones, using the coded
            // extent's Value or else NoFoulingExtentType; for example 40 + 35 + 25 = 100 disables
            // Add, while 40 + 35 = 75 leaves it enabled.
            foreach (InspectionFindingsBO item in baseController.sM_IR_InspectionRecords.InspectionFindings)
            {
                if (item.FoulingTypeCode != NOFoulingType.ReferenceCodeId)
                {
                    if (item.ExtentCode != null)
                    {
                        totalExtentValue = totalExtentValue + decimal.Parse(baseController.GetReferenceCodeModel((long)item.ExtentCode).Value);
                    }
                    else
                    {
                        if (item.NoFoulingExtentType != null)
                        {
                            totalExtentValue = totalExtentValue + (decimal)item.NoFoulingExtentType;
                        }
                    }
                }
            }

            if (totalExtentValue >= 100)
            {
                btnAdd.Enabled = false;
            }
            else
            {
                btnAdd.Enabled = true;
            }
        }

        public override View GetView()
        {
            return view;
        }

        /// <summary>
        /// Builds sortedFoulingConditions. Findings with an extent code, and uncoded ones with an
        /// extent of a type other than noFouling_TypeCode, are sorted by extent, largest first. The
        /// last remaining finding is appended at the end. Example: extents 20 and 50 plus a
        /// no-fouling 30 display as 50, 20, 30.
        /// </summary>
        private void SortInspectionFindings()
        {
            // Position of the finding that is shown at the bottom; -1 means there is none. A later
            // match overwrites an earlier one, so only the last such finding is shown.
            int index = -1;
            sortedFoulingConditions = new List<SortedFoulingCondition>();

            for (int i = 0; i < sM_IR_InspectionRecords.InspectionFindings.Count; i++)
            {
                string mDispersionType;
                if (sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode != null)
                {
                    if (sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode != fullExtentReferenceCodeId)
                    {
                        mDispersionType = baseController.GetReferenceCodeModel((long)sM_IR_InspectionRecords.InspectionFindings[i].DispersionCode).Value;
                    }
                    else
                    {
                        mDispersionType = "N/a";
                    }

                    double extentvalue;
                    // An extent whose Value is "NA" sorts as 0; any other Value must parse as a
                    // number.
                    if (baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode).Value == "NA")
                    {
                        extentvalue = 0;
                    }
                    else
                    {
                        extentvalue = Double.Parse(baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode).Value);
                    }


                    sortedFoulingConditions.Add(new SortedFoulingCondition()
                    {
                        foulingCode = sM_IR_InspectionRecords.InspectionFindings[i].InspectionFindingsID,
                        ExtentCode = sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode,
                        ExtentValue = extentvalue,
                        FoulingName = baseController.GetReferenceCodeModel((long)sM_IR_InspectionRecords.InspectionFindings[i].FoulingTypeCode).Value,
                        Fouling_ReferenceCode = baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[i].FoulingTypeCode).ReferenceCode,
                        DispersionType = mDispersionType,
                        IndexValue = i
                    });
                }
                else
                {
                    if (sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType != null)
                    {
                        if (sM_IR_InspectionRecords.InspectionFindings[i].FoulingTypeCode != noFouling_TypeCode)
                        {
                            sortedFoulingConditions.Add(new SortedFoulingCondition()
                            {
                                foulingCode = sM_IR_InspectionRecords.InspectionFindings[i].InspectionFindingsID,
                                ExtentCode = null,
                                ExtentValue = (double)sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType,
                                DispersionType = baseController.GetReferenceCodeModel((long)sM_IR_InspectionRecords.InspectionFindings[i].DispersionCode).Value,
                                FoulingName = baseController.GetReferenceCodeModel((long)sM_IR_InspectionRecords.InspectionFindings[i].FoulingTypeCode).Value,
                                Fouling_ReferenceCode = baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[i].FoulingTypeCode).ReferenceCode,
                                IndexValue = i
                            });
                            // Skips the index assignment below, so this finding stays in the
                            // sorted body.
                            continue;
                        }
                    }

                    index = i;
                }
            }

            // OrderByDescending is stable, so findings with equal extents keep their original
            // order.
            sortedFoulingConditions = sortedFoulingConditions.OrderByDescending(SortedFoulingCondition => SortedFoulingCondition.ExtentValue).ToList();

            if (index != -1)
            {
                sortedFoulingConditions.Add(new SortedFoulingCondition()
                {
                    foulingCode = sM_IR_InspectionRecords.InspectionFindings[index].InspectionFindingsID,
                    ExtentCode = null,
                    ExtentValue = (double)(sM_IR_InspectionRecords.InspectionFindings[index].NoFoulingExtentType ?? 0),
                     FoulingName = baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[index].FoulingTypeCode).Value,
                    DispersionType = "N/a",
                    Fouling_ReferenceCode = baseController.GetReferenceCodeModel((long)baseController.sM_IR_InspectionRecords.InspectionFindings[index].FoulingTypeCode).ReferenceCode,
                    IndexValue = index
                });
            }
            AddFoulingView(true);
        }

        /// <summary>
        /// With flag false, adds one empty placeholder row; otherwise inflates one row per sorted
        /// entry.
        /// </summary>
        private void AddFoulingView(bool flag)
        {
            if (flag == false)
            {
                View emptyView = activity.LayoutInflater.Inflate(Resource.Layout.Row_empty_view, null);
                layoutFoulingList.AddView(emptyView);
                return;
            }

            for (int i = 0; i < sortedFoulingConditions.Count; i++)
            {
                View view = activity.LayoutInflater.Inflate(Resource.Layout.Row_inspection_and_findingsL2, null);
                // The finding ID travels with the row view so the click, selection and delete code
                // can find the finding again.
                view.Tag = sortedFoulingConditions[i].foulingCode != null ? (Java.Lang.Object)sortedFoulingConditions[i].foulingCode.Value : null;
                TextView txtDispersionType = view.FindViewById<TextView>(Resource.Id.DispersionType);
                TextView txtPer = view.FindViewById<TextView>(Resource.Id.Per);
                TextView txtFouling = view.FindViewById<TextView>(Resource.Id.fouling);

                Button btnRemove = view.FindViewById<Button>(Resource.Id.btnRemove);
                txtDispersionType.Visibility = ViewStates.Visible;
                txtPer.Visibility = ViewStates.Visible;
                // The list position, not the finding ID, is used as the view Id so the handlers
                // can index sortedFoulingConditions.
                view.Id = i;
                txtPer.Text = sortedFoulingConditions[i].ExtentValue.ToString() + "%";
                txtDispersionType.Text = sortedFoulingConditions[i].DispersionType;
                txtFouling.Text = sortedFoulingConditions[i].FoulingName;

                SM_SYS_ReferenceCodes noFoulingextenttype = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                if (sortedFoulingConditions[view.Id].Fouling_ReferenceCode == noFoulingextenttype.ReferenceCode)
                {
                    // Invisible rather than Gone, so the no-fouling row keeps the same column
                    // layout as the other rows.
                    btnRemove.Visibility = ViewStates.Invisible;
                }

                // Published records get no click handlers, so their rows cannot be opened or
                // selected.
                if (!sM_IR_InspectionRecords.IsPublished)
                {
                    OnClickOfFoulingView(view);
                    OnLongClickOfFoulingView(view);
                }
                else
                {
                    btnRemove.Alpha = 0.5f;
                }

                layoutFoulingList.AddView(view);
            }
        }

        /// <summary>
        /// A tap in selection mode toggles the row in selectedFoulings and reports the new count
        /// through DeletePhotoFromIR. Outside selection mode, a tap opens the extent and dispersion
        /// editor. The no-fouling row can neither be selected nor opened.
        /// </summary>
        private void OnClickOfFoulingView(View foulingView)
        {
            foulingView.Click += (sender, e) =>
            {
                View v = sender as View;

                if (isSelected && selectedFoulings.Count > 0)
                {
                    if (selectedFoulings.Contains((int)v.Tag))
                    {
                        v.SetBackgroundResource(Resource.Color.rowBGLGRAYLIGHT);
                        selectedFoulings.Remove((int)v.Tag);
                        sequentialInspection.DeletePhotoFromIR(this, selectedFoulings.Count);
                    }
                    else
                    {
                        var noFoulingextenttype = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                        if (sortedFoulingConditions[foulingView.Id].Fouling_ReferenceCode != noFoulingextenttype.ReferenceCode)
                        {
                            v.SetBackgroundResource(Resource.Drawable.rowBGLGRAY);
                            selectedFoulings.Add((int)v.Tag);
                            sequentialInspection.DeletePhotoFromIR(this, selectedFoulings.Count);
                        }
                        else
                        {
                            return;
                        }

                    }
                }
                else
                {
                    var noFoulingextenttype = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                    if (sortedFoulingConditions[foulingView.Id].Fouling_ReferenceCode != noFoulingextenttype.ReferenceCode)
                    {
                        childRowClick(v);
                    }

                }
                // Leaves selection mode once the last selected row is tapped off.
                if (selectedFoulings == null || selectedFoulings.Count == 0)
                {
                    isSelected = false;
                }
            };
        }

        /// <summary>
        /// Starts selection mode with this row, but only when no selection is active and the row is
        /// not the no-fouling entry.
        /// </summary>
        private void OnLongClickOfFoulingView(View foulingView)
        {
            foulingView.LongClick += (sender, e) =>
            {
                View v = sender as View;

                if (selectedFoulings == null)
                {
                    selectedFoulings = new List<long?>();
                }

                var noFoulingextenttype = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                if (!isSelected && sortedFoulingConditions[foulingView.Id].Fouling_ReferenceCode != noFoulingextenttype.ReferenceCode)
                {
                    isSelected = true;
                    foulingView.SetBackgroundResource(Resource.Drawable.rowBGLGRAY);
                    selectedFoulings.Add((int)v.Tag);
                    sequentialInspection.DeletePhotoFromIR(this, selectedFoulings.Count);
                }
            };
        }

        private void AddClick()
        {
            // Places the shared controller in the static DataContainer before the next screen
            // starts.
            DataContainer.baseController = baseController;
            activity.StartActivity(typeof(AFPFoulingConditionActivity));
        }

        private void childRowClick(View v)
        {
            Intent intent = new Intent(activity, typeof(ExtentDispersionActivity));
            DataContainer.baseController = baseController;
            // The finding ID from the row Tag is passed as an int extra under
            // ExtentDispersionActivity.RowId.
            intent.PutExtra(ExtentDispersionActivity.RowId, (int)v.Tag);
            activity.StartActivity(intent);
        }

        /// <summary>
        /// Expects selectedFoulings to exist, which only happens after a long-click. Each selected
        /// ID is removed from the record, and SingleOrDefault throws if two findings share an ID.
        /// An ID with no match yields null, and removing null leaves the collection unchanged.
        /// </summary>
        public override void DeleteRowData()
        {
            for (int i = 0; i < selectedFoulings.Count; i++)
            {
                var delete = sM_IR_InspectionRecords.InspectionFindings.SingleOrDefault(fouling => fouling.InspectionFindingsID == selectedFoulings[i]);
                sM_IR_InspectionRecords.InspectionFindings.Remove(delete);
                baseController.UpdateHasChanged(true);
            }

            selectedFoulings.Clear();
            isSelected = false;
            // Rebuilds the rows so the deleted findings disappear and Add can be re-enabled once
            // the extent total drops below 100.
            AddFouling();
        }

        /// <summary>
        /// Clears the selection and resets every row background: gray for a no-survey record, light
        /// gray otherwise.
        /// </summary>
        public override void OnBackBtnClick()
        {
            if (selectedFoulings != null)
            {
                selectedFoulings.Clear();
            }

            for (int i = 0; i < layoutFoulingList.ChildCount; i++)
            {
                View v = layoutFoulingList.GetChildAt(i);
                if (v != null)
                {
                    if (sM_IR_InspectionRecords.NoSurvey)
                    {
                        v.SetBackgroundResource(Resource.Color.rowBGGRAY);
                    }
                    else
                    {
                        v.SetBackgroundResource(Resource.Color.rowBGLGRAYLIGHT);
                    }
                }
            }
            isSelected = false;
        }

        /// <summary>
        /// Maps a finding's position in InspectionFindings to its row position; for example, if the
        /// finding at index 2 has the largest extent, it returns 0. Returns -1 when the list has
        /// not been built or no entry matches, since IndexOf of the null from FirstOrDefault finds
        /// nothing.
        /// </summary>
        internal int SortedIndex(int ID)
        {
            if (sortedFoulingConditions != null)
            {
                return sortedFoulingConditions.IndexOf(sortedFoulingConditions.FirstOrDefault(x => x.IndexValue == ID));
            }
            return -1;
        }

        private void DisableAllFields()
        {
            // Only the Add button is disabled here; the rows of a published record are already
            // made inert in AddFoulingView.
            btnAdd.Enabled = false;
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {
        }
    }
}
