/*
 * Gathers user-facing texts and a few format strings as const fields, grouped by the comment above
 * each block. Some are complete sentences, and some are composite format strings whose {0} and {1}
 * string.Format fills. Others are lead-ins that callers finish with appended text, and whether a
 * lead-in ends in a space decides whether the caller must add one. Being const, the values are
 * compiled into each calling assembly, so an edit reaches that assembly only once it is rebuilt.
 */
namespace Sitemaster.Constants
{
    /// <summary>
    /// Message and label texts shared by the core and the screens. Sync failures are matched by
    /// text: every sync error message contains SYNC_ERROR, and none of them contains
    /// CONNECTION_LOST or FluctuatingNetwork. Ambient messages hold no digits, because the screen
    /// renumbers the first number word in them.
    /// </summary>
    public static class ResourceConstants
    {
        // Sync outcome messages
        public const string SYNC_ERROR = "Sync Error";
        /// <summary>
        /// With string.Format(SYNC_ERROR_MESSAGE_DURING, "CDI") the result is "Sync Error while
        /// syncing CDI."; it begins with SYNC_ERROR, so a substring match on that catches it.
        /// </summary>
        public const string SYNC_ERROR_MESSAGE_DURING = "Sync Error while syncing {0}.";
        /// <summary>
        /// string.Format(SYNC_ERROR_Msg, "Documents") gives "Sync Error in Documents."; the
        /// placeholder sits just before the period.
        /// </summary>
        public const string SYNC_ERROR_Msg = "Sync Error in {0}.";
        public const string SYNC_ERROR_MESSAGE_DURING_MASTER = "Sync Error while syncing master data.";
        /// <summary>
        /// Neither SYNC_ERROR nor FluctuatingNetwork occurs in this text, and this text occurs in
        /// neither of them, so substring matches on the three stay apart.
        /// </summary>
        public const string CONNECTION_LOST = "Connection lost. Please check your internet connection and try again.";
        /// <summary>
        /// Worded differently from CONNECTION_LOST, so a substring match on CONNECTION_LOST does
        /// not catch this text.
        /// </summary>
        public const string CONNECTION_LOST_ISL = "The connection was lost during sync.";
        public const string FluctuatingNetwork = "Fluctuating network. Please try again on a stable connection.";
        public const string SYNC_STOPPED = "Sync stopped";
        public const string RetrySync = "Retrying sync...";
        /// <summary>
        /// string.Format(SyncErrorRefId, "42") gives "Reference Id: 42", with no closing period.
        /// </summary>
        public const string SyncErrorRefId = "Reference Id: {0}";
        /// <summary>
        /// {0} is filled in mid-sentence: with "closed" it reads "This project is closed. It is no
        /// longer available on this device."
        /// </summary>
        public const string ClosedCancelled = "This project is {0}. It is no longer available on this device.";

        // Sync progress captions
        public const string SYNC_SYSTEMDATA_MESSAGE = "Syncing system data";
        public const string SYNC_SITESPEC_MESSAGE = "Syncing site specification";
        public const string SYNC_CDIPROJECTDATA = "Syncing CDI project data";
        public const string SYNC_BSR_MESSAGE = "Syncing batch summary";
        public const string SYNC_RECENTEDITS = "Syncing recent edits";
        public const string SYNC_SUBPHASESDATA = "Syncing sub-phases";

        // Module names used in the sync messages
        public const string Index = "Index";
        public const string Dashboard = "Dashboard";
        public const string Documents = "Documents";
        public const string Media = "Media";
        public const string CDI = "CDI";
        public const string Sitespec = "Site Specification";
        public const string BatchSummary = "Batch Summary";
        /// <summary>
        /// Lower-case, unlike its neighbours; placed into SYNC_ERROR_MESSAGE_DURING it gives "Sync
        /// Error while syncing sync size calculation."
        /// </summary>
        public const string Calculation = "sync size calculation";
        public const string InspectionRecord = "Inspection Record";
        public const string MODULE_INSPECTIONRECORD = "Inspection Records";
        public const string MODULE_SYSTEMDATA = "System Data";
        public const string PDP = "PDP";
        public const string PROJECTDATA = "Project Data";
        public const string RecentEdits = "Recent Edits";
        public const string SupportTeamData = "Support Team Data";
        public const string NSPCCS_Const = "Non-Spec CCS";

        // Data conflicts recorded during sync
        public const string ConflictCDILastAF = "CDI history of last AF application was overwritten from the web.";
        public const string ConflictCDIManDays = "CDI man-days logged were overwritten from the web.";
        public const string ConflictCDIVesselData = "CDI vessel data was overwritten from the web.";

        // Data layer failures
        public const string ErronOnLoading = "Error while loading data.";
        public const string ErronOnSaving = "Error while saving data.";
        public const string ErronOnDeletion = "Error while deleting data.";

