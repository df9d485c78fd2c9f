/*
 * Maps a string key to an ExceptionControl that names Android resource ids for a view, an optional
 * second view, a label, an optional second label and an inner cell, plus a cell index, a control
 * type and the Row or Fragment type that holds them. GetUIControl is the single entry point. It
 * creates a new ExceptionControl, fills only the properties named in the matching case, and
 * returns it. No state is kept between calls and no call order is needed, and a key that matches
 * no case comes back as a freshly constructed object with nothing assigned.
 */
using Android.Views;
using Android.Widget;
using Row = Sitemaster.Droid.UI.Row;
using Fragments = Sitemaster.Droid.UI.Fragments;
using Sitemaster.Models.Common;

namespace Sitemaster.Droid.Utils
{
    /// <summary>
    /// Has no fields or instance members, so the result of GetUIControl depends only on the key
    /// passed in.
    /// </summary>
    public class ErrorMessageMapping
    {
        /// <summary>
        /// The key is matched against the case labels with ordinal, case-sensitive string equality,
        /// so "starttime" does not hit the StartTime case. A null key is legal in a C# string
        /// switch and, like any unknown key, falls past every case. Each call builds a new object,
        /// so a caller can change the result without affecting later lookups. When adding a key,
        /// assign every property the consumer reads for it, because unassigned ones keep whatever
        /// the ExceptionControl constructor leaves.
        /// </summary>
        public static ExceptionControl GetUIControl(string errorConstant)
        {
            // Created before the switch so that every path, including unmatched keys, has an
            // object to return, which means the method never returns null.
            var controlToShow = new ExceptionControl();
            // Each case sets a subset of properties and breaks. There is no default branch, and
            // only the SurfaceProfileValOtherFreeText and SurfaceProfileVal pair shares one body.
            switch (errorConstant)
            {
                #region GeneralPage

                // Among the id properties, only ViewID and LabelId are assigned here;
                // SecondViewId, ViewCellId and ViewCellIndex stay as constructed.
                case "NonSpecEstTotalArea":
                    controlToShow.ViewID = Resource.Id.nonSpecTextBox;
                    controlToShow.LabelId = Resource.Id.nonSpecEstTotalAreaView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowGeneral);
                    break;

                // Sets ViewCellId instead of LabelId, with ViewID timeLL and ViewCellId
                // foulingTypeCodeView. DayNight, the weather and temperature keys and the FI_Amb
                // keys also use timeLL as ViewID under RowAmbientConditionLayout, so ViewID alone
                // does not identify which key produced a result.
                case "FoulingTypeCode":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.ViewCellId = Resource.Id.foulingTypeCodeView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowFoulingCondition);
                    break;

                // StartTime and Duration both set SecondViewId, giving two input ids per key. For
                // example, GetUIControl("StartTime") yields ViewID etHrs, SecondViewId etHrsMins,
                // LabelId inspectionStartTimeTV and TabType RowInspectionTimelines.
                case "StartTime":
                    controlToShow.ViewID = Resource.Id.etHrs;
                    controlToShow.SecondViewId = Resource.Id.etHrsMins;
                    controlToShow.LabelId = Resource.Id.inspectionStartTimeTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowInspectionTimelines);
                    break;

