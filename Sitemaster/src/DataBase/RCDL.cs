/*
 * Static lookups run against the `_connection` inherited from DBHelper, reading reference codes,
 * SDM schemes, products and system positions. The class also holds string and long constants used
 * as reference category or code keys. Most reference-code queries drop soft-deleted rows
 * (IsDeleted) and compare text by upper-casing both sides, so "abc" matches "ABC". The class keeps
 * no state of its own, so every call depends on the inherited connection already being set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Constants;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Exposes only static members, so callers use it through the class name and never create an
    /// instance.
    /// </summary>
    public class RCDL : DBHelper
    {
        /// <summary>
        /// Returns null when no non-deleted row has this id. GetReferenceCodeObject applies the
        /// same filter.
        /// </summary>
        public static SM_SYS_ReferenceCodes GetReferenceCodeModel(long val)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => !p.IsDeleted && p.ReferenceCodeId == val).FirstOrDefault();
        }
        /// <summary>
        /// Matches on ReferenceCategory and returns the rows in ascending ReferenceSortOrder.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceList(string type)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => !p.IsDeleted && p.ReferenceCategory.ToUpper() == type.ToUpper()).OrderBy(x => x.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// Both sort keys are ReferenceSortOrder and the second OrderBy replaces the first, so the
        /// result is in the same order as GetReferenceList.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceSortList(string type)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => !p.IsDeleted && p.ReferenceCategory.ToUpper() == type.ToUpper()).OrderBy(p => p.ReferenceSortOrder).OrderBy(x => x.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// Filters on ReferenceCode rather than ReferenceCategory, but still returns a sorted list.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceCodeList(string type)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && p.ReferenceCode.ToUpper().Equals(type.ToUpper())).OrderBy(x => x.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// Unlike GetReferenceList, this keeps soft-deleted rows.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceModelListFromCategory(string type)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.ReferenceCategory.ToUpper() == type.ToUpper()).OrderBy(x => x.ReferenceSortOrder).ToList();
        }

        /// <summary>
        /// Deleted rows are included. Indexing [0] throws ArgumentOutOfRangeException when nothing
        /// matches, and when several rows match, the first in the query's order wins.
        /// </summary>
        public static SM_SYS_ReferenceCodes GetReferenceModel(string type, string val)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => (p.Value.ToUpper() == val.ToUpper()) && (p.ReferenceCategory.ToUpper() == type.ToUpper())).ToList()[0];
        }

        /// <summary>
        /// Selects schemes by SchemeNameId. GetSDMSchemesbyId below selects by SchemeId.
        /// </summary>
        public static List<SM_SYS_SDMScheme> GetSDMSchemes(long val)
        {
            return _connection.Table<SM_SYS_SDMScheme>().Where(p => p.IsDeleted == false && p.SchemeNameId == val).ToList();
        }

        public static List<SM_SYS_SDMScheme> GetSDMSchemesbyId(long Id)
        {
            return _connection.Table<SM_SYS_SDMScheme>().Where(p => p.SchemeId == Id && p.IsDeleted == false).ToList();
        }
        /// <summary>
        /// Returns the Component value of the first product with this id, converted to int, or 0
        /// when no product has the id.
        /// </summary>
        public static int GetComponentCountByProduct(long productid)
        {
            List<SM_MD_Products> Model = _connection.Table<SM_MD_Products>().Where(a => a.ProductId == productid).ToList();
            // ToList never returns null, so in practice only the Count check decides whether the
            // fallback of 0 is used.
            if (Model != null && Model.Count() > 0)
            {
                return Convert.ToInt32(Model.Select(a => a.Component).FirstOrDefault());
            }
            return 0;
        }

        public static SM_SYS_ReferenceCodes GetReferenceCodeObject(long ID)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && p.ReferenceCodeId == ID).FirstOrDefault();
        }
        /// <summary>
        /// Only non-deleted positions that have a MainCoatingSystemId are considered. When none
        /// match, FirstOrDefault gives the type's default, which is 0 after the conversion to long.
        /// </summary>
        public static long GetPositionalGroup(long IRSysPosId)
        {
            return (_connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId && a.MainCoatingSystemId != null && a.IsDeleted == false).ToList().Select(a => a.PositionalGroup).FirstOrDefault());

        }
        /// <summary>
        /// GetReferenceCodeByCode returns null when no non-deleted row has the code, and reading
        /// ReferenceCodeId then throws NullReferenceException.
        /// </summary>
        public static long GetReferenceCodeId(string ReferenceCode)
        {
            return GetReferenceCodeByCode(ReferenceCode).ReferenceCodeId;
        }

        public static SM_SYS_ReferenceCodes GetReferenceCodeByCode(string ReferenceCode)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && p.ReferenceCode.ToUpper() == ReferenceCode.ToUpper()).FirstOrDefault();
        }
        /// <summary>
        /// The Contains check against ProjectmenbersRole is an exact, case-sensitive match, unlike
        /// the upper-cased comparisons elsewhere.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceCodeByRole()
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.ProjectmenbersRole.Contains(p.ReferenceCode)).ToList();
        }
        /// <summary>
        /// Collects ids of non-deleted codes listed in TSMRoles. Convert.ToInt32 throws
        /// OverflowException for an id above int.MaxValue.
        /// </summary>
        public static List<int> GetTSMRolesByRefCodes()
        {
            var tsmRefcodesData = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && BELRANIXConstants.TSMRoles.Contains(p.ReferenceCode));
            var listOtTSMRoles = new List<int>();
            // The query object is never null, so this check always passes. When no rows match,
            // Select yields an empty list.
            if (tsmRefcodesData != null)
            {
                listOtTSMRoles = tsmRefcodesData.Select(a => Convert.ToInt32(a.ReferenceCodeId)).ToList();
            }
            return listOtTSMRoles;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "phcdl" will not find the row that
        /// "PHCDL" does.
        /// </summary>
        public static SM_SYS_ReferenceCodes GetDashboardFilePhase(string val)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => !p.IsDeleted && p.ReferenceCode == val).FirstOrDefault();
        }

        /// <summary>
        /// Same filter as GetReferenceCodeObject, but it returns every match as a list instead of
        /// the first row.
        /// </summary>
        public static List<SM_SYS_ReferenceCodes> GetReferenceCodeListByRefId(long ID)
        {
            return _connection.Table<SM_SYS_ReferenceCodes>().Where(p => p.IsDeleted == false && (p.ReferenceCodeId == ID)).ToList();
        }
        //==========================Reference Codes & Name=====================================//

        public static string IR_EXTENT_PECENTAGE = "IRExtentPercentage";

        public static string AFP_FOULING_TYPE = "AFPFoulingType";
        public static string DISPERSION = "Dispersion";
        //Defect  Group Type 
        public static string DEFECT_GROUP = "CCS:Most Common Defects";
        public static string CCS_DEFECT_GROUP = "SDM03";
        public static string NA_TYPE = "NA001";
        public static string ADDITIONAL_OPERATION_OTHERS = "ADOP6";
        public static string ADD_OPS_OTHERS_DC = "ADO05";
        public static string No_Defector_Contaminant = "DFGR3";   // Surface Preperation
        public static string FWC_DEFECT_GROUP = "SDM05";
        public static string NOT_OBSERVED_TYPE = "SDC09";
        public static string NO_FOULING_TYPE = "IRFT1";
        public static string SRPSR = "SRPSR";
        //Id reference
        public static long NODEFECT_FOULING_TYPE = 437;
        /// <summary>
        /// Of these keys, only NODEFECT_FOULING_TYPE is a numeric ReferenceCodeId; the others are
        /// strings meant for the category or code lookups above.
        /// </summary>
        public static string EXENT_VALUE_100 = "IX100";

        // FWC
        public static string FWC_STEP_NAME = "MTHD1";


        //Audit Check List
        public static string AC_ATTENDANCE = "Attendance";
        public static string AC_DAY_WEATHER = "WeatherConditions-External";
        public static string AC_NIGHT_WEATHER = "Night-WeatherConditions-External";
        public static string AC_WIND = "Wind Conditions";
        public static string AC_VENTILATION = "Ventilage Conditions";
        public static string COATING_DEFECTS = "Coating Defects-DC";
        public static string COATING_DEFECT_OTHERS = "Coating Defects;RespectiveMeasuresforRepairs";
        public static string AC_AVG_SURFACE_TEMP = "AvgSurfTempDC";
        public static string AVG_SURFACE_TEMP_AC = "AverageSurfTemp";
        public static string ADDITIONAL_OPN_SP = "AdditionalContractorOpn:SurfacePrp";
        public static string ADDITIONAL_OPN_AC = "AdditionalContractorOpn:AC";
        public static string ADDITIONAL_OPN_DC = "AdditionalContractorOpn:DC";
        // Measurements & Tests in Surface PreParation

        public static string SP_MeasurementTest = "Measurements-tests:SurfacePrp";

        //Surface Profile - Most Common values
        public static string SP_SurfaceProfile = "SP:SurfaceProfile";
        public static string SP_DustLevel = "SP:DustLevel";
        public static string SP_SteelEdgeRadius = "SP:SteelEdgeRadius";

        /// <summary>
        /// Together with No_Defector_Contaminant ("DFGR3"), these form the run DFGR1 to DFGR3.
        /// </summary>
        public static string DRY_FILM_DEFECTS = "DFGR1";
        public static string SURFACE_CONTAMINANT = "DFGR2";

        public static string AC_DEFECT_RECORD = "DefectsNotRecorded:AC";


        //Measurement In Surface Preparations - Method Drop Down
        public static string SP_M_Soluble_Salt = "MTST1";
        public static string SP_M_Surface_Profile_Visual = "MTST2";
        public static string SP_M_Surface_Profile_Guaged = "MTST3";
        public static string SP_M_Dust_level = "MTST4";
        public static string SP_M_Steel_Dressing = "MTST5";
        public static string SP_M_Others = "MTST6";

        // Surface profile - Other
        public static string SM_M_SurfaceProfile_Others = "SuPr6";

        //Surface Preparation Media
        public static string SP_Const_SurPrepMethod = "SDC01";
        /// <summary>
        /// The SDC codes are not sequential here: SDC01, SDC02, SDC05, SDC04. NOT_OBSERVED_TYPE
        /// uses SDC09 from the same prefix.
        /// </summary>
        public static string SP_SurPrepStandardQuality = "SDC02";
        public static string SP_SurPrepExtent = "SDC05";
        public static string SP_SurPrepNotes = "SDC04";


        // Inspection & Test
        public static string Thin_Fouling = "IRFT2";
        /// <summary>
        /// IRFT2 to IRFT8 continue the run that NO_FOULING_TYPE starts with IRFT1.
        /// </summary>
        public static string Thick_Fouling = "IRFT3";
        public static string Short_Plant_Fouling = "IRFT4";
        public static string Long_Plant_Fouling = "IRFT5";
        public static string Small_Animal_Fouling = "IRFT6";
        public static string Medium_Animal_Fouling = "IRFT7";
        public static string Large_Animal_Fouling = "IRFT8";

        //Dashboard File phase
        public static string CDI_LIVE = "PHCDL";
        /// <summary>
        /// If these codes are passed to GetDashboardFilePhase, they must match ReferenceCode
        /// exactly, including case.
        /// </summary>
        public static string TS_IN_PROGRESS = "PHTIP";
        public static string DRAFT_SUBMITTED = "PHDDS";
        public static string DRAFT_PUBLISHED = "PHDRP";
        public static string DRAFT_CDI = "PHDRC";
        /// <summary>
        /// DRAFT_PUBLISHED holds the same value "PHDRP", so either constant finds the same
        /// reference row.
        /// </summary>
        public static string DR_Published = "PHDRP";
    }
}