        // Role, formats and other labels
        public const string CDIPM = "CDI PM";
        /// <summary>
        /// A .NET custom format: dd is the zero-padded day, MMM the abbreviated month name of the
        /// formatting culture and yyyy the four-digit year, so the month part changes with culture
        /// while the rest is digits.
        /// </summary>
        public const string DateFormat = "dd-MMM-yyyy";
        /// <summary>
        /// HH is the zero-padded 24-hour clock and mm the minutes, so a quarter past two in the
        /// afternoon prints as 14:15.
        /// </summary>
        public const string TimeFormat_24 = "HH:mm";
        public const string SkypeOtherName = "Other";
        public const string Corrupt_Image = "Corrupt image";
        public const string ImageCorruptError = "The image file is corrupt and could not be synced.";
        public const string LLVPropertyMap_NotAssigned = "No property map is assigned to this position.";
        /// <summary>
        /// string.Format(SiteSpecNotIssued, "A1") gives "Site specification A1 has not been issued
        /// yet."
        /// </summary>
        public const string SiteSpecNotIssued = "Site specification {0} has not been issued yet.";
        public const string No_PDF_To_View = "No application found to view PDF files.";
        public const string No_msword_To_View = "No application found to view Word documents.";
        public const string No_msexcel_To_View = "No application found to view Excel files.";
        public const string No_msPowerPoint_To_View = "No application found to view PowerPoint files.";
        public const string No_RequiredApp_To_View = "No application found to view this file.";

        // Document labels
        public const string IsAFC = "AFC";
        public const string IsHRR = "HRR";
        /// <summary>
        /// Contains a slash, as does IsPreDDNBReport; where a label is placed in a file path, that
        /// slash splits it.
        /// </summary>
        public const string IsHistoricDDNBReport = "Historic DD/NB Report";
        public const string IsNCR = "NCR";
        public const string IsOtherDocs = "Other Docs";
        public const string IsPDPPublished = "PDP Published";
        public const string IsPLSPublished = "PLS Published";
        public const string IsPreDDNBReport = "Pre DD/NB Report";
        public const string IsSeastockOrder = "Seastock Order";
        public const string IsSignedPC = "Signed PC";
        public const string IsSignedSS = "Signed SS";

        // Task names and model property names of the inspection records
        public const string FINAL = "FINAL";
        /// <summary>
        /// Written as the task type names are in the comment on BELRANIXConstants.recordHeader,
        /// where AFP_SURVEY comes first and FINAL last.
        /// </summary>
        public const string AFP_SURVEY = "AFP_SURVEY";
        /// <summary>
        /// Each value from here to the end of the block equals its own constant name; renaming a
        /// constant alone leaves its value unchanged.
        /// </summary>
        public const string Attendees = "Attendees";
        public const string ContractorAction = "ContractorAction";
        public const string CoreAssessment = "CoreAssessment";
        public const string InspectionProgress = "InspectionProgress";
        public const string NonSpecEstTotalArea = "NonSpecEstTotalArea";
        public const string NotificationComment_FI_InActive = "NotificationComment_FI_InActive";

