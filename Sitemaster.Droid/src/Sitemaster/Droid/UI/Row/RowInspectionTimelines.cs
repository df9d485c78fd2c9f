/*
 * Builds and drives the timeline section of an inspection record screen: inspection date, start
 * time, duration, attendees, a not-observed flag with a reason dropdown and, for coat-apply
 * inspections, an attendance dropdown. The controls read from and write to the record held by the
 * shared BaseController, so edits made here land on the same record object the controller holds.
 * The constructor loads lookup lists, OnCreateView inflates and wires the views, and OnResume
 * fills them from the record. The row's text, checkbox and spinner handlers ignore events outside
 * the OnResume–OnPause window. Setup steps save and restore the controller's change flag so that
 * filling in fields is not counted as an edit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Controllers.Sync;
using Sitemaster.Droid.Utils;
using Android.Graphics;
using Sitemaster.Models;
using Sitemaster.Controllers;
using Sitemaster.Utility;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Constants;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Microsoft.Maui.Storage;
using Sitemaster.Models.BusinessModel;
using System.Collections.Specialized;

namespace Sitemaster.Droid.UI.Row
{
    /// <summary>
    /// A BaseRow whose single view is inflated in OnCreateView and returned from GetView. It also
    /// publishes itself through the static CurrentInstance and lets a caller react to reason
    /// selections through NotobservedClicked.
    /// </summary>
    public class RowInspectionTimelines : BaseRow
    {
        #region Private Fields

        Activity activity;
        private View view;
        /// <summary>
        /// Coordination flag for the attendee dialog. A member checkbox sets it to 1 just before it
        /// clears the select-all box, so the select-all handler does not then uncheck every other
        /// member. The select-all handler resets it to 0 on each run.
        /// </summary>
        private int flag;
        /// <summary>
        /// Comma-separated names of the saved attendees, e.g. "A, B". DisableAttendees blanks the
        /// label, and EnableAttendees writes this value back when NA attendees is cleared.
        /// </summary>
        private string attendesName;
        /// <summary>
        /// Does the up/down arithmetic for the hour and minute boxes; its methods return a
        /// two-element array with hours at index 0 and minutes at index 1.
        /// </summary>
        private HourAndMinutes hoursandmins;
        private ImageButton _mNotObservedDropDownImg;
        /// <summary>
        /// Controller for the current inspection type. Its concrete type decides whether the
        /// attendance dropdown is shown, whether hours-since is computed, which ExceptionList
        /// start-time validation uses and which hasChanged flag is set.
        /// </summary>
        private BaseController baseController;
        private SM_Mob_UserDetails sM_Mob_UserDetails;
        private IRCommonController sIRCommonController;
        /// <summary>
        /// The inspection record being edited. It is re-read from the controller in OnCreateView,
        /// and the handlers in this row write into it.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords;
        /// <summary>
        /// Working reference used only while photos are being detached in
        /// MoveLinkedToUnlinkedImages.
        /// </summary>
        private ObservableCollection<TaskMediaMappingBO> _mLstTaskMediaMappings = null;
        private DefaultStartTime defaultStartTime = new DefaultStartTime();
        /// <summary>
        /// Reference code ids for which choosing that not-observed reason forces both NA duration
        /// and NA attendees; filled by SetnotObservedReference and checked in OnSelectNotObserved.
        /// </summary>
        private List<long> ReferenCodeList;
        /// <summary>
        /// Id resolved from the "CCNO9" code through RCDL when the object is created;
        /// SetnotObservedReference appends it to the fixed ids in ReferenCodeList.
        /// </summary>
        public long refCode = RCDL.GetReferenceCodeId("CCNO9");
        /// <summary>
        /// Not-observed reasons with a "Select" placeholder inserted at index 0, so spinner
        /// position 0 means no reason and position n maps directly to NotObserved[n].
        /// </summary>
        private List<SM_SYS_ReferenceCodes> NotObserved;
        /// <summary>
        /// Attendance choices with a "Select" placeholder at index 0; shown while the record is
        /// observed, and AttendanceSpinner_ItemSelected indexes into this list.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> Attendance;
        /// <summary>
        /// Attendance choices shown while the record is not observed. No placeholder is added, so
        /// spinner positions map straight to this list.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> UnObservedAttendance;
        CheckBox notAssignedCheckBox;
        CheckBox chkbxSelectAll;
        CheckBox nADurationCheckBox;
        CheckBox notObservedCheckBox;
        LinearLayout layoutCheckBox;
        LinearLayout rowInspectionLayout, notObservedLayout, durationLayout, attendeesLayout;
        LinearLayout applyCoatInspectionLayout4;
        LinearLayout attendeesTimelineLayout;
        Spinner notObservedSpinner, attendanceSpinner;
        TextView imgDaggerStartTime, imgDaggerAttendance, imgDaggerValdalorAttendees, imgDaggerDuration;
        TextView imgDaggerStartDate;
        TextView txtDateTime, txtSelectedAttendees;
        TextView textView;
        TextView txtDateTimeError;
        EditText txtMinutes, txtTime;
        EditText txtDurationMinutes, txtDurationTime;
        Button btnAFPTimeup, btnAFPTimeDown, btnAFPTimeMinutesUp, btnAFPTimeMinutesDown;
        Button btnAFPDurationMinutesUP, popupbutton, calendarbutton;
        Button btnAFPDurationTimeUP, btnAFPDurationTimeDown, btnAFPDurationMinutesDown;
        ImageButton imgAttendanceDropdown;
        /// <summary>
        /// Adapters over the two attendance lists; DisplayApplyCoatLayout swaps the attendance
        /// spinner between them depending on NoSurvey.
        /// </summary>
        SpinerAdapterAverageTemp scaleAdapterUnObserved;
        SpinerAdapterAverageTemp scaleAdapterObserved;
        private List<SM_Mob_ProjectMembers> sM_Mob_ProjectMembers;
        private SM_SYS_ReferenceCodes sM_SYS_Reference;
        /// <summary>
        /// Reference code string of the record's task type, passed to each controller's
        /// ValidateStartTime. It stays null when no reference code object is found for the task
        /// type.
        /// </summary>
        private string referenceCode;
        TextView mandatoryMark;
        /// <summary>
        /// Static hook set from outside this row. When present, its SetProductData is called after
        /// the assessment fields are cleared on marking an observed record as not observed.
        /// </summary>
        public static IDCProduct isetDCProduct { get; set; }
        /// <summary>
        /// First validation message from the last start-time check, or empty when the check passed;
        /// DisplayErrorMessages shows it under the date.
        /// </summary>
        private string startTimeValidationMessage;
        /// <summary>
        /// Handler on the thread that creates this object, used to post the delayed restyling of
        /// both spinners after a selection.
        /// </summary>
        Handler h = new Handler();
        /// <summary>
        /// True only between OnResume and OnPause. The row's text, checkbox and spinner handlers
        /// check it, so events raised while views are inflated, adapters attached and fields filled
        /// in OnCreateView do not write to the record.
        /// </summary>
        private bool isResumeCalled = false;
        LinearLayout openCalender;
        /// <summary>
        /// Raised after a non-placeholder not-observed reason has been stored on the record.
        /// </summary>
        public Action NotobservedClicked;
        /// <summary>
        /// Static pointer to the most recently constructed instance; each constructor call
        /// overwrites it.
        /// </summary>
        public static RowInspectionTimelines CurrentInstance;
        #endregion Private Fields

        #region Default constructor

        /// <summary>
        /// Nothing is assigned here; the lifecycle methods below read baseController and the lookup
        /// lists, which only the two-argument constructor sets.
        /// </summary>
        public RowInspectionTimelines() { }

        #endregion Default constructor

        #region Constructor for class

        /// <summary>
        /// Loads everything the row needs from the controller before any view exists: record, user,
        /// project members, assessment parsing, and the attendance and not-observed lists. The two
        /// observed-state lists get a "Select" placeholder at index 0.
        /// </summary>
        public RowInspectionTimelines(Activity _activity, BaseController baseController)
        {
            // The controller's change flag is captured here and restored at the end of the
            // constructor, so loading lookup data and parsing the assessment do not mark the
            // inspection as edited.
            var currentValue = baseController.GetHasChangedFromBaseController();
            activity = _activity;
            // The activity is cast to SequentialInspectionProcess; the result is used later to
            // enable or disable the camera and, in the attendee dialog, to show errors.
            sequentialInspection = activity as SequentialInspectionProcess;
            this.baseController = baseController;

            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            sM_Mob_UserDetails = baseController.GetUser();
            sM_Mob_ProjectMembers = baseController.GetProjectMembersList();
            baseController.CallParseAssessment();
            UnObservedAttendance = baseController.GetAttendance();
            Attendance = baseController.AttendanceList();
            // AttendanceSpinner_ItemSelected recognises this placeholder by its "Select" value and
            // stores a null attendance for it.
            Attendance.Insert(0, new SM_SYS_ReferenceCodes() { Value = "Select" });
            hoursandmins = new HourAndMinutes();
            sIRCommonController = new IRCommonController(this);

            // The adapters wrap the same list objects, so the placeholder inserted above is part
            // of what the observed spinner shows; the unobserved list has none.
            scaleAdapterObserved = new SpinerAdapterAverageTemp(Attendance, activity);
            scaleAdapterUnObserved = new SpinerAdapterAverageTemp(UnObservedAttendance, activity);
            // The not-observed list gets its placeholder here too; its adapter is created later in
            // FindViews over this same list.
            NotObserved = baseController.FetchingNotObservedReferneceValues();
            NotObserved.Insert(0, new SM_SYS_ReferenceCodes() { Value = "Select" });
            SetnotObservedReference();
            // GetValueOrDefault turns a missing task type code into 0 before the lookup;
            // referenceCode stays null when the lookup returns nothing.
            sM_SYS_Reference = RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.TaskTypeCode.GetValueOrDefault());
            if (sM_SYS_Reference != null)
            {
                referenceCode = sM_SYS_Reference.ReferenceCode;
            }
            // Restores the flag captured at the start so construction leaves the record's change
            // state as it was.
            baseController.UpdateHasChanged(currentValue);
            CurrentInstance = this;
        }

        /// <summary>
        /// Rebuilds ReferenCodeList from scratch on each call, so repeated calls do not duplicate
        /// entries. OnSelectNotObserved compares a chosen reason's reference code id against these
        /// values.
        /// </summary>
        private void SetnotObservedReference()
        {
            ReferenCodeList = new List<long>();
            ReferenCodeList.Add(1060);
            ReferenCodeList.Add(1061);
            ReferenCodeList.Add(354);
            ReferenCodeList.Add(347);
            ReferenCodeList.Add(2097);
            ReferenCodeList.Add(1123);
            ReferenCodeList.Add(1124);
            ReferenCodeList.Add(1153);
            ReferenCodeList.Add(1158);
            ReferenCodeList.Add(1501);
            ReferenCodeList.Add(1500);
            ReferenCodeList.Add(2169);
            ReferenCodeList.Add(2168);
            ReferenCodeList.Add(refCode);
        }

        #endregion Constructor for class

        #region Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// To Create View for Apply Total DFT Fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Same capture-and-restore of the change flag as the constructor, so inflating and
            // pre-filling views is not an edit. The record is re-read so the view binds to
            // whatever record the controller holds now.
            var currentValue = baseController.GetHasChangedFromBaseController();
            view = inflater.Inflate(Resource.Layout.RowInspectionTimelines, null);
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            // FindViews must run first because every later step uses the view fields it assigns.
            FindViews();
            DisplayApplyCoatView();
            SetInspectionDate();
            // A record with no attendees gets the current user as the default attendee; records
            // that already have attendees are left alone.
            if (sM_IR_InspectionRecords.Attendees == null || sM_IR_InspectionRecords.Attendees.Count == 0)
            {
                SetAttendees();
            }
            // Sets up the not-observed section, or hides it for NonSpecCCSFlag records, before the
            // spinner selection handlers are attached.
            NotObservedFunction();
            SetEventHandler();
            // Published records are shown read-only: every input is disabled and greyed.
            if (sM_IR_InspectionRecords.IsPublished)
            {
                DisableAllFields();
            }
            baseController.UpdateHasChanged(currentValue);
            // Exposes the inflated view and the scrollable layout to BaseRow, which ScrollToView
            // also scrolls.
            CurrentView = view;
            ViewForScroll = rowInspectionLayout;
            return view;
        }

        /// <summary>
        /// To find views in apply coat view
        /// </summary>
        public void FindViews()
        {
            // Assigns every view field from the inflated layout and wires the click, text and
            // checkbox handlers; view must already be inflated, and all later view access depends
            // on this running first.
            rowInspectionLayout = (LinearLayout)view.FindViewById(Resource.Id.rowInspectionLayout);
            popupbutton = view.FindViewById<Button>(Resource.Id.popupbutton);
            openCalender = view.FindViewById<LinearLayout>(Resource.Id.openCalender);
            calendarbutton = view.FindViewById<Button>(Resource.Id.calendarbutton);
            btnAFPTimeup = (Button)view.FindViewById(Resource.Id.btnAFPTimeup);
            btnAFPTimeDown = (Button)view.FindViewById(Resource.Id.btnAFPTimeDown);
            btnAFPTimeMinutesUp = (Button)view.FindViewById(Resource.Id.btnAFPTimeMinutesUp);
            btnAFPTimeMinutesDown = (Button)view.FindViewById(Resource.Id.btnAFPTimeMinutesDown);
            btnAFPDurationTimeUP = view.FindViewById<Button>(Resource.Id.btnAFPDurationTimeUP);
            btnAFPDurationTimeDown = view.FindViewById<Button>(Resource.Id.btnAFPDurationTimeDown);
            btnAFPDurationMinutesUP = view.FindViewById<Button>(Resource.Id.btnAFPDurationMinutesUP);
            btnAFPDurationMinutesDown = view.FindViewById<Button>(Resource.Id.btnAFPDurationMinutesDown);
            notObservedSpinner = view.FindViewById<Spinner>(Resource.Id.notObservedSpinner);
            attendanceSpinner = view.FindViewById<Spinner>(Resource.Id.attendanceSpinner);
            imgDaggerDuration = view.FindViewById<TextView>(Resource.Id.imgDaggerDuration);
            imgDaggerStartTime = view.FindViewById<TextView>(Resource.Id.imgDaggerStartTime);
            imgDaggerValdalorAttendees = view.FindViewById<TextView>(Resource.Id.imgDaggerValdalorAttendees);
            imgDaggerAttendance = view.FindViewById<TextView>(Resource.Id.imgDaggerAttendance);
            nADurationCheckBox = view.FindViewById<CheckBox>(Resource.Id.nADurationCheckBox);
            notAssignedCheckBox = view.FindViewById<CheckBox>(Resource.Id.notAssignedCheckBox);
            notObservedLayout = view.FindViewById<LinearLayout>(Resource.Id.notObservedLayout);
            notObservedCheckBox = view.FindViewById<CheckBox>(Resource.Id.notObservedCheckBox);
            txtDateTime = view.FindViewById<TextView>(Resource.Id.txtDateTime);
            txtSelectedAttendees = view.FindViewById<TextView>(Resource.Id.txtSelectedAttendees);
            durationLayout = view.FindViewById<LinearLayout>(Resource.Id.durationLayout);
            attendeesLayout = view.FindViewById<LinearLayout>(Resource.Id.attendeesLayout);
            txtDurationMinutes = view.FindViewById<EditText>(Resource.Id.txtDurationMinutes);
            txtDurationTime = view.FindViewById<EditText>(Resource.Id.txtDurationTime);
            txtMinutes = (EditText)view.FindViewById(Resource.Id.txtMinutes);
            txtTime = (EditText)view.FindViewById(Resource.Id.txtTime);
            textView = view.FindViewById<TextView>(Resource.Id.textView);
            applyCoatInspectionLayout4 = view.FindViewById<LinearLayout>(Resource.Id.applyCoatInspectionLayout4);
            attendeesTimelineLayout = view.FindViewById<LinearLayout>(Resource.Id.attendeesTimelineLayout);
            LinearLayout Timelines = view.FindViewById<LinearLayout>(Resource.Id.StartTimeTimeline);
            mandatoryMark = view.FindViewById<TextView>(Resource.Id.txtMandatory);
            _mNotObservedDropDownImg = view.FindViewById<ImageButton>(Resource.Id.notObservedDropdown);
            txtDateTimeError = view.FindViewById<TextView>(Resource.Id.txtDateTimeError);
            imgDaggerStartDate = view.FindViewById<TextView>(Resource.Id.imgDaggerStartDate);
            imgAttendanceDropdown = view.FindViewById<ImageButton>(Resource.Id.attendanceDropdown);

            // Each up/down pair shares one handler that tells the direction apart by the sender's
            // Id.
            btnAFPTimeup.Click += BtnAFPTimeup_Click;
            btnAFPTimeDown.Click += BtnAFPTimeup_Click;
            btnAFPTimeMinutesUp.Click += BtnAFPMinuteup_Click;
            btnAFPTimeMinutesDown.Click += BtnAFPMinuteup_Click;
            btnAFPDurationTimeUP.Click += btnAFPDurationTimeUP_Click;
            btnAFPDurationTimeDown.Click += btnAFPDurationTimeUP_Click;
            btnAFPDurationMinutesUP.Click += btnAFPDurationMinuteUP_Click;
            btnAFPDurationMinutesDown.Click += btnAFPDurationMinuteUP_Click;
            // Both start-time boxes share one TextChanged handler and both duration boxes another,
            // so editing either field of a pair re-saves the whole TimeSpan.
            txtMinutes.TextChanged += TxtMinutes_TextChanged;
            txtTime.TextChanged += TxtMinutes_TextChanged;
            txtDurationTime.TextChanged += TxtDurationTime_TextChanged;
            txtDurationMinutes.TextChanged += TxtDurationTime_TextChanged;
            popupbutton.Click += (a, b) =>
            {
                // The attendee button is made unclickable while its dialog is open and becomes
                // clickable again on save, cancel or dismiss, which keeps a second dialog from
                // opening.
                popupbutton.Clickable = false;
                PopupbuttonClick();
            };
            openCalender.Click += (a, b) =>
            {
                openCalenderClick();
            };


            // The not-observed adapter is built over NotObserved, placeholder included, and set
            // only when the spinner has none yet.
            if (notObservedSpinner.Adapter == null)
            {
                var NotObservedDropdownAdapter = new SpinnerAdapterNotObserved(NotObserved);
                notObservedSpinner.Adapter = NotObservedDropdownAdapter;
            }
            // NA checkbox handlers are attached here; they do nothing until OnResume sets
            // isResumeCalled.
            nADurationCheckBox.CheckedChange += NADurationCheckBox_CheckChange;
            notAssignedCheckBox.CheckedChange += NotAssignedCheckBox_CheckedChange;
            // Starts with the observed list; DisplayApplyCoatLayout may swap it for the unobserved
            // list later.
            attendanceSpinner.Adapter = scaleAdapterObserved;
        }

        /// <summary>
        /// To scroll to the respective view on click of the error
        /// </summary>
        /// <param name="view"></param>
        public void ScrollToView(View view)
        {
            // view.Top is relative to the view's parent, so this lines up exactly only for direct
            // children of rowInspectionLayout.
            rowInspectionLayout.ScrollTo(0, view.Top);
        }

        /// <summary>
        /// To call all event handler methods
        /// </summary>
        private void SetEventHandler()
        {
            // Attached after the adapters are set in FindViews; both handlers still ignore
            // selections until OnResume.
            attendanceSpinner.ItemSelected += AttendanceSpinner_ItemSelected;
            notObservedSpinner.ItemSelected += NotObservedSpinner_ItemSelected;
        }

        /// <summary>
        /// To show apply coat view
        /// </summary>
        private void DisplayApplyCoatView()
        {
            // Exact type comparison, so only a controller whose runtime type is
            // CoatApplyController gets the attendance section and the red corner ribbon.
            if (baseController.GetType() == typeof(CoatApplyController))
            {
                applyCoatInspectionLayout4.Visibility = ViewStates.Visible;
                attendeesTimelineLayout.SetBackgroundResource(Resource.Drawable.CornerRibbonRed);
            }
        }

        /// <summary>
        /// To perform event on item selected on NotObserved spinner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotObservedSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Ignored until OnResume, so the selection the spinner reports when its adapter is
            // first attached does not overwrite the record's stored reason.
            if (isResumeCalled)
            {
                // On a published record the selection is not applied to the data, but the
                // restyling below still runs.
                if (!sM_IR_InspectionRecords.IsPublished)
                {
                    NonObservedSpinnerItemSelected(e.Position);
                }
                // Deferred by 50 ms so the background is applied after the spinner has redrawn its
                // selected item; GetChildAt(0) is the displayed item and may not exist, hence the
                // null-conditional call.
                Action runnable = () =>
                {
                    notObservedSpinner.GetChildAt(0)?.SetBackgroundResource(Resource.Drawable.MandatoryPhotoDescriptionBackground);
                };

                h.PostDelayed(runnable, 50);
            }
        }

        /// <summary>
        /// To set multiple attendees in attendees
        /// </summary>
        private void SetAndPopulateAttendeesData()
        {
            // Builds the label by matching each attendee's EmployeeId against the project member
            // list; attendees with no matching member are left out of the text.
            if (sM_IR_InspectionRecords.Attendees != null && sM_IR_InspectionRecords.Attendees.Count > 0)
            {
                Java.Lang.StringBuilder stringBuilder = new Java.Lang.StringBuilder();
                foreach (var attendees in sM_IR_InspectionRecords.Attendees)
                {
                    var details = sM_Mob_ProjectMembers
                        .Where(x => x.EmployeeId == attendees.EmployeeId).FirstOrDefault();
                    if (details != null)
                    {
                        stringBuilder.Append(details.Name + ", ");
                    }
                }
                // The trailing separator is cut, e.g. "A, B, " becomes "A, B". The result is
                // cached in attendesName for EnableAttendees; if no attendee matched, the label
                // keeps its previous text.
                attendesName = stringBuilder.ToString();
                if (!string.IsNullOrWhiteSpace(attendesName))
                {
                    attendesName = attendesName.Remove(attendesName.Length - 2);
                    txtSelectedAttendees.Text = attendesName;
                }
                // Any stored attendee, matched to a member or not, hides the required-field
                // dagger.
                imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
            }
            else
            {
                imgDaggerValdalorAttendees.Visibility = ViewStates.Visible;
            }
            // NA attendees overrides both branches above: the dagger is hidden and the picker
            // greyed and blanked.
            if (sM_IR_InspectionRecords.NAAttendees)
            {
                imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
                DisableAttendees();
            }
        }

        /// <summary>
        /// To set date in the inspection date field in the LI and RE responsibility
        /// </summary>
        private void SetInspectionDate()
        {
            // The dagger is hidden first; only the branches for a saved record without a usable
            // date show it again.
            imgDaggerStartDate.Visibility = ViewStates.Gone;
            if (sM_IR_InspectionRecords.InspectionDate != null)
            {
                // A date whose year equals DateTime.MinValue's year (year 1) is treated as no
                // date, e.g. a default DateTime stored as the value.
                if (sM_IR_InspectionRecords.InspectionDate.GetValueOrDefault().Year != DateTime.MinValue.Year)
                {
                    txtDateTime.Text = Convert.ToDateTime(sM_IR_InspectionRecords.InspectionDate)
                       .ToString(ResourceConstants.DateFormat);
                }
                else
                {
                    // A saved record (nonzero id) without a usable date is shown blank and flagged
                    // as required, while a new record (id 0) defaults to today.
                    if (sM_IR_InspectionRecords.InspectionRecordsID != 0)
                    {
                        txtDateTime.Text = string.Empty;
                        imgDaggerStartDate.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtDateTime.Text = DateTime.Now.ToString(ResourceConstants.DateFormat);
                        // The stored date is today's date without a time, so the record holds
                        // exactly what the field shows.
                        sM_IR_InspectionRecords.InspectionDate = DateTime.Today;
                    }
                }
            }
            
            else if (sM_IR_InspectionRecords.InspectionRecordsID != 0)
            {
                // Null date on a saved record gets the same blank field and dagger as the year-1
                // case above.
                txtDateTime.Text = string.Empty;
                imgDaggerStartDate.Visibility = ViewStates.Visible;
            }
            else
            {
                // Null date on a new record: today is shown and stored, matching the year-1 branch
                // for new records.
                txtDateTime.Text = DateTime.Now.ToString(ResourceConstants.DateFormat);
                sM_IR_InspectionRecords.InspectionDate = DateTime.Today;
            }
        }

        /// <summary>
        /// This method will call once the screen is loaded
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // Set before the fields are populated, so the assignments below raise the change
            // handlers and write the shown values back into the record. The flags captured next
            // are restored at the end to undo that side effect.
            isResumeCalled = true;
            var currentValue = baseController.GetHasChangedFromBaseController();
            // hasMediaChanged is saved too, because a not-observed checkbox handler raised during
            // population can detach photos through MoveLinkedToUnlinkedImages.
            bool currentMediaChangedValue = baseController.hasMediaChanged;
            // Order: start time and duration boxes, then checkbox, reason and attendance state,
            // then the attendees label, then NA duration greying.
            PopulateDefaultData();
            SetInspectionData();
            SetAndPopulateAttendeesData();
            SetNADurationData();
            // The camera is off for published, not-observed or no-photo records; otherwise
            // EnableOrDisableCamerasBasedOnCount on the activity decides from the record and
            // controller.
            if (baseController.sM_IR_InspectionRecords.IsPublished || baseController.sM_IR_InspectionRecords.NoSurvey || (baseController.sM_IR_InspectionRecords.NoPhotoAvailable == true))
            {
                sequentialInspection.DisableCamera();
            }
            else if (sequentialInspection.EnableOrDisableCamerasBasedOnCount(baseController.sM_IR_InspectionRecords, baseController))
            {
                sequentialInspection.EnableCamera();
            }
            else
            {
                sequentialInspection.DisableCamera();
            }
            // Tapping the background clears focus from the four time boxes and hides the soft
            // keyboard using the focused view's window token. The handler is attached on each
            // OnResume.
            rowInspectionLayout.Click += (object sender, EventArgs e) =>
            {
                txtDurationTime.ClearFocus();
                txtDurationMinutes.ClearFocus();
                txtTime.ClearFocus();
                txtMinutes.ClearFocus();
                if (activity?.CurrentFocus != null)
                {
                    if (activity != null && activity.CurrentFocus != null)
                    {
                        InputMethodManager inputMethodManager = (InputMethodManager)activity?.GetSystemService(Context.InputMethodService);
                        inputMethodManager?.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                    else if (activity != null)
                    {
                        InputMethodManager inputMethodManager = (InputMethodManager)activity?.GetSystemService(Context.InputMethodService);
                        inputMethodManager?.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }
            };
            // Restores both captured flags so that populating the screen on resume is not reported
            // as a change.
            baseController.UpdateHasChanged(currentValue);
            baseController.hasMediaChanged = currentMediaChangedValue;

        }

        /// <summary>
        /// To set apply coat view with populating already entered data in inspection record
        /// </summary>
        private void SetNADurationData()
        {
            // Greys out the duration and forces "00"/"00" into it when the record is NA duration;
            // nothing happens otherwise, so re-enabling is left to the checkbox and dropdown
            // handlers.
            if (sM_IR_InspectionRecords.NADuration)
            {
                DisableDuration();
            }
        }

        /// <summary>
        /// Hascanged method will call if Attendees eventhandler changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Attendees_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Subscribed to the attendee collection built in the dialog's save handler, so each
            // attendee added there marks the inspection as changed.
            SetHasChangedToTrue();
        }
        private void SetHasChangedToTrue()
        {
            // hasChanged is set through the concrete controller type; a controller of any type not
            // listed here is left unchanged.
            if (baseController is SurfacePrepController)
            {
                ((SurfacePrepController)baseController).hasChanged = true;
            }
            else if (baseController is AFPController)
            {
                ((AFPController)baseController).hasChanged = true;
            }
            else if (baseController is CCSController)
            {
                ((CCSController)baseController).hasChanged = true;
            }
            else if (baseController is FWCController)
            {
                ((FWCController)baseController).hasChanged = true;
            }
            else if (baseController is CoatApplyController)
            {
                ((CoatApplyController)baseController).hasChanged = true;
            }
            else if (baseController is CoatDryController)
            {
                ((CoatDryController)baseController).hasChanged = true;
            }
            else if (baseController is FinalInspectionController)
            {
                ((FinalInspectionController)baseController).hasChanged = true;
            }
            
        }
        /// <summary>
        /// To manage not observed fields plus mandatory fields in Layer indicator gauge 
        /// </summary>
        public void NotObservedFunction()
        {
            // The section's RelativeLayout is looked up here rather than in FindViews.
            RelativeLayout notObservedRelative = view.FindViewById<RelativeLayout>(Resource.Id.notObservedRelative);
            // Records with NonSpecCCSFlag hide the whole not-observed section and return before
            // the checkbox handler is attached, so that checkbox never changes the record.
            if (baseController.sM_IR_InspectionRecords.NonSpecCCSFlag.GetValueOrDefault())
            {
                notObservedRelative.Visibility = ViewStates.Gone;
                notObservedLayout.Visibility = ViewStates.Gone;
                notObservedCheckBox.Visibility = ViewStates.Gone;
                return;
            }
            notObservedRelative.Visibility = ViewStates.Visible;
            // A new handler is attached on each call; OnCreateView calls this once per inflated
            // view.
            notObservedCheckBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
             {
                 // Ignored before OnResume. After that, programmatic Checked changes, e.g. from
                 // SetInspectionData, also run this logic.
                 if (isResumeCalled)
                 {
                     // Sets the shared DataContainer flag before the record is updated.
                     DataContainer.isNotObserved_Ckd_Unckd = true;
                     if (notObservedCheckBox.Checked)
                     {
                         OnCheckedOfNoSurvey();
                     }
                     else
                     {
                         OnUnCheckOfNoSurvey();
                     }
                     // The photo header and the coat-apply attendance dropdown depend on
                     // NoPhotoAvailable and NoSurvey, so both are refreshed after the check or
                     // uncheck logic has set them.
                     UpdatePhotosHeader();
                     DisplayApplyCoatLayout();
                 }
             };

        }
        /// <summary>
        /// To update photo header in camera screen
        /// </summary>
        private void UpdatePhotosHeader()
        {
            // Works on static views owned by BaseFragment and does nothing until they exist. With
            // photos allowed, the dagger and red dot show and the notes count is hidden; with
            // NoPhotoAvailable all three are hidden.
            if (BaseFragment.photoDaggerView != null)
            {
                if (sM_IR_InspectionRecords.NoPhotoAvailable == true)
                {
                    //Hide the photo header details 
                    BaseFragment.photoDaggerView.Visibility = ViewStates.Gone;
                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                    BaseFragment.redDot.Visibility = ViewStates.Gone;
                }
                else
                {
                    //Show the photo header details 
                    BaseFragment.photoDaggerView.Visibility = ViewStates.Visible;
                    BaseFragment.redDot.Visibility = ViewStates.Visible;
                    BaseFragment.photoNotesCountView.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// To manage no survey related fields on check of no survey
        /// </summary>
        private void OnCheckedOfNoSurvey()
        {

            // Marking the record not observed clears its findings, resets the assessment on a
            // fresh transition, drops its photos and shows the NA options and reason dropdown.
            mandatoryMark.Visibility = ViewStates.Visible;
            if(sM_IR_InspectionRecords.InspectionFindings != null)
            {
                sM_IR_InspectionRecords.InspectionFindings?.Clear();
            }
            
            // Assessment fields are reset only when the record was observed before, so running
            // this again on an already not-observed record keeps them. NoSurvey is set only after
            // this check for that reason.
            if (!sM_IR_InspectionRecords.NoSurvey)
            {
                sM_IR_InspectionRecords.CoreAssessment = null;
                sM_IR_InspectionRecords.ClientInvolvement = null;
                sM_IR_InspectionRecords.ContractorAction = null;
                if(isetDCProduct != null)
                {
                    isetDCProduct.SetProductData();
                }
            }
            sM_IR_InspectionRecords.NoSurvey = true;
            SetViewVisibilityOnNotObserved(true);
            // NoPhotoAvailable is set before the photos are detached; the caller refreshes the
            // photo header afterwards.
            sM_IR_InspectionRecords.NoPhotoAvailable = true;
            MoveLinkedToUnlinkedImages();
            // Unchecking the NA boxes, if they were checked, runs their handlers, which clear both
            // NA flags and re-enable duration and attendees. NotObservedDropDown then reselects
            // any saved reason.
            notAssignedCheckBox.Checked = false;
            nADurationCheckBox.Checked = false;
            // The camera is turned off while the record is not observed.
            sequentialInspection.DisableCamera();
            NotObservedDropDown();
        }

        /// <summary>
        /// To move the photo captured from linked to unlinked sections to delete them
        /// </summary>
        private void MoveLinkedToUnlinkedImages()
        {
            // Flags photos as deleted and detaches them from the record when it becomes not
            // observed; a null mapping collection leaves everything untouched.
            if (baseController.sM_IR_InspectionRecords.TaskMediaMapping != null) //Condition to check TaskMediaMaping is Null
            {
                // The controller's collection handler is attached so it is notified of the
                // removals below.
                baseController.sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += baseController.TaskMediaMapping_CollectionChanged;
                _mLstTaskMediaMappings = baseController.sM_IR_InspectionRecords.TaskMediaMapping;
                if (_mLstTaskMediaMappings != null)
                {
                    // Only mappings whose MediaLibrary has a ship-part image and that are not
                    // rework photos are flagged IsDeleted.
                    for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                    {
                        if (_mLstTaskMediaMappings[i].MediaLibrary != null &&
                            _mLstTaskMediaMappings[i].MediaLibrary.ShipPartImage != null)
                        {
                            if (!(_mLstTaskMediaMappings[i].Rework.GetValueOrDefault()))
                            {
                                baseController.sM_IR_InspectionRecords.TaskMediaMapping[i].MediaLibrary.IsDeleted = true;
                            }
                        }
                    }
                    
                    // Final inspection keeps rework photos: only non-rework mappings are removed,
                    // iterating a copied list so the record's collection is not enumerated while
                    // changing. Example: [normal, rework, normal] leaves [rework]. Other
                    // controllers clear the whole collection, rework included.
                    if (baseController.GetType() == typeof(FinalInspectionController))
                    {
                        _mLstTaskMediaMappings = new ObservableCollection<TaskMediaMappingBO>(baseController.sM_IR_InspectionRecords.TaskMediaMapping.Where(mediaList => !mediaList.Rework.GetValueOrDefault()).ToList());
                        for (int i = 0; i < _mLstTaskMediaMappings.Count; i++)
                        {
                            baseController.sM_IR_InspectionRecords.TaskMediaMapping.Remove(_mLstTaskMediaMappings[i]);
                        }
                        _mLstTaskMediaMappings.Clear();
                        return;
                    }
                    baseController.sM_IR_InspectionRecords.TaskMediaMapping.Clear();
                }
            }
        }

        /// <summary>
        /// To manage UI on uncheck of no survey checkbox
        /// </summary>
        private void OnUnCheckOfNoSurvey()
        {
            // Invisible rather than Gone keeps the mark's space in the layout.
            mandatoryMark.Visibility = ViewStates.Invisible;
            // Assessment fields are reset only when leaving a not-observed state.
            if (sM_IR_InspectionRecords.NoSurvey)
            {
                sM_IR_InspectionRecords.CoreAssessment = null;
                sM_IR_InspectionRecords.ClientInvolvement = null;
                sM_IR_InspectionRecords.ContractorAction = null;
            }
            if(sM_IR_InspectionRecords.InspectionFindings != null)
            {
                sM_IR_InspectionRecords.InspectionFindings?.Clear();
            }
            // Resets every not-observed setting: hides the NA boxes and reason dropdown,
            // re-enables the camera, duration and attendees, and clears the reason and all three
            // related flags.
            sM_IR_InspectionRecords.NoSurvey = false;
            SetViewVisibilityOnNotObserved(false);
            notAssignedCheckBox.Checked = false;
            nADurationCheckBox.Checked = false;
            sequentialInspection.EnableCamera();
            SetDurationButtonEnabled(true);
            EnableAttendees();
            // Returns the dropdown to the "Select" placeholder; the lines after it clear the same
            // record fields directly.
            notObservedSpinner.SetSelection(0);
            sM_IR_InspectionRecords.ReasonCodeForNoSurvey = null;
            sM_IR_InspectionRecords.NAAttendees = false;
            sM_IR_InspectionRecords.NADuration = false;
            sM_IR_InspectionRecords.NoPhotoAvailable = false;
        }

        /// <summary>
        /// To control the view based on noSurvey boolean
        /// </summary>
        /// <param name="isChecked"></param>
        private void SetViewVisibilityOnNotObserved(bool isChecked)
        {
            // The two NA checkboxes and the reason dropdown are shown only while the record is not
            // observed.
            if (isChecked)
            {
                notAssignedCheckBox.Visibility = ViewStates.Visible;
                nADurationCheckBox.Visibility = ViewStates.Visible;
                notObservedLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                nADurationCheckBox.Visibility = ViewStates.Gone;
                notAssignedCheckBox.Visibility = ViewStates.Gone;
                notObservedLayout.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// To populate the not observed dropdown on view creation
        /// </summary>
        private void NotObservedDropDown()
        {
            // Restores the UI of a not-observed record: daggers for NA fields are hidden and the
            // stored reason is selected. The position equals the index in NotObserved because the
            // adapter wraps that list, placeholder included; an unknown reason leaves the
            // selection unchanged.
            if (sM_IR_InspectionRecords.NoSurvey)
            {
                if (sM_IR_InspectionRecords.NADuration)
                {
                    imgDaggerDuration.Visibility = ViewStates.Gone;
                }
                if (sM_IR_InspectionRecords.NAAttendees)
                {
                    imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
                }
                if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null)
                {
                    if (NotObserved != null)
                    {
                        SM_SYS_ReferenceCodes data = NotObserved
                            .Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ReasonCodeForNoSurvey)
                            .FirstOrDefault();
                        if (data != null)
                        {
                            int position = NotObserved.IndexOf(data);
                            notObservedSpinner.SetSelection(position);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To perform actions when element in notobserved dropdown is selected
        /// </summary>
        /// <param name="Position"></param>
        private void NonObservedSpinnerItemSelected(int Position)
        {
            // Position 0 is the "Select" placeholder: the reason is removed, both NA flags
            // cleared, and both NA checkboxes unlocked and unchecked.
            if (Position == 0)
            {
                EnableDuration();
                EnableAttendees();
                sM_IR_InspectionRecords.NAAttendees = false;
                sM_IR_InspectionRecords.NADuration = false;
                notAssignedCheckBox.Enabled = true;
                nADurationCheckBox.Enabled = true;
                nADurationCheckBox.Checked = false;
                notAssignedCheckBox.Checked = false;
                sM_IR_InspectionRecords.ReasonCodeForNoSurvey = null;
                return;
            }

            // Runs before the new reason is stored, because it compares the selection with the
            // previous ReasonCodeForNoSurvey.
            OnSelectNotObserved(Position);

            // Switching from one stored reason to a different one resets the assessment fields;
            // the first choice after none, or re-choosing the same reason, keeps them.
            if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null && NotObserved[Position].ReferenceCodeId != sM_IR_InspectionRecords.ReasonCodeForNoSurvey)
            {
                sM_IR_InspectionRecords.CoreAssessment = null;
                sM_IR_InspectionRecords.ClientInvolvement = null;
                sM_IR_InspectionRecords.ContractorAction = null;
            }
            sM_IR_InspectionRecords.ReasonCodeForNoSurvey = NotObserved[Position].ReferenceCodeId;
            // The callback fires only after the new reason is on the record.
            NotobservedClicked?.Invoke();
        }

        /// <summary>
        /// To perform actions when element in notobserved dropdown is selected
        /// </summary>
        private void DisableDurationAndValdalorAttendees()
        {
            // Locks the NA checkboxes and then checks them. The programmatic check still raises
            // their handlers, which set the NA flags and grey out the fields once the row is
            // resumed.
            notAssignedCheckBox.Enabled = false;
            nADurationCheckBox.Enabled = false;
            notAssignedCheckBox.Checked = true;
            nADurationCheckBox.Checked = true;
        }

        /// <summary>
        /// This method is used to disable properties on not to observe drop down selection
        /// </summary>
        /// <param name="position"></param>
        private void OnSelectNotObserved(int position)
        {
            // The reason is resolved through RCDL to its reference code object, whose id is looked
            // up in ReferenCodeList; listed reasons force NA duration and NA attendees and lock
            // both boxes.
            if (ReferenCodeList.Contains(RCDL.GetReferenceCodeObject(NotObserved[position].ReferenceCodeId).ReferenceCodeId))
            {
                DisableDurationAndValdalorAttendees();
                DisableDuration();
                DisableAttendees();
                sM_IR_InspectionRecords.NADuration = true;
                sM_IR_InspectionRecords.NAAttendees = true;
            }
            else
            {
                // Re-selecting the stored reason while an NA flag is already set keeps those NA
                // choices and only unlocks the boxes, e.g. when the saved selection is restored;
                // any other unlisted choice resets both NA flags.
                if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null)
                {
                    if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey == NotObserved[position].ReferenceCodeId)
                    {
                        if (sM_IR_InspectionRecords.NAAttendees == true || sM_IR_InspectionRecords.NADuration == true)
                        {
                            notAssignedCheckBox.Enabled = true;
                            nADurationCheckBox.Enabled = true;
                        }
                        else
                        {
                            OnNotObservedSelcted();
                        }
                    }
                    else
                    {
                        OnNotObservedSelcted();
                    }
                }
                else
                {
                    OnNotObservedSelcted();
                }
            }
        }

        /// <summary>
        /// To handle operations when a valid value is selected from NotObservedSpinner
        /// </summary>
        private void OnNotObservedSelcted()
        {
            // Unlocks and unchecks both NA boxes, re-enables duration and attendees and clears
            // both NA flags on the record.
            notAssignedCheckBox.Enabled = true;
            nADurationCheckBox.Enabled = true;
            nADurationCheckBox.Checked = false;
            notAssignedCheckBox.Checked = false;
            EnableDuration();
            EnableAttendees();
            sM_IR_InspectionRecords.NAAttendees = false;
            sM_IR_InspectionRecords.NADuration = false;
        }

        /// <summary>
        /// To set the current user to attendees on load
        /// </summary>
        private void SetAttendees()
        {
            // Runs only while the label is empty. The first project member whose EmployeeId equals
            // the user's becomes the sole attendee in a new collection that replaces the existing
            // one; nothing is stored if the user is not a member.
            if (txtSelectedAttendees.Text == String.Empty)
            {
                foreach (var member in sM_Mob_ProjectMembers)
                {
                    if (member.EmployeeId.Equals(sM_Mob_UserDetails.EmployeeId))
                    {
                        txtSelectedAttendees.Text = member.Name;
                        AttendeesBO attendees = new AttendeesBO();
                        attendees.FirstName = member.FirstName;
                        attendees.LastName = member.LastName;
                        attendees.Name = member.Name;
                        attendees.ProjectTSSpecsId = member.PersonId;
                        attendees.InspectionRecordsID = sM_IR_InspectionRecords.InspectionRecordsID;
                        attendees.isDelete = false;
                        sM_IR_InspectionRecords.Attendees = new ObservableCollection<AttendeesBO>();
                        sM_IR_InspectionRecords.Attendees.Add(attendees);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// To get and display attendance value
        /// </summary>
        private void DisplayApplyCoatLayout()
        {
            // Only coat-apply inspections have the attendance dropdown; for other controllers this
            // does nothing.
            if (baseController.GetType() == typeof(CoatApplyController))
            {
                // Observed: the dropdown is enabled on the placeholder list and the stored
                // attendance reselected; if it is not in the list, the placeholder is chosen and
                // the value cleared.
                if (!sM_IR_InspectionRecords.NoSurvey)
                {
                    attendanceSpinner.Enabled = true;
                    imgAttendanceDropdown.Enabled = true;
                    attendanceSpinner.Alpha = 1f;
                    attendanceSpinner.Adapter = scaleAdapterObserved;
                    imgDaggerAttendance.Visibility = ViewStates.Visible;
                    SM_SYS_ReferenceCodes data = Attendance
                      .Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.Attendance)
                      .FirstOrDefault();
                    if (data != null)
                    {
                        int position = Attendance.IndexOf(data);
                        attendanceSpinner.SetSelection(position);
                    }
                    else
                    {
                        attendanceSpinner.SetSelection(0);
                        sM_IR_InspectionRecords.Attendance = null;
                    }
                    return;
                }

                // Not observed: the dropdown is greyed and locked on the unobserved list, and the
                // attendance is forced to the entry whose ReferenceCode is "UN001".
                attendanceSpinner.Enabled = false;
                imgAttendanceDropdown.Enabled = false;
                attendanceSpinner.Alpha = .5f;
                attendanceSpinner.Adapter = scaleAdapterUnObserved;
                imgDaggerAttendance.Visibility = ViewStates.Gone;
                SM_SYS_ReferenceCodes data1 = UnObservedAttendance
                    .Where(x => x.ReferenceCode == "UN001")
                    .FirstOrDefault();
                int position1 = UnObservedAttendance.IndexOf(data1);
                sM_IR_InspectionRecords.Attendance = data1.ReferenceCodeId;
                attendanceSpinner.SetSelection(position1);
            }
        }

        /// <summary>
        /// To perform action when item is selected from Attendance spinner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttendanceSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Ignored until OnResume so attaching adapters and restoring selections during setup
            // does not write to the record.
            if (isResumeCalled)
            {
                // While not observed nothing is written here, since DisplayApplyCoatLayout has
                // already fixed the value; positions index into Attendance, the observed list.
                if (!sM_IR_InspectionRecords.NoSurvey)
                {
                    // The placeholder stores a null attendance and shows the required dagger; a
                    // real choice stores its id and hides the dagger.
                    if (Attendance[e.Position].Value == "Select")
                    {
                        attendanceSpinner.SetSelection(e.Position);
                        sM_IR_InspectionRecords.Attendance = null;
                        imgDaggerAttendance.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        sM_IR_InspectionRecords.Attendance = Attendance[e.Position].ReferenceCodeId;
                        imgDaggerAttendance.Visibility = ViewStates.Invisible;
                    }
                }
                // The first attendance event on a coat-apply record without ambient conditions
                // seeds one entry stamped with the current hour and minute and a non-negative id
                // from Random.Next.
                if (baseController is CoatApplyController && baseController.sM_IR_InspectionRecords.AmbientCondition == null)
                {
                    long ambID = new Random().Next();
                    baseController.sM_IR_InspectionRecords.AmbientCondition = new ObservableCollection<AmbientConditionsBO>();
                    baseController.sM_IR_InspectionRecords.AmbientCondition.Add(new AmbientConditionsBO
                    {
                        AmbientConditionsid = ambID,
                        Hrs = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0),
                        IsDeleted =false ,
                        MeasuredDuringDayNight = 2289
                    });
                }
                // Same deferred restyling as the not-observed spinner, 50 ms after the selection.
                Action runnable = () =>
                 {
                     attendanceSpinner.GetChildAt(0)?.SetBackgroundResource(Resource.Drawable.MandatoryPhotoDescriptionBackground);
                 };
                h.PostDelayed(runnable, 50);
            }
        }

        /// <summary>
        /// To populate already selected value from inspection record
        /// </summary>
        private void PopulateAttendanceData()
        {
            // Selects the spinner item matching the stored attendance, searching Attendance when
            // observed and UnObservedAttendance otherwise; nothing changes when attendance is null
            // or not found.
            if (sM_IR_InspectionRecords.Attendance != null)
            {
                if (!sM_IR_InspectionRecords.NoSurvey)
                {
                    for (int i = 0; i < Attendance.Count; i++)
                    {
                        if (Attendance[i].ReferenceCodeId == sM_IR_InspectionRecords.Attendance)
                        {
                            attendanceSpinner.SetSelection(i);
                            break;
                        }
                    }
                    return;
                }
                for (int i = 0; i < UnObservedAttendance.Count; i++)
                {
                    if (UnObservedAttendance[i].ReferenceCodeId == sM_IR_InspectionRecords.Attendance)
                    {
                        attendanceSpinner.SetSelection(i);
                        break;
                    }
                }
            }
        }
       
        /// <summary>
        /// This method is used to enable duration
        /// </summary>
        private void EnableDuration()
        {
            // Enables the duration controls at full opacity. The dagger shows when both boxes read
            // "00" or both are empty; e.g. "00" and "15" hide it.
            SetDurationButtonEnabled(true);
            DurationFieldGreyed(1f);
            if ((txtDurationTime.Text == "00" && txtDurationMinutes.Text == "00") || (txtDurationTime.Text.Length == 0 && txtDurationMinutes.Text.Length == 0))
            {
                imgDaggerDuration.Visibility = ViewStates.Visible;
            }
            else
            {
                imgDaggerDuration.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// This method is used to enable attendees
        /// </summary>
        private void EnableAttendees()
        {
            // Re-enables the attendee picker and restores the cached attendesName; the dagger
            // shows only when that leaves the label empty.
            popupbutton.Enabled = true;
#pragma warning disable CS0618 // Type or member is obsolete
            popupbutton.SetBackgroundResource(Resource.Drawable.popupbuttonnew);
#pragma warning restore CS0618 // Type or member is obsolete
            txtSelectedAttendees.Text = attendesName;
            popupbutton.Alpha = 1f;
            txtSelectedAttendees.Text = attendesName;
            if (txtSelectedAttendees.Text.Length > 0)
            {
                imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
            }
            else
            {
                imgDaggerValdalorAttendees.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// To manage UI and data on uncheck of NA Duration checkbox
        /// </summary>
        private void DisableDuration()
        {
            // Writing "00" into both boxes raises their TextChanged handler, which stores a zero
            // Duration once the row is resumed.
            imgDaggerDuration.Visibility = ViewStates.Gone;
            SetDurationButtonEnabled(false);
            DurationFieldGreyed(.5f);
            txtDurationTime.Text = "00";
            txtDurationMinutes.Text = "00";
        }

        /// <summary>
        /// To manage UI and data on uncheck of NA Attendees checkbox
        /// </summary>
        private void DisableAttendees()
        {
            // Locks the attendee picker and leaves the label blank; attendesName is kept so
            // EnableAttendees can restore it.
            popupbutton.Enabled = false;
            txtSelectedAttendees.Enabled = false;
            txtSelectedAttendees.Text = "N/A";
            popupbutton.Alpha = .5f;
            txtSelectedAttendees.Enabled = false;
            txtSelectedAttendees.Text = String.Empty;
            imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// To return view to the calling class
        /// </summary>
        /// <returns></returns>
        public override View GetView()
        {
            return view;
        }

        #region #Event handler region

        /// <summary>
        /// To perform actions on check of not assigned checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotAssignedCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            
            // Once resumed, NAAttendees follows the box: checking greys the picker, unchecking
            // restores the last saved names.
            if (isResumeCalled)
            {
                if (notAssignedCheckBox.Checked)
                {
                    DisableAttendees();
                    sM_IR_InspectionRecords.NAAttendees = true;
                }
                else
                {
                    EnableAttendees();
                    sM_IR_InspectionRecords.NAAttendees = false;
                }
            }
        }

        /// <summary>
        /// To perform actions on check of na duration checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NADurationCheckBox_CheckChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
          
            // Checking stores a zero duration on top of the "00" text DisableDuration writes;
            // unchecking only re-enables the fields, so the duration stays zero until edited.
            if (isResumeCalled)
            {
                if (nADurationCheckBox.Checked)
                {
                    sM_IR_InspectionRecords.NADuration = true;
                    DisableDuration();
                    sM_IR_InspectionRecords.Duration = TimeSpan.Zero;
                }
                else
                {
                    sM_IR_InspectionRecords.NADuration = false;
                    EnableDuration();
                }
            }
        }

        #endregion #Event handler region

        /// <summary>
        /// Popup the default value as of now
        /// </summary>
        private void PopulateDefaultData()
        {
            // Start time first, then duration. The two boxes of each pair are set one after the
            // other, so while resumed their handlers can save intermediate values before the final
            // one. Only these two controller types have their flag reset here; OnResume restores
            // the captured flags regardless.
            PopulateStartTime();
            PopulateDuration();
            if (baseController is SurfacePrepController)
                ((SurfacePrepController)baseController).hasChanged = false;
            else if (baseController is CoatApplyController)
                ((CoatApplyController)baseController).hasChanged = false;
        }

        /// <summary>
        /// In order to populate the start time
        /// </summary>
        private void PopulateDuration()
        {

            // A null duration leaves the boxes untouched. Each part is zero-padded to two digits,
            // e.g. 1 h 5 min shows "01" and "05". Only the Hours and Minutes components are shown.
            if (sM_IR_InspectionRecords.Duration != null)
            {
                TimeSpan duration = (TimeSpan)sM_IR_InspectionRecords.Duration;
                txtDurationMinutes.Text = duration.Minutes.ToString();
                if (txtDurationMinutes.Text.Length == 1)
                {
                    txtDurationMinutes.Text = "0" + duration.Minutes.ToString();
                }
                txtDurationTime.Text = duration.Hours.ToString();
                if (txtDurationTime.Text.Length == 1)
                {
                    txtDurationTime.Text = "0" + duration.Hours.ToString();
                }
            }

           
        }

        /// <summary>
        /// In order to populate the start time
        /// </summary>
        private void SetDefaultDuration()
        {
            // Fills 00:15 into the duration boxes and stores a 15-minute Duration on the record.
            txtDurationMinutes.Text = "15";
            txtDurationTime.Text = "00";
            string minutes = txtDurationMinutes.Text.Trim();
            string hours = txtDurationTime.Text.Trim();
            if (minutes.Equals("") || hours.Equals(""))
            {
                return;
            }
            int min = int.Parse(minutes);
            int hour = int.Parse(hours);
            TimeSpan time = new TimeSpan(hour, min, 0);
            sM_IR_InspectionRecords.Duration = time;
        }


        /// <summary>
        /// In order to populate the start time
        /// </summary>
        private void PopulateStartTime()
        {
            // DefaultHoursandMins runs first. The boxes are then filled from StartTime,
            // zero-padded like the duration, e.g. 9:30 shows "09" and "30"; a null StartTime
            // leaves the boxes as they are.
            defaultStartTime.DefaultHoursandMins();
            if (baseController.sM_IR_InspectionRecords.StartTime != null)
            {
                TimeSpan time = (TimeSpan)sM_IR_InspectionRecords.StartTime;
                txtMinutes.Text = time.Minutes.ToString();
                if (txtMinutes.Text.Length == 1)
                {
                    txtMinutes.Text = "0" + time.Minutes.ToString();
                }
                txtTime.Text = time.Hours.ToString();
                if (txtTime.Text.Length == 1)
                {
                    txtTime.Text = "0" + time.Hours.ToString();
                }
            }
        }

        /// <summary>
        /// This will open calendar fragment
        /// </summary>
        private void openCalenderClick()
        {
            // Hides the keyboard before the picker opens, using the focused view's token, or the
            // window's root view when nothing has focus.
            if (activity != null && activity.CurrentFocus != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)activity?.GetSystemService(Context.InputMethodService);
                inputMethodManager?.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            else if (activity != null)
            {
                InputMethodManager inputMethodManager = (InputMethodManager)activity?.GetSystemService(Context.InputMethodService);
                inputMethodManager?.HideSoftInputFromWindow(activity.Window?.DecorView?.RootView?.WindowToken, HideSoftInputFlags.NotAlways);
            }
            // On pick, only the date part is stored; hours-since and start-time validation are
            // rerun because both depend on the date.
            DatePickerFragment pickDate = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                imgDaggerStartDate.Visibility = ViewStates.Gone;
                txtDateTime.Text = time.ToString(ResourceConstants.DateFormat);
                sM_IR_InspectionRecords.InspectionDate = time.Date;
                openCalender.Clickable = true;
                SetHoursSinceForAC_DC();
                ValidateStartDateAndTime();
            });
            // The picker opens on the date shown in the field, or on today when the field is
            // blank.
            if (string.IsNullOrEmpty(txtDateTime.Text))
            {
                pickDate.UpdateSelectedDate(DateTime.Now);
            }
            else
            {
                pickDate.UpdateSelectedDate(Convert.ToDateTime(txtDateTime.Text));
            }
            // Today is the latest selectable date, so future inspection dates cannot be picked.
            pickDate.SetMaximumDate(DateTime.Now.Date);
            pickDate.Show(activity.FragmentManager, "date");
        }

        /// <summary>
        /// This will for Attendee popup view
        /// </summary>
        /// <param name="view1"></param>
        /// <returns></returns>
        private AlertDialog ShowAttendeesDialog(View view1)
        {
            // Creates and shows the dialog around the given view and returns it so the caller can
            // hook dismissal and close it.
            AlertDialog.Builder dialog = new AlertDialog.Builder(activity);
            dialog.SetView(view1);
            var alert = dialog.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Drawable.DialogBoxBackground);
            alert.Show();
            return alert;
        }

        /// <summary>
        /// This will perform Actions once the Attendee poup is clicked
        /// </summary>
        private void PopupbuttonClick()
        {
            // i counts project members that are already saved attendees; it decides whether
            // select-all starts checked.
            int i = 0;
            LayoutInflater inflater = LayoutInflater.From(activity);
            View view1 = inflater.Inflate(Resource.Layout.PopupAttendesDialogue, null);
            var alert = ShowAttendeesDialog(view1);
            // Any dismissal, including back or an outside tap, makes the attendee button clickable
            // again.
            alert.DismissEvent += (a, b) => { popupbutton.Clickable = true; };
            layoutCheckBox = view1.FindViewById<LinearLayout>(Resource.Id.layoutCheckBox);
            chkbxSelectAll = view1.FindViewById<CheckBox>(Resource.Id.cbxSelectAll);
            // One checkbox per project member, added in list order; the save handler relies on
            // child index j matching sM_Mob_ProjectMembers[j].
            foreach (var data in sM_Mob_ProjectMembers)
            {
                var rootView = inflater.Inflate(Resource.Layout.RowInspectionTimeLineAttendeesCheckBox, null);
                CheckBox checkbox = (CheckBox)rootView;
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                layoutParams.SetMargins(0, 20, 0, 0);
                checkbox.LayoutParameters = layoutParams;
                checkbox.Text = data.Name;
                // With no saved attendees only the current user is pre-checked; otherwise the
                // saved attendees are, matched by EmployeeId.
                if (baseController.GetUser().EmployeeId.Equals(data.EmployeeId) && (sM_IR_InspectionRecords.Attendees == null || sM_IR_InspectionRecords.Attendees.Count == 0))
                {
                    checkbox.Checked = true;
                }
                else
                {
                    checkbox.Checked = false;
                }
                if (sM_IR_InspectionRecords.Attendees != null && sM_IR_InspectionRecords.Attendees.Count > 0)
                {
                    var _name = sM_IR_InspectionRecords.Attendees
                     .Where(x => x.EmployeeId == data.EmployeeId).FirstOrDefault();
                    if (_name != null)
                    {
                        checkbox.Checked = true;
                        i = i + 1;
                    }
                }
                // Select-all starts checked when every member is already an attendee, e.g. 3 of 3.
                // It is set before its handler is attached, so this does not cascade to the member
                // boxes.
                if (i == sM_Mob_ProjectMembers.Count)
                {
                    chkbxSelectAll.Checked = true;
                }
                layoutCheckBox.AddView(rootView);
            }


            Button saveAttendees = view1.FindViewById<Button>(Resource.Id.btnSaveAttendees);
            // Save stays disabled until a member checkbox changes while at least one is checked.
            saveAttendees.Enabled = false;
            Button cancelAttendeessave = view1.FindViewById<Button>(Resource.Id.btnCancelAttendees);
            // With flag 0, select-all sets every member box to its own state. Flag 1 means a
            // member box just unchecked itself and cleared select-all, so the other boxes are left
            // alone; checking select-all still checks every box.
            chkbxSelectAll.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
            {

                if (flag == 0)
                {
                    for (int j = 0; j < layoutCheckBox.ChildCount; j++)
                    {
                        CheckBox childCheckBox = (CheckBox)layoutCheckBox.GetChildAt(j);
                        childCheckBox.Checked = chkbxSelectAll.Checked;
                    }
                }
                else if (flag == 1 && chkbxSelectAll.Checked)
                {
                    for (int j = 0; j < layoutCheckBox.ChildCount; j++)
                    {
                        CheckBox childCheckBox = (CheckBox)layoutCheckBox.GetChildAt(j);
                        childCheckBox.Checked = chkbxSelectAll.Checked;
                    }
                }
                flag = 0;
            };

            for (int i1 = 0; i1 < layoutCheckBox.ChildCount; i1++)
            {
                CheckBox checkBox = (CheckBox)layoutCheckBox.GetChildAt(i1);
                // Each member box recounts the checked boxes after its change: none disables save,
                // all of them checks select-all, and any checked enables save.
                checkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
                {
                    int j = 0;

                    if (!checkBox.Checked)
                    {
                        flag = 1;
                        chkbxSelectAll.Checked = false;
                    }

                    for (int i = 0; i < layoutCheckBox.ChildCount; i++)
                    {
                        CheckBox childCheckBox = (CheckBox)layoutCheckBox.GetChildAt(i);

                        if (childCheckBox.Checked)
                        {
                            j = j + 1;
                        }
                    }
                    if (j == 0)
                    {
                        saveAttendees.Enabled = false;
                    }
                    else if (j == layoutCheckBox.ChildCount)
                    {
                        chkbxSelectAll.Checked = true;
                    }
                    if (j != 0)
                    {
                        saveAttendees.Enabled = true;
                    }
                };
            }

            // Builds a fresh attendee collection from the checked boxes and replaces the record's
            // attendees with it; the CollectionChanged handler is attached before the adds, so
            // each Add marks the inspection as changed.
            saveAttendees.Click += (a, b) =>
             {
                 popupbutton.Clickable = true;
                 Java.Lang.StringBuilder attendees = new Java.Lang.StringBuilder();
                 ObservableCollection<AttendeesBO> attendeesBOs = new ObservableCollection<AttendeesBO>();
                 attendeesBOs.CollectionChanged += this.Attendees_CollectionChanged;
                 for (int i = 0; i < layoutCheckBox.ChildCount; i++)
                 {
                     CheckBox childCheckBox = (CheckBox)layoutCheckBox.GetChildAt(i);
                     if (childCheckBox.Checked)
                     {
                         AttendeesBO attendeesBO = new AttendeesBO();
                         attendeesBO.Name = sM_Mob_ProjectMembers[i].Name;
                         attendeesBO.ProjectTSSpecsId = sM_Mob_ProjectMembers[i].PersonId;
                         attendeesBO.InspectionRecordsID = sM_IR_InspectionRecords.InspectionRecordsID;
                         attendeesBO.isDelete = false;
                         attendeesBOs.Add(attendeesBO);
                         attendees.Append(childCheckBox.Text + ", ");
                     }
                 }
                 // An empty selection shows the localized "Person" error through the activity and
                 // keeps the dialog open.
                 if (attendees.ToString().Trim().Length < 1)
                 {
                     ((SequentialInspectionProcess)activity).ShowErrorView(Utility.GetLocalizedString(activity.BaseContext, "Person"));
                     return;
                 }
                 // Removes the final ", ", e.g. "A, B, " becomes "A, B", and caches the label in
                 // attendesName.
                 attendees = attendees.Delete(attendees.Length() - 2, attendees.Length());
                 txtSelectedAttendees.Text = attendees.ToString();
                 attendesName = txtSelectedAttendees.Text;
                 sM_IR_InspectionRecords.Attendees = attendeesBOs;
                 imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
                 DismissAlert(alert);
             };
            cancelAttendeessave.Click += (a, b) =>
             {
                 popupbutton.Clickable = true;
                 DismissAlert(alert);
             };
        }

        /// <summary>
        /// Dismiss Alert window
        /// </summary>
        /// <param name="alert"></param>
        private void DismissAlert(AlertDialog alert)
        {
            // Dismisses only a dialog that is still showing.
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }

        /// <summary>
        /// To update time value on click of up button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAFPTimeup_Click(object sender, EventArgs e)
        {
            // Shared by the start-time hour up and down buttons; the sender's Id selects the
            // direction, and the returned hours and minutes are written back to both boxes.
            Button button = (sender as Button);
            var myButton = button as View;

            string[] returnResult;
            var minutes = txtMinutes.Text.ToString().Trim();
            var time = txtTime.Text.ToString().Trim();


            if (myButton.Id == Resource.Id.btnAFPTimeup)
            {
                returnResult = hoursandmins.TimeHourChangeInspection(time, minutes, true);
                txtMinutes.Text = returnResult[1];
                txtTime.Text = returnResult[0];
            }
            if (myButton.Id == Resource.Id.btnAFPTimeDown)
            {
                returnResult = hoursandmins.TimeHourChangeInspection(time, minutes, false);
                txtMinutes.Text = returnResult[1];
                txtTime.Text = returnResult[0];
            }
            // Writing the boxes also raises their TextChanged handler, which saves the start time
            // once resumed; the daggers are refreshed here as well.
            CheckIFItsZero();
        }

        /// <summary>
        /// To update minute value on click of up button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAFPMinuteup_Click(object sender, EventArgs e)
        {
            // Same pattern for start-time minutes, stepping by 15 through ChangeTime.
            Button button = (sender as Button);
            var myButton = button as View;

            string[] returnResult;
            var minutes = txtMinutes.Text.ToString().Trim();
            var time = txtTime.Text.ToString().Trim();

            if (myButton.Id == Resource.Id.btnAFPTimeMinutesUp)
            {
                returnResult = hoursandmins.ChangeTime(time, minutes, true, 15);
                txtMinutes.Text = returnResult[1];
                txtTime.Text = returnResult[0];
            }
            if (myButton.Id == Resource.Id.btnAFPTimeMinutesDown)
            {
                returnResult = hoursandmins.ChangeTime(time, minutes, false, 15);
                txtMinutes.Text = returnResult[1];
                txtTime.Text = returnResult[0];
            }
            CheckIFItsZero();
        }

        /// <summary>
        /// To update Duration Hours value on click of up button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAFPDurationTimeUP_Click(object sender, EventArgs e)
        {
            // Same hour stepping applied to the duration boxes.
            Button button = (sender as Button);
            var myButton = button as View;

            string[] returnResult;
            var minutes = txtDurationMinutes.Text.ToString().Trim();
            var time = txtDurationTime.Text.ToString().Trim();

            if (myButton.Id == Resource.Id.btnAFPDurationTimeUP)
            {
                returnResult = hoursandmins.TimeHourChangeInspection(time, minutes, true);
                txtDurationMinutes.Text = returnResult[1];
                txtDurationTime.Text = returnResult[0];
            }
            //duration - down
            if (myButton.Id == Resource.Id.btnAFPDurationTimeDown)
            {
                returnResult = hoursandmins.TimeHourChangeInspection(time, minutes, false);
                txtDurationMinutes.Text = returnResult[1];
                txtDurationTime.Text = returnResult[0];
            }
            CheckIFItsZero();
        }

        /// <summary>
        /// To update Duration Minute value on click of up button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAFPDurationMinuteUP_Click(object sender, EventArgs e)
        {
            // Duration minutes stepped by 15 through ChangeTime, in either direction.
            Button button = (sender as Button);
            var myButton = button as View;

            string[] returnResult;
            var minutes = txtDurationMinutes.Text.ToString().Trim();
            var time = txtDurationTime.Text.ToString().Trim();

            if (myButton.Id == Resource.Id.btnAFPDurationMinutesUP)
            {
                returnResult = hoursandmins.ChangeTime(time, minutes, true, 15);
                txtDurationMinutes.Text = returnResult[1];
                txtDurationTime.Text = returnResult[0];
            }
            if (myButton.Id == Resource.Id.btnAFPDurationMinutesDown)
            {
                returnResult = hoursandmins.ChangeTime(time, minutes, false, 15);
                txtDurationMinutes.Text = returnResult[1];
                txtDurationTime.Text = returnResult[0];
            }
            CheckIFItsZero();
        }

        /// <summary>
        /// To check the values of start time and duration time after the value changed.
        /// </summary>
        private void CheckIFItsZero()
        {
            // The start-time dagger shows when either the hour or the minute box is empty.
            if (txtTime.Text.Length == 0 || txtMinutes.Text.Length == 0)
            {
                imgDaggerStartTime.Visibility = ViewStates.Visible;
            }
            else
            {
                imgDaggerStartTime.Visibility = ViewStates.Gone;
            }

            // NA duration always hides the duration dagger. Otherwise it shows for a null
            // Duration, for "00"/"00", or for an empty hour box.
            if (!sM_IR_InspectionRecords.NADuration)
            {
                if (sM_IR_InspectionRecords.Duration == null ||
                    (txtDurationTime.Text == "00" && txtDurationMinutes.Text == "00") ||
                    txtDurationTime.Text.Length == 0 || txtDurationTime.Text.Length == 0)
                {
                    imgDaggerDuration.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgDaggerDuration.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                imgDaggerDuration.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// To handle actions once the text is changed in txtMinutes box and txtTime box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMinutes_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Once resumed, SaveStartTime runs first so the daggers, hours-since and date-time
            // validation below read the new StartTime.
            if (isResumeCalled)
            {
                SaveStartTime();
                CheckIFItsZero();
                SetHoursSinceForAC_DC();
                ValidateStartDateAndTime();
            }
            
        }

        /// <summary>
        /// To save the start time and also in timeout task calculations
        /// </summary>
        private void SaveStartTime()
        {
            // Both boxes empty stores null. A box that is empty or not a number counts as 0,
            // because a failed TryParse leaves its output at 0; e.g. hours "" and minutes "30"
            // give 00:30.
            var minutes = txtMinutes.Text.ToString().Trim();
            var time = txtTime.Text.ToString().Trim();
            int min = 0;
            int hour = 0;
            if (minutes.Equals("") && time.Equals(""))
            {
                sM_IR_InspectionRecords.StartTime = null;
                return;
            }
            if (int.TryParse(time, out hour))
            {
                hour = int.Parse(time);
                // An out-of-range hour is reset to 0 and the box to "00" with the cursor at the
                // end, e.g. "25" becomes 00; that assignment raises this handler again, which
                // saves the corrected value.
                if (hour > 23 || hour < 0)
                {
                    hour = 0;
                    txtTime.Text = "00";
                    txtTime.SetSelection(txtTime.Text.Length);
                }
            }
            if (int.TryParse(minutes, out min))
            {
                min = int.Parse(minutes);
                // Minutes above 59 get the same reset to 0 and "00".
                if (min > 59 || min < 0)
                {
                    min = 0;
                    txtMinutes.Text = "00";
                    txtMinutes.SetSelection(txtMinutes.Text.Length);
                }
            }
            TimeSpan value = new TimeSpan(hour, min, 0);
            sM_IR_InspectionRecords.StartTime = value;
        }

        /// <summary>
        /// To handle actions once the text is changed in DuarationMinutes box and DuartionTime box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtDurationTime_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Once resumed, saves the duration and refreshes daggers and hours-since; unlike start
            // time, no date-time validation runs.
            if (isResumeCalled)
            {
                SaveDuration();
                CheckIFItsZero();
                SetHoursSinceForAC_DC();
            }
            
        }

        /// <summary>
        /// To Set the HoursSince value in C&I 
        /// </summary>
        private void SetHoursSinceForAC_DC()
        {
            // Only coat-apply and coat-dry records with a start time get a computed HrsSince,
            // keyed by the task type code; every other case stores "N/A".
            if (baseController.GetType() == typeof(CoatApplyController) || baseController.GetType() == typeof(CoatDryController))
            {
                if (sM_IR_InspectionRecords.StartTime != null)
                {
                    sM_IR_InspectionRecords.HrsSince = sIRCommonController.CalculateHoursSince(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode), sM_IR_InspectionRecords);
                    return;
                }
            }
            sM_IR_InspectionRecords.HrsSince = "N/A";
        }

        /// <summary>
        /// To save the Duration and also in timeout task calculations
        /// </summary>
        private void SaveDuration()
        {
            var minutes = txtDurationMinutes.Text.ToString().Trim();
            var time = txtDurationTime.Text.ToString().Trim();
            // Both boxes empty stores null; a single empty box is read as "00", e.g. hours "" and
            // minutes "45" give 00:45.
            if (string.IsNullOrEmpty(minutes) && string.IsNullOrEmpty(time))
            {
                sM_IR_InspectionRecords.Duration = null;
                return;
            }
            if (string.IsNullOrEmpty(minutes) || string.IsNullOrEmpty(time))
            {
                if (string.IsNullOrEmpty(minutes))
                {
                    minutes = "00";
                }
                else
                {
                    time = "00";
                }
            }
            var min = int.Parse(minutes);
            var hour = int.Parse(time);
            // Minutes above 59 or hours above 23 reset to 0 and rewrite the box as "00", which
            // raises this handler again with the corrected text.
            if (min > 59 || min < 0)
            {
                min = 0;
                txtDurationMinutes.Text = "00";
                txtDurationMinutes.SetSelection(txtDurationMinutes.Text.Length);
            }
            if (hour > 23 || hour < 0)
            {
                hour = 0;
                txtDurationTime.Text = "00";
                txtDurationTime.SetSelection(txtDurationTime.Text.Length);
            }
            TimeSpan newTime = new TimeSpan(hour, min, 0);
            sM_IR_InspectionRecords.Duration = newTime;
        }

        /// <summary>
        /// To set the view according to the inspection record value
        /// </summary>
        public void SetInspectionData()
        {
            // Copies the record's three flags into the checkboxes. When this runs after OnResume
            // has set isResumeCalled, a checkbox whose state differs raises its handler and
            // applies that change to the record.
            notObservedCheckBox.Checked = sM_IR_InspectionRecords.NoSurvey;
            nADurationCheckBox.Checked = sM_IR_InspectionRecords.NADuration;
            notAssignedCheckBox.Checked = sM_IR_InspectionRecords.NAAttendees;
            // Then visibility, the saved reason, the attendance dropdown and the daggers are
            // brought in line with the record.
            SetViewVisibilityOnNotObserved(sM_IR_InspectionRecords.NoSurvey);
            NotObservedDropDown();
            DisplayApplyCoatLayout();
            CheckIFItsZero();
        }
        
        /// <summary>
        /// To validate the Start DateandTime
        /// </summary>
        private void  ValidateStartDateAndTime()
        {
            /*For Successful validations. + Message*/
            if (sM_IR_InspectionRecords.InspectionDate != null)
            {
                // Validation runs only when both a date and a start time are set; otherwise the
                // date-time error is hidden.
                if(sM_IR_InspectionRecords.StartTime != null)
                {
                    // Each controller type has its own ExceptionList: it is cleared,
                    // ValidateStartTime runs with the task type's reference code, and the first
                    // message, if any, is kept. For a controller of any other type the message
                    // stays empty and the error is hidden.
                    startTimeValidationMessage = string.Empty;
                    if (baseController is AFPController currentBaseAFPController)
                    {
                        currentBaseAFPController.ExceptionList.Clear();
                        currentBaseAFPController.ValidateStartTime(referenceCode);
                        if (currentBaseAFPController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentBaseAFPController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is FWCController currentBaseFWCController)
                    {
                        currentBaseFWCController.ExceptionList.Clear();
                        currentBaseFWCController.ValidateStartTime(referenceCode);
                        if (currentBaseFWCController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentBaseFWCController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is CCSController currentBaseCCSController)
                    {
                        currentBaseCCSController.ExceptionList.Clear();
                        currentBaseCCSController.ValidateStartTime(referenceCode);
                        if (currentBaseCCSController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentBaseCCSController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is SurfacePrepController currentSurfacePrepController)
                    {
                        currentSurfacePrepController.ExceptionList.Clear();
                        currentSurfacePrepController.ValidateStartTime(referenceCode);
                        if (currentSurfacePrepController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentSurfacePrepController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is CoatApplyController currentCoatApplyController)
                    {
                        currentCoatApplyController.ExceptionList.Clear();
                        currentCoatApplyController.ValidateStartTime(referenceCode);
                        if (currentCoatApplyController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentCoatApplyController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is CoatDryController currentCoatDryController)
                    {
                        currentCoatDryController.ExceptionList.Clear();
                        currentCoatDryController.ValidateStartTime(referenceCode);
                        if (currentCoatDryController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentCoatDryController.ExceptionList[0].Text;
                        }
                    }
                    else if (baseController is FinalInspectionController currentFinalInspectionController)
                    {
                        currentFinalInspectionController.ExceptionList.Clear();
                        currentFinalInspectionController.ValidateStartTime(referenceCode);
                        if (currentFinalInspectionController.ExceptionList.Count > 0)
                        {
                            startTimeValidationMessage = currentFinalInspectionController.ExceptionList[0].Text;
                        }
                    }
                    DisplayErrorMessages();
                }
                else
                {
                    txtDateTimeError.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                txtDateTimeError.Visibility = ViewStates.Gone;
            }
        }
        private void DisplayErrorMessages()
        {
            // The error is shown only for a non-empty message; the text is assigned either way.
            if (string.IsNullOrEmpty(startTimeValidationMessage))
            {
                txtDateTimeError.Visibility = ViewStates.Gone;
            }
            else
            {
                txtDateTimeError.Visibility = ViewStates.Visible;
            }
            txtDateTimeError.Text = startTimeValidationMessage;
        }

        private void PopulateDataToNotObservedDropdown()
        {
            
        }

        /// <summary>
        /// To display the timeline view in greyed out format and also disable all the fields
        /// </summary>
        private void DisableAllFields()
        {
            // Applied to published records: disables the date, attendee, time, duration, checkbox
            // and dropdown inputs, greys them to half opacity, and hides the daggers and mandatory
            // mark.
            openCalender.Enabled = false;
            popupbutton.Enabled = false;
#pragma warning disable CS0618 // Type or member is obsolete
            popupbutton.SetBackgroundResource(Resource.Drawable.popupbuttonnewdisabled);
            calendarbutton.SetBackgroundResource(Resource.Drawable.calenderbuttonselector);
#pragma warning restore CS0618 // Type or member is obsolete
            btnAFPTimeup.Enabled = false;
            btnAFPTimeDown.Enabled = false;
            btnAFPTimeMinutesUp.Enabled = false;
            btnAFPTimeMinutesDown.Enabled = false;
            SetDurationButtonEnabled(false);
            notObservedCheckBox.Enabled = false;
            notAssignedCheckBox.Enabled = false;
            nADurationCheckBox.Enabled = false;
            _mNotObservedDropDownImg.Enabled = false;
            notObservedSpinner.Enabled = false;
            attendanceSpinner.Enabled = false;
            imgDaggerDuration.Visibility = ViewStates.Gone;
            imgDaggerStartTime.Visibility = ViewStates.Gone;
            imgDaggerValdalorAttendees.Visibility = ViewStates.Gone;
            mandatoryMark.Visibility = ViewStates.Gone;
            txtTime.Enabled = false;
            txtMinutes.Enabled = false;
            btnAFPTimeup.Alpha = .5f;
            btnAFPTimeDown.Alpha = .5f;
            btnAFPTimeMinutesUp.Alpha = .5f;
            btnAFPTimeMinutesDown.Alpha = .5f;
            popupbutton.Alpha = .5f;
            txtTime.Alpha = .5f;
            txtMinutes.Alpha = .5f;
            txtDateTime.Alpha = .5f;
            notObservedSpinner.Alpha = .5f;
            attendanceSpinner.Alpha = .5f;
            DurationFieldGreyed(.5f);
        }

        /// <summary>
        /// To enable or disable duration button based on the input
        /// </summary>
        /// <param name="isEnabled"></param>
        private void SetDurationButtonEnabled(bool isEnabled)
        {
            // Sets enablement only; opacity is handled separately by DurationFieldGreyed, and
            // callers pair the two as needed.
            btnAFPDurationTimeUP.Enabled = isEnabled;
            btnAFPDurationTimeDown.Enabled = isEnabled;
            btnAFPDurationMinutesUP.Enabled = isEnabled;
            btnAFPDurationMinutesDown.Enabled = isEnabled;
            txtDurationTime.Enabled = isEnabled;
            txtDurationMinutes.Enabled = isEnabled;
        }
        /// <summary>
        /// To grey out the duration fields based on the alpha value
        /// </summary>
        /// <param name="_alphaVal"></param>
        private void DurationFieldGreyed(float _alphaVal)
        {
            // Alpha 1 marks the duration controls as active and 0.5 as greyed out.
            btnAFPDurationTimeUP.Alpha = _alphaVal;
            btnAFPDurationTimeDown.Alpha = _alphaVal;
            btnAFPDurationMinutesUP.Alpha = _alphaVal;
            btnAFPDurationMinutesDown.Alpha = _alphaVal;
            txtDurationTime.Alpha = _alphaVal;
            txtDurationMinutes.Alpha = _alphaVal;
        }

        public override void OnPause()
        {
            // Clearing the flag stops the row's change handlers from writing to the record until
            // the next OnResume.
            base.OnPause();
            isResumeCalled = false;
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
        #endregion Methods
    }
}
