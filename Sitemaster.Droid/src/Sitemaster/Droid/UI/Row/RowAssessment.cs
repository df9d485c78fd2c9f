/*
 * Shows three cascading dropdowns (core assessment, action taken by the contractor, client
 * involvement) and writes each choice's ReferenceCodeId into the controller's InspectionRecordBO.
 * Every list comes from a controller fetch keyed by the record's no-survey reason code or else
 * SMCoatingId, and starts with a "Select" placeholder, so spinner position minus one is the index
 * passed to the next fetch down. OnCreateView and OnResume run PopulateSpinners, which loads
 * through PrepareData and restores stored answers. The ItemSelected handlers reload the lists
 * below whichever spinner changed. A single real option is filled in automatically.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Sitemaster.Controllers;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace Sitemaster.Droid.UI.Row
{
    public class RowAssessment : BaseRow
    {
        /// <summary>
        /// Placeholder text put at index 0 of every list. The handlers compare an item's Value to
        /// it to tell the placeholder from a real option, so a real option with this same Value
        /// would be treated as the placeholder.
        /// </summary>
        const string Select = "Select";
        /// <summary>
        /// Lookup id passed to the three fetch methods whenever the record is not a no-survey with
        /// a reason code; otherwise the reason code is passed in its place.
        /// </summary>
        const int SMCoatingId = 5000;

        private Activity activity;
        private View view;

        public RowAssessment() : base() { }

        private BaseController baseController;

        public RowAssessment(Activity _activity, BaseController baseController)
            : base()
        {
            this.activity = _activity;
            this.baseController = baseController;
            sM_IR_InspectionRecords = this.baseController.sM_IR_InspectionRecords;

            // Subscribes on the static CurrentInstance, so that instance must exist before this
            // row is built.
            RowInspectionTimelines.CurrentInstance.NotobservedClicked += onNotObservedClicked;
        }

        private void onNotObservedClicked()
        {
            // Starts PrepareData without awaiting it. It refetches the lists and may fill
            // single-option answers into the record, but it touches no spinner or adapter.
            PrepareData();
        }

        /// <summary>
        /// The controller's record object. Every answer chosen in this row is written straight into
        /// it.
        /// </summary>
        private InspectionRecordBO sM_IR_InspectionRecords;
        private Spinner SpinnerAssessmentCore;
        private Spinner SpinnerAssessmentActionTaken, SpinnerAssessmentClientInvolvement;
        private ImageButton imgDropDownClientInvolvement, imgDropDownActiontaken,
            imgDropDownCoreAssessment;
        private TextView _mTxtMandatoryCore, _mTxtMandatoryAction;
        /// <summary>
        /// Each list holds the placeholder at 0 followed by real options. Handlers index these
        /// lists by spinner position, so each list and its spinner's adapter must stay in step.
        /// </summary>
        private List<SM_SYS_ReferenceCodes> CoreAssessmentList;
        private List<SM_SYS_ReferenceCodes> ActionTakenByContractorList;
        private List<SM_SYS_ReferenceCodes> ClientInvovementList;

        /// <summary>
        /// Runs the delayed selection and text-colour actions posted by ActionTakenSelection and
        /// the Enable/Disable helpers.
        /// </summary>
        Handler handler = new Handler();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The flag is read here and written back below, so the setup done synchronously in
            // this method leaves the controller's changed state as it was.
            bool hasChanged = baseController.GetHasChangedFromBaseController();

            this.view = activity.LayoutInflater.Inflate(Resource.Layout.activity_assessment, null);

            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            // Must run before FindViews, because FindViews builds the adapters on these lists and
            // then calls PopulateSpinners.
            PrepareDataList();
            FindViews();

            // Only the final inspection shows the small "required" labels. The selection handlers
            // later show or hide them, and they touch these fields only for that controller type.
            if (baseController.GetType() == typeof(FinalInspectionController))
            {
                _mTxtMandatoryCore = view.FindViewById<TextView>(Resource.Id._mTxtMandatoryCore);
                _mTxtMandatoryAction = view.FindViewById<TextView>(Resource.Id._mTxtMandatoryAction);
                _mTxtMandatoryCore.Text = activity.GetString(Resource.String.required);
                _mTxtMandatoryAction.Text = activity.GetString(Resource.String.required);

                _mTxtMandatoryCore.SetTextSize(Android.Util.ComplexUnitType.Dip, 8);
                _mTxtMandatoryAction.SetTextSize(Android.Util.ComplexUnitType.Dip, 8);
            }
            baseController.UpdateHasChanged(hasChanged);
            CurrentView = view;
            return view;
        }

        /// <summary>
        /// Inserts a placeholder at the front whatever each list already holds, creating the list
        /// if null. In the no-survey path of PopulateSpinners the lists were just cleared, so each
        /// ends with only the placeholder.
        /// </summary>
        private void PrepareDataList()
        {
            if (CoreAssessmentList == null)
            {
                CoreAssessmentList = new List<SM_SYS_ReferenceCodes>();
            }
            CoreAssessmentList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

            if (ActionTakenByContractorList == null)
            {
                ActionTakenByContractorList = new List<SM_SYS_ReferenceCodes>();
            }
            ActionTakenByContractorList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

            if (ClientInvovementList == null)
            {
                ClientInvovementList = new List<SM_SYS_ReferenceCodes>();
            }
            ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
        }

        /// <summary>
        /// True from OnResume until the action handler sees a real position or an action list with
        /// no real options. While true, a placeholder pick in the action or client spinner keeps
        /// stored answers, and the changed flag is saved and restored around those updates.
        /// </summary>
        bool isResumeCalled = false;
        public override void OnResume()
        {
            base.OnResume();
            isResumeCalled = true;
            bool hasChanged = baseController.GetHasChangedFromBaseController();
            // PopulateSpinners returns to this method at its first pending await, so the flag
            // below is written back at that point, before the lists finish loading.
            PopulateSpinners();

            baseController.UpdateHasChanged(hasChanged);
        }

        public override void DeleteRowData()
        {

        }

        /// <summary>
        /// Must run after the view is inflated and the lists exist. The adapters are built on the
        /// current list objects, and later code that replaces a list passes the new one through
        /// UpdateReferneceData. Once the handlers are subscribed, every later SetSelection that
        /// moves a spinner runs them.
        /// </summary>
        public void FindViews()
        {
            SpinnerAssessmentCore = view.FindViewById<Spinner>(Resource.Id.SpinnerAssessmentCore);
            SpinnerAssessmentActionTaken = view.FindViewById<Spinner>(Resource.Id.SpinnerAssessmentActionTaken);
            SpinnerAssessmentClientInvolvement = view.FindViewById<Spinner>(Resource.Id.SpinnerAssessmentClientInvolvement);

            imgDropDownClientInvolvement = view.FindViewById<ImageButton>(Resource.Id.imgDropDownClientInvolvementButton);
            imgDropDownActiontaken = view.FindViewById<ImageButton>(Resource.Id.imgDropDownActiontakenButton);
            imgDropDownCoreAssessment = view.FindViewById<ImageButton>(Resource.Id.imgDropDownCoreAssessmentButton);

            SpinnerAdaptor adapter = new SpinnerAdaptor(CoreAssessmentList, activity);
            SpinnerAssessmentCore.Adapter = adapter;

            SpinnerAdaptor adapter1 = new SpinnerAdaptor(ActionTakenByContractorList, activity);
            SpinnerAssessmentActionTaken.Adapter = adapter1;

            SpinnerAdaptor adapter2 = new SpinnerAdaptor(ClientInvovementList, activity);
            SpinnerAssessmentClientInvolvement.Adapter = adapter2;

            SpinnerAssessmentCore.ItemSelected += SpinnerAssessmentCore_ItemSelected;
            SpinnerAssessmentActionTaken.ItemSelected += SpinnerAssessmentActionTaken_ItemSelected;
            SpinnerAssessmentClientInvolvement.ItemSelected += SpinnerAssessmentClientInvolvement_ItemSelected;

            PopulateSpinners();
        }

        public override View GetView()
        {
            return view;
        }

        public override void OnBackBtnClick()
        {

        }

        /// <summary>
        /// async void: the caller does not wait for this, and exceptions from the awaits surface on
        /// the UI thread context. Later lines rely on lists that PrepareData fills, so it is
        /// awaited.
        /// </summary>
        private async void PopulateSpinners()
        {
            // Empties the current lists. PrepareData below replaces CoreAssessmentList, while the
            // other two are replaced only where a fetch runs.
            if (CoreAssessmentList != null)
            {
                CoreAssessmentList.Clear();
            }

            if (ActionTakenByContractorList != null)
            {
                ActionTakenByContractorList.Clear();
            }

            if (ClientInvovementList != null)
            {
                ClientInvovementList.Clear();
            }

            // A no-survey record with no reason code has nothing to offer. All three answers are
            // wiped, each list keeps only the placeholder, and every spinner is reset to position
            // 0 and disabled.
            if (sM_IR_InspectionRecords.NoSurvey && sM_IR_InspectionRecords.ReasonCodeForNoSurvey == null)
            {
                sM_IR_InspectionRecords.CoreAssessment = null;
                sM_IR_InspectionRecords.ContractorAction = null;
                sM_IR_InspectionRecords.ClientInvolvement = null;
                PrepareDataList();

                DisableSpinnerData(SpinnerAssessmentCore, imgDropDownCoreAssessment);
                DisableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
                DisableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);
                return;
            }

            // All three start disabled at the placeholder while loading. Each is enabled again
            // only once its list has real options.
            DisableSpinnerData(SpinnerAssessmentCore, imgDropDownCoreAssessment);
            DisableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
            DisableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);

            // PrepareData is awaited, so lines after this see the lists its fetches produce.
            await PrepareData();
            // PrepareData gave CoreAssessmentList a new list object, so the existing adapter is
            // handed it before being notified.
            if (SpinnerAssessmentCore.Adapter != null)
            {
                SpinnerAdaptor adapter = (SpinnerAdaptor)SpinnerAssessmentCore.Adapter;
                adapter.UpdateReferneceData(CoreAssessmentList, "");
                adapter.NotifyDataSetChanged();
            }
            else
            {
                SpinnerAdaptor adapter = new SpinnerAdaptor(CoreAssessmentList, activity);
                SpinnerAssessmentCore.Adapter = adapter;
            }

            if (CoreAssessmentList != null && sM_IR_InspectionRecords != null)
            {
                // Finds the stored core answer's position. That position minus one, leaving out
                // the placeholder, is the index for the action fetch. Example: list [Select, A, B]
                // with B stored gives i = 2, which selects position 2 and loads actions for index
                // 1.
                for (int i = 0; i < CoreAssessmentList.Count; i++)
                {
                    if (CoreAssessmentList[i].ReferenceCodeId == sM_IR_InspectionRecords.CoreAssessment)
                    {
                        SpinnerAssessmentCore.SetSelection(i);
                        ActionTakenByContractorList = await LoadActionTakenByContractor(i - 1);
                        break;
                    }
                }
                // A count of 1 means only the placeholder, so there is nothing to pick.
                if (CoreAssessmentList.Count > 1)
                {
                    EnableSpinnerData(SpinnerAssessmentCore, imgDropDownCoreAssessment);
                }
                else
                {
                    DisableSpinnerData(SpinnerAssessmentCore, imgDropDownCoreAssessment);
                }
            }
            if (baseController.sM_IR_InspectionRecords != null)
            {
                if (baseController.sM_IR_InspectionRecords.CoreAssessment != null)
                {
                    // Pushes the action list to its spinner, then restores or auto-picks the
                    // stored action.
                    PopulateAsssessmentCoreData();
                    ActionTakenSelection();
                }
            }

            if (sM_IR_InspectionRecords != null)
            {
                if (sM_IR_InspectionRecords.ContractorAction != null)
                {
                    if (ClientInvovementList == null)
                    {
                        ClientInvovementList = new List<SM_SYS_ReferenceCodes>();
                        ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
                        PopulateClientInvolvementData();
                    }

                    // A count of 2 is the placeholder plus one action, so the action index is 0
                    // whatever the action spinner shows. Otherwise the spinner's position minus
                    // one is used, and nothing loads while it is still on the placeholder.
                    if (ActionTakenByContractorList.Count == 2)
                    {
                        ClientInvovementList = await LoadClientInvolvement(SpinnerAssessmentCore.SelectedItemPosition - 1, 0);
                        PopulateClientInvolvementData();
                        ClientInvovementSelection();
                    }
                    else if (SpinnerAssessmentActionTaken.SelectedItemPosition > 0)
                    {
                        ClientInvovementList = await LoadClientInvolvement(SpinnerAssessmentCore.SelectedItemPosition - 1, SpinnerAssessmentActionTaken.SelectedItemPosition - 1);
                        PopulateClientInvolvementData();
                        ClientInvovementSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the core list, prefixes the placeholder, and fills in answers that have only one
        /// possible value, going down the chain. A single core option becomes CoreAssessment; then,
        /// with a core stored and no action, a single action becomes ContractorAction, and a single
        /// client option becomes ClientInvolvement. Example: the fetch returns [X], which becomes
        /// [Select, X] with count 2, so X's id is stored and actions load for index 0.
        /// </summary>
        private async Task PrepareData()
        {
            if (CoreAssessmentList == null)
            {
                CoreAssessmentList = new List<SM_SYS_ReferenceCodes>();
            }
            List<SM_SYS_ReferenceCodes> CoreAssRefeneceList;
            // A no-survey record with a reason code looks its options up by that code; every other
            // record uses SMCoatingId.
            if (sM_IR_InspectionRecords.NoSurvey && sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null)
            {
                CoreAssRefeneceList = await baseController.FetchingCoreAssReferneceValues((int)sM_IR_InspectionRecords.ReasonCodeForNoSurvey);
                CoreAssessmentList = CoreAssRefeneceList;
            }
            else
            {
                CoreAssRefeneceList = await baseController.FetchingCoreAssReferneceValues(SMCoatingId);
                CoreAssessmentList = CoreAssRefeneceList;
            }

            CoreAssessmentList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
            if (sM_IR_InspectionRecords.CoreAssessment == null)
            {
                if (CoreAssessmentList.Count == 2)
                {
                    sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[1].ReferenceCodeId;
                    var Contractorreferences = await LoadActionTakenByContractor(0);
                    ActionTakenByContractorList = Contractorreferences;
                }

            }
            if (baseController.sM_IR_InspectionRecords != null)
            {
                if (baseController.sM_IR_InspectionRecords.CoreAssessment != null)
                {
                    // The action list can still be null if nothing has loaded it. A
                    // placeholder-only list keeps the Count checks below valid.
                    if (ActionTakenByContractorList == null)
                    {
                        ActionTakenByContractorList = new List<SM_SYS_ReferenceCodes>();
                        ActionTakenByContractorList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
                    }
                    if (sM_IR_InspectionRecords.ContractorAction == null && ActionTakenByContractorList.Count == 2)
                    {
                        sM_IR_InspectionRecords.ContractorAction = ActionTakenByContractorList[1].ReferenceCodeId;

                        // The core index is the stored core's position less the placeholder, and
                        // action index 0 follows from the single action chosen above.
                        var ClientInvolvement = await LoadClientInvolvement(CoreAssessmentList.FindIndex(x => x.ReferenceCodeId == sM_IR_InspectionRecords.CoreAssessment) - 1, 0);
                        ClientInvovementList = ClientInvolvement;
                        if (ClientInvovementList == null)
                        {
                            ClientInvovementList = new List<SM_SYS_ReferenceCodes>();
                            ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
                        }

                        if (ClientInvovementList.Count == 2)
                        {
                            sM_IR_InspectionRecords.ClientInvolvement = ClientInvovementList[1].ReferenceCodeId;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Index is the core option's position among the real options, that is, spinner position
        /// minus one. The result always has the placeholder at index 0, and a null fetch result
        /// gives a list holding just the placeholder.
        /// </summary>
        async Task<List<SM_SYS_ReferenceCodes>> LoadActionTakenByContractor(int Index)
        {
            List<SM_SYS_ReferenceCodes> ActAssReferenceList;
            if (sM_IR_InspectionRecords.NoSurvey && sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null)
            {
                ActAssReferenceList = await baseController.FetchingActAssReferneceValues((int)sM_IR_InspectionRecords.ReasonCodeForNoSurvey, Index);
            }
            else
            {
                ActAssReferenceList = await baseController.FetchingActAssReferneceValues(SMCoatingId, Index);
            }
            if (ActAssReferenceList == null)
            {
                ActAssReferenceList = new List<SM_SYS_ReferenceCodes>();
            }

            ActAssReferenceList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

            // Only on the coat-apply screen, option texts carrying the [ActualExtent%] token get
            // the extent of the first product whose CoatType is not "SC".
            if (baseController.GetType() == typeof(CoatApplyController) && sM_IR_InspectionRecords.ProductInfo != null)
            {
                // FirstOrDefault gives null when every product is "SC", so the next line checks
                // it before reading.
                var activeProduct = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != "SC").FirstOrDefault();


                if (activeProduct != null && (activeProduct.ActualExtent != null || activeProduct.OtherExtent != null))
                {
                    for (int i = 0; i < ActAssReferenceList.Count; i++)
                    {
                        if (ActAssReferenceList[i].Value.Contains("[ActualExtent%]"))
                        {
                            var temp = ActAssReferenceList[i].Value;
                            // ActualValueOfExtent is used when ActualExtent is set; otherwise
                            // OtherExtent is used as text.
                            var ActualExtent = activeProduct.ActualExtent != null ? activeProduct.ActualValueOfExtent : activeProduct.OtherExtent.ToString();
                            // Keeps the text before the first '[' and after the first ']' and puts
                            // the extent plus " %" between them. Example: "Applied [ActualExtent%]
                            // of area" with extent "80" becomes "Applied 80 % of area". The Value
                            // of the returned item itself is changed.
                            ActAssReferenceList[i].Value = temp.Substring(0, temp.IndexOf("[")) + ActualExtent + " %" + temp.Substring(temp.IndexOf("]") + 1);
                        }
                    }
                }
            }

            return ActAssReferenceList;
        }
        /// <summary>
        /// Shows the stored or only action in the action spinner after the action list has been
        /// pushed to it, and resets the client spinner to its placeholder. It has no await, so
        /// despite being async void it runs to the end before returning.
        /// </summary>
        private async void ActionTakenSelection()
        {
            if (ActionTakenByContractorList != null && sM_IR_InspectionRecords != null)
            {
                bool hasChanged = false;
                if (isResumeCalled)
                {
                    hasChanged = baseController.GetHasChangedFromBaseController();
                }

                // One real option: the client list is cut back to the placeholder and the action
                // is stored directly.
                if (ActionTakenByContractorList.Count == 2)
                {
                    if (ClientInvovementList != null)
                    {
                        ClientInvovementList.Clear();
                        ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
                    }
                    // A Spinner raises no ItemSelected when set to the position it already shows.
                    // Moving to 0 and then, 2 ms later, to 1 changes the position, so the action
                    // handler runs for option 1 and loads the client list even when the spinner
                    // already showed 1.
                    SpinnerAssessmentActionTaken.SetSelection(0);
                    Action action = () => {
                        SpinnerAssessmentActionTaken.SetSelection(1);
                    };
                    handler.PostDelayed(action, 2);

                    SpinnerAssessmentClientInvolvement.SetSelection(0);

                    sM_IR_InspectionRecords.ContractorAction = ActionTakenByContractorList[1].ReferenceCodeId;
                }
                if (ActionTakenByContractorList.Count > 2)
                {
                    if (ClientInvovementList != null)
                    {
                        ClientInvovementList.Clear();
                        ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
                    }

                    SpinnerAssessmentActionTaken.SetSelection(0);
                    SpinnerAssessmentClientInvolvement.SetSelection(0);
                    // A no-survey record without a reason code stays on the placeholder. Otherwise
                    // the stored action, if it is in the list, is selected again.
                    if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null || !sM_IR_InspectionRecords.NoSurvey)
                    {
                        for (int i = 0; i < ActionTakenByContractorList.Count; i++)
                        {
                            if (ActionTakenByContractorList[i].ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction)
                            {
                                SpinnerAssessmentActionTaken.SetSelection(i);
                                sM_IR_InspectionRecords.ContractorAction = ActionTakenByContractorList[i].ReferenceCodeId;
                                EnableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
                                break;
                            }
                        }
                    }
                }
                if (isResumeCalled)
                {
                    baseController.UpdateHasChanged(hasChanged);
                }

                // A count above 1 means at least one real option. DisableSpinnerData also puts the
                // spinner back to position 0.
                if (ActionTakenByContractorList.Count > 1)
                {
                    EnableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
                }
                else
                {
                    DisableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
                }
            }
        }

        /// <summary>
        /// Enables the spinner and its drop-down button and colours the shown item's text light
        /// blue. The recolour is posted 5 ms later, after the current pass ends; GetChildAt(0) is
        /// the selected-item view, and if it is still absent nothing is recoloured. That view must
        /// contain assessmentspinnertext.
        /// </summary>
        private void EnableSpinnerData(Spinner spinner, ImageButton imgDropDown)
        {
            spinner.Enabled = true;
            imgDropDown.Enabled = true;

            Action action = () => {
                View view = spinner.GetChildAt(0);
                if (view != null)
                {
                    var itemtext = view.FindViewById<TextView>(Resource.Id.assessmentspinnertext);
                    itemtext.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.lightBlue));
                }
            };
            handler.PostDelayed(action, 5);
        }

        /// <summary>
        /// Resets the spinner to the placeholder before disabling it, so a position chosen earlier
        /// by the caller is undone. The text turns light grey through the same delayed recolour as
        /// in EnableSpinnerData.
        /// </summary>
        private void DisableSpinnerData(Spinner spinner, ImageButton imgDropDown)
        {
            spinner.SetSelection(0);
            spinner.Enabled = false;

            imgDropDown.Enabled = false;

            Action action = () => {
                View view = spinner.GetChildAt(0);
                if (view != null)
                {
                    var itemtext = view.FindViewById<TextView>(Resource.Id.assessmentspinnertext);
                    itemtext.SetTextColor(AndroidX.Core.Content.ContextCompat.GetColorStateList(this.Context, Resource.Color.lightGrey3));
                }
            };
            handler.PostDelayed(action, 5);
        }


        /// <summary>
        /// Runs for user picks and also when code moves the core spinner. The placeholder clears
        /// all three answers and leaves the lower spinners disabled with placeholder-only lists. A
        /// real option is stored and the action and client spinners are rebuilt from it. Unlike the
        /// other two handlers, this one clears answers on a placeholder pick even while
        /// isResumeCalled is true.
        /// </summary>
        private async void SpinnerAssessmentCore_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerAdaptor)SpinnerAssessmentCore.Adapter).selectedPosition = e.Position;

            if (CoreAssessmentList[e.Position].Value == Select)
            {
                ActionTakenByContractorList.Clear();
                ClientInvovementList.Clear();

                if (ActionTakenByContractorList == null)
                {
                    ActionTakenByContractorList = new List<SM_SYS_ReferenceCodes>();
                }
                ActionTakenByContractorList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

                if (ClientInvovementList == null)
                {
                    ClientInvovementList = new List<SM_SYS_ReferenceCodes>();
                }
                ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

                SpinnerAssessmentActionTaken.SetSelection(0);
                SpinnerAssessmentClientInvolvement.SetSelection(0);

                DisableSpinnerData(SpinnerAssessmentActionTaken, imgDropDownActiontaken);
                DisableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);

                sM_IR_InspectionRecords.CoreAssessment = null;
                sM_IR_InspectionRecords.ContractorAction = null;
                sM_IR_InspectionRecords.ClientInvolvement = null;
                // With the client list down to the placeholder and no action stored, this leaves
                // the client spinner disabled.
                ClientInvovementSelection();

                if (baseController.GetType() == typeof(FinalInspectionController))
                {
                    _mTxtMandatoryCore.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                sM_IR_InspectionRecords.CoreAssessment = CoreAssessmentList[e.Position].ReferenceCodeId;
                baseController.GetHasChangedFromBaseController();
                ActionTakenByContractorList.Clear();

                if (ActionTakenByContractorList == null)
                {
                    ActionTakenByContractorList = new List<SM_SYS_ReferenceCodes>();
                }
                ActionTakenByContractorList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

                // e.Position minus one leaves out the placeholder. The list built just above is
                // replaced by the fetched one.
                var ContractorLIst = await LoadActionTakenByContractor(e.Position - 1);
                ActionTakenByContractorList = ContractorLIst;

                PopulateAsssessmentCoreData();
                // ActionTakenSelection may cut the client list back to the placeholder, so the
                // client spinner is refreshed and re-evaluated after it.
                ActionTakenSelection();

                PopulateClientInvolvementData();
                ClientInvovementSelection();

                if (baseController.GetType() == typeof(FinalInspectionController))
                {
                    _mTxtMandatoryCore.Visibility = ViewStates.Gone;
                }
                baseController.GetHasChangedFromBaseController();
            }
        }

        /// <summary>
        /// Hands the current action list to the action spinner's adapter, creating an adapter if
        /// there is none. It disables the spinner itself when the list holds only the placeholder;
        /// the drop-down button is left as it is.
        /// </summary>
        private void PopulateAsssessmentCoreData()
        {
            if (ActionTakenByContractorList == null)
            {
                ActionTakenByContractorList = new List<SM_SYS_ReferenceCodes>();
            }

            if (SpinnerAssessmentActionTaken.Adapter != null)
            {
                SpinnerAdaptor adapter = (SpinnerAdaptor)SpinnerAssessmentActionTaken.Adapter;
                adapter.UpdateReferneceData(ActionTakenByContractorList, "");
                adapter.NotifyDataSetChanged();
            }
            else
            {
                SpinnerAdaptor adapter = new SpinnerAdaptor(ActionTakenByContractorList, activity);
                SpinnerAssessmentActionTaken.Adapter = adapter;
            }

            if (ActionTakenByContractorList.Count == 1)
            {
                SpinnerAssessmentActionTaken.Enabled = false;
            }
            else
            {
                SpinnerAssessmentActionTaken.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the chosen action and loads client options for (core position - 1, action
        /// position - 1). Example: core at position 2 and action at position 1 fetch with indices 1
        /// and 0.
        /// </summary>
        private async void SpinnerAssessmentActionTaken_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            bool hasChanged = false;
            if (isResumeCalled)
            {
                hasChanged = baseController.GetHasChangedFromBaseController();
            }

            ((SpinnerAdaptor)SpinnerAssessmentActionTaken.Adapter).selectedPosition = e.Position;

            if (ActionTakenByContractorList[e.Position].Value == Select)
            {
                SpinnerAssessmentActionTaken.SetSelection(e.Position);

                // While isResumeCalled is true, the position 0 set by ActionTakenSelection and
                // DisableSpinnerData also lands here, so stored answers are left alone until the
                // refresh ends.
                if (!isResumeCalled)
                {
                    SpinnerAssessmentClientInvolvement.SetSelection(0);
                    ClientInvovementList.Clear();

                    if (ClientInvovementList == null)
                    {
                        ClientInvovementList = new List<SM_SYS_ReferenceCodes>();
                    }
                    ClientInvovementList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });

                    DisableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);

                    sM_IR_InspectionRecords.ContractorAction = null;
                    sM_IR_InspectionRecords.ClientInvolvement = null;
                }

                if (baseController.GetType() == typeof(FinalInspectionController))
                {
                    _mTxtMandatoryAction.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                sM_IR_InspectionRecords.ContractorAction = ActionTakenByContractorList[e.Position].ReferenceCodeId;

                ClientInvovementList = await LoadClientInvolvement(SpinnerAssessmentCore.SelectedItemPosition - 1, e.Position - 1);
                PopulateClientInvolvementData();

                if (baseController.GetType() == typeof(FinalInspectionController))
                {
                    _mTxtMandatoryAction.Visibility = ViewStates.Gone;
                }
            }
            ClientInvovementSelection();
            if (isResumeCalled)
            {
                // Any real position, or a list with no real options, marks the end of the resume
                // refresh, after which placeholder picks clear answers again.
                if (e.Position > 0 || ActionTakenByContractorList.Count == 1)
                {
                    isResumeCalled = false;
                }

                baseController.UpdateHasChanged(hasChanged);
            }
        }

        /// <summary>
        /// Chooses the client spinner's position from the current list and the stored answer. One
        /// real option is selected, and the client handler then stores it; with several options the
        /// stored answer is searched for. The final step enables the spinner only when there are
        /// real options and an action is stored; otherwise DisableSpinnerData resets it to 0,
        /// undoing any earlier selection.
        /// </summary>
        private void ClientInvovementSelection()
        {
            if (ClientInvovementList.Count == 2)
            {
                SpinnerAssessmentClientInvolvement.SetSelection(1);
            }
            if (ClientInvovementList.Count > 2)
            {
                SpinnerAssessmentClientInvolvement.SetSelection(0);
            }
            if (sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null || !sM_IR_InspectionRecords.NoSurvey)
            {
                for (int i = 0; i < ClientInvovementList.Count; i++)
                {
                    if (ClientInvovementList[i].ReferenceCodeId == sM_IR_InspectionRecords.ClientInvolvement)
                    {
                        SpinnerAssessmentClientInvolvement.SetSelection(i);
                        sM_IR_InspectionRecords.ClientInvolvement = ClientInvovementList[i].ReferenceCodeId;
                        EnableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);
                        break;
                    }
                }
            }

            // A count of 1 is the placeholder alone.
            if (ClientInvovementList.Count == 1 || sM_IR_InspectionRecords.ContractorAction == null)
            {
                DisableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);
            }
            else
            {
                EnableSpinnerData(SpinnerAssessmentClientInvolvement, imgDropDownClientInvolvement);
            }
        }


        /// <summary>
        /// Both indices count real options only, so callers pass spinner positions minus one. The
        /// result always has the placeholder at index 0, even when the fetch gives null.
        /// </summary>
        private async Task<List<SM_SYS_ReferenceCodes>> LoadClientInvolvement(int CoreAssessIndex, int ActiontakenIndex)
        {
            List<SM_SYS_ReferenceCodes> ClentAssRefeneceList;
            if (sM_IR_InspectionRecords.NoSurvey && sM_IR_InspectionRecords.ReasonCodeForNoSurvey != null)
            {
                ClentAssRefeneceList = await baseController.FetchingClentAssReferneceValues((int)sM_IR_InspectionRecords.ReasonCodeForNoSurvey, CoreAssessIndex, ActiontakenIndex);
            }
            else
            {
                ClentAssRefeneceList = await baseController.FetchingClentAssReferneceValues(SMCoatingId, CoreAssessIndex, ActiontakenIndex);
            }

            if (ClentAssRefeneceList == null)
            {
                ClentAssRefeneceList = new List<SM_SYS_ReferenceCodes>();
            }
            ClentAssRefeneceList.Insert(0, new SM_SYS_ReferenceCodes() { Value = Select });
            return ClentAssRefeneceList;
        }

        /// <summary>
        /// Same pattern as PopulateAsssessmentCoreData for the client list, but it leaves Enabled
        /// untouched; ClientInvovementSelection decides that.
        /// </summary>
        private void PopulateClientInvolvementData()
        {
            if (SpinnerAssessmentClientInvolvement.Adapter != null)
            {
                SpinnerAdaptor adapter = (SpinnerAdaptor)SpinnerAssessmentClientInvolvement.Adapter;
                adapter.UpdateReferneceData(ClientInvovementList, "");
                adapter.NotifyDataSetChanged();
            }
            else
            {
                SpinnerAdaptor adapter = new SpinnerAdaptor(ClientInvovementList, activity);
                SpinnerAssessmentClientInvolvement.Adapter = adapter;
            }
        }
        /// <summary>
        /// Stores the picked option's id. On the placeholder it clears the answer, unless the
        /// resume refresh is still running.
        /// </summary>
        private void SpinnerAssessmentClientInvolvement_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ((SpinnerAdaptor)SpinnerAssessmentClientInvolvement.Adapter).selectedPosition = e.Position;
            if (ClientInvovementList[e.Position].Value == Select)
            {
                SpinnerAssessmentClientInvolvement.SetSelection(e.Position);

                if (!isResumeCalled)
                {
                    sM_IR_InspectionRecords.ClientInvolvement = null;
                }
            }
            else
            {
                sM_IR_InspectionRecords.ClientInvolvement = ClientInvovementList[e.Position].ReferenceCodeId;
            }
        }

        public override void OnScreenVisible()
        {
        }

        public override void DeletePhoto()
        {

        }
    }
}