        // Inspection record validation messages
        public const string BLANK_AUDIO_NAME = "Please enter a name for the audio recording.";
        /// <summary>
        /// Two placeholders: string.Format(BatchValidation, "B7", "Primer") gives "Batch code B7 is
        /// repeated for product Primer."
        /// </summary>
        public const string BatchValidation = "Batch code {0} is repeated for product {1}.";
        public const string IRActionTakenContract = "Please select the action taken by the contractor.";
        public const string IRActionTaken_NoProgress = "The selected contractor action does not allow progress.";
        public const string IRActualPref = "Please select the actual standard/quality achieved.";
        public const string IRAddOperation = "Please select the additional operation carried out.";
        public const string IROtherAdditionalOper = "Please describe the other additional operation.";
        public const string IRSurfPreExtent = "Please enter the extent of the surface preparation.";
        public const string IRInspProgresss = "Please enter the inspection progress.";
        /// <summary>
        /// Ends with neither space nor period, so appended text needs its own leading space:
        /// IRInspecProgGreater + " 80%" reads "... cannot be greater than 80%".
        /// </summary>
        public const string IRInspecProgGreater = "Inspection progress cannot be greater than";
        /// <summary>
        /// Already ends with a space, unlike IRInspecProgGreater, so a value is appended directly:
        /// + "100%" reads "... cannot be more than 100%".
        /// </summary>
        public const string IRInspMorePercentage = "Inspection progress cannot be more than ";
        public const string IRInspMorePendingMax = "Inspection progress cannot be more than the progress of the coat application.";
        public const string SurfacePrep_NextIR = "Inspection progress cannot be less than the progress already recorded in the next inspection.";
        public const string IRNextDC = "The total progress is below the required range. ";
        public const string IRNextDCFinal = "Please complete the dry coat inspection before the final inspection.";
        public const string IRMesSolubleSalt = "Please enter the soluble salt value.";
        public const string IRMesSurfProf = "Please enter the surface profile value.";
        public const string IRMesDevice = "Please select the surface profile measuring device.";
        public const string IRMesSurpProfAssessment = "Please enter the surface profile assessment.";
        public const string IRMesSurpProfAssessmentComparator = "Please select the surface profile comparator assessment.";
        public const string IRMessDust = "Please enter the dust level.";
        public const string IRMesDress = "Please enter the steel edge dressing radius.";
        public const string IROtherMeasurement = "Other measurement details are too long.";
        public const string IROtherMeasurementDetails = "Please enter the other measurement details.";
        public const string IRSystemArea = "Please enter the estimated total area.";
        public const string IRExtentPercentage = "Please select the extent percentage.";
        public const string IRDispersion = "Please select the dispersion.";
        public const string IRFoulingType = "Please select the fouling type.";
        public const string IRFoulingTypeSet = "Please select the fouling type for each set.";
        public const string IRBuyingCo = "Please inform the buying company.";
        public const string IRBuyingCoEmail = "Please inform the buying company by email.";
        public const string DefectUnrectified = "Please state whether the defect is unrectified.";
        public const string NotificationComment = "Please enter a notification comment.";
        /// <summary>
        /// No trailing space or period: appending " 3." gives "Please enter a notification comment
        /// for position 3."
        /// </summary>
        public const string NotificationCommentPosition = "Please enter a notification comment for position";
        /// <summary>
        /// Ends with a colon and no space, so the appended details bring their own leading space.
        /// </summary>
        public const string RecommendedImmersionTDSAGValidation = "The recommended immersion date is earlier than allowed by the technical data sheet / application guide:";
        public const string SecotherFreetext = "Please describe the other method.";
        public const string ReworkDiscriptionValiation = "Please enter the rework description.";
        /// <summary>
        /// Ends with a space: appending "2." gives "Please describe the other method for step 2."
        /// </summary>
        public const string FIReWrkOtherFreeText = "Please describe the other method for step ";

        // Ambient condition messages: "{IRAmbientMsg} {reading number} {detail}"
        public const string IRAmbientMsg = "Ambient reading";
        public const string IRAmbTime = "- please enter the time.";
        public const string IRAmbWeatherMsg = "- please select the weather conditions.";
        public const string IRWindCondMsg = "- please select the wind conditions.";
        public const string IRAmbiantTankMsg = "- please select the ventilation conditions.";
        public const string IRAmbMeasuresMsg = "- please enter the measurements.";
        public const string IRAMbRelHumitityMsg = "- please enter the relative humidity.";
        public const string IRAMbvalidRelHumitityMsg = "- the relative humidity is not valid.";
        public const string IRAmbtempMsg = "- please enter the steel temperature.";
        public const string IRDryBulbMsg = "- please enter the dry bulb temperature.";
        public const string IRBulpTempMsg = "- please enter the wet bulb temperature.";
        public const string IRAmbDeltaTempMsg = "- the steel temperature is too close to the dew point.";
        public const string IRAmbDewPointMsg = "- please enter the dew point.";
        /// <summary>
        /// Not in the dash form: a full lead-in ending with "for reading" and no space, so the
        /// reading number follows after an added space.
        /// </summary>
        public const string IRWetBulpTempMsg = "The wet bulb temperature cannot be higher than the dry bulb temperature for reading";

        // Secondary system product validation
        public const string MiscSPSelectBatchCode = "Please enter the batch code for";
        public const string MiscSPSet = "set";
        public const string MiscSPProduct = "of product ";
        /// <summary>
        /// Like MiscSPSelectBatchCode, a lead-in with no trailing space, completed by what the
        /// caller appends.
        /// </summary>
        public const string MiscSPSelectSiteId = "Please select the factory site for";
        public const string MiscSPSelectCorrectSiteId = "Please select a valid factory site for";
        public const string MiscSPSelectCoreAssessment = "Please select the core assessment.";
        public const string MiscSPSelectExtent = "Please enter the extent.";
        public const string MiscSPSelectInspectionDate = "Please enter the inspection date.";
        public const string MiscSPSelectMethod = "Please select the method.";
        /// <summary>
        /// This and the next two end with a space, so a product name appended directly completes
        /// them, e.g. "Please enter the extent for product Primer".
        /// </summary>
        public const string MiscSPSelectProductExtent = "Please enter the extent for product ";
        public const string MiscSPSelectProductInspectionDate = "Please enter the inspection date for product ";
        public const string MiscSPSelectProductVolume = "Please enter the volume for product ";
        /// <summary>
        /// A full sentence needing nothing appended, unlike most texts in this block.
        /// </summary>
        public const string IRStartTimeBeforePrevious = "The inspection cannot start before the previous work step ended.";
    }
}
