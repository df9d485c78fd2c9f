/*
 * Shows a row of check boxes built from reference-code options and keeps the inspection record's
 * AdditionalOperationsInfo collection matching the boxes that are checked. The last option in the
 * list is the one that reveals a free-text field, and its text is written back into that option's
 * record entry. OnCreateView inflates the layout and finds the views. OnResume rebuilds the boxes,
 * attaches the text listener and subscribes change handlers that mark the controller as changed.
 * When the record holds more than one position, a button opens a dialog that edits operations per
 * position; saving copies the active position's collection back and rebuilds the boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    [Android.App.Activity(Label = "RowAdditionalOperationCarried")]
    public class RowAdditionalOperationCarried : BaseRow
    {
        /// <summary>
        /// Host activity; supplies the inflater, the input method service and the dialog context.
        /// </summary>
        Android.App.Activity activity;
        /// <summary>
        /// Shared controller; it owns the inspection record and the has-changed flag that the
        /// change handlers set.
        /// </summary>
        BaseController baseController;
        private Button btnAdditionalMultiZonepopup;
        readonly int otherTag = -1;
        View view;
        InputMethodManager inputManager;
        /// <summary>
        /// Options for the current controller type, in display order; child i of
        /// additionalOperationView always shows entry i, and the last entry is the free-text
        /// option.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> AdditionalOperationsList;
        LinearLayout additionalOperationView;
        /// <summary>
        /// Same record instance as the controller's sM_IR_InspectionRecords, re-read in
        /// OnCreateView so edits here show up in the controller's record.
        /// </summary>
        InspectionRecordBO sM_IR_InspectionRecords;
        EditText othersfreetext;
        View othersview;
       

        //////////////////MMultizoneAdditional opr start///////////
        LinearLayout _mLayoutMultiPosAdditionalOperation;
        MultiZoneAdditionalOperationCarriedAdapter multiZoneAdditionalOperationCarried;
        /// <summary>
        /// Id of the controller-specific reference code chosen in PopulateCheckBox; it is 0 when
        /// that code is absent from the list.
        /// </summary>
        long otherReferenceCodeId;
        View additionalOperationLayout;
        Button cancelbutton;
        /// <summary>
        /// Static, so each newly opened dialog overwrites the button reference held here.
        /// </summary>
        public static Button additionalPopupSaveButton;
        TextView txtExpandableHeader;
        ///////////MultizoneAdditional Operation End///////

        public RowAdditionalOperationCarried() { }

        /// <summary>
        /// Constructor used to build the row; the parameterless one leaves activity and controller
        /// null, and the view methods need both.
        /// </summary>
        public RowAdditionalOperationCarried(Android.App.Activity _activity, BaseController _baseController)
        {
            activity = _activity;
            baseController = _baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
        }

        /// <summary>
        /// Create  view
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated through the activity's inflater with a null root, so the inflater and
            // container parameters are not used.
            view = activity.LayoutInflater.Inflate(Resource.Layout.row_additional_operation, null);
            // The has-changed flag is captured here and restored at the end, so setup work does
            // not leave the controller marked as edited.
            bool rowToggleValue = baseController.GetHasChangedFromBaseController();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;

            // The record collection must not be null, because the check box handlers Add to it and
            // Remove from it without checks.
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo == null)
            {
                sM_IR_InspectionRecords.AdditionalOperationsInfo = new System.Collections.ObjectModel.ObservableCollection<AdditionalOperationsBO>();
            }

            inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // Needs view and sM_IR_InspectionRecords to be set first, because it reads
            // MultiPositionList to decide whether the popup button is shown.
            FindViews();
            baseController.UpdateHasChanged(rowToggleValue);
            CurrentView = view;
            return view;
        }
        /// <summary>
        /// This method override from fragment
        /// To populate view on fragment resume
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            bool rowToggleValue = baseController.GetHasChangedFromBaseController();
            // Rebuilds the option list and all check boxes on every resume, so the boxes reflect
            // the record's current contents.
            PopulateCheckBox();

            SetFreeTextListener();

            if (AdditionalOperationsList != null)
            {
                // Multi-position records also subscribe each position's collection and items; both
                // branches then restore the free text from the record.
                if (sM_IR_InspectionRecords.MultiPositionList != null && sM_IR_InspectionRecords.MultiPositionList.Count > 0)
                {

                    #region // For CollectionChange
                    if (sM_IR_InspectionRecords.MultiPositionList != null)
                    {
                        foreach (MultiPositionBO item in sM_IR_InspectionRecords.MultiPositionList)
                        {
                            if (item.AdditionalOperations != null)
                            {
                                // Any add or remove in a position's collection, or any property
                                // change on its items, sets the controller's has-changed flag.
                                item.AdditionalOperations.CollectionChanged += AdditionalOperationsInfo_CollectionChanged;

                                #region // For Property Changed
                                foreach (AdditionalOperationsBO addOpn in item.AdditionalOperations)
                                {
                                    addOpn.PropertyChanged += AdditionOperationInfo_PropertyChanged;
                                }
                                #endregion
                            }

                        }
                    }

                    #endregion

                    // Relies on AddCheckboxView adding one box per list entry in list order, so
                    // index i maps the child to AdditionalOperationsList[i].
                    for (int i = 0; i < additionalOperationView.ChildCount; i++)
                    {
                        CheckBox checkBox = (CheckBox)additionalOperationView.GetChildAt(i);
                        // Select(true).FirstOrDefault() is false when no record entry matches, so
                        // such boxes are left as they are.
                        if (sM_IR_InspectionRecords.AdditionalOperationsInfo.Where(ir => ir.OperationId == AdditionalOperationsList[i].ReferenceCodeId).Select(ir => true).FirstOrDefault())
                        {
                            checkBox.Checked = true;
                        }
                    }
                    // The free-text option is taken to be the last list entry; this relies on the
                    // list holding at least one entry.
                    int otherOperationIndex = AdditionalOperationsList.Count - 1;
                    if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
                    {
                        #region // For CollectionChange
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.CollectionChanged += AdditionalOperationsInfo_CollectionChanged;
                        #endregion

                        foreach (AdditionalOperationsBO additionalOperation in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                        {
                            // Example: with options [A, B, Other] and a record entry whose
                            // OperationId is Other's id, its OthersFreeText is copied into the
                            // field. Setting Text fires the text listener, which can set the
                            // has-changed flag; the restore at the end of OnResume undoes that.
                            if (additionalOperation.OperationId == AdditionalOperationsList[otherOperationIndex].ReferenceCodeId)
                            {
                                othersfreetext.Text = additionalOperation.OthersFreeText;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Single-position path: no per-position subscriptions, only the record
                    // collection and the free-text restore.
                    int otherOperationIndex = AdditionalOperationsList.Count - 1;
                    if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
                    {
                        #region // For CollectionChange
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.CollectionChanged += AdditionalOperationsInfo_CollectionChanged;
                        #endregion
                        foreach (AdditionalOperationsBO additionalOperation in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                        {
                            if (additionalOperation.OperationId == AdditionalOperationsList[otherOperationIndex].ReferenceCodeId)
                            {
                                othersfreetext.Text = additionalOperation.OthersFreeText;
                                break;
                            }
                        }
                    }
                }
            }
            // Puts back the flag captured at the start of OnResume.
            baseController.UpdateHasChanged(rowToggleValue);
        }

        /// <summary>
        /// Marks the controller as changed whenever a subscribed operations collection gains or
        /// loses items.
        /// </summary>
        private void AdditionalOperationsInfo_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            baseController.UpdateHasChanged(true);
        }

        #region // For Property Changed
        /// <summary>
        /// Marks the controller as changed when a property of a subscribed operation item changes.
        /// </summary>
        private void AdditionOperationInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            baseController.UpdateHasChanged(true);
        }
        #endregion

        /// <summary>
        /// Find and set the views 
        /// </summary>
        public void FindViews()
        {
            othersfreetext = view.FindViewById<EditText>(Resource.Id.othersfreetext);
            additionalOperationView = view.FindViewById<LinearLayout>(Resource.Id.additionalOperationView);
            btnAdditionalMultiZonepopup = view.FindViewById<Button>(Resource.Id.btn_AdditionalmultiZonepopup);

            othersview = view.FindViewById<View>(Resource.Id.othersline);
            // Sets the raw input type to plain text for the free-text field.
            othersfreetext.SetRawInputType(InputTypes.ClassText);
            // Tapping the row background or the check box container clears focus from the
            // free-text field and hides the keyboard.
            view.Click += (object sender, EventArgs e) =>
            {
                HideKeyboarAndClearFocus();
            };
            additionalOperationView.Click += (object sender, EventArgs e) =>
            {
                HideKeyboarAndClearFocus();
            };
            // if multi-position enable makes visible multi-position button
            if (!(sM_IR_InspectionRecords.MultiPositionList == null || sM_IR_InspectionRecords.MultiPositionList.Count <= 1))
            {
                btnAdditionalMultiZonepopup.Visibility = ViewStates.Visible;
                btnAdditionalMultiZonepopup.Click += (a, b) =>
                {
                    // Made non-clickable so it cannot open a second dialog; save, cancel and
                    // dismiss of the dialog make it clickable again.
                    btnAdditionalMultiZonepopup.Clickable = false;
                    MultizonePopupMthod();
                };
            }
            else
            {
                btnAdditionalMultiZonepopup.Visibility = ViewStates.Gone;
            }
        }
        private void HideKeyboarAndClearFocus()
        {
            othersfreetext.ClearFocus();
            // Hides the keyboard using the focused view's window token, or the decor root's token
            // when nothing has focus.
            if (activity != null && activity.CurrentFocus != null)
            {
                inputManager.HideSoftInputFromWindow(this.activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            else if (activity != null)
            {
                inputManager.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        #region Device Based tagging

        public override void DeleteRowData()
        {
        }

        /// <summary>
        /// Clears the option list, reloads it by controller type, then rebuilds the check boxes.
        /// </summary>
        public void PopulateCheckBox()
        {
            if (AdditionalOperationsList == null)
            {
                AdditionalOperationsList = new List<SM_SYS_ReferenceCodes>();
            }
            else
            {
                AdditionalOperationsList.Clear();
            }

            // Compares exact runtime types, so a controller of any other type matches no branch
            // and the list stays empty.
            if (baseController.GetType() == typeof(SurfacePrepController))
            {
                AdditionalOperationsList = RCDL.GetReferenceSortList(RCDL.ADDITIONAL_OPN_SP);
                // SingleOrDefault gives 0 when the code is missing and throws if two entries share
                // the code.
                otherReferenceCodeId = AdditionalOperationsList.Where(additionalOp => additionalOp.ReferenceCode == "ADOP6").Select(additionalOp => additionalOp.ReferenceCodeId).SingleOrDefault();
            }
            else if (baseController.GetType() == typeof(CoatApplyController))
            {
                AdditionalOperationsList = RCDL.GetReferenceSortList(RCDL.ADDITIONAL_OPN_AC);
                otherReferenceCodeId = AdditionalOperationsList.Where(additionalOp => additionalOp.ReferenceCode == "ACO08").Select(additionalOp => additionalOp.ReferenceCodeId).SingleOrDefault();
            }
            else if (baseController.GetType() == typeof(CoatDryController))
            {
                AdditionalOperationsList = RCDL.GetReferenceSortList(RCDL.ADDITIONAL_OPN_DC);
                otherReferenceCodeId = AdditionalOperationsList.Where(additionalOp => additionalOp.ReferenceCode == "ADO05").Select(additionalOp => additionalOp.ReferenceCodeId).SingleOrDefault();
            }
            AddCheckboxView();
        }

        private void AddCheckboxView()
        {
            // Old boxes are removed first, so repeated calls from resume or from the dialog save
            // do not duplicate them.
            additionalOperationView.RemoveAllViews();

            // The free-text field and its line stay hidden unless SetCheckBoxValue finds a stored
            // entry for the last option.
            if (othersfreetext != null)
            {
                othersfreetext.Visibility = ViewStates.Gone;
            }
            if (othersview != null)
                othersview.Visibility = ViewStates.Gone;
            for (int i = 0; i < AdditionalOperationsList.Count; i++)
            {
                additionalOperationLayout = LayoutInflater.From(activity).Inflate(Resource.Layout.custom_checkbox, null);
                var checkBox = (CheckBox)additionalOperationLayout;
                // The Tag stores the list index, which the listener later uses to find the
                // option's ReferenceCodeId.
                checkBox.Tag = i;
                checkBox.Text = AdditionalOperationsList[i].Value;
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // Sets a top margin of 20 pixels between boxes.
                layoutParams.SetMargins(0, 20, 0, 0);
                checkBox.LayoutParameters = layoutParams;
                // Sets the initial checked state and attaches the listener before the box is added
                // to the container.
                SetCheckBoxValue(checkBox);
                additionalOperationView.AddView(additionalOperationLayout);
            }
        }
        /// <summary>
        /// Scans the record entries: any entry for the last option shows the free-text field; an
        /// entry matching this box's option checks it and stops the scan.
        /// </summary>
        private void SetCheckBoxValue(CheckBox checkBox)
        {
            var lastelementIndex = AdditionalOperationsList.Count - 1;
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
            {
                for (int i = 0; i < sM_IR_InspectionRecords.AdditionalOperationsInfo.Count; i++)
                {
                    // Example: with options [A, B, Other] and record [Other], box A still shows
                    // the field and its text, because the scan reaches Other before it can break.
                    if (sM_IR_InspectionRecords.AdditionalOperationsInfo[i].OperationId == AdditionalOperationsList[lastelementIndex].ReferenceCodeId)
                    {
                        othersfreetext.Visibility = ViewStates.Visible;
                        othersview.Visibility = ViewStates.Visible;
                        SetOtherFreeText(i);
                    }

                    if (sM_IR_InspectionRecords.AdditionalOperationsInfo[i].OperationId == AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId)
                    {
                        checkBox.Checked = true;
                        break;
                    }
                }
            }
            // The listener is attached only after Checked is set, so the initial state does not
            // add duplicate record entries.
            SetCheckBoxListener(checkBox);
        }

        private void SetCheckBoxListener(CheckBox checkBox)
        {
            // This try only wraps attaching the handler; an exception thrown later inside the
            // handler is not caught here.
            try
            {
                checkBox.CheckedChange += (sender, e) =>
                {
                    HideKeyboarAndClearFocus();
                    var lastelementIndex = AdditionalOperationsList.Count - 1;
                    if (e.IsChecked)
                    {
                        // Checking a box adds a new, not-deleted entry linked to the record's
                        // InspectionRecordsID for that option.
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.Add(new AdditionalOperationsBO { OperationId = AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId, InspectionRecordId = sM_IR_InspectionRecords.InspectionRecordsID, IsDeleted = false });
                        if (AdditionalOperationsList[lastelementIndex].ReferenceCodeId == AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId)
                        {
                            othersfreetext.Visibility = ViewStates.Visible;
                            othersview.Visibility = ViewStates.Visible;
                            // Clearing the text fires the text listener, which writes an empty
                            // OthersFreeText into the entry just added.
                            othersfreetext.Text = "";
                        }
                    }
                    else
                    {
                        // Unchecking removes the single entry for that option; SingleOrDefault
                        // throws if the option appears twice, and a missing entry leaves Remove
                        // with null.
                        var additionalOperation = sM_IR_InspectionRecords.AdditionalOperationsInfo.SingleOrDefault(r => r.OperationId == AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId);
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.Remove(additionalOperation);
                        if (AdditionalOperationsList[lastelementIndex].ReferenceCodeId == AdditionalOperationsList[(int)checkBox.Tag].ReferenceCodeId)
                        {
                            othersfreetext.Visibility = ViewStates.Gone;
                            othersview.Visibility = ViewStates.Gone;
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }


        /// <summary>
        /// Copies the OthersFreeText of the first record entry for the last option into the field;
        /// the index argument is not used.
        /// </summary>
        private void SetOtherFreeText(int i)
        {
            var lastelementIndex = AdditionalOperationsList.Count - 1;
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null)
            {
                foreach (AdditionalOperationsBO otherText in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                {
                    if (otherText.OperationId == AdditionalOperationsList[lastelementIndex].ReferenceCodeId)
                    {
                        othersfreetext.Text = otherText.OthersFreeText;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Each edit writes the field's text into the record entry for the last option, if one
        /// exists.
        /// </summary>
        private void SetFreeTextListener()
        {
            othersfreetext.TextChanged += (sender, e) =>
            {

                var lastelementIndex = AdditionalOperationsList.Count - 1;
                othersfreetext.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
               
                foreach (AdditionalOperationsBO additionalOperation in sM_IR_InspectionRecords.AdditionalOperationsInfo)
                {
                    if (additionalOperation.OperationId == AdditionalOperationsList[lastelementIndex].ReferenceCodeId)
                    {
                        // Removing and re-adding the entry raises CollectionChanged on the record
                        // collection, which sets the has-changed flag, and moves the entry to the
                        // end.
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.Remove(additionalOperation);
                        additionalOperation.OthersFreeText = othersfreetext.Text;
                        sM_IR_InspectionRecords.AdditionalOperationsInfo.Add(additionalOperation);
                        // The break is required, because the collection was changed inside the
                        // foreach and continuing the enumeration would throw.
                        break;
                    }
                }

                // Empty text is shown in italics; otherwise the style reset above applies.
                if (othersfreetext.Text.Length <= 0)
                {
                    // Set hint text to edit text
                    othersfreetext.SetTypeface(null, Android.Graphics.TypefaceStyle.Italic);

                }
            };
        }
        #endregion

        public override View GetView()
        {
            return view;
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
        #region MultiZone Position
        /// <summary>
        /// Opens the per-position dialog after making sure every position has an operations
        /// collection for the adapter to fill.
        /// </summary>
        private void MultizonePopupMthod()
        {
            // FirstOrDefault returns null when no position is active, and IndexOf then gives -1,
            // so nothing is assigned.
            MultiPositionBO multiPosition = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive == true).FirstOrDefault();
            int Index = sM_IR_InspectionRecords.MultiPositionList.IndexOf(multiPosition); ;
            if (Index >= 0)
                sM_IR_InspectionRecords.MultiPositionList[Index].AdditionalOperations = sM_IR_InspectionRecords.AdditionalOperationsInfo;
            for (int i = 0; i < sM_IR_InspectionRecords.MultiPositionList.Count; i++)
            {
                if (sM_IR_InspectionRecords.MultiPositionList[i].AdditionalOperations == null)
                {
                    sM_IR_InspectionRecords.MultiPositionList[i].AdditionalOperations = new System.Collections.ObjectModel.ObservableCollection<AdditionalOperationsBO>();
                }
            }
            var dialogsAndMilsView = LayoutInflater.From(activity).Inflate(Resource.Layout.row_additional_operation_popup, null);
            var dialogsAndmils = new AndroidX.AppCompat.App.AlertDialog.Builder(activity);
            dialogsAndmils.SetView(dialogsAndMilsView);
            var alert = dialogsAndmils.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.curved_white_background);
            cancelbutton = dialogsAndMilsView.FindViewById<Button>(Resource.Id.cancelbutton);
            txtExpandableHeader = dialogsAndMilsView.FindViewById<TextView>(Resource.Id.txt_ExpandableHeader);
            additionalPopupSaveButton = dialogsAndMilsView.FindViewById<Button>(Resource.Id.saveAddOprButton);
            _mLayoutMultiPosAdditionalOperation = dialogsAndMilsView.FindViewById<LinearLayout>(Resource.Id.layoutMultiPosAddOpr);
            //checkbox initialise  
            CheckBox isOthersCheckBoxSelected = dialogsAndMilsView.FindViewById<CheckBox>(Resource.Id.isOtherAddZoneNameSelected);

            // Save starts disabled; this method never enables it.
            additionalPopupSaveButton.Enabled = false;
            txtExpandableHeader.SetText(Resource.String.rowsummary_position_additionaloperation);
            // The adapter receives the dialog's others check box along with the activity and
            // controller.
            multiZoneAdditionalOperationCarried = new MultiZoneAdditionalOperationCarriedAdapter(activity, baseController, isOthersCheckBoxSelected);
            //Prepare Child
            multiZoneAdditionalOperationCarried.PrepareChildView(_mLayoutMultiPosAdditionalOperation);
            //Start Header,Save and Cancel process 
            AddListViewFoterHeader(alert);
            alert.Show();
            // Run after Show, clearing these flags lets the dialog's inputs take focus and bring
            // up the soft keyboard.
            alert.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
        }

        /// <summary>
        /// Wires save, cancel and dismiss; all three make the popup button clickable again and
        /// empty the shared others list.
        /// </summary>
        private void AddListViewFoterHeader(AndroidX.AppCompat.App.AlertDialog alert)
        {
            additionalPopupSaveButton.Click += (sender, e) =>
            {
                // Lets the adapter write its edits before the active position's collection is read
                // back.
                multiZoneAdditionalOperationCarried.SaveOnClick();
                // The record's collection is replaced by the active position's one; with no active
                // position it becomes null, and SetCheckBoxValue then checks no boxes.
                sM_IR_InspectionRecords.AdditionalOperationsInfo = sM_IR_InspectionRecords.MultiPositionList.Where(x => x.IsActive == true).Select(x => x.AdditionalOperations).FirstOrDefault();
                // Rebuilds the boxes from the replaced collection.
                AddCheckboxView();
                btnAdditionalMultiZonepopup.Clickable = true;
                if (RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected != null && RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Count > 0)
                {
                    RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Clear();
                }
                DismissAlert(alert);
            };
            // Cancel skips the adapter save, so the record collection stays as it was.
            cancelbutton.Click += (sender, e) => {
                btnAdditionalMultiZonepopup.Clickable = true;
                if (RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected != null && RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Count > 0)
                {
                    RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Clear();
                }
                DismissAlert(alert);
            };
            // Also covers closing the dialog by back press or an outside tap, which neither button
            // handler sees.
            alert.DismissEvent += (a, b) =>
            {
                btnAdditionalMultiZonepopup.Clickable = true;
                if (RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected != null && RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Count > 0)
                {
                    RowMultiZoneAdditionalOperationCarried.isOthersCheckBoxSelected.Clear();
                }
            };
        }

        /// <summary>
        /// Dismisses only a dialog that is still showing; the DismissEvent handler then runs its
        /// reset.
        /// </summary>
        private void DismissAlert(AndroidX.AppCompat.App.AlertDialog alert)
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }
        #endregion
    }


}
