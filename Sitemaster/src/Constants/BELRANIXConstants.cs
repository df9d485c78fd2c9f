namespace Sitemaster.Constants
{
    /// <summary>
    /// Intent extra keys of the inspection screens, record header titles and the reference code
    /// sets (SM_SYS_ReferenceCodes.ReferenceCode) that the data layer filters by.
    /// </summary>
    public static class BELRANIXConstants
    {
        // Intent extra keys
        public const string INSPECTION_RECORD_KEY = "InspectionRecordId";
        public const string IS_EDIT = "IsEdit";
        public const string IS_HULL = "ISHULL";
        public const string IS_TANK = "ISTANK";
        public const string IS_OTHER_POSITION = "ISOTHERPOSITIONS";
        public const string IS_BALLAST_TANK = "BallastTank";
        public const string IS_LongPress = "IsLongPress";
        public const string IS_NONSPECCS = "IsNonSpecCCS";
        public const string IR_SYS_POS_ID = "IrSysPosId";
        public const string TANK_NAME = "TankName";

        /// <summary>
        /// Screen titles by task type, in this order: AFP_SURVEY, FW_CLEAN, CC_SURVEY, SURF_PREP,
        /// COAT_1_APPLY, COAT_1_DRY ... COAT_8_APPLY, COAT_8_DRY, FINAL.
        /// </summary>
        public static readonly string[] recordHeader =
        {
            "AFP Survey", "Fresh Water Cleaning", "Coating Condition Survey", "Surface Preparation",
            "Coat 1 Application", "Coat 1 Dry", "Coat 2 Application", "Coat 2 Dry",
            "Coat 3 Application", "Coat 3 Dry", "Coat 4 Application", "Coat 4 Dry",
            "Coat 5 Application", "Coat 5 Dry", "Coat 6 Application", "Coat 6 Dry",
            "Coat 7 Application", "Coat 7 Dry", "Coat 8 Application", "Coat 8 Dry",
            "Final Inspection"
        };

        // Project roles
        public static readonly string[] ProjectmenbersRole = { "CALCA", "TSTSM", "CACCA" };
        public static readonly string[] PersonRolereferenceCode = { "CALCA", "TSTSM", "CACCA" };
        public static readonly string[] TSMRoles = { "TSTSM" };

        // Task types of secondary (minor system) positions: surface prep and apply, final inspection
        public static readonly string[] SecondaryPositionReferenceCode = { "SRPSR", "FISNP" };

        // Core assessments of the secondary surface prep step, and which final inspection set they lead to
        public static readonly string[] SecondaryPosition_SP_ReferenceCode = { "SPCA1", "SPCA2", "SPCA3" };
        public static readonly string[] SF_ReferenceCode1 = { "SPCA1" };
        public static readonly string[] SF_ReferenceCode2 = { "SPCA2", "SPCA3" };

        // Core assessments of the secondary final inspection
        public static readonly string[] SecondaryPosition_FI_ReferenceCode = { "FICA1", "FICA2", "FICA3", "FICA4" };
        public static readonly string[] FI_ReferenceCode1 = { "FICA1", "FICA2" };
        public static readonly string[] FI_ReferenceCode1_Observed = { "FICA1" };
        public static readonly string[] FI_ReferenceCode2 = { "FICA3", "FICA4" };
        public static readonly string[] FI_ReferenceCode2_Observed = { "FICA3" };

        // Contractor actions that progress the work step without an assessment, and the client
        // involvement answers after which the buying company is informed by email
        public static readonly string[] ProgressedWOValdalorAssessment = { "SCA12", "SCA15" };
        public static readonly string[] ClientInvolvement = { "CLI02", "CLI03" };
    }
}