                // Same shape as StartTime under the same TabType, with durationView and
                // durationHrsMins as the two ids and durationTV as the label.
                case "Duration":
                    controlToShow.ViewID = Resource.Id.durationView;
                    controlToShow.SecondViewId = Resource.Id.durationHrsMins;
                    controlToShow.LabelId = Resource.Id.durationTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowInspectionTimelines);
                    break;

                // Plain InspectionDate maps to inspdateView under RowInspectionTimelines, while
                // the _Product and _SPStep variants further down map to other ids and TabTypes, so
                // the exact suffix decides the result.
                case "InspectionDate":
                    controlToShow.ViewID = Resource.Id.inspdateView;
                    controlToShow.LabelId = Resource.Id.inspectionDateTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowInspectionTimelines);
                    break;

                // Sets ViewID, LabelId and ViewCellId together. Its ViewCellId,
                // coreAssessmentView, is the same id that several later keys use as their ViewID.
                case "ReasonCodeForNoSurvey":
                    controlToShow.ViewID = Resource.Id.reasonCodForNoTextBox;
                    controlToShow.LabelId = Resource.Id.reasonConditionTV;
                    controlToShow.ViewCellId = Resource.Id.coreAssessmentView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowInspectionTimelines);
                    break;

                #endregion GeneralPage

                #region NoteandSignOFF

                // The only case whose ViewCellId comes from Resource.Layout rather than
                // Resource.Id, so any code reading ViewCellId for this key receives a layout
                // resource id. ControlType here is LinearLayout rather than View.
                case "Audios":
                    controlToShow.ViewID = Resource.Id.llAudios;
                    controlToShow.ControlType = typeof(LinearLayout);
                    controlToShow.TabType = typeof(Row.RowNotesAudio);
                    controlToShow.ViewCellId = Resource.Layout.InspectionAddTaskAudio;
                    break;

                case "NotificationComment":
                    controlToShow.ViewID = Resource.Id.notescontentEditText;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowNotesAudio);
                    break;

                // Sets only TabType, leaving ViewID, LabelId, ControlType and the rest as a new
                // ExceptionControl holds them; Immersion_InActive follows the same pattern.
                case "NotificationComment_FI_InActive":
                    controlToShow.TabType = typeof(Row.RowNotesAudio);
                    break;

                #endregion NoteandSignOFF

                // The only key whose ControlType is Button.
                case "Extent":
                    controlToShow.ViewID = Resource.Id.btnExtent;
                    controlToShow.ControlType = typeof(Button);
                    controlToShow.TabType = typeof(Row.RowMethosAndExtents);
                    break;

                #region ExtentOfInspection

                // weatherCondition2Ctrl is ViewID here under RowAssessment and for OtherExtent,
                // and ViewCellId for Weather_Conditions_and_Wind_1 and ExtentId. These results are
                // told apart by TabType and the other properties, not by this id.
                case "ContractorAction":
                    controlToShow.ViewID = Resource.Id.weatherCondition2Ctrl;
                    controlToShow.LabelId = Resource.Id.contratorCorrActionView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAssessment);
                    break;

                // CoreAssessment and CoreAssessment_Sp set identical ViewID and LabelId and differ
                // only in TabType: RowAssessment versus RowSecondaryAssessment.
                case "CoreAssessment":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.LabelId = Resource.Id.assessmentTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAssessment);
                    break;

                #region FABOMassUpdateView

                // SiteId and BatchCode produce field-for-field identical results
                // (coreAssessmentView, View, RowBatchNumber, no label), so the returned object
                // alone cannot show which key was looked up. RecomExtent differs from them only by
                // TabType RowProductAndVolume.
                case "SiteId":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowBatchNumber);
                    break;

                case "BatchCode":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowBatchNumber);
                    break;

                case "RecomExtent":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowProductAndVolume);
                    break;

                #endregion FABOMassUpdateView

                // Sets ViewCellId coatingConditionTypeCodeView alongside ViewID coatingLL, with
                // ControlType LinearLayout rather than View.
                case "CoatingConditionTypeCode":
                    controlToShow.ViewID = Resource.Id.coatingLL;
                    controlToShow.ViewCellId = Resource.Id.coatingConditionTypeCodeView;
                    controlToShow.ControlType = typeof(LinearLayout);
                    controlToShow.TabType = typeof(Row.RowCoatingDefects);
                    break;

                case "InspectionProgress":
                    controlToShow.ViewID = Resource.Id.inspectionProgressRadioGroupView;
                    controlToShow.LabelId = Resource.Id.iprogressTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowGeneral);
                    break;

                // ActualStandartQuality, SPRecomExtent, ActualExtent and StepExtentInfo share
                // ViewID lMethodExtent, TabType RowSurfacePrepMethodAndExtent and ViewCellIndex 0,
                // and differ in ViewCellId and LabelId. ActualExtent and StepExtentInfo also share
                // ViewCellId lActualSPExtent, so only LabelId separates those two.
                case "ActualStandartQuality":
                    controlToShow.ViewID = Resource.Id.lMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.extentView;
                    controlToShow.LabelId = Resource.Id.actualExtentView;
                    controlToShow.TabType = typeof(Row.RowSurfacePrepMethodAndExtent);
                    controlToShow.ViewCellIndex = 0;
                    controlToShow.ControlType = typeof(View);
                    break;

                // Reuses LabelId actualExtentView from ActualStandartQuality, but under
                // RowDefectDetail with ViewID coreAssessmentView and no ViewCellId or index.
                case "Unrectified":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.LabelId = Resource.Id.actualExtentView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowDefectDetail);
                    break;

                #region Surface Prep--Methods and Extents

                case "SPRecomExtent":
                    controlToShow.ViewID = Resource.Id.lMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.lRecommendedExtentView;
                    controlToShow.LabelId = Resource.Id.recommendedExtentView;
                    controlToShow.TabType = typeof(Row.RowSurfacePrepMethodAndExtent);
                    controlToShow.ViewCellIndex = 0;
                    controlToShow.ControlType = typeof(View);
                    break;

                case "ActualExtent":
                    controlToShow.ViewID = Resource.Id.lMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.lActualSPExtent;
                    controlToShow.LabelId = Resource.Id.actualSPExtentView;
                    controlToShow.TabType = typeof(Row.RowSurfacePrepMethodAndExtent);
                    controlToShow.ViewCellIndex = 0;
                    controlToShow.ControlType = typeof(View);
                    break;

                case "StepExtentInfo":
                    controlToShow.ViewID = Resource.Id.lMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.lActualSPExtent;
                    controlToShow.LabelId = Resource.Id.stepExtentInfoView;
                    controlToShow.TabType = typeof(Row.RowSurfacePrepMethodAndExtent);
                    controlToShow.ViewCellIndex = 0;
                    controlToShow.ControlType = typeof(View);
                    break;

                #endregion Surface Prep--Methods and Extents

                #endregion ExtentOfInspection

                #region Fouling Condition

                // LabelId is assigned the literal 0 explicitly; this is the only case that writes
                // a literal to LabelId.
                case "OthersFreeText":
                    controlToShow.ViewID = Resource.Id.otherFoulingTypeFreeText;
                    controlToShow.LabelId = 0;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAdditionalOperationCarried);
                    break;

                #endregion Fouling Condition

                #region Measurement and Texts

                // The eight measurement keys from here to SolubleSaltVal all set ViewID
                // edgesCleanliness, LabelId dustleveLView and TabType RowMeasurementAndTexts, and
                // they leave ControlType unassigned. ViewCellIndex is what distinguishes them:
                // SolubleSaltVal 0, SurfaceProfileVal and SurfaceProfileValOtherFreeText 1,
                // SurfaceProfileDeviceVal and its FreeText variant 2, DustLevelVal 3, RadiusVal 4,
                // and SurfaceProfileValFreeText 5.
                case "RadiusVal":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 4;
                   
                    break;

                case "DustLevelVal":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 3;
                    break;

                // Shares index 2 with SurfaceProfileDeviceVal, so the extra ViewCellId
                // surfacePreparationFreeText is the only difference between the two results.
                case "SurfaceProfileDeviceValFreeText":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellId = Resource.Id.surfacePreparationFreeText;
                    controlToShow.ViewCellIndex = 2;
                    break;

                case "SurfaceProfileDeviceVal":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 2;
                    break;

                // The two SurfaceProfileVal free-text keys get different indexes: 5 here, while
                // SurfaceProfileValOtherFreeText below shares index 1 with SurfaceProfileVal.
                case "SurfaceProfileValFreeText":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 5;
                    break;

                // The empty label falls through, so SurfaceProfileValOtherFreeText and
                // SurfaceProfileVal return identical objects with ViewCellIndex 1.
                case "SurfaceProfileValOtherFreeText":
                case "SurfaceProfileVal":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 1;
                    break;

                case "SolubleSaltVal":
                    controlToShow.ViewID = Resource.Id.edgesCleanliness;
                    controlToShow.LabelId = Resource.Id.dustleveLView;
                    controlToShow.TabType = typeof(Row.RowMeasurementAndTexts);
                    controlToShow.ViewCellIndex = 0;
                    break;

                #endregion Measurement and Texts


                // DayNight and the ambient keys below use ViewID timeLL and TabType
                // RowAmbientConditionLayout, and each one's ViewCellId picks the specific cell.
                // For example, DayNight gives dayOptLL with ControlType LinearLayout, while
                // RelHumidity gives rhumidityCtrl with ControlType View.
                case "DayNight":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.ViewCellId = Resource.Id.dayOptLL;
                    controlToShow.ControlType = typeof(LinearLayout);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    break;

                // Wind_1 and Wind_2 share LabelId weather1CtrlView and differ only in ViewCellId:
                // weatherCondition2Ctrl versus weatherCondition3Ctrl.
                case "Weather_Conditions_and_Wind_1":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.weather1CtrlView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.weatherCondition2Ctrl;
                    break;

                case "Weather_Conditions_and_Wind_2":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.weather1CtrlView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.weatherCondition3Ctrl;
                    break;

                case "Air_Exchange_Ventilation":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.rgAirExchangeView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.rgAirExchange;
                    break;

                case "RelHumidity":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.relativeHumidityView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.rhumidityCtrl;
                    break;
                // The only key that sets SecondLabelId. It takes RelHumidity's ViewCellId and
                // LabelId and adds WetBulbTemp's cell id as SecondViewId and its label as
                // SecondLabelId, so one result carries ids for both.
                case "RH_WT":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.SecondViewId = Resource.Id.wetBulbTemperatureCtrl;
                    controlToShow.LabelId = Resource.Id.relativeHumidityView;
                    controlToShow.SecondLabelId = Resource.Id.wetBulbTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.rhumidityCtrl;
                    break;
                case "DryBulbTemp":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.dryBulbTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.dryBulbTemperatureCtrl;
                    break;
                case "WetBulbTemp":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.wetBulbTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.wetBulbTemperatureCtrl;
                    break;
                case "SteelTemp":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.steelTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.steeleTempCtrl;
                    break;
                // DeltaTemp and DewPoint assign the integer literal 1 to ViewCellId rather than a
                // Resource.Id constant, so both return the same ViewCellId and differ only in
                // LabelId.
                case "DeltaTemp":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.deltaTempratureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = 1;
                    break;
                case "DewPoint":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.LabelId = Resource.Id.deweePointView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = 1;
                    break;

                // Hrs puts etHrs in ViewID and etMins in SecondViewId. FI_Amb_HrsMins keeps ViewID
                // timeLL and moves etHrs into ViewCellId, with etMins still as SecondViewId. Both
                // share TabType RowAmbientConditionLayout, so the key decides which property
                // carries etHrs.
                case "Hrs":
                    controlToShow.ViewID = Resource.Id.etHrs;
                    controlToShow.SecondViewId = Resource.Id.etMins;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    break;

                // FI_Amb_Hrs and FI_Amb_Mins each name one of the two time ids in ViewCellId,
                // while FI_Amb_HrsMins names both.
                case "FI_Amb_Hrs":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.etHrs;
                    break;

                case "FI_Amb_Mins":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.etMins;
                    break;

                case "FI_Amb_HrsMins":
                    controlToShow.ViewID = Resource.Id.timeLL;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    controlToShow.ViewCellId = Resource.Id.etHrs;
                    controlToShow.SecondViewId = Resource.Id.etMins;
                    break;

                #region OtherCoatingDefects

                // Both OtherCoatingDefect keys set only ViewID, ControlType and TabType, under
                // RowCoatingDefectsObserved.
                case "OtherCoatingDefectId":
                    controlToShow.ViewID = Resource.Id.otherCoatingDefectId;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowCoatingDefectsObserved);
                    break;

                case "OtherCoatingDefectFreeText":
                    controlToShow.ViewID = Resource.Id.otherCoatingDefectFreeText;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowCoatingDefectsObserved);
                    break;

                #endregion OtherCoatingDefects

                #region Note Page

                // The only key whose ControlType is TextView. Its TabType is
                // RowInspectionTimelines, the same as StartTime, Duration and InspectionDate.
                case "Attendees":
                    controlToShow.ViewID = Resource.Id.secondcompanyNameTextBox;
                    controlToShow.LabelId = Resource.Id.attendeesLV;
                    controlToShow.ControlType = typeof(TextView);
                    controlToShow.TabType = typeof(Row.RowInspectionTimelines);
                    break;

                #endregion Note Page

                #region Volume of Work Carried

                // ActualVolume and OtherExtent use ViewIDs weatherCondition3Ctrl and
                // weatherCondition2Ctrl under RowAmbientConditionLayout, the ids the weather keys
                // hold as ViewCellId. They set no ViewCellId, so LabelId and the id's place in
                // ViewID separate them from those keys.
                case "ActualVolume":
                    controlToShow.ViewID = Resource.Id.weatherCondition3Ctrl;
                    controlToShow.LabelId = Resource.Id.actualVolumeView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    break;

                #endregion Volume of Work Carried

                #region Extent of Additional Operations Carried

                case "OtherExtent":
                    controlToShow.ViewID = Resource.Id.weatherCondition2Ctrl;
                    controlToShow.LabelId = Resource.Id.otherExtentTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    break;

                #endregion Extent of Additional Operations Carried

                #region MethodId

                // InspectionDate_Product and InspectionDate_SPStep share LabelId
                // wpSprayTemperatureView but nothing else. _Product has ViewID inspectionDate
                // under RowAmbientConditionLayout. _SPStep has ViewID mMethodExtent, ViewCellId
                // inspectionDateView and TabType RowReworkMethodsAndExtents, and sets no
                // ViewCellIndex.
                case "InspectionDate_Product":
                    controlToShow.ViewID = Resource.Id.inspectionDate;
                    controlToShow.LabelId = Resource.Id.wpSprayTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowAmbientConditionLayout);
                    break;

                // MethodId_Free_Text, MethodId and ExtentId share ViewID mMethodExtent, TabType
                // RowReworkMethodsAndExtents and ViewCellIndex 0. ViewCellId (mLOtherMethod,
                // coreAssessmentView, weatherCondition2Ctrl) sets them apart. The first two also
                // share LabelId otherMethodTV, while ExtentId uses extentTV.
                case "MethodId_Free_Text":
                    controlToShow.ViewID = Resource.Id.mMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.mLOtherMethod;
                    controlToShow.LabelId = Resource.Id.otherMethodTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    controlToShow.ViewCellIndex = 0;
                    break;

                case "MethodId":
                    controlToShow.ViewID = Resource.Id.mMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.coreAssessmentView;
                    controlToShow.LabelId = Resource.Id.otherMethodTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    controlToShow.ViewCellIndex = 0;
                    break;

                case "InspectionDate_SPStep":
                    controlToShow.ViewID = Resource.Id.mMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.inspectionDateView;
                    controlToShow.LabelId = Resource.Id.wpSprayTemperatureView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    break;

                case "ExtentId":
                    controlToShow.ViewID = Resource.Id.mMethodExtent;
                    controlToShow.ViewCellId = Resource.Id.weatherCondition2Ctrl;
                    controlToShow.LabelId = Resource.Id.extentTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    controlToShow.ViewCellIndex = 0;
                    break;

                // ReworkDescription, SiteId_Final and BatchCode_Final share ViewID descriptionLL
                // and LabelId reworkDescriptionView. ReworkDescription sits under RowReworkFI,
                // while the two _Final keys sit under RowReworkMethodsAndExtents and return
                // identical objects.
                case "ReworkDescription":
                    controlToShow.ViewID = Resource.Id.descriptionLL;
                    controlToShow.LabelId = Resource.Id.reworkDescriptionView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkFI);
                    break;

                case "SiteId_Final":
                    controlToShow.ViewID = Resource.Id.descriptionLL;
                    controlToShow.LabelId = Resource.Id.reworkDescriptionView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    break;

                case "BatchCode_Final":
                    controlToShow.ViewID = Resource.Id.descriptionLL;
                    controlToShow.LabelId = Resource.Id.reworkDescriptionView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowReworkMethodsAndExtents);
                    break;

                #endregion MethodId

                #region SectionFI-FB_SB_BO

                case "CoreAssessment_Sp":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.LabelId = Resource.Id.assessmentTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowSecondaryAssessment);
                    break;

                // Keeps ViewID coreAssessmentView but takes LabelId coreAssessmentView1 and
                // TabType RowSSFIGeneral, unlike CoreAssessment_Sp.
                case "CoreAssessment_Sp_Final":
                    controlToShow.ViewID = Resource.Id.coreAssessmentView;
                    controlToShow.LabelId = Resource.Id.coreAssessmentView1;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowSSFIGeneral);
                    break;

                #endregion SectionFI-FB_SB_BO

                #region ImmersionAndServiceTime

                // Sets ViewID fi_coatingLl and SecondViewId sbImmHours with LabelId
                // imersionSplView, whereas Immersion_InActive below carries only the TabType.
                case "Immersion":
                    controlToShow.ViewID = Resource.Id.fi_coatingLl;
                    controlToShow.SecondViewId = Resource.Id.sbImmHours;
                    controlToShow.LabelId = Resource.Id.imersionSplView;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Row.RowImmersionAndServiceTime);
                    break;

                case "Immersion_InActive":
                    controlToShow.TabType = typeof(Row.RowImmersionAndServiceTime);
                    break;

                #endregion ImmersionAndServiceTime

                #region DockingHistoryAndLastAntiFouling

                // From here to the end, TabType holds Fragments types (CDIHistoryLastAFApp,
                // CDIScheduleAndTechService, CDICoatingAdvisor) rather than Row types, so TabType
                // is not limited to one namespace.
                case "DockingOrNewBuilding":
                    controlToShow.ViewID = Resource.Id.claddingDetailLL;
                    controlToShow.LabelId = Resource.Id.claddingTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    break;

                case "DateOfLastUndockingUnknown":
                    controlToShow.ViewID = Resource.Id.isDateUnknownCheckBox;
                    controlToShow.LabelId = Resource.Id.lastUndockingTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    break;

                // The only key that sets all five of ViewID, SecondViewId, ViewCellId, LabelId and
                // ViewCellIndex.
                case "LastAFSupplierType":
                    controlToShow.ViewID = Resource.Id.rgOtherCoatType;
                    controlToShow.SecondViewId = Resource.Id.etOtherCoatType;
                    controlToShow.ViewCellId = Resource.Id.antiFoulingLl;
                    controlToShow.LabelId = Resource.Id.coatingApplialedSpecification;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 0;
                    break;

                // The nine AF coat keys form a grid over ViewID fbAntiFoulingLl and LabelId
                // multipleAFApplied. The FB, SB or BT prefix sets ViewCellIndex 0, 1 or 2, and
                // First, Second or Third sets ViewCellId tw_FB_STV, tw_FB_STV_2nd or
                // tw_FB_STV_3rd. For example, SBThirdAFCoat gives index 1 and tw_FB_STV_3rd. A new
                // key fits the scheme only if both values follow this pattern.
                case "FBFirstAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 0;
                    break;

                case "FBSecondAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_2nd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 0;
                    break;

                case "FBThirdAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_3rd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 0;
                    break;

                // The SB keys repeat the FB ids exactly and change only ViewCellIndex to 1.
                case "SBFirstAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 1;
                    break;

                case "SBSecondAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_2nd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 1;
                    break;

                case "SBThirdAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_3rd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 1;
                    break;

                // The BT keys use ViewCellIndex 2 with the same three ViewCellIds.
                case "BTFirstAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 2;
                    break;

                case "BTSecondAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_2nd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 2;
                    break;

                case "BTThirdAFCoat":
                    controlToShow.ViewID = Resource.Id.fbAntiFoulingLl;
                    controlToShow.ViewCellId = Resource.Id.tw_FB_STV_3rd;
                    controlToShow.LabelId = Resource.Id.multipleAFApplied;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIHistoryLastAFApp);
                    controlToShow.ViewCellIndex = 2;
                    break;

                #endregion DockingHistoryAndLastAntiFouling

                #region ScheduleAndTechService

                // The five schedule keys each set only ViewID, a matching LabelId, ControlType
                // View and TabType CDIScheduleAndTechService, with no cell id or index.
                case "TSStartEstimatedDate":
                    controlToShow.ViewID = Resource.Id.docketingStartDate;
                    controlToShow.LabelId = Resource.Id.docketingStartDateTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIScheduleAndTechService);
                    break;

                case "VesselIntoDryDockEstimatedDate":
                    controlToShow.ViewID = Resource.Id.vesselDateIntoDryDock;
                    controlToShow.LabelId = Resource.Id.vesselIntoDryDockTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIScheduleAndTechService);
                    break;

                case "VesselOutOfDryDockEstimatedDate":
                    controlToShow.ViewID = Resource.Id.vesselOutOfDryDockDate;
                    controlToShow.LabelId = Resource.Id.vesselOutDryDockTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIScheduleAndTechService);
                    break;

                case "TSFinishEstimatedDate":
                    controlToShow.ViewID = Resource.Id.dockingFinishesDate;
                    controlToShow.LabelId = Resource.Id.dockingFinishesDateTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIScheduleAndTechService);
                    break;

                case "TSManDaysEstimated":
                    controlToShow.ViewID = Resource.Id.numberOfManDaysEstimated;
                    controlToShow.LabelId = Resource.Id.numberOfManDaysEstimatedTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDIScheduleAndTechService);
                    break;

                #endregion ScheduleAndTechService

                #region CoatingAdvisor

                // Adds ViewCellId noTimeTV to ViewID mHours and LabelId manDaysLogged under
                // CDICoatingAdvisor.
                case "ManDaysLogged":
                    controlToShow.ViewID = Resource.Id.mHours;
                    controlToShow.LabelId = Resource.Id.manDaysLogged;
                    controlToShow.ViewCellId = Resource.Id.noTimeTV;
                    controlToShow.ControlType = typeof(View);
                    controlToShow.TabType = typeof(Fragments.CDICoatingAdvisor);
                    break;
                    #endregion CoatingAdvisor
            }

            // Returns the instance created above, carrying only what the matched case assigned, so
            // an unknown key can be told from a known one only by inspecting those properties.
            return controlToShow;
        }
    }
}
