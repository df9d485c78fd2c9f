/*
 * Defines string constants grouped by screen or entity, as the section comments mark, and nearly
 * every value is spelled exactly like its constant's name. They are const, so each caller gets the
 * text compiled in, and a change needs every dependent project rebuilt. nameof is not used, so
 * renaming a model property with the same name does not update these strings. The two must be kept
 * in step by hand.
 */
namespace Sitemaster.Constants
{
    /// <summary>
    /// Holds only public const strings and no state, so nothing needs an instance, though the class
    /// is not static and can still be created.
    /// </summary>
    public class ModelPropertyConstants
    {
        public const string NonSpecEstTotalArea = "NonSpecEstTotalArea";
        public const string FoulingTypeCode = "FoulingTypeCode";
        /// <summary>
        /// ExtentCode here, and ActualExtent, OtherExtent and ExtentId below, have the same
        /// spelling as properties that ReferenceCodeCheck sets on its business objects.
        /// </summary>
        public const string ExtentCode = "ExtentCode";
        public const string DispersionCode = "DispersionCode";

        //Inspection Finding
        public const string StartTime = "StartTime";
        public const string Duration = "Duration";
        public const string InspectionDate = "InspectionDate";
        public const string ReasonCodeForNoSurvey = "ReasonCodeForNoSurvey";
        public const string Audios = "Audios";

        //DE Page Stepentity
        public const string Extent = "Extent";
        public const string ContractorAction = "ContractorAction";
        public const string CoreAssessment = "CoreAssessment";
        public const string CoatingConditionTypeCode = "CoatingConditionTypeCode";

        //BELRANIX Entity
        public const string InspectionProgress = "InspectionProgress";
        public const string ActualStandartQuality = "ActualStandartQuality";
        public const string ActualExtent = "ActualExtent";
        public const string Unrectified = "Unrectified";

        // StepExtent
        public const string StepExtentInfo = "StepExtentInfo";
        
        //DE EnvCheck
        public const string OthersFreeText = "OthersFreeText";
        public const string RadiusVal = "RadiusVal";
        public const string DustLevelVal = "DustLevelVal";
        public const string SurfaceProfileDeviceValFreeText = "SurfaceProfileDeviceValFreeText";
        public const string SurfaceProfileDeviceVal = "SurfaceProfileDeviceVal";
        public const string SurfaceProfileValFreeText = "SurfaceProfileValFreeText";
        public const string SurfaceProfileValOtherFreeText = "SurfaceProfileValOtherFreeText";
        public const string SurfaceProfileVal = "SurfaceProfileVal";
        public const string SolubleSaltVal = "SolubleSaltVal";

        //Add Material
        public const string SiteId = "SiteId";
        /// <summary>
        /// Several names come in pairs: a base key plus one ending in _Final (SiteId, BatchCode,
        /// CoreAssessment_Sp) or _InActive (Immersion, NotificationComment_FI). Each member of a
        /// pair is a separate string, so code must pick the right one.
        /// </summary>
        public const string SiteId_Final = "SiteId_Final";
        public const string BatchCode = "BatchCode";
        public const string BatchCode_Final = "BatchCode_Final";
        public const string LossFactor = "LossFactor";
        public const string ActualThinning = "ActualThinning";
        public const string RecomExtent = "RecomExtent";

        //Inspection Details
       
        public const string SteelTemp = "SteelTemp";
        public const string DeltaTemp = "DeltaTemp";
        public const string DewPoint = "DewPoint";
        public const string Hrs = "Hrs";
        public const string DayNight = "DayNight";
        public const string Weather_Conditions_and_Wind_1 = "Weather_Conditions_and_Wind_1";
        public const string Weather_Conditions_and_Wind_2 = "Weather_Conditions_and_Wind_2";
        public const string Air_Exchange_Ventilation = "Air_Exchange_Ventilation";
        public const string RelHumidity = "RelHumidity";
        /// <summary>
        /// RhOrWt holds "RH_WT" rather than its own name, so searching the code for that value will
        /// not find this constant.
        /// </summary>
        public const string RhOrWt = "RH_WT";
        public const string DryBulbTemp = "DryBulbTemp";

        //Other Coating
        public const string OtherCoatingDefectId = "OtherCoatingDefectId";
        public const string OtherCoatingDefectFreeText = "OtherCoatingDefectFreeText";

        //Isp Find details
        public const string ActualVolume = "ActualVolume";
        public const string OtherExtent = "OtherExtent";
        public const string MethodId_Free_Text = "MethodId_Free_Text";
        public const string MethodId = "MethodId";
        public const string ExtentId = "ExtentId";
        public const string Attendees = "Attendees";
        /// <summary>
        /// InspectionDate_SPStep and InspectionDate_Product are separate strings from the
        /// InspectionDate key above, and each suffix is part of the value.
        /// </summary>
        public const string InspectionDate_SPStep = "InspectionDate_SPStep";
        public const string InspectionDate_Product = "InspectionDate_Product";
        public const string ReworkDescription = "ReworkDescription";
        public const string CoreAssessment_Sp = "CoreAssessment_Sp";
        public const string CoreAssessment_Sp_Final = "CoreAssessment_Sp_Final";
        /// <summary>
        /// NotificationComment_FI holds "NotificationComment" without the _FI suffix, while its
        /// _InActive partner keeps the suffix in its value.
        /// </summary>
        public const string NotificationComment_FI = "NotificationComment";
        public const string NotificationComment_FI_InActive = "NotificationComment_FI_InActive";
        public const string WetBulbTemp = "WetBulbTemp";
        public const string Immersion = "Immersion";
        public const string Immersion_InActive = "Immersion_InActive";
        /// <summary>
        /// FI_Amb_Hrs, FI_Amb_Mins and FI_Amb_HrsMins are three distinct keys. The combined one is
        /// its own string and is not built from the other two.
        /// </summary>
        public const string FI_Amb_Hrs = "FI_Amb_Hrs";
        public const string FI_Amb_Mins = "FI_Amb_Mins";
        public const string FI_Amb_HrsMins = "FI_Amb_HrsMins";

        /// <summary>
        /// The constants from here to the end sit under no section comment and follow the same
        /// pattern of value equal to name.
        /// </summary>
        public const string DockingOrNewBuilding = "DockingOrNewBuilding";
        public const string DateOfLastUndockingUnknown = "DateOfLastUndockingUnknown";
        public const string FBFirstAFCoat = "FBFirstAFCoat";
        public const string FBFinalAFCoat = "FBFinalAFCoat";
        public const string SBFirstAFCoat = "SBFirstAFCoat";
        public const string SBFinalAFCoat = "SBFinalAFCoat";
        public const string BTFirstAFCoat = "BTFirstAFCoat";
        public const string BTFinalAFCoat = "BTFinalAFCoat";
        public const string LastAFSupplierType = "LastAFSupplierType";
        public const string TSStartEstimatedDate = "TSStartEstimatedDate";
        public const string VesselIntoDryDockEstimatedDate = "VesselIntoDryDockEstimatedDate";
        public const string VesselOutOfDryDockEstimatedDate = "VesselOutOfDryDockEstimatedDate";
        public const string TSFinishEstimatedDate = "TSFinishEstimatedDate";
        public const string TSManDaysEstimated = "TSManDaysEstimated";
        public const string ManDaysLogged = "ManDaysLogged";
    }
}
