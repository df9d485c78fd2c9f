/*
 * Serves as the shared base for the inspection controllers. Most members are thin wrappers over
 * the local database and reference-code layer: on failure they log through DBHelper.TraceErrorLog
 * and rethrow a generic loading, saving or deletion message. It also turns stored scheme rows,
 * which are JSON lists of column/selected-id cells, into nested lookup trees: assesmentCodes for
 * assessments and foulingCodes for defects. It then hands out each level of those trees as
 * reference-code lists sorted by ReferenceSortOrder. These fetchers keep state:
 * CallParseAssessment or ParseFoulingData must run first, and deeper fetches take list positions
 * from key lists filled by the previous level's fetch. The rest computes remaining-extent
 * findings, area and audio labels, runs project sync and index download over the shared
 * HttpClient, and checks the stored login date.
 */
using AutoMapper;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Network;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static Sitemaster.Constants.ResourceConstants;


using Sitemaster.Interfaces;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Abstract base for the screen controllers. GetHasChangedFromBaseController, UpdateHasChanged
    /// and CallParseAssessment pick their behaviour by testing which concrete subclass this
    /// instance is, so a new subclass must be added to those branches to take part.
    /// </summary>
    public abstract class BaseController
    {
         /// <summary>
         /// Screen callback used for dialogs, success and error messages; it is also handed to
         /// IRCommonController in CalculateActualArea and to SaveIndexProjects during SaveResponse.
         /// </summary>
         public IUpdateScreen updateScreen;
        /// <summary>
        /// Record currently being edited. ShowCoreAssessmentRemarks compares its CoreAssessment and
        /// ContractorAction with baseInspectionRecord, so both must be set before that method is
        /// called.
        /// </summary>
        public InspectionRecordBO sM_IR_InspectionRecords { get; set; }
        /// <summary>
        /// HTTP client passed to every sync, progress and download API call in GetProjectSyncList
        /// and GetProjectIndexList.
        /// </summary>
        public HttpClient client;
        public HttpClient downloadClient;
        /// <summary>
        /// Token passed through to the sync API calls so a running sync can be cancelled.
        /// </summary>
        public CancellationToken cancellationToken;
        InspectionRecordBO BaseInspectionRecord;
        /// <summary>
        /// Reference snapshot of the record, used to tell whether the user has changed an
        /// assessment field on sM_IR_InspectionRecords.
        /// </summary>
        public InspectionRecordBO baseInspectionRecord
        {
            get
            {
                return BaseInspectionRecord;
            }
            set
            {
                // The assignment happens only when the type's != operator reports a difference, so
                // setting the same instance again leaves the backing field untouched.
                if (BaseInspectionRecord != value)
                {
                    BaseInspectionRecord = value;
                }
            }
        }
        public int zoneCount;
        /// <summary>
        /// Three-level defect tree built by ParseFoulingData. It maps a defect code to its subtype
        /// codes, and each subtype to the list of detail (extent) codes allowed under it.
        /// </summary>
        Dictionary<long, Dictionary<long, List<long>>> foulingCodes { get; set; }
        /// <summary>
        /// Four-level assessment tree built by CallParseAssessment. It maps a not-observed code to
        /// core assessments, each core assessment to contractor actions, and each action to its
        /// list of client-involvement codes. When ParseRefernceData builds it, only the top level
        /// exists and every value is null.
        /// </summary>
        Dictionary<long, Dictionary<long, Dictionary<long, List<long>>>> assesmentCodes { get; set; }

        /// <summary>
        /// The four column ids below are reference code ids looked up by CallParseAssessment for
        /// the current controller type. ParseAssesmentData matches the columnId of each scheme cell
        /// against them to decide which tree level the cell belongs to.
        /// </summary>
        private long NotObserverdId;
        private long CoreAssessmentId;
        private long ContractorActionId;
        private long ClientInvolvementId;

        /// <summary>
        /// Column ids listed innermost level first. ParseAssesmentData walks a row in this order,
        /// so the client-involvement list is created before it is wrapped in the action map, the
        /// action map before the core map, and the core map before it is attached at the top.
        /// </summary>
        private List<long> CascadingSequence;


        /// <summary>
        /// Reads the unlinked images of the current project (DataFlowClass.ProjectId) and maps them
        /// to business objects. The optional list is handed on unchanged to the data layer.
        /// </summary>
        public List<ShipPartImageBO> GetUnlinkedImages(List<ShipPartImageBO> shipPartImages = null)
        {
            try
            {
                return Mapper.Map<List<SM_ML_ShipPartImages>, List<ShipPartImageBO>>(MediaDL.GetUnLinkedImages(DataFlowClass.ProjectId, shipPartImages));
            }
            catch (Exception ex)
            {
                // Logs with project id 0 and an empty API name, then replaces the exception with a
                // generic ErronOnLoading message. Callers therefore see neither the original type
                // nor its message; most wrappers below follow this same pattern.
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public ShipPartImageBO GetShipPartImage(long id)
        {
            try
            {
                var RST_ShipPartImages = Mapper.Map<SM_ML_ShipPartImages, ShipPartImageBO>(MediaDL.GetShipPartImages(id));
                // The image bytes are dropped from the mapped object, so a caller that needs the
                // picture content must load it by another route.
                RST_ShipPartImages.ImageData = null;
                return RST_ShipPartImages;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Looks up the media library entry for an image id and maps it to MediaLibraryBO.
        /// </summary>
        public MediaLibraryBO GetMediaLibraryBO(long imageId)
        {
            try
            {
                return Mapper.Map<SM_ML_MediaLibrary, MediaLibraryBO>(MediaDL.GetMediaLibraryBo(imageId));
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Resolves the image id that belongs to a media object id, straight from the media data
        /// layer.
        /// </summary>
        public long GetMediaImageId(long mediaObjectId)
        {
            try
            {
                return MediaDL.GetMediaImageId(mediaObjectId);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Members of the current project from DBHelper.GetProjectMembers. GetProjectMemberById and
        /// GetProjectMemberByRole filter this same source.
        /// </summary>
        public List<SM_Mob_ProjectMembers> GetProjectMembers()
        {
            try
            {
                return DBHelper.GetDBHelper().GetProjectMembers(DataFlowClass.ProjectId);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Same project scope as GetProjectMembers, but read through the separate
        /// GetProjectMembersList query of the data layer.
        /// </summary>
        public List<SM_Mob_ProjectMembers> GetProjectMembersList()
        {
            try
            {
                return DBHelper.GetDBHelper().GetProjectMembersList(DataFlowClass.ProjectId);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public SM_Mob_ProjectMembers GetProjectMemberById(long employeeId)
        {
            try
            {
                // Returns null when no member of the current project has this employee id; if
                // several match, the first one in data-layer order wins.
                return DBHelper.GetDBHelper().GetProjectMembers(DataFlowClass.ProjectId).Where(x => x.EmployeeId == employeeId).FirstOrDefault();
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public List<SM_Mob_ProjectMembers> GetProjectMemberByRole()
        {
            try
            {
                List<SM_SYS_ReferenceCodes> roles = RCDL.GetReferenceCodeByRole();
                var projectMember = GetProjectMembers();
                // Keeps members whose PersonRoleId equals the ReferenceCodeId of any role code.
                // Both sides go through Convert.ToInt32, so an id outside the int range throws
                // OverflowException and surfaces as ErronOnLoading.
                return DBHelper.GetDBHelper().GetProjectMembers(DataFlowClass.ProjectId).ToList().Where(p => roles.Select(a => Convert.ToInt32(a.ReferenceCodeId)).Contains(Convert.ToInt32(p.PersonRoleId))).ToList();
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public List<SM_SYS_ReferenceCodes> AttendanceList()
        {
            try
            {
                List<SM_SYS_ReferenceCodes> attendance = RCDL.GetReferenceList(RCDL.AC_ATTENDANCE);
                // Strips the entries with reference codes UN001 and NA001 from the attendance
                // list. GetAttendance returns the same category without this filter.
                attendance.RemoveAll(t => t.ReferenceCode == "UN001" || t.ReferenceCode == "NA001");
                return attendance;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        public List<SM_SYS_ReferenceCodes> GetExtentReferenceList()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.IR_EXTENT_PECENTAGE);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        public List<SM_SYS_ReferenceCodes> GetAFPFoulingReferenceList()
        {
            try
            {
                // Takes the first entry of the NO_FOULING_TYPE category and leaves it out of the
                // AFP fouling list. An empty NO_FOULING_TYPE list makes the [0] index throw, which
                // is reported as ErronOnLoading.
                var NOFoulingType = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                return RCDL.GetReferenceList(RCDL.AFP_FOULING_TYPE).ToList().Where(p => p.ReferenceCodeId != NOFoulingType.ReferenceCodeId).ToList();
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        public List<SM_SYS_ReferenceCodes> GetDispersionReferenceList()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.DISPERSION);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        /// <summary>
        /// Defect group codes come from the sorted query, so they arrive in the data layer's sort
        /// order rather than plain list order.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetDefectList()
        {
            try
            {
                return RCDL.GetReferenceSortList(RCDL.DEFECT_GROUP);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Has no try/catch, unlike the neighbouring wrappers, so data-layer exceptions reach the
        /// caller unchanged. ParseFoulingData uses the first entry of this list as the parent of
        /// its schemes.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetCCSDefectList()
        {
           return RCDL.GetReferenceCodeList(RCDL.CCS_DEFECT_GROUP);
        }
        /// <summary>
        /// Returns the reference codes of the named category. ParseRefernceData uses it to get the
        /// top-level not-observed codes for AFP and CCS. Exceptions are not wrapped here.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetNOReferenceCategoryList(string type)
        {
            return RCDL.GetReferenceModelListFromCategory(type);
        }

        /// <summary>
        /// Single-code lookup used by every tree fetcher below. Because its failures are wrapped,
        /// one missing code makes the whole list request fail with ErronOnLoading.
        /// </summary>
        public SM_SYS_ReferenceCodes GetReferenceCodeModel(long val)
        {
            try
            {
                return RCDL.GetReferenceCodeModel(val);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Returns the locally stored user details; CheckLastLogin and GetProjectIndexList read the
        /// same record.
        /// </summary>
        public SM_Mob_UserDetails GetUser()
        {
            try
            {
                return DBHelper.GetDBHelper().GetUserDetails();
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Full attendance category, including the UN001 and NA001 entries that AttendanceList
        /// removes.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetAttendance()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_ATTENDANCE);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// This wrapper and the ones after it return one reference-code category each (wind, day
        /// and night weather, ventilation, surface temperature, defect recorded), all with the same
        /// log-and-rethrow handling.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> GetWindConditions()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_WIND);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public List<SM_SYS_ReferenceCodes> GetDayWeatherCondition()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_DAY_WEATHER);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public List<SM_SYS_ReferenceCodes> GetNightweatherCondition()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_NIGHT_WEATHER);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public List<SM_SYS_ReferenceCodes> GetVentilationCondition()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_VENTILATION);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        public List<SM_SYS_ReferenceCodes> GetAvgSurface()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AVG_SURFACE_TEMP_AC);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        public List<SM_SYS_ReferenceCodes> GetDefectRecorded()
        {
            try
            {
                return RCDL.GetReferenceList(RCDL.AC_DEFECT_RECORD);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Returns the hasChanged flag of the concrete controller. Types not listed here report
        /// false.
        /// </summary>
        public bool GetHasChangedFromBaseController()
        {
            try
            {
                bool hasChanged = false;
                // The checks use "is", so a class derived from one of these controllers matches
                // the first listed base it inherits from. Reordering the branches can change which
                // one is used.
                if (this is AFPController)
                {
                    hasChanged = (this as AFPController).hasChanged;
                }
                else if (this is FWCController)
                {
                    hasChanged = (this as FWCController).hasChanged;
                }
                else if (this is CCSController)
                {
                    hasChanged = (this as CCSController).hasChanged;
                }
                else if (this is SurfacePrepController)
                {
                    hasChanged = (this as SurfacePrepController).hasChanged;
                }
                else if (this is CoatApplyController)
                {
                    hasChanged = (this as CoatApplyController).hasChanged;
                }
                else if (this is CoatDryController)
                {
                    hasChanged = (this as CoatDryController).hasChanged;
                }
                else if (this is FinalInspectionController)
                {
                    hasChanged = (this as FinalInspectionController).hasChanged;
                }
                else if (this is SecondarySystem_FI_Controller)
                {
                    hasChanged = (this as SecondarySystem_FI_Controller).hasChanged;
                }
                else if (this is SecondarySystem_SP_AController)
                {
                    hasChanged = (this as SecondarySystem_SP_AController).hasChanged;
                }
                return hasChanged;
            }
            catch(Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        /// <summary>
        /// Writes the hasChanged flag on the concrete controller, using the same type list and
        /// order as GetHasChangedFromBaseController. For any other type the call does nothing.
        /// </summary>
        public void UpdateHasChanged(bool hasChanged)
        {
            try
            {
                if (this is AFPController)
                {
                    (this as AFPController).hasChanged = hasChanged;
                }
                else if (this is FWCController)
                {
                    (this as FWCController).hasChanged = hasChanged;
                }
                else if (this is CCSController)
                {
                    (this as CCSController).hasChanged = hasChanged;
                }
                else if (this is SurfacePrepController)
                {
                    (this as SurfacePrepController).hasChanged = hasChanged;
                }
                else if (this is CoatApplyController)
                {
                    (this as CoatApplyController).hasChanged = hasChanged;
                }
                else if (this is CoatDryController)
                {
                    (this as CoatDryController).hasChanged = hasChanged;
                }
                else if (this is FinalInspectionController)
                {
                    (this as FinalInspectionController).hasChanged = hasChanged;
                }
                else if (this is SecondarySystem_FI_Controller)
                {
                    (this as SecondarySystem_FI_Controller).hasChanged = hasChanged;
                }
                else if (this is SecondarySystem_SP_AController)
                {
                    (this as SecondarySystem_SP_AController).hasChanged = hasChanged;
                }
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        /// <summary>
        /// Builds assesmentCodes for the current controller and must run before any assessment
        /// fetcher. It compares with exact GetType() equality rather than "is", so a subclass of a
        /// listed controller falls through to the final branch with the SDC25 to SDC28 codes.
        /// </summary>
        public void CallParseAssessment()
        {
            try
            {
                if (this.GetType() == typeof(AFPController))
                {
                    // AFP and CCS take the flat path: only top-level not-observed codes are
                    // loaded, keyed by category name.
                    ParseRefernceData("NotObservedAFP");
                }
                else if (this.GetType() == typeof(FWCController))
                {
                    // The four ids must be set before ParseAssesmentData runs, because it reads
                    // these fields to build its column orderings. A code missing from the
                    // reference data makes the lookup's ReferenceCodeId access fail, and that is
                    // reported as ErronOnLoading.
                    NotObserverdId = RCDL.GetReferenceCodeByCode("SDC09").ReferenceCodeId;
                    CoreAssessmentId = RCDL.GetReferenceCodeByCode("SDC10").ReferenceCodeId;
                    ContractorActionId = RCDL.GetReferenceCodeByCode("SDC11").ReferenceCodeId;
                    ClientInvolvementId = RCDL.GetReferenceCodeByCode("SDC12").ReferenceCodeId;
                    // FWC passes RCDL.NOT_OBSERVED_TYPE as the code whose ParentId selects the
                    // schemes; the other branches pass their first SDC code directly.
                    ParseAssesmentData(RCDL.NOT_OBSERVED_TYPE);
                }
                else if (this.GetType() == typeof(CCSController))
                {
                    ParseRefernceData("NotObservedCCS");
                }
                else if (this.GetType() == typeof(SurfacePrepController))
                {
                    NotObserverdId = RCDL.GetReferenceCodeByCode("SDC13").ReferenceCodeId;
                    CoreAssessmentId = RCDL.GetReferenceCodeByCode("SDC14").ReferenceCodeId;
                    ContractorActionId = RCDL.GetReferenceCodeByCode("SDC15").ReferenceCodeId;
                    ClientInvolvementId = RCDL.GetReferenceCodeByCode("SDC16").ReferenceCodeId;
                    ParseAssesmentData("SDC13");
                }
                else if (this.GetType() == typeof(CoatApplyController))
                {
                    NotObserverdId = RCDL.GetReferenceCodeByCode("SDC17").ReferenceCodeId;
                    CoreAssessmentId = RCDL.GetReferenceCodeByCode("SDC18").ReferenceCodeId;
                    ContractorActionId = RCDL.GetReferenceCodeByCode("SDC19").ReferenceCodeId;
                    ClientInvolvementId = RCDL.GetReferenceCodeByCode("SDC20").ReferenceCodeId;
                    ParseAssesmentData("SDC17");
                }
                else if (this.GetType() == typeof(CoatDryController))
                {
                    NotObserverdId = RCDL.GetReferenceCodeByCode("SDC21").ReferenceCodeId;
                    CoreAssessmentId = RCDL.GetReferenceCodeByCode("SDC22").ReferenceCodeId;
                    ContractorActionId = RCDL.GetReferenceCodeByCode("SDC23").ReferenceCodeId;
                    ClientInvolvementId = RCDL.GetReferenceCodeByCode("SDC24").ReferenceCodeId;
                    ParseAssesmentData("SDC21");
                }
                else
                {
                    NotObserverdId = RCDL.GetReferenceCodeByCode("SDC25").ReferenceCodeId;
                    CoreAssessmentId = RCDL.GetReferenceCodeByCode("SDC26").ReferenceCodeId;
                    ContractorActionId = RCDL.GetReferenceCodeByCode("SDC27").ReferenceCodeId;
                    ClientInvolvementId = RCDL.GetReferenceCodeByCode("SDC28").ReferenceCodeId;
                    ParseAssesmentData("SDC25");
                }
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        /// <summary>
        /// Replaces assesmentCodes with a one-level map whose keys are the codes of the given
        /// category and whose values are null. Deeper fetchers then find no maps under those keys.
        /// </summary>
        public void ParseRefernceData(string notObservedType)
        {
            assesmentCodes = new Dictionary<long, Dictionary<long, Dictionary<long, List<long>>>>();
            var naCategoryList = GetNOReferenceCategoryList(notObservedType);
            foreach (var item in naCategoryList)
            {
                // Dictionary.Add throws on a repeated key, so a category list that contains the
                // same ReferenceCodeId twice aborts the build.
                assesmentCodes.Add(item.ReferenceCodeId, null);
            }
        }

        /// <summary>
        /// One deserialised scheme cell. columnId names the level (one of the four assessment ids,
        /// or a position in the fouling schemes), and columnSelectedIds holds the single code
        /// selected at that level.
        /// </summary>
        private class SchemeJSON
        {
            public long columnId { get; set; }
            public long columnSelectedIds { get; set; }
        }
        /// <summary>
        /// Turns each scheme row into a path in assesmentCodes. A row is first sorted outermost
        /// level first; then either a whole new branch is created, or the row's remaining levels
        /// are merged into the existing branch for its top-level code. Throws on a scheme whose
        /// JSON is missing or empty, which CallParseAssessment reports as ErronOnLoading.
        /// </summary>
        public void ParseAssesmentData(string notObservedType)
        {
            CascadingSequence = new List<long>();
            CascadingSequence.Add(ClientInvolvementId);
            CascadingSequence.Add(ContractorActionId);
            CascadingSequence.Add(CoreAssessmentId);
            // The synthetic column id 12345 sits between the core-assessment and not-observed
            // steps, so a row given a synthetic top cell is attached to the top level at that
            // step.
            CascadingSequence.Add(12345);
            CascadingSequence.Add(NotObserverdId);
            
            // Ordering for sorting a row, outermost level first. IndexOf returns -1 for a column
            // id not in this list, so such cells sort ahead of all known levels.
            List<long> cascadeOrderList = new List<long>();
            cascadeOrderList.Add(NotObserverdId);
            cascadeOrderList.Add(CoreAssessmentId);
            cascadeOrderList.Add(ContractorActionId);
            cascadeOrderList.Add(ClientInvolvementId);
            
            assesmentCodes = new Dictionary<long, Dictionary<long, Dictionary<long, List<long>>>>();
            var SDMCascadingReferencecode = RCDL.GetReferenceCodeByCode(notObservedType);
            // Schemes are fetched by the ParentId of the given code; a null ParentId becomes 0
            // through GetValueOrDefault.
            var schemesList = RCDL.GetSDMSchemes(SDMCascadingReferencecode.ParentId.GetValueOrDefault());
            foreach (var item in schemesList)
            {
                var schemeData = JsonConvert.DeserializeObject<List<SchemeJSON>>(item.SchemeData);
                // Example: cells {client,7},{core,3},{notObserved,1},{action,5} sort to
                // notObserved 1, core 3, action 5, client 7. OrderBy is stable, so cells with
                // equal rank keep their JSON order.
                schemeData = schemeData.OrderBy(x => cascadeOrderList.IndexOf(x.columnId)).ToList();
// MARK: QAT-4675 - If we'll here the Technical Not Observed, simply we're adding one SchemeId for 12345 the filter code
                    if (schemeData[0].columnId == CoreAssessmentId)
                    {
                        // A row whose first cell after sorting is the core assessment has no
                        // not-observed cell. It receives a synthetic top cell (column 12345,
                        // selected 5000) so it still has a top-level key. All such rows merge
                        // under key 5000, which FetchingNotObservedReferneceValues leaves out of
                        // its list.
                        List<SchemeJSON> filteredScheme = new List<SchemeJSON>();
                        SchemeJSON NewCoreSchemeData = new SchemeJSON();
                        NewCoreSchemeData.columnId = 12345;
                        NewCoreSchemeData.columnSelectedIds = 5000;

                        filteredScheme.Add(NewCoreSchemeData);
                        foreach (var item2 in schemeData)
                        {
                            filteredScheme.Add(item2);
                        }
                        // Clearing the old list is harmless here because filteredScheme already
                        // holds references to every original cell.
                        schemeData.Clear();
                        schemeData = filteredScheme;
                    }

                    // Takes this path when the row's top-level code is not yet in the tree; it
                    // builds the whole chain from scratch for this row.
                    if (!assesmentCodes.ContainsKey(schemeData[0].columnSelectedIds))
                {
                    Dictionary<long, Dictionary<long, List<long>>> CAAccioned = new Dictionary<long, Dictionary<long, List<long>>>();
                    Dictionary<long, List<long>> CIInicioned = new Dictionary<long, List<long>>();
                    List<long> ClientInvolvenAssesment = new List<long>();
                    // Trace for row notObserved 1, core 3, action 5, client 7: the client step
                    // gives [7], the action step {5:[7]}, the core step {3:{5:[7]}}. The 12345
                    // step finds no cell, and the not-observed step stores assesmentCodes[1] =
                    // {3:{5:[7]}}. If a level is missing from the row, its container stays empty
                    // and the step above stores it empty.
                    foreach (var row in CascadingSequence)
                    {
                        var result = schemeData.Where(x => x.columnId == row).Select(x => x).FirstOrDefault();
                        if (result != null)
                        {
                            if (result.columnId == ClientInvolvementId)
                            {
                                ClientInvolvenAssesment.Add(result.columnSelectedIds);
                            }
                            else if (result.columnId == ContractorActionId)
                            {
                                CIInicioned.Add(result.columnSelectedIds, ClientInvolvenAssesment);
                            }
                            else if (result.columnId == CoreAssessmentId)
                            {
                                CAAccioned.Add(result.columnSelectedIds, CIInicioned);
                            }
                            else if (result.columnId == NotObserverdId || result.columnId == 12345)
                            {
                                // The synthetic 12345 cell reaches this branch as well, so rows
                                // without a not-observed cell are stored under key 5000.
                                assesmentCodes.Add(result.columnSelectedIds, CAAccioned);
                            }
                        }
                    }
                }
                else
                {
                    // Finds the row's top-level cell, either the column of the code looked up by
                    // notObservedType or the synthetic 12345 column, and then fetches that
                    // existing branch. If the row has neither, levelMap is null and the index
                    // lookup that follows throws.
                    var levelMap = schemeData.Where(x => x.columnId == SDMCascadingReferencecode.ReferenceCodeId || x.columnId == 12345).Select(x => x).FirstOrDefault();
                    var selectedLevelMap = assesmentCodes[levelMap.columnSelectedIds];
                    var levelMapToSearch = assesmentCodes[schemeData[0].columnSelectedIds];
                    // A row without a core-assessment cell adds nothing to an existing branch.
                    var thirdAssesmentLevel = schemeData.Where(x => x.columnId == CoreAssessmentId).Select(x => x).FirstOrDefault();
                    if (thirdAssesmentLevel != null)
                    {
                        // A new core assessment under an existing top-level code. The chain is
                        // built as in the new-branch path, but it stops at the core step because
                        // selectedLevelMap is already attached to the tree.
                        if (!selectedLevelMap.ContainsKey(thirdAssesmentLevel.columnSelectedIds))
                        {
                            Dictionary<long, List<long>> CIInicioned = new Dictionary<long, List<long>>();
                            List<long> ClientInvolvenAssesment = new List<long>();
                            foreach (var row in CascadingSequence)
                            {
                                var result = schemeData.Where(x => x.columnId == row).Select(x => x).FirstOrDefault();
                                if (result != null)
                                {
                                    if (result.columnId == ClientInvolvementId)
                                    {
                                        // Duplicate client ids are skipped here, although a single
                                        // row holds at most one client cell since FirstOrDefault
                                        // picks one per column.
                                        if (!ClientInvolvenAssesment.Contains(result.columnSelectedIds))
                                        {
                                            ClientInvolvenAssesment.Add(result.columnSelectedIds);
                                        }
                                    }
                                    else if (result.columnId == ContractorActionId)
                                    {
                                        CIInicioned.Add(result.columnSelectedIds, ClientInvolvenAssesment);
                                    }
                                    else if (result.columnId == CoreAssessmentId)
                                    {
                                        selectedLevelMap.Add(result.columnSelectedIds, CIInicioned);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The core assessment already exists, so the merge continues one level
                            // down at the contractor action.
                            List<long> ClientInvolvenAssesment = new List<long>();
                            var firstAssesmentLevel = schemeData.Where(x => x.columnId == ContractorActionId).Select(x => x).FirstOrDefault();
                            var secondAssesmentLevel = schemeData.Where(x => x.columnId == ClientInvolvementId).Select(x => x).FirstOrDefault();
                            var thirdAssesmentLevelClone = selectedLevelMap[thirdAssesmentLevel.columnSelectedIds];
                            // A new contractor action under an existing core gets a fresh client
                            // list holding only this row's client id, if the row has one.
                            if (firstAssesmentLevel != null && !thirdAssesmentLevelClone.ContainsKey(firstAssesmentLevel.columnSelectedIds))
                            {
                                ClientInvolvenAssesment = new List<long>();
                                foreach (var row in CascadingSequence)
                                {
                                    var result = schemeData.Where(x => x.columnId == row).Select(x => x).FirstOrDefault();
                                    if (result != null && !(result.columnId == ClientInvolvementId && ClientInvolvenAssesment.Contains(result.columnSelectedIds)))
                                    {
                                        if (result.columnId == ClientInvolvementId)
                                        {
                                             ClientInvolvenAssesment.Add(result.columnSelectedIds);
                                        }
                                        else if (result.columnId == ContractorActionId)
                                        {
                                            thirdAssesmentLevelClone.Add(result.columnSelectedIds, ClientInvolvenAssesment);
                                        }
                                    }
                                }
                            }
                            else if (firstAssesmentLevel != null)
                            {
                                // The action already exists, so only the client id is merged into
                                // its list when it is new. Example: rows (1,3,5,7), (1,3,5,8) and
                                // (1,3,6,7) give assesmentCodes[1][3] = {5:[7,8], 6:[7]}. A row
                                // with no client cell changes nothing.
                                ClientInvolvenAssesment = thirdAssesmentLevelClone[firstAssesmentLevel.columnSelectedIds];
                                if (secondAssesmentLevel != null)
                                {
                                    foreach (var row in CascadingSequence)
                                    {
                                        var result = schemeData.Where(x => x.columnId == row).Select(x => x).FirstOrDefault();
                                        if (result != null && result.columnId == ClientInvolvementId && !ClientInvolvenAssesment.Contains(result.columnSelectedIds))
                                        {
                                            ClientInvolvenAssesment.Add(result.columnSelectedIds);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        //FetchingNotObservedReferneceValues
        public List<SM_SYS_ReferenceCodes> FetchingNotObservedReferneceValues()
        {
            try
            {
                List<SM_SYS_ReferenceCodes> modelList = null;
                // Lists the top-level codes of assesmentCodes. If CallParseAssessment has not run,
                // assesmentCodes is null and the loop throws. If the tree is empty, modelList
                // stays null and the OrderBy below throws; both cases surface as ErronOnLoading.
                foreach (var item in assesmentCodes.Keys)
                {
                    if (modelList == null)
                    {
                        modelList = new List<SM_SYS_ReferenceCodes>();
                    }
// MARK: QAT-4675 - If we'll here the Technical Not Observed, simply we're not adding the filter codes
                        if (item != 5000)
                        modelList.Add(GetReferenceCodeModel(item));
                }
                // The caller gets codes in ReferenceSortOrder, not dictionary order.
                // FetchingCoreAssReferneceValues is then called with the chosen code's value, not
                // its position.
                return modelList.OrderBy(x => x.ReferenceSortOrder).ToList();
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        /// <summary>
        /// Lists the core assessments under the not-observed code codeId, a code value widened from
        /// int to long. The method is async but has no await, so it completes synchronously. An
        /// unknown code returns null and leaves coreAssesmentKeys as the previous call set it.
        /// </summary>
        public async Task<List<SM_SYS_ReferenceCodes>> FetchingCoreAssReferneceValues(int codeId)
        {
            try
            {
                List<SM_SYS_ReferenceCodes> modelList = null;
                {
                     if (assesmentCodes.ContainsKey(codeId))
                    {
                        var values = assesmentCodes[codeId];
                        if (coreAssesmentKeys == null)
                        {
                            coreAssesmentKeys = new List<long>();
                        }
                        // The key list is reset on each successful lookup; it is rebuilt in
                        // display order at the end of the method.
                        coreAssesmentKeys.Clear();
                        if (modelList == null)
                        {
                            modelList = new List<SM_SYS_ReferenceCodes>();
                        }
                        modelList.Clear();
                        foreach (var item in values.Keys)
                        {
                            modelList.Add(GetReferenceCodeModel(item));
                            coreAssesmentKeys.Add(item);
                        }
                    }
                }
                
               

                if (modelList != null)
                {
                    modelList = modelList.OrderBy(x => x.ReferenceSortOrder).ToList();
                    // Rebuilds the key list from the sorted models, so position i in
                    // coreAssesmentKeys is the code shown at position i. Example: keys 30 and 10
                    // with sort orders 2 and 1 are shown as [10, 30], so subTypeCodeId 0 later
                    // selects 10.
                    coreAssesmentKeys = modelList.Select(x => x.ReferenceCodeId).ToList();
                    return modelList;
                }
                return null;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Position lists in display order, written by the core and action fetchers and read as
        /// indexes by the deeper fetchers; they keep the last successful call's order.
        /// </summary>
        private List<long> coreAssesmentKeys;
        private List<long> actionAssesmentKeys;
        /// <summary>
        /// codeId is a not-observed code value, while subTypeCodeId is a position in the list last
        /// returned by FetchingCoreAssReferneceValues. If that method has not run,
        /// coreAssesmentKeys is null and the Count check throws, which surfaces as ErronOnLoading.
        /// </summary>
        public async Task<List<SM_SYS_ReferenceCodes>> FetchingActAssReferneceValues(int codeId, int subTypeCodeId)
        {
            try
            {
               
                List<SM_SYS_ReferenceCodes> modelList = null;
                {
                    if (assesmentCodes.ContainsKey(codeId) && subTypeCodeId >= 0)
                    {
                        var levelOne = assesmentCodes[codeId];
                        // The bounds check and the ContainsKey check let an out-of-range position
                        // or a stale key return null instead of throwing.
                        if (coreAssesmentKeys.Count > subTypeCodeId && levelOne.ContainsKey(coreAssesmentKeys[subTypeCodeId]))
                        {
                            var levelTwo = levelOne[coreAssesmentKeys[subTypeCodeId]];
                            if (actionAssesmentKeys == null)
                            {
                                actionAssesmentKeys = new List<long>();
                            }
                            actionAssesmentKeys.Clear();
                            if (modelList == null)
                            {
                                modelList = new List<SM_SYS_ReferenceCodes>();
                            }
                            else
                            {
                                modelList.Clear();
                            }
                            foreach (var item in levelTwo.Keys)
                            {
                                modelList.Add(GetReferenceCodeModel(item));
                                actionAssesmentKeys.Add(item);
                            }
                        }
                    }
                }
               

                if (modelList != null)
                {
                    modelList = modelList.OrderBy(x => x.ReferenceSortOrder).ToList();
                    // As in the core fetcher, actionAssesmentKeys is rebuilt in display order so
                    // FetchingClentAssReferneceValues can index it by the user's chosen position.
                    actionAssesmentKeys = modelList.Select(x => x.ReferenceCodeId).ToList();
                    return modelList;
                }
                return null;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Returns the client-involvement codes for a not-observed code value, a core position and
        /// an action position, each position taken from the previous fetcher's output. A negative
        /// superSubTypeId passes the Count check and makes the list indexer throw, which is
        /// reported as ErronOnLoading.
        /// </summary>
        public async Task<List<SM_SYS_ReferenceCodes>> FetchingClentAssReferneceValues(int codeId, int subTypeCodeId, int superSubTypeId)
        {
            try
            {
               
                List<SM_SYS_ReferenceCodes> modelList = null;
                {
                    if (assesmentCodes.ContainsKey(codeId) && subTypeCodeId >= 0)
                    {
                        var levelOne = assesmentCodes[codeId];
                        if (coreAssesmentKeys.Count > subTypeCodeId && levelOne.ContainsKey(coreAssesmentKeys[subTypeCodeId]))
                        {
                            var levelTwo = levelOne[coreAssesmentKeys[subTypeCodeId]];
                            if (actionAssesmentKeys.Count > superSubTypeId && levelTwo.ContainsKey(actionAssesmentKeys[superSubTypeId]))
                            {
                                var values = levelTwo[actionAssesmentKeys[superSubTypeId]];
                                if (modelList == null)
                                {
                                    modelList = new List<SM_SYS_ReferenceCodes>();
                                }
                                else
                                {
                                    modelList.Clear();
                                }
                                // The client lists were de-duplicated while the tree was built in
                                // ParseAssesmentData, so each code appears once here.
                                foreach (var item in values)
                                {
                                    modelList.Add(GetReferenceCodeModel(item));
                                }
                            }
                        }
                    }
                }
               
                if (modelList != null)
                {
                    return modelList.OrderBy(x => x.ReferenceSortOrder).ToList();
                }
                return null;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
         //Subtype or size codes for Fouling,Pitting (AFP and SP)/(CCS and CA and CD). 
        public void ParseFoulingData()
        {
            try
            {
                foulingCodes = new Dictionary<long, Dictionary<long, List<long>>>();
                var caSchemesList = RCDL.GetSDMSchemes(GetCCSDefectList()[0].ReferenceCodeId);
                foreach (var item in caSchemesList)
                {
                    var schemeData = JsonConvert.DeserializeObject<List<SchemeJSON>>(item.SchemeData);

                    // Example: rows [A,B,C], [A,B,D] and [A,E] give {A:{B:[C,D], E:[]}}. A
                    // one-cell row [F] gives F with an empty subtype map.
                    if (!foulingCodes.ContainsKey(schemeData[0].columnSelectedIds))
                    {
                        Dictionary<long, List<long>> pitAFP = new Dictionary<long, List<long>>();
                        List<long> coatAFP = new List<long>();
                        if (schemeData.Count > 2)
                        {
                            coatAFP.Add(schemeData[2].columnSelectedIds);
                        }
                        if (schemeData.Count > 1)
                        {
                            pitAFP.Add(schemeData[1].columnSelectedIds, coatAFP);
                        }
                        foulingCodes.Add(schemeData[0].columnSelectedIds, pitAFP);
                    }
                    else
                    {
                        var pair = foulingCodes[schemeData[0].columnSelectedIds];
                        // Adds a new subtype under an existing defect, with the detail id when the
                        // row has a third cell.
                        if (schemeData.Count > 1 && !pair.ContainsKey(schemeData[1].columnSelectedIds))
                        {
                            List<long> coatAFP = new List<long>();
                            if (schemeData.Count > 2)
                            {
                                coatAFP.Add(schemeData[2].columnSelectedIds);
                            }
                            if (schemeData.Count > 1)
                            {
                                pair.Add(schemeData[1].columnSelectedIds, coatAFP);
                            }
                        }
                        else
                        {
                            if (schemeData.Count > 1)
                            {
                                // The subtype already exists, so the detail id is appended. No
                                // duplicate check is made, so a repeated row adds the same detail
                                // id again.
                                var coatAFP = pair[schemeData[1].columnSelectedIds];
                                if (schemeData.Count > 2)
                                {
                                    coatAFP.Add(schemeData[2].columnSelectedIds);
                                }
                            }
                        }
                    }
                }
                // The NODEFECT_FOULING_TYPE key is dropped after all rows are merged, so it never
                // appears in FetchingDefectReferneceValues.
                if (foulingCodes.ContainsKey(RCDL.NODEFECT_FOULING_TYPE)) { 
                foulingCodes.Remove(RCDL.NODEFECT_FOULING_TYPE);
                }
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }      

        /// <summary>
        /// Position lists for the defect tree. defectKeys is filled by
        /// FetchingDefectReferneceValues and subDefectKeys by FetchingSubTypeReferneceValues; both
        /// are read by index in the deeper fetchers.
        /// </summary>
        List<long> defectKeys;
        List<long> subDefectKeys;
        ///Defect or Fouling codes of AFP or SandPit.
        public List<SM_SYS_ReferenceCodes> FetchingDefectReferneceValues()
        {
            try
            {
                List<SM_SYS_ReferenceCodes> modelList = null;
                if (defectKeys == null)
                {
                    defectKeys = new List<long>();
                }
                defectKeys.Clear();
                foreach (var item in foulingCodes.Keys)
                {
                    if (modelList == null)
                    {
                        modelList = new List<SM_SYS_ReferenceCodes>();
                    }
                    modelList.Add(GetReferenceCodeModel(item));
                    defectKeys.Add(item);
                }
                modelList = modelList.OrderBy(f => f.ReferenceSortOrder).ToList();
                return modelList;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }
        ///SubType or Pitting values of AFP or Sand pit.

        public List<SM_SYS_ReferenceCodes> FetchingSubTypeReferneceValues(int codeId)
        {
            try
            {
                List<SM_SYS_ReferenceCodes> modelList = null;

                if (defectKeys != null && defectKeys.Count > codeId && foulingCodes.ContainsKey(defectKeys[codeId]))
                {
                    var values = foulingCodes[defectKeys[codeId]];

                    if (subDefectKeys == null)
                    {
                        subDefectKeys = new List<long>();
                    }
                    subDefectKeys.Clear();
                    if (modelList == null)
                    {
                        modelList = new List<SM_SYS_ReferenceCodes>();
                    }
                    else
                    {
                        modelList.Clear();
                    }
                    foreach (var item in values.Keys)
                    {
                        modelList.Add(GetReferenceCodeModel(item));
                    }
                    // Subtypes in the CCS most-common-defects category are left out, compared
                    // without regard to case. A code whose ReferenceCategory is null makes ToUpper
                    // throw, which is reported as ErronOnLoading.
                    modelList = modelList.Where(p => p.ReferenceCategory.ToUpper() != "CCS:Most Common Defects".ToUpper()).OrderBy(f => f.ReferenceSortOrder).ToList();
                    // subDefectKeys is built from the filtered, sorted list, so position i matches
                    // the subtype the caller shows at i.
                    subDefectKeys = modelList.Select(x => x.ReferenceCodeId).ToList();
                }
                return modelList;

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        // Extent Of  The System on AFP,SP and CCS(Defects on paint)
        public List<SM_SYS_ReferenceCodes> FetchingDetailReferneceValues(int codeId, int subTypeCodeId)
        {
            try
            {
                List<SM_SYS_ReferenceCodes> modelList = null;

                if (defectKeys.Count > codeId && foulingCodes.ContainsKey(defectKeys[codeId]))
                {
                    var levelOne = foulingCodes[defectKeys[codeId]];
                    if (subDefectKeys != null && subDefectKeys.Count > subTypeCodeId && levelOne.ContainsKey(subDefectKeys[subTypeCodeId]))
                    {
                        var values = levelOne[subDefectKeys[subTypeCodeId]];
                        if (modelList == null)
                        {
                            modelList = new List<SM_SYS_ReferenceCodes>();
                        }
                        else
                        {
                            modelList.Clear();
                        }
                        foreach (var item in values)
                        {
                            modelList.Add(GetReferenceCodeModel(item));
                        }
                        modelList = modelList.Where(p => p.ReferenceCategory.ToUpper() != "CCS:Most Common Defects".ToUpper()).OrderBy(p => p.ReferenceSortOrder).ToList();
                    }
                }
                return modelList;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Recomputes the AFP "no fouling" finding on the given record and returns the same
        /// instance. It removes the existing no-fouling finding, adds up the extent percentages of
        /// the other findings, and appends a new no-fouling finding for the remainder when the
        /// total is under 100.
        /// </summary>
        public InspectionRecordBO GetAFPRemainingExtent(InspectionRecordBO sM_IR_InspectionRecords)
        {
            try
            {
                double NoFoulingExtentPercentage = 0;
                var NOFoulingType = RCDL.GetReferenceCodeList(RCDL.NO_FOULING_TYPE)[0];
                if (sM_IR_InspectionRecords.InspectionFindings != null)
                {
                    // Only the first finding with the no-fouling type is removed; any further ones
                    // stay in the collection and take part in the sum.
                    var nofouling = sM_IR_InspectionRecords.InspectionFindings.Where(nofouling => nofouling.FoulingTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                    if (nofouling != null)
                    {
                        sM_IR_InspectionRecords.InspectionFindings.Remove(nofouling);
                    }
                    for (int i = 0; i < sM_IR_InspectionRecords.InspectionFindings.Count; i++)
                    {
                        if (NOFoulingType.ReferenceCodeId != sM_IR_InspectionRecords.InspectionFindings[i].InspectionRecordsID)
                        {
                            // A finding with an ExtentCode counts that code's Value parsed as a
                            // number, unless the Value is "NA". A finding that has both ExtentCode
                            // and NoFoulingExtentType counts neither, and one with neither adds
                            // nothing. A non-numeric Value throws FormatException, reported as
                            // ErronOnLoading.
                            if (sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode != null)
                            {
                                if(sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType == null)
                                {
                                    if (RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode.Value).Value != "NA")
                                        NoFoulingExtentPercentage = NoFoulingExtentPercentage + Convert.ToDouble(RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode.Value).Value);
                                }
                               
                            }
                            else if (sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType != null)
                            {
                                // With no ExtentCode, the stored remainder percentage itself is
                                // counted.
                                NoFoulingExtentPercentage += Convert.ToDouble(sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType);
                            }
                        }
                    }
                }
                else
                {
                    // A record without findings gets an empty collection, so the step below adds a
                    // single no-fouling finding of 100.
                    sM_IR_InspectionRecords.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
                }

                if (NoFoulingExtentPercentage < 100)
                {
                    // Example: extents 30 and 45.5 sum to 75.5, so a no-fouling finding with
                    // NoFoulingExtentType 24.5 and the NA dispersion code is added. A total of 100
                    // or more adds no finding.
                    var rem = Math.Round(100 - NoFoulingExtentPercentage, 2);

                    // MARK : Adding manually NOdefect type in findings
                    sM_IR_InspectionRecords.InspectionFindings.Add(new InspectionFindingsBO
                    {
                        FoulingTypeCode = NOFoulingType.ReferenceCodeId,
                        NoFoulingExtentType = (decimal?)rem,
                        DispersionCode = RCDL.GetReferenceCodeList(RCDL.NA_TYPE)[0].ReferenceCodeId,
                        ExtentCode = null,
                        IsDelete = false,
                        AdditionalInfo = ""
                    });
                }
                return sM_IR_InspectionRecords;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Same computation as GetAFPRemainingExtent, but for CCS: the synthetic finding is
        /// identified by CoatingConditionTypeCode and the first No_Defector_Contaminant code
        /// instead of the fouling type.
        /// </summary>
        public InspectionRecordBO GetCCSRemainingExtent(InspectionRecordBO sM_IR_InspectionRecords)
        {
            try
            {
                double NoFoulingExtentPercentage = 0;
                var NOFoulingType = RCDL.GetReferenceCodeList(RCDL.No_Defector_Contaminant)[0];
                if (sM_IR_InspectionRecords.InspectionFindings != null)
                {
                    var nofouling = sM_IR_InspectionRecords.InspectionFindings.Where(nofouling => nofouling.CoatingConditionTypeCode == NOFoulingType.ReferenceCodeId).FirstOrDefault();
                    if (nofouling != null)
                    {
                        sM_IR_InspectionRecords.InspectionFindings.Remove(nofouling);
                    }
                    for (int i = 0; i < sM_IR_InspectionRecords.InspectionFindings.Count; i++)
                    {
                        if (NOFoulingType.ReferenceCodeId != sM_IR_InspectionRecords.InspectionFindings[i].InspectionRecordsID)
                        {
                            if (sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode != null)
                            {
                                if(sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType ==null)
                                {
                                    if (RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode.Value).Value != "NA")
                                        NoFoulingExtentPercentage = NoFoulingExtentPercentage + Convert.ToDouble(RCDL.GetReferenceCodeObject(sM_IR_InspectionRecords.InspectionFindings[i].ExtentCode.Value).Value);
                                }
                                
                            }
                            else if (sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType != null)
                            {
                                NoFoulingExtentPercentage += Convert.ToDouble(sM_IR_InspectionRecords.InspectionFindings[i].NoFoulingExtentType);
                            }
                        }
                    }
                }
                else
                {
                    sM_IR_InspectionRecords.InspectionFindings = new System.Collections.ObjectModel.ObservableCollection<InspectionFindingsBO>();
                }

                if (NoFoulingExtentPercentage < 100)
                {
                    var rem = Math.Round(100 - NoFoulingExtentPercentage, 2);

                    // MARK : Adding manually  NO_Defector_Contaminant type  in findings
                    sM_IR_InspectionRecords.InspectionFindings.Add(new InspectionFindingsBO
                    {
                        CoatingConditionTypeCode = NOFoulingType.ReferenceCodeId,
                        NoFoulingExtentType = (decimal?)rem,
                        DispersionCode = RCDL.GetReferenceCodeList(RCDL.NA_TYPE)[0].ReferenceCodeId,
                        ExtentCode = null,
                        IsDelete = false,
                        AdditionalInfo = ""
                    });
                }
                return sM_IR_InspectionRecords;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Turns an extent value entered as text into a label such as "(50 m2)" using the record's
        /// system area. An empty string returns "". Null or non-numeric text throws and is reported
        /// as ErronOnLoading.
        /// </summary>
        public string CalculateActualArea(string valueString, InspectionRecordBO inspectionRecordBO)
        {
            try
            {
                IRCommonController iRCommonController = new IRCommonController(updateScreen);

                if (!valueString.Equals(""))
                {
                    decimal value = decimal.Parse(valueString);
                    int systemZoneArea;
                    decimal systemArea = new decimal(0.0);
                    // HullMapId is used when it is set and non-zero; otherwise IRLLVImageId is
                    // used as the hull or image id for the tank lookup.
                    long? HullId = inspectionRecordBO.HullMapId == null || inspectionRecordBO.HullMapId == 0 ? inspectionRecordBO.IRLLVImageId : inspectionRecordBO.HullMapId;
                    if (inspectionRecordBO.TankID != null && inspectionRecordBO.TankID != 0 && inspectionRecordBO.SSISystemPositionId != 0 && HullId != null)
                    {
                        var tankSystemValueObj = iRCommonController.GetTankSystemAndZoneArea(HullId.Value, inspectionRecordBO.SSISystemPositionId.Value);
                        var positionData = iRCommonController.GetOtherPosSystemAndZoneArea(inspectionRecordBO.ProjectId, inspectionRecordBO.SSISystemPositionId.Value);
                        if (tankSystemValueObj != null && positionData != null)
                        {
                            // Tank case: the zone area is scaled by the position's estimated area
                            // taken as a percentage. Example: ZoneArea 200 and SysPosEstArea 25
                            // give 200 × 25 / 100 = 50. A missing SysPosEstArea counts as 0.
                            systemArea = (tankSystemValueObj.ZoneArea * (positionData.SysPosEstArea.GetValueOrDefault())) / 100;
                        }
                    }
                    else if (inspectionRecordBO.HullMapId != null && inspectionRecordBO.HullMapId != 0)
                    {
                        // Hull case: the zone area of the hull map is used directly.
                        var hullSystemValueObj = iRCommonController.GetHullSystemAndZoneArea(inspectionRecordBO.ProjectId, inspectionRecordBO.HullMapId.Value);
                        if (hullSystemValueObj != null)
                            systemArea = hullSystemValueObj.ZoneArea;
                    }
                    else if (inspectionRecordBO.SSISystemPositionId != null && inspectionRecordBO.SSISystemPositionId != 0)
                    {
                        // Other-position case: the position's estimated area, or zero when it has
                        // none. If no case applies, systemArea stays 0.
                        var positionData = iRCommonController.GetOtherPosSystemAndZoneArea(inspectionRecordBO.ProjectId, inspectionRecordBO.SSISystemPositionId.Value);
                        if (positionData != null)
                            systemArea = positionData.SysPosEstArea.HasValue ? positionData.SysPosEstArea.Value : Decimal.Zero;
                    }

                    // The conversion from extent and system area to the whole number of square
                    // metres is done by IRCommonController.
                    systemZoneArea = iRCommonController.GetZoneAreaOfActualExtent(value, systemArea);
                    return "(" + systemZoneArea.ToString() + " m2)";
                }
                return "";
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Runs the project sync sequence: download project details, save them through
        /// SaveResponse, report timing, then upload error logs and download master data. Each later
        /// step runs only while DataFlowClass.IsSyncProgress stays set; when it is cleared, the
        /// method returns false. The returned value is the last step's result.
        /// </summary>
        public async Task<bool> GetProjectSyncList(long projectId, IUpdateScreen updateScreen)
        {
            var isSyncSuccess = false;
            try
            {
                var result = await APIInterface.SyncProjectDetails(projectId, cancellationToken, client: client);
                // A null response skips every step and returns false without raising an error.
                if (result != null)
                {
                    var lastsyncDatetime = DBHelper.GetDBHelper().GetAllKeeperSyncDateTime();
                    if (DataFlowClass.IsSyncProgress)
                    {
                        DateTime sincedatatime1 = DateTime.Now;
                        // SaveResponse writes the user details and the index projects. It reports
                        // through the updateScreen field, not through this method's parameter.
                        isSyncSuccess = SaveResponse(result, projectId);

                        if (isSyncSuccess)
                        {
                            // Measures how long the local save took and sends that duration to the
                            // progress endpoint named by the same path used in the error log
                            // below.
                            TimeSpan timeDifferenceS = (DateTime.Now - sincedatatime1);
                            await SizeApiController.SetProgress("SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion", projectId, timeDifferenceS, true, 0, 0, null, client);
                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_INDEX_MESSAGE", "", "", true, false, false));
                            if (DataFlowClass.IsSyncProgress)
                            {
                                isSyncSuccess = await APIInterface.SyncErrorLogs(projectId, updateScreen, cancellationToken, client);
                                if (!DataFlowClass.IsSyncProgress)
                                    return false;

                                // Once the error logs have synced, the master data download result
                                // decides the overall result.
                                isSyncSuccess = await APIInterface.DownloadMasterDataAsync(null, updateScreen, projectId, cancellationToken, _client: client);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions whose message contains the connection-lost, sync-error,
                // version-mismatch or cancel text are rethrown as they are, so callers can match
                // on them. Any other failure is logged as a sync error for this project and
                // replaced by the generic index sync message.
                if (ex.Message.ToUpper().Contains(CONNECTION_LOST.ToUpper()))
                    throw ex;
                else if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                    throw ex;
                else if (ex.Message.ToUpper().Contains("Version mismatch update the app with ".ToUpper()))
                    throw ex;
                else if (ex.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
                    throw ex;
                DBHelper.TraceErrorLog(ex, projectId, "SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion", IncompleteSyncStatus.SyncError);
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Index));
            }
            return isSyncSuccess;
        }
        /// <summary>
        /// Downloads the project index (project id 0) and saves it. After a successful save with a
        /// login request, it stores the username without the NETWORKCONSTANT text and reports
        /// success. Failures are shown on updateScreen rather than thrown, and the return value
        /// tells the caller whether to proceed.
        /// </summary>
        public async Task<bool> GetProjectIndexList(LoginRequestModel loginRequestModel)
        {
            var isSyncSuccess = false;
            try
            {
                // Project id 0 together with the true flag asks for the index of all projects
                // rather than a single project's details.
                var result = await APIInterface.SyncProjectDetails(0, cancellationToken, true, client);
                if (result != null)
                {
                    isSyncSuccess = SaveResponse(result);
                    if (isSyncSuccess)
                    {
                        if (loginRequestModel != null)
                        {
                            var userDetails = DBHelper.GetDBHelper().GetUserDetails();
                            if (loginRequestModel != null && loginRequestModel.username != null)
                            {
                                userDetails.Username = loginRequestModel.username.Replace(APIInterface.NETWORKCONSTANT, "");
                            }
                            DBHelper.GetDBHelper().SaveUserDetails(userDetails);
                            updateScreen.ShowSuccess("Success");
                        }
                    }
                    else
                    {
                        updateScreen.ShowError("SitemasterError");
                    }
                }
                else
                {
                    updateScreen.ShowError("SitemasterError");
                }
            }
            catch (TimeoutException t)
            {
                // A timeout is logged under the login API name and shown as a poor-connection
                // dialog; the method then returns false.
                DBHelper.TraceErrorLog(t, 0, ApiNames.Login, IncompleteSyncStatus.OtherError);
                updateScreen.ShowDialog("PoorServerConnection");
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                if (ex.Message.ToUpper().Contains("Version mismatch update the app with ".ToUpper()))
                {
                    // On a version mismatch, the error is shown when CheckLastLogin reports
                    // Success. For any other status the method returns true so the caller can
                    // continue.
                    if (CheckLastLogin() == StatusCodes.Success)
                    {
                        updateScreen.ShowError(ex.Message);
                    }
                    else
                    {
                        isSyncSuccess = true;
                    }
                }
                else
                {
                    updateScreen.ShowError("SitemasterError");
                }
            }
            return isSyncSuccess;
        }
        /// <summary>
        /// Saves the user details and then the index projects, returning the last save's result. A
        /// response without user details, or a failed user save, throws the index sync error
        /// instead of returning false.
        /// </summary>
        private bool SaveResponse(SM_Mob_ProjectDetails sM_Mob_ProjectDetails, long ProjectId = 0)
        {
            var isSuccess = false;
            if (sM_Mob_ProjectDetails.UserDetails != null)
            {
                DateTime now = DateTime.Now;
                // The stored LastLoginDate is set 14 days ahead of now; CheckLastLogin compares it
                // with the current time when offline.
                sM_Mob_ProjectDetails.UserDetails.LastLoginDate = now.AddDays(14);
                isSuccess = DBHelper.GetDBHelper().SaveUserDetails(sM_Mob_ProjectDetails.UserDetails);
            }
            else
            {
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Index));
            }

            if (isSuccess)
            {
                // A null or empty project list skips the project save, so the result is just the
                // user-details save.
                if (sM_Mob_ProjectDetails.ProjectList != null && sM_Mob_ProjectDetails.ProjectList.Count() > 0)
                {
                    // After saving , To update the Lastsync projects and LastUser Data time in DB
                    isSuccess = DBHelper.GetDBHelper().SaveIndexProjects(sM_Mob_ProjectDetails.ProjectList, ProjectId, updateScreen);
                }
            }
            else
            {
                throw new Exception(String.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Index));
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Passes the index project to DBHelper.UpdateSyncData; a failure is logged and reported as
        /// ErronOnSaving.
        /// </summary>
        public void UpdateSync(SM_Mob_IndexProjects sM_Mob_IndexProjects)
        {
            try
            {
                DBHelper.GetDBHelper().UpdateSyncData(sM_Mob_IndexProjects);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnSaving);
            }
        }

        /// <summary>
        /// Saves an image only when it has bytes or a local file path. The id comes from the media
        /// data layer; an image with neither is skipped and 0 is returned without touching the
        /// database.
        /// </summary>
        public long SaveUnlinkedImages(ShipPartImageBO sm_ml_shippartimages, long Projectid)
        {
            try
            {
                if ((sm_ml_shippartimages.ImageData != null && sm_ml_shippartimages.ImageData.Length > 0) || !string.IsNullOrEmpty(sm_ml_shippartimages.ImageLocalPath))
                {
                    MediaDL mediaScope = new MediaDL();

                    SM_ML_ShipPartImages sM_ML_ShipPartImages = Mapper.Map<ShipPartImageBO, SM_ML_ShipPartImages>(sm_ml_shippartimages);

                    return mediaScope.SaveUnlinkedImages(sM_ML_ShipPartImages, Projectid);
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnSaving);
            }
        }
        /// <summary>
        /// Maps the image back to its database row and deletes it through a new MediaDL instance; a
        /// failure is reported as ErronOnSaving.
        /// </summary>
        public void DeleteUnlinkedImages(ShipPartImageBO sm_ml_shippartimages)
        {
            try
            {
                MediaDL mediaScope = new MediaDL();
                SM_ML_ShipPartImages JOTasksBO = Mapper.Map<ShipPartImageBO, SM_ML_ShipPartImages>(sm_ml_shippartimages);
                mediaScope.DeleteUnlinkedImages(JOTasksBO);
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnSaving);
            }
        }

        /// <summary>
        /// Removes a task-to-media link through the media data layer; a failure is reported as
        /// ErronOnDeletion.
        /// </summary>
        public void DeleteLinkedImage(TaskMediaMappingBO TaskMedia)
        {
            try
            {
                MediaDL.DeleteLinkedImage(Mapper.Map<TaskMediaMappingBO, SM_ML_TaskMediaMapping>(TaskMedia));
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnDeletion);
            }
        }

        /// <summary>
        /// Builds an audio note label from the zone name and the task type name. Example: zone "Z1"
        /// and task type "T" give "Z1 /T /AudioNote /".
        /// </summary>
        public string GetAudioLabel(long? sIRsysPosId, long? sHullmapId, long? sTaskTypeId)
        {
            try
            {

                // Both ids are nullable and are passed as they are to the zone-name lookup.
                string audiolabel = DBHelper.GetDBHelper().GetSystemPositionZoneName(sIRsysPosId, sHullmapId);

                // MARK : QAT-1255 - Secondary system we'll use SSTaskType table
                if (IRCommonDL.CheckIfSecondarySystemsByID(Convert.ToInt32(sIRsysPosId)))
                {
                    // The position id goes through Convert.ToInt32, so a null id becomes 0 and an
                    // id beyond the int range throws. A task type id that finds no
                    // secondary-system entry fails on TaskTypeName; both cases are reported as
                    // ErronOnLoading.
                    audiolabel = audiolabel + " /" + DBHelper.GetDBHelper().GetSecSysTaskType(sTaskTypeId).TaskTypeName + " /AudioNote /";
                }
                else
                {
                    audiolabel = audiolabel + " /" + HLVLLVDL.GetTaskTypeDetails(sTaskTypeId.GetValueOrDefault()).TaskTypeName + " /AudioNote /";
                }
                return audiolabel;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public string GetMultiPosAudioLabel(string ZoneName, long? TaskTypeId)
        {
            // Same label shape without a space before the first slash, for example "Z1/T
            // /AudioNote /". There is no try/catch, so lookup errors reach the caller unchanged. A
            // null task type id is looked up as 0.
            return ZoneName + "/" + HLVLLVDL.GetTaskTypeDetails(TaskTypeId.GetValueOrDefault()).TaskTypeName + " /AudioNote /";
        }

        public decimal CalculateZoneArea(decimal systemArea, long LLVImageId, bool isHull, bool isTank, int noOfZones)
        {
            try
            {
                NSPCCSDL nspccsDL = new NSPCCSDL();
                // The data layer takes the image id first and the system area second, the reverse
                // of this method's parameter order.
                return nspccsDL.CalculateZoneArea(LLVImageId, systemArea, isHull, isTank, noOfZones);                
            }
            catch(Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        public SystemPositionsBO GetSystemPositionData(long projectId, long IrSysPosId, bool isHull, bool isTank, long inspectionRecordId)
        {
            try
            {
                // Forwards to the static NSPCCSDL lookup; a failure is reported as ErronOnLoading.
                return NSPCCSDL.GetSystemPositionData(projectId, IrSysPosId, isHull, isTank, inspectionRecordId);
            }catch(Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                throw new Exception(ResourceConstants.ErronOnLoading);
            }
        }

        /// <summary>
        /// Event handler for a media collection: any change, whatever its action, marks media as
        /// changed. Nothing in this class resets the flag.
        /// </summary>
        public void TaskMediaMapping_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            hasMediaChanged = true;
        }

        public bool hasMediaChanged = false;
        /// <summary>
        /// Empty by default; subclasses provide their own validation and saving.
        /// </summary>
        public virtual void ValidateAndSave()
        {

        }

       

        /// <summary>
        /// Returns true when the task type's reference code matches one of the summary-report
        /// groups and the current record has newly chosen the action (and, for ACSR, the core
        /// assessment) that group tracks. "Newly" means it differs from baseInspectionRecord. The
        /// checks run in sequence and the first match returns. There is no try/catch, so a missing
        /// code or null record throws to the caller.
        /// </summary>
        public bool ShowCoreAssessmentRemarks(long TaskTypeCode)
        {
            string referenceCode = RCDL.GetReferenceCodeObject(TaskTypeCode).ReferenceCode;

            if (referenceCode.Contains("ACSR"))// Coat Apply, Coat Dry (Summary Report TaskType )
            {
                // Both codes come back from CommonDL and are narrowed to int before being widened
                // to long for the comparison.
                long CoatingAppyCoreAssessmentCode = Convert.ToInt32(CommonDL.GetCoatApplyCoreAssessment());
                long CoatingAppyContractorActionCode = Convert.ToInt32(CommonDL.GetCoatApplyCoreAssessmentActionTaken());

                // Both values must equal the configured pair, and at least one of them must differ
                // from the base record. Reselecting values that were already saved therefore
                // returns false.
                if (sM_IR_InspectionRecords.CoreAssessment == CoatingAppyCoreAssessmentCode && 
                    sM_IR_InspectionRecords.ContractorAction == CoatingAppyContractorActionCode &&
                    (sM_IR_InspectionRecords.CoreAssessment != baseInspectionRecord.CoreAssessment || sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction))
                {
                    return true;
                }
            }

            if (referenceCode.Contains("FWCSR")) // FinalWetCoatThickness (Summary Report TaskType )
            {
                // The remaining groups check only ContractorAction against a code looked up by its
                // reference code, again requiring a change from the base record.
                long ContractorActionCode = RCDL.GetReferenceCodeByCode("COA13").ReferenceCodeId;
                if (sM_IR_InspectionRecords.ContractorAction == ContractorActionCode &&
                    sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    return true;
                }
            }        

            if (referenceCode.Contains("SRPSR")) // DFT ,SA (Surface reparation Preparation)
            {
                long spDftContractorActionCode = RCDL.GetReferenceCodeByCode("SCA13").ReferenceCodeId;
                long spSAActiontakenCode = RCDL.GetReferenceCodeByCode("SCA16").ReferenceCodeId;
                // SRPSR accepts either of two action codes, SCA13 or SCA16.
                if ((sM_IR_InspectionRecords.ContractorAction == spDftContractorActionCode ||
                    sM_IR_InspectionRecords.ContractorAction == spSAActiontakenCode) &&
                    sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    return true;
                }
            }

            if (referenceCode.Contains("DCSR"))
            {
                long dcDftContractorActionCode = RCDL.GetReferenceCodeByCode("DCT11").ReferenceCodeId;
                if (sM_IR_InspectionRecords.ContractorAction == dcDftContractorActionCode &&
                    sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    return true;
                }
            }

            if (referenceCode.Contains("FISNP"))
            {
                long fiDftContractorActionCode = RCDL.GetReferenceCodeByCode("FIA11").ReferenceCodeId;
                if (sM_IR_InspectionRecords.ContractorAction== fiDftContractorActionCode &&
                    sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports the login state from the stored user details and whether a connection is
        /// available.
        /// </summary>
        public int CheckLastLogin()
        {
            // When online, a stored LastLoginDate gives the 50002 status and no stored date gives
            // Success.
            if (CrossConnectivity.Current.IsConnected)
            {
                var userDetails = DBHelper.GetDBHelper().GetUserDetails();
                if (userDetails != null && userDetails.LastLoginDate != null)
                {
                    return 50002;
                }
                else
                    return StatusCodes.Success;
            }
            else
            {              
                var userDetails = DBHelper.GetDBHelper().GetUserDetails();
                if (userDetails != null && userDetails.LastLoginDate != null)
                {
                    // When offline, a stored date later than now gives SessionTimeOut and any
                    // other stored date gives Success. With no user details or no stored date, the
                    // result is WipedOut.
                    if (userDetails.LastLoginDate > System.DateTime.Now)
                        return StatusCodes.SessionTimeOut;
                    else
                        return StatusCodes.Success;
                }
                else
                    return StatusCodes.WipedOut;
            }
        }
    }
}
