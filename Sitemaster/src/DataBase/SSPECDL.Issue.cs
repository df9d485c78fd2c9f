/*
 * Reads and updates site spec records through the shared _connection for the flow that issues a
 * site spec. SaveIssueSiteSpec loads a spec record and its menu row by the same id, stamps issuer
 * and customer details from the caller and the first stored user, copies revision and status from
 * the menu row, then hands the record to SaveSiteSpecDataDetails. The remaining methods look up
 * menu rows, system positions, the buying company and reference codes, which are resolved from
 * short code strings each time they are needed. GetSystemPositionsForProject narrows positions to
 * the latest site specs and one positional group before dropping deleted rows.
 * ValidateIssueSiteSpec reports whether issuing is still allowed by checking for an active project
 * phase row.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Sitemaster.DataBase
{
    public partial class SSPECDL : DBHelper
    {

        public bool SaveIssueSiteSpec(SiteSpecIssuedBO issueSpecData)
        {

            // The first user row is treated as the logged-in user; ElementAt(0) throws when the
            // table is empty, so a user must be stored before issuing.
            var objUserdetails = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0);
            long sLoginUserID = objUserdetails.EmployeeId;

            SM_SS_SiteSpec objSpecData = new SM_SS_SiteSpec();
            SM_SS_SiteSpecMenu objSpecMain = new SM_SS_SiteSpecMenu();

            objSpecData = GetSiteSpecDataDetails(issueSpecData.Id);
            // The menu row must be found, because its RevisionNumber and ReviewStatus are read
            // below without a null check.
            objSpecMain = GetSiteSpecMainDataDetails(issueSpecData.Id);

            #region Save Site Spec data
            objSpecData.UpdatedBy = sLoginUserID;
            objSpecData.IssuedBy = sLoginUserID;
            // UpdatedDate and IssuedTime are converted to UTC, while IssuedDate is stored exactly
            // as the caller supplied it.
            objSpecData.UpdatedDate = DateTime.Now.ToUniversalTime();
            objSpecData.IssuedByMobile = issueSpecData.IssuedByMobile;
            objSpecData.CustomerApproval = issueSpecData.CustomerApproval;
            objSpecData.CustomerRepName = issueSpecData.CustomerRepName;
            objSpecData.IssuedDate = issueSpecData.issueDate;
            objSpecData.IssuedByUserRole = issueSpecData.IssuedByUserRole;
            objSpecData.IssuedTime = issueSpecData.issueTime.ToUniversalTime();
            objSpecData.CustomerRepNameFreeText = issueSpecData.CustomerRepNameFreeText;
            objSpecData.Signature = issueSpecData.SignatureFlag;
            // Revision and status are taken from the menu row rather than the caller, so the saved
            // spec matches the menu's current revision.
            objSpecData.RevisionNo = objSpecMain.RevisionNumber;
            objSpecData.Status = objSpecMain.ReviewStatus;

            #endregion

            // The boolean from SaveSiteSpecDataDetails is returned unchanged.
            var result = SaveSiteSpecDataDetails(objSpecData);

            return result;

        }


        /// <summary>
        /// Update site spec and jot spec pdf content
        /// </summary>
        /// <param name="obj">site spec menu data</param>
        public static void UpdateSiteSpecPDF(SiteSpecMenuBO obj)
        {

            try
            {
                // When no row matches, FirstOrDefault gives null and the next line throws; the
                // catch below logs it, so the PDFs are silently not saved.
                var _objMain = _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.ProjectId == obj.ProjectId &&x.SiteSpecId == obj.SiteSpecId)
                    .FirstOrDefault();
                _objMain.SiteSpecPdfByteContent = obj.SiteSpecPdfByteContent;
                _objMain.JotSpecPdfByteContent = obj.JotSpecPdfByteContent;
                _connection.Update(_objMain);
            }
            catch (Exception ex)
            {
                // Failures are logged with SyncError status and not rethrown, so callers cannot
                // tell whether the update happened.
                TraceErrorLog(ex, obj.ProjectId, "UpdateSiteSpecPDF", IncompleteSyncStatus.SyncError);
            }

        }
        /// <summary>
        /// Get Site Spec Menu details
        /// </summary>
        /// <param name="siteSpecId"></param>
        /// <returns></returns>
        public SM_SS_SiteSpecMenu GetSiteSpecMenuDetailsBySiteSpecID(long siteSpecId)
        {
            // Returns null when no menu row has this SiteSpecId.
            return _connection.Table<SM_SS_SiteSpecMenu>().Where(x => x.SiteSpecId == siteSpecId).FirstOrDefault();
        }

        /// <summary>
        /// Get System Position details
        /// </summary>
        /// <param name="sSystemID"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public SM_SS_SystemPositions GetSystemPositionsDetailsBySystemID(long sSystemID, long projectId)
        {
            // Soft-deleted positions are excluded, so a deleted match yields null.
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == sSystemID && x.ProjectId == projectId && x.IsDeleted == false).FirstOrDefault();
        }

        /// <summary>
        /// GetSystemPositionsForProject
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public static List<SM_SS_SystemPositions> GetSystemPositionsForProject(long projectId)
        {
            // Only positions belonging to these latest site spec ids are kept below.
            var latestSiteSpecList = HLVLLVDL.GetLatesttSiteSpecs(projectId);

            // A missing SPGHU code gives 0 here, and the filter then matches positions whose
            // PositionalGroup is 0.
            long posGroupId = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPGHU").Select(Refer => Refer.ReferenceCodeId).FirstOrDefault();

            // A row qualifies if it has a main coating system, even when deleted, or if it is a
            // non-spec AFP position that is not deleted.
            List<SM_SS_SystemPositions> objSystemPositions = _connection.Table<SM_SS_SystemPositions>().Where(a => a.ProjectId == projectId
            && latestSiteSpecList.Contains(a.SiteSpecId)
            && (a.MainCoatingSystemId != null || (a.NonSpecAfpPosition == true && a.IsDeleted == false)) && a.PositionalGroup == posGroupId).ToList();

            // FirstOrDefault yields 0 when the SPFBM code is absent, as with SPSDM below.
            long posFlatBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPFBM" && a.IsDeleted == false).ToList().Select(a => a).Select(a => a.ReferenceCodeId).FirstOrDefault();

            long posSideBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPSDM" && a.IsDeleted == false).Select(refer => refer.ReferenceCodeId).FirstOrDefault();

            List<long> excludedPosList = new List<long>();
            List<SM_SS_SystemPositions> flatBottomList = objSystemPositions.Where(x => x.Position == posFlatBottom).ToList();
            List<SM_SS_SystemPositions> sideBottomList = objSystemPositions.Where(x => x.Position == posSideBottom).ToList();
            // With more than one flat-bottom row, the Id of the first deleted one is excluded; if
            // none is deleted, 0 is added instead.
            if (flatBottomList != null && flatBottomList.Count() > 1)
            {
                long position = flatBottomList.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                excludedPosList.Add(position);
            }
            if (sideBottomList != null && sideBottomList.Count() > 1)
            {
                long position = sideBottomList.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                excludedPosList.Add(position);
            }
            // The result keeps only non-deleted rows whose Id is not in the exclusion list.
            var result = objSystemPositions.Where(x => x.IsDeleted == false && !excludedPosList.Contains(x.Id)).ToList();


            return result;
        }

        /// <summary>
        /// getBuyingCompany
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public string getBuyingCompany(long ProjectId)
        {

            // Reading ReferenceCodeId throws if the CRBCO lookup returns null.
            var BuyingCompanyId = RCDL.GetReferenceCodeByCode("CRBCO").ReferenceCodeId;
            // Only the first project member holding the buying-company role is used; an empty
            // string is returned when there is none.
            var CompanyDetails = _connection.Table<SM_Mob_ProjectMembers>().Where(x => x.ProjectId == ProjectId && x.CompanyRoleId == BuyingCompanyId).FirstOrDefault();

            if (CompanyDetails != null)
            {
                return CompanyDetails.CompanyName;
            }
            return "";
        }
        /// <summary>
        /// Get issue site spec reference code
        /// </summary>
        /// <param name="sReferenceCode"></param>
        /// <returns></returns>
        public SM_SYS_ReferenceCodes GetIssueSiteSpecReferenceCode(string sReferenceCode)
                =>
                    _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == sReferenceCode).FirstOrDefault();

        /// <summary>
        /// Validate issue site spec
        /// </summary>
        /// <param name="sProjectID"></param>
        /// <returns></returns>
        public bool ValidateIssueSiteSpec(long sProjectID)
        {
            // Both SPTSS and PHCDL codes must exist, otherwise reading ReferenceCodeId throws.
            long sCDITSStart = GetIssueSiteSpecReferenceCode("SPTSS").ReferenceCodeId;
            long sCDILive = GetIssueSiteSpecReferenceCode("PHCDL").ReferenceCodeId;
            // Matches active phase rows whose phase is the PHCDL code and whose sub-phase is the
            // SPTSS code.
            var ictrPhaseExist = _connection.Table<SM_ProjectPhase>().Where(x => x.ProjectID == sProjectID
                                && x.PhaseID == sCDILive && x.SubPhaseID == sCDITSStart && x.Status == true).ToList();

            // One or more matching rows block issuing (false); for example, zero rows returns
            // true.
            if (ictrPhaseExist != null && ictrPhaseExist.Count() > 0)
            {
                return false;
            }
            return true;
        }


    }
}
