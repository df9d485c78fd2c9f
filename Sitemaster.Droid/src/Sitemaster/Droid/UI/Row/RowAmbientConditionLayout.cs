/*
 * Shows an inspection record's ambient-condition readings as a vertical list of
 * RowAmbientCondition rows, and lets the user add readings or select and delete them. OnCreateView
 * inflates the layout and wires the add button, and OnResume makes sure the record has a
 * collection with at least one reading. ReloadLayout then rebuilds every row from
 * AmbientCondition, so each child position matches its collection index. Long press and click on a
 * row toggle a selection of reading ids, and each selection change is reported to the hosting
 * SequentialInspectionProcess. DeleteRowData removes the selected readings, drops their error
 * messages and renumbers the rest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.UI.Row
{
    [Activity(Label = "RowAmbientConditionLayout")]
    public class RowAmbientConditionLayout : BaseRow
    {
        private Activity activity;
        private View view;
        private BaseController baseController;
        private InspectionRecordBO sM_IR_InspectionRecords;
        private LinearLayout? layoutAmbientList;
        private TextView? AddAmbient;
        private RelativeLayout? AddAmbientLayout;
        /// <summary>
        /// Holds AmbientConditionsid values of the readings marked for deletion, not list
        /// positions, so a selection still points to the right readings after the rows are rebuilt.
        /// </summary>
        private List<long>? selectedViewsIndex;
        /// <summary>
        /// True while the list is in selection mode. Clicks clear it once the selection is empty,
        /// and DeleteRowData and OnBackBtnClick also clear it.
        /// </summary>
        private bool isSelected;
        private ScrollView? nestedScroll;
        private string? referenceCode;
        SM_SYS_ReferenceCodes referenceCodes = new SM_SYS_ReferenceCodes();

        public RowAmbientConditionLayout()
        {
        }

        /// <summary>
        /// The fragment keeps the activity and controller it is given and reads the inspection
        /// record from the controller.
        /// </summary>
        public RowAmbientConditionLayout(Activity _activity, BaseController baseController)
        {
            this.activity = _activity;
            this.baseController = baseController;
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;

            // The cast gives null if the host is another activity type, and later selection and
            // error calls dereference this field.
            sequentialInspection = activity as SequentialInspectionProcess;

            // A null SSISystemPositionId is passed as 0. The returned code later decides whether
            // new readings get a preset MeasuredDuringDayNight.
            referenceCode = ACIRDL.GetWeatherWindConditionForAC(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates with a null root, so the layout is not attached here; the returned view
            // becomes CurrentView.
            view = activity.LayoutInflater.Inflate(Resource.Layout.RowAmbientConditionLayout, null);
            // Reads the record from the controller again, so the view binds to the record the
            // controller holds when the view is created.
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            // Must run before SetAddAmbientConditions, which dereferences AddAmbient and
            // AddAmbientLayout.
            FindViews();

            SetAddAmbientConditions();
            CurrentView = view;
            return view;
        }

        /// <summary>
        ///  This function enables /disables AddAmbient on if NoSurvey mentioned
        /// </summary>
        private void SetAddAmbientConditions()
        {
            // For a NoSurvey record the add text is greyed and disabled, and no click handler is
            // attached to AddAmbientLayout, so tapping it does nothing.
            if (sM_IR_InspectionRecords.NoSurvey)
            {
                AddAmbient!.Enabled = false;
                AddAmbient.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.greyColor));
            }
            else
            {
                AddAmbient!.Enabled = true;
                AddAmbient.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.colorPrimary));

                //Setting Event click
                AddAmbientLayout!.Click += (a, b) => AddNewAmbientReading();
            }
        }

        private void AmbientCondition_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any insert or removal in the collection marks the inspection as changed for the
            // controller.
            baseController.UpdateHasChanged(true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // On the first visit with no collection, one reading is seeded. This happens before
            // the handler below is subscribed, so the seed does not mark the record as changed.
            if (sM_IR_InspectionRecords.AmbientCondition == null)
            {
                sM_IR_InspectionRecords.AmbientCondition = new ObservableCollection<AmbientConditionsBO>();
                AddNewAmbientReading();
            }
            if (sM_IR_InspectionRecords.AmbientCondition != null)
            {
                // A handler is attached on every resume.
                sM_IR_InspectionRecords.AmbientCondition.CollectionChanged += AmbientCondition_CollectionChanged;
            }
            ReloadLayout();
        }

        private void ReloadLayout()
        {
            // Rebuilds all rows from scratch, so each child's position equals its index in
            // AmbientCondition. OnLongPressOfAmbientView relies on this.
            layoutAmbientList!.RemoveAllViews();
            if (sM_IR_InspectionRecords.AmbientCondition.Count > 0)
            {
                for (int i = 0; i < sM_IR_InspectionRecords.AmbientCondition.Count; i++)
                {
                    AddAmbientView(i);
                }
            }
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            // When the fragment becomes visible again, the rows are redrawn, but only once
            // OnCreateView has produced a view.
            if (menuVisible)
            {
                if (view != null)
                {
                    ReloadLayout();
                }
            }
        }

        private void FindViews()
        {
            layoutAmbientList = view.FindViewById<LinearLayout>(Resource.Id.layoutAmbientList);
            AddAmbient = view.FindViewById<TextView>(Resource.Id.AddAmbient);
            AddAmbientLayout = view.FindViewById<RelativeLayout>(Resource.Id.AddAmbientLayout);
            nestedScroll = view.FindViewById<ScrollView>(Resource.Id.nestedScroll);
        }

        /// <summary>
        /// Adding ambient data in pojo and adding a layout in viewgroup
        /// </summary>
        private void AddNewAmbientReading()
        {
            //Add Ambient Data in Pojo
            long randomAmbientID = new System.Random().Next();

            long? measuredDuringDayNight = null;
            // For these two reference codes, a new reading starts with a fixed
            // MeasuredDuringDayNight code; otherwise the field stays null.
            if (referenceCode == "SPGHU" || referenceCode == "SPGEI")
            {
                measuredDuringDayNight = 2289;
            }
            // The new reading goes in at position 0, so the newest appears first. Its id is a
            // non-negative random int, and Hrs is the current hour and minute with seconds set to
            // zero.
            sM_IR_InspectionRecords.AmbientCondition.Insert(0, new AmbientConditionsBO { AmbientConditionsid = randomAmbientID, Hrs = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0), IsDeleted = false, MeasuredDuringDayNight = measuredDuringDayNight });

            //Add Ambient UI Layout
            RowAmbientCondition rowAmbientCondition = new RowAmbientCondition(activity, baseController, sM_IR_InspectionRecords.AmbientCondition.Count - 1);
            rowAmbientCondition.index = sM_IR_InspectionRecords.AmbientCondition.Count - 1;
            // ReloadLayout right after this clears the list and rebuilds every row, so only the
            // rows built there remain on screen.
            layoutAmbientList!.AddView(rowAmbientCondition.GetView());
            ReloadLayout();

            // Request focus and scroll to top
            nestedScroll!.RequestFocus();
            // Scrolls to the top, where the new reading at index 0 is shown.
            nestedScroll!.ScrollTo(0, View!.Top);
        }

        public override View GetView()
        {
            return view;
        }
        private void AddAmbientView(int index)
        {
            RowAmbientCondition rowAmbientCondition = new RowAmbientCondition(activity, baseController, index);
            layoutAmbientList!.AddView(rowAmbientCondition.GetView());

            var btnDeleteAmbient = rowAmbientCondition.GetView().FindViewById<Button>(Resource.Id.btnDeleteAmbient);
            // The first and last rows get the ambient_head_bg background and middle rows get
            // accesoriesHeaderBg. For example, with three readings, indexes 0 and 2 get the head
            // background and index 1 the other one.
            if (index == 0)
                btnDeleteAmbient.SetBackgroundResource(Resource.Drawable.ambient_head_bg);
            else if (index == sM_IR_InspectionRecords.AmbientCondition.Count - 1)
                btnDeleteAmbient.SetBackgroundResource(Resource.Drawable.ambient_head_bg);
            else
                btnDeleteAmbient.SetBackgroundResource(Resource.Drawable.accesoriesHeaderBg);
            // Must come after AddView, because it looks up the child at this index.
            OnLongPressOfAmbientView(index);
        }

        /// <summary>
        /// Sets the long pressevent over the ambient view, so the information can be deleted by the user
        /// </summary>
        /// <param name="index"></param>
        private void OnLongPressOfAmbientView(int index)
        {
            // The three sections found here are tinted to show whether the row is selected.
            View selectedView = layoutAmbientList!.GetChildAt(index)!;
            LinearLayout linearlayout_first = selectedView.FindViewById<LinearLayout>(Resource.Id.layoutDateAmbient);
            LinearLayout linearlayout_second = selectedView.FindViewById<LinearLayout>(Resource.Id.layoutModeAmbient);
            LinearLayout linearlayout_third = selectedView.FindViewById<LinearLayout>(Resource.Id.layoutSpeedAmbient);

            selectedView.LongClick += (sender, e) =>
            {
                // Selection mode starts only when more than one reading exists. With a single
                // reading, a long press shows the localized Ambient error instead.
                if (sM_IR_InspectionRecords.AmbientCondition.Count > 1)
                {
                    if (selectedViewsIndex == null)
                    {
                        selectedViewsIndex = new List<long>();
                    }
                    // Once selection mode is active, further long presses do nothing; more rows
                    // are added or removed by plain clicks.
                    if (!isSelected)
                    {
                        isSelected = true;
                        SetBackgroundResource(linearlayout_first, linearlayout_second, linearlayout_third);
                        selectedViewsIndex.Add(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                        // Passes the new selection count to the host activity after each change.
                        sequentialInspection!.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                }
                else
                {
                    new DialogViews(activity).ShowError(Utility.GetLocalizedString(activity, "Ambient"), false);
                }
            };

            selectedView.Click += (sender, e) =>
            {
                // In selection mode, a click toggles this row. The reading is looked up by index
                // at click time and matched by id.
                if (isSelected && selectedViewsIndex!.Count > 0)
                {
                    if (selectedViewsIndex.Contains(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid))
                    {
                        SetBackgroundResourceNormal(linearlayout_first, linearlayout_second, linearlayout_third);
                        selectedViewsIndex.Remove(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                        sequentialInspection!.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                    else if (selectedViewsIndex.Count + 1 <= sM_IR_InspectionRecords.AmbientCondition.Count - 1)
                    {
                        SetBackgroundResource(linearlayout_first, linearlayout_second, linearlayout_third);
                        selectedViewsIndex.Add(sM_IR_InspectionRecords.AmbientCondition[index].AmbientConditionsid);
                        sequentialInspection!.DeletePhotoFromIR(this, selectedViewsIndex.Count);
                    }
                    else
                    {
                        new DialogViews(activity).ShowError(Utility.GetLocalizedString(activity, "Ambient"), false);
                    }
                }
                else
                {
                    // Outside selection mode, a click clears focus and hides the keyboard. It uses
                    // the focused view's token, or else the window's root view token.
                    selectedView.ClearFocus();

                    if (activity != null && activity.CurrentFocus != null)
                    {
                        InputMethodManager? inputManager = (InputMethodManager?)activity
                            .GetSystemService(Context.InputMethodService);
                        inputManager?.HideSoftInputFromWindow(activity.CurrentFocus!.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if (activity != null)
                    {
                        InputMethodManager? inputManager = (InputMethodManager?)activity
                            .GetSystemService(Context.InputMethodService);

                        inputManager?.HideSoftInputFromWindow(activity!.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }

                }
                // Leaves selection mode once the last selected row has been clicked off.
                if (selectedViewsIndex == null || selectedViewsIndex.Count == 0)
                {
                    isSelected = false;
                }
            };
        }

        /// <summary>
        /// Restores the unselected colours: white, light grey, white.
        /// </summary>
        private void SetBackgroundResourceNormal(LinearLayout linearlayout_first, LinearLayout linearlayout_second, LinearLayout linearlayout_third)
        {
            linearlayout_first.SetBackgroundResource(Resource.Color.colorWhite);
            linearlayout_second.SetBackgroundResource(Resource.Color.lightGreyColor);
            linearlayout_third.SetBackgroundResource(Resource.Color.colorWhite);
        }
        /// <summary>
        /// Tints all three sections light red to mark the row as selected.
        /// </summary>
        private void SetBackgroundResource(LinearLayout linearlayout_first, LinearLayout linearlayout_second, LinearLayout linearlayout_third)
        {
            linearlayout_first.SetBackgroundResource(Resource.Color.lightRedColor);
            linearlayout_second.SetBackgroundResource(Resource.Color.lightRedColor);
            linearlayout_third.SetBackgroundResource(Resource.Color.lightRedColor);
        }

        /// <summary>
        /// Deletes the info
        /// </summary>
        public override void DeleteRowData()
        {

            // Can be null when there is no host or no error manager; every use below is guarded by
            // a null-aware count check.
            List<ErrorMessage>? errorMessagesList = this.sequentialInspection?.errorMessageManagement?.GetALlErrorMessages();

            for (int i = 0; i < selectedViewsIndex!.Count; i++)
            {
                // Each selected id is matched to its reading by id, because positions shift as
                // readings are removed.
                var ambientCondition = sM_IR_InspectionRecords.AmbientCondition
                    .Where(ambient => ambient.AmbientConditionsid == selectedViewsIndex[i])
                    .FirstOrDefault();
                bool isRemoved = sM_IR_InspectionRecords.AmbientCondition.Remove(ambientCondition!);
                if (isRemoved && errorMessagesList?.Count > 0)
                {
                    // Error messages that belong to a removed reading are discarded.
                    errorMessagesList.RemoveAll(obj => obj.AmbientErrorId == ambientCondition!.AmbientConditionsid);
                }
            }

            if (errorMessagesList?.Count > 0)
            {
                // The first message tied to an ambient reading (AmbientErrorId > 0) becomes
                // current; if there is none, position 0 is used.
                var hasValidId = errorMessagesList.FirstOrDefault(arg => arg.AmbientErrorId > 0);
                var currentErrMessagePostion = 0;
                if (hasValidId != null)
                {
                    currentErrMessagePostion = errorMessagesList.IndexOf(hasValidId);
                    this.sequentialInspection?.errorMessageManagement.SetCurrentPosition(currentErrMessagePostion);
                }
                else
                {
                    this.sequentialInspection?.errorMessageManagement.SetCurrentPosition(currentErrMessagePostion);
                }

                // Renumbers the remaining ambient messages before one of them is displayed.
                ResetErrorMsgAfterDeleting(errorMessagesList);

                // For example, with 3 messages at position 0, Previous is off and Next is on. With
                // a single message, both are off.
                this.sequentialInspection.errorMessageManagement.IsPreviousAvaiable = (currentErrMessagePostion != 0 && errorMessagesList.Count != 1);
                this.sequentialInspection.errorMessageManagement.IsNextAvaiable = (currentErrMessagePostion != errorMessagesList.Count - 1 && errorMessagesList.Count != 1);

                this.sequentialInspection.ShowErrorView(this.sequentialInspection?.errorMessageManagement?.GetCurrentError()?.Text);


            }
            else
            {
                // With no messages left, the error log is hidden.
                this.sequentialInspection?.HideErrorLog();
            }

            // Selection state is reset and the rows are rebuilt, so the surviving readings are
            // drawn with new indexes.
            selectedViewsIndex.Clear();
            isSelected = false;
            ReloadLayout();
        }


        /// <summary>
        /// For each remaining reading, every message with a matching AmbientErrorId gets Id set to
        /// the reading's current index. The first whole-number word in its text is replaced with
        /// index + 1. For example, "Reading 3 is missing" for a reading now at index 0 becomes
        /// "Reading 1 is missing". Replace changes every occurrence of that word in the text.
        /// </summary>
        private void ResetErrorMsgAfterDeleting(List<ErrorMessage> errorMessagesList)
        {
            try
            {


                foreach (var ambient in this.sM_IR_InspectionRecords.AmbientCondition)
                {
                    var filteredErrorMessagesList = errorMessagesList.Where(arg => arg.AmbientErrorId == ambient.AmbientConditionsid).ToList();
                    if (filteredErrorMessagesList?.Count > 0)
                    {
                        for (int i = 0; i < filteredErrorMessagesList.Count; i++)
                        {
                            filteredErrorMessagesList[i].Id = this.sM_IR_InspectionRecords.AmbientCondition.IndexOf(ambient);
                            var segregatedMessage = filteredErrorMessagesList[i].Text.Split().ToList();
                            // If no word parses as an integer, the index is -1. The lookup below
                            // then throws, and the catch stops renumbering for any readings still
                            // unprocessed.
                            var hasNumberValue =
                               segregatedMessage.IndexOf(segregatedMessage.FirstOrDefault(x => !string.IsNullOrEmpty(x)
                               && Int32.TryParse(x, out int number)));
                            filteredErrorMessagesList[i].Text = filteredErrorMessagesList[i].Text.Replace(segregatedMessage[hasNumberValue], (filteredErrorMessagesList[i].Id + 1).ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Drops the whole selection and restores normal colours on every row without deleting
        /// anything.
        /// </summary>
        public override void OnBackBtnClick()
        {
            selectedViewsIndex!.Clear();
            for (var i = 0; i < layoutAmbientList!.ChildCount; i++)
            {
                var view = layoutAmbientList.GetChildAt(i)!;
                //Clear  all Selection
                LinearLayout linearlayout_first = view.FindViewById<LinearLayout>(Resource.Id.layoutDateAmbient);
                LinearLayout linearlayout_second = view.FindViewById<LinearLayout>(Resource.Id.layoutModeAmbient);
                LinearLayout linearlayout_third = view.FindViewById<LinearLayout>(Resource.Id.layoutSpeedAmbient);
                SetBackgroundResourceNormal(linearlayout_first, linearlayout_second, linearlayout_third);
            }

            isSelected = false;
        }

        /// <summary>
        /// No work is done here; rows are refreshed in OnResume and SetMenuVisibility.
        /// </summary>
        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {

        }
    }
}
