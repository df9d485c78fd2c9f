using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Interfaces;
using Sitemaster.Utility;
using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models;
using AutoMapper;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// implements the controller methods for Site Spec screen
    /// </summary>
    public class SiteSpecController : BaseController
    {
        /// <summary>
        /// creates instance of site spec DL
        /// </summary>
        public SSPECDL SSPECDL = new SSPECDL();
        /// <summary>
        /// initializes the constructor
        /// </summary>
        /// <param name="updateScreen">instance of IUpdateScreen</param>
        public SiteSpecController(IUpdateScreen updateScreen)
        {
            // Mappings must be registered before any Mapper.Map call in this controller, so the
            // bootstrap runs on construction rather than per call.
            AutoMapperBootstrapper.BootStrap();
            this.updateScreen = updateScreen;
        }
        /// <summary>
        /// get the site spec menu details for the selected project
        /// </summary>
        /// <param name="projectId">selected project Id</param>
        /// <returns>list of Site Specs in a project</returns>
        public List<SiteSpecMenuBO> GetSiteSpecMenuDetails(long projectId)
        {
            // Every getter here maps data-layer rows to business objects through the mappings
            // registered in the constructor. A missing mapping surfaces only when the call runs.
            return Mapper.Map<List<SiteSpecMenuBO>>(SSPECDL.GetSiteSpecMenuDetails(projectId));
        }
        /// <summary>
        /// get the main coating system details for the selected site spec
        /// </summary>
        /// <param name="siteSpecId">selected site spec Id</param>
        /// <returns>list of Main Coating System in a Site Spec</returns>
        public List<SSMainCoatingSystemsBO> GetSiteSpecMainCoatingSystemDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSMainCoatingSystemsBO>>(SSPECDL.GetSiteSpecMainCoatingSystemDetails(siteSpecId));
        }
        /// <summary>
        /// get the sub coatings of a main coating system
        /// </summary>
        /// <param name="siteSpecId">selected site Spec Id</param>
        /// <returns>list of Sub Coatings in a Site Spec</returns>
        public List<SSMainSystemCoatsBO> GetSiteSpecMainSystemCoatsDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSMainSystemCoatsBO>>(SSPECDL.GetSiteSpecMainSystemCoatsDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SSMinorSystemCoatsBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSMinorSystemCoatsBO</param>
        /// <returns>list of the SSMinorSystemCoatsBO for given site spec id</returns>
        public List<SSMinorSystemCoatsBO> GetSiteSpecMinorSystemCoatsDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSMinorSystemCoatsBO>>(SSPECDL.GetSiteSpecMinorSystemCoatsDetails(siteSpecId));
        }

        /// <summary>
        /// Gets the SSMinorSystemsBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSMinorSystemsBO</param>
        /// <returns>list of the SSMinorSystemsBO for given site spec id</returns>
        public List<SSMinorSystemsBO> GetSiteSpecMinorSystemsDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSMinorSystemsBO>>(SSPECDL.GetSiteSpecMinorSystemsDetails(siteSpecId));
        }
        /// <summary>
        ///Gets free text for given id
        /// </summary>
        /// <param name="id">free text id</param>
        /// <returns>returns free text details</returns>
        public SM_SYS_FreeTextCntrl GetFreeText(long id)
        {
           return SSPECDL.GetFreeText(id);
        }
       /// <summary>
        /// Gets the SSQualityVerificationBO for given site spec id
       /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSQualityVerificationBO</param>
       /// <returns>list of the SSQualityVerificationBO for given site spec id</returns>
        public List<SSQualityVerificationBO> GetSiteSpecQualityVerificationDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSQualityVerificationBO>>(SSPECDL.GetSiteSpecQualityVerificationDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SSRecoatTimesBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSRecoatTimesBO</param>
        /// <returns>list of the SSRecoatTimesBO for given site spec id</returns>
        public List<SSRecoatTimesBO> GetSiteSpecRecoatTimesDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSRecoatTimesBO>>(SSPECDL.GetSiteSpecRecoatTimesDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SSSiteSpecBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSSiteSpecBO</param>
        /// <returns>list of the SSSiteSpecBO for given site spec id</returns>
        public List<SSSiteSpecBO> GetSiteSpecDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSSiteSpecBO>>(SSPECDL.GetSiteSpecDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SSSiteSpecMainBO for given project id
        /// </summary>
        /// <param name="projectId">project id to get the SSSiteSpecMainBO</param>
        /// <returns>list of the SSSiteSpecMainBO for given project id</returns>
        public List<SSSiteSpecMainBO> GetSiteSpecMainDetails(long projectId)
        {
            return Mapper.Map<List<SSSiteSpecMainBO>>(SSPECDL.GetSiteSpecMainDetails(projectId));
        }
        /// <summary>
        /// Gets the SSSurfacePrepStepsBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSSurfacePrepStepsBO</param>
        /// <returns>list of the SSSurfacePrepStepsBO for given site spec id</returns>
        public List<SSSurfacePrepStepsBO> GetSiteSpecSurfacePreparationDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSSurfacePrepStepsBO>>(SSPECDL.GetSiteSpecSurfacePreparationDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SSSurfacePrepStepsNotesBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SSSurfacePrepStepsNotesBO</param>
        /// <returns>list of the SSSurfacePrepStepsNotesBO for given site spec id</returns>
        public List<SSSurfacePrepStepsNotesBO> GetSiteSpecSurfacePreparationNotesDetails(long siteSpecId)
        {
            return Mapper.Map<List<SSSurfacePrepStepsNotesBO>>(SSPECDL.GetSiteSpecSurfacePreparationNotesDetails(siteSpecId));
        }
        /// <summary>
        /// Gets the SystemPositionsBO for given site spec id
        /// </summary>
        /// <param name="siteSpecId">site spec id to get the SystemPositionsBO</param>
        /// <returns>list of the SystemPositionsBO for given site spec id</returns>
        public List<SystemPositionsBO> GetSiteSpecSystemPositionsDetails(long siteSpecId)
        {
            return Mapper.Map<List<SystemPositionsBO>>(SSPECDL.GetSiteSpecSystemPositionsDetails(siteSpecId));
        }
     
        /// <summary>
        /// Gets the SystemPositionsBO for given project id
        /// </summary>
        /// <param name="projectId">project id to get the SystemPositionsBO</param>
        /// <returns>list of the SystemPositionsBO for given project id</returns>
        public List<SystemPositionsBO> GetProjectSystemPositionsDetails(long projectId)
        {
            return Mapper.Map<List<SystemPositionsBO>>(SSPECDL.GetProjectSystemPositionsDetails(projectId));
        }
        /// <summary>
        /// Overload that narrows the project's system positions to one positional group.
        /// </summary>
        public List<SystemPositionsBO> GetProjectSystemPositionsDetails(long projectId, long Positionalgroupid)
        {
            return Mapper.Map<List<SystemPositionsBO>>(SSPECDL.GetProjectSystemPositionsDetails(projectId, Positionalgroupid));
        }
        /// <summary>
        /// Gets the SMMobProjectMembersBO for given project id
        /// </summary>
        /// <param name="projectId">project id to get the SMMobProjectMembersBO</param>
        /// <returns>list of the SMMobProjectMembersBO for given project id</returns>
        public List<SMMobProjectMembersBO> GetSiteSpecProjectMembersDetails(long projectId)
        {
            return Mapper.Map<List<SMMobProjectMembersBO>>(SSPECDL.GetSiteSpecProjectMembersDetails(projectId));
        }
        /// <summary>
        /// Gets the company details of the project members for given project id
        /// </summary>
        /// <param name="projectId">project id to get the SMCompanyMasterBO</param>
        /// <returns>the SMCompanyMasterBO for given project id</returns>
        public SMCompanyMasterBO GetSiteSpecCompanyDetails(long projectId)
        {
            // Only the first project member's CompanyId is used. Companies of other members are
            // ignored.
            List<SMMobProjectMembersBO> _bo = GetSiteSpecProjectMembersDetails(projectId);
            SMCompanyMasterBO dalBO = new SMCompanyMasterBO();
            long compId = 0;
            if (_bo != null)
            {
                // An empty member list makes FirstOrDefault yield the default, which converts to
                // company id 0.
                compId = Convert.ToInt32(_bo.Select(x => x.CompanyId).FirstOrDefault());
                dalBO = Mapper.Map<SMCompanyMasterBO>(SSPECDL.GetSiteSpecCompanyDetails(compId));
            }
            // A null member list returns a new, unfilled SMCompanyMasterBO rather than null.
            return dalBO;
        }

        /// <summary>
        /// Gets the reference codes for issued site specs
        /// </summary>
        /// <returns>list of the SM_SYS_ReferenceCodes for issued site specs</returns>
        public List<SM_SYS_ReferenceCodes> GetSiteSpecIssuedReferenceCode()
        {
            // ToList materialises the data-layer sequence so callers get a list they can index and
            // count.
            return SSPECDL.GetSiteSpecIssuedReferenceCode().ToList();
        }


        /// <summary>
        /// Saves the issued site spec details
        /// </summary>
        /// <param name="issueSpecData">issued site spec details</param>
        /// <returns>true if the issued site spec is saved</returns>
        public bool SaveIssueSiteSpec(SiteSpecIssuedBO issueSpecData)
        {
            long refCodeId = 0;
            // The role comes from the globally selected project (DataFlowClass.ProjectId), not
            // from anything in issueSpecData.
            CurrentUserRole currentUserRole = CDIDL.FetchCurrentUserRole(DataFlowClass.ProjectId);
            // Each known role maps to one reference code, and the first matching entry's id is
            // stored. Others, and any role not listed, leave refCodeId at 0.
            switch (currentUserRole)
            {
               
                case CurrentUserRole.LCA:
                     refCodeId = RCDL.GetReferenceCodeList("CALCA").FirstOrDefault().ReferenceCodeId;
                    break;
             
                case CurrentUserRole.TSM:
                    refCodeId = RCDL.GetReferenceCodeList("TSTSM").FirstOrDefault().ReferenceCodeId;
                    break;
                case CurrentUserRole.CoCA:
                    refCodeId = RCDL.GetReferenceCodeList("CACCA").FirstOrDefault().ReferenceCodeId;
                    break;
                case CurrentUserRole.Others:
                    refCodeId = 0;
                    break;               

            }
            // This overwrites whatever IssuedByUserRole the caller set, so the stored role always
            // reflects the current user.
            issueSpecData.IssuedByUserRole = refCodeId;
            return SSPECDL.SaveIssueSiteSpec(issueSpecData);
        }

        /// <summary>
        /// Builds the list of site specs issued from the device for a project, one full site spec
        /// record per issued menu entry.
        /// </summary>
        public List<SiteSpecIssuedBO> GetIssuesSiteSpecDetails(long projectId)
        {
            // Only menu rows whose IssuedByMobile is true are kept. Rows with any other value are
            // skipped.
            IEnumerable<SM_SS_SiteSpecMenu> _MenuItems = SSPECDL.GetSiteSpecMenuDetails(projectId).Where(x => x.IssuedByMobile == true); //Getting issued data
            List<SM_SS_SiteSpec> _siteSpecData = new List<SM_SS_SiteSpec>();
            foreach (SM_SS_SiteSpecMenu _item in _MenuItems)
            {
                SM_SS_SiteSpec _issuedItem = SSPECDL.GetSiteSpecDataDetails(_item.SiteSpecId);
                // The record's ProjectId is replaced with the requested project before mapping, so
                // every returned item carries projectId.
                _issuedItem.ProjectId = projectId;
                _siteSpecData.Add(_issuedItem);
            }
            // The issue's own fields (id, project, dates, customer) are what the server needs; the
            // general map leaves them out, this one carries them.
            return _siteSpecData.Select(AutoMapperBootstrapper.MapSiteSpecToBO).ToList();
        }



        /// <summary>
        /// Gets the site spec menu of the site spec that holds the given system
        /// </summary>
        /// <param name="sSystemID">System Id to get the site spec menu</param>
        /// <param name="projectID">selected project Id</param>
        /// <returns>the SM_SS_SiteSpecMenu for given system id, or null</returns>
        public SM_SS_SiteSpecMenu GetSiteSpecPDFBySiteSpecID(long sSystemID, long projectID)
        {
            // The system id is first resolved to its system position, whose SiteSpecId then
            // selects the menu row.
            SM_SS_SystemPositions _bo = SSPECDL.GetSystemPositionsDetailsBySystemID(sSystemID, projectID);
            if (_bo != null )
            {
              return SSPECDL.GetSiteSpecMenuDetailsBySiteSpecID(_bo.SiteSpecId);               
            }

            // Null when no system position exists for this system and project.
            return null;
        }


        /// <summary>
        /// Gets the site spec pdf content for given site spec Id
        /// </summary>
        /// <param name="sSystemID">site spec Id to get the site spec pdf</param>
        /// <returns>the site spec pdf content</returns>
        public byte[] GetSiteSpecPDFBySystemID(long sSystemID)
        {          
                return SSPECDL.GetSiteSpecMenuDetailsBySiteSpecID(sSystemID).SiteSpecPdfByteContent;                  
        }

        /// <summary>
        /// Gets the Jot site spec pdf content for given site spec Id
        /// </summary>
        /// <param name="sSystemID">site spec Id to get the Jot site spec pdf</param>
        /// <returns>the Jot site spec pdf content</returns>
        public byte[] GetJotSiteSpecPDFBySystemID(long sSystemID)
        {
            return SSPECDL.GetSiteSpecMenuDetailsBySiteSpecID(sSystemID).JotSpecPdfByteContent;
        }
        public string GetFileExtension(string filePath)
        {
            string _extType = string.Empty;
            string extn = System.IO.Path.GetExtension(filePath).ToLower();
            switch (extn)
            {
                case ".doc":
                case ".docx":
                    _extType = "application/msword";
                    break;
                case ".pdf":
                    _extType = "application/pdf";
                    break;
                case ".xls":
                case ".xlsx":
                    _extType = "application/vnd.ms-excel";
                    break;
                case ".jpg":
                case ".jpeg":
                case ".png":
                    _extType = "image/jpeg";
                    break;
                default:
                    _extType = "*/*";
                    break;
            }
            return _extType;
        }
        
        /// <summary>
        /// Gets the site spec pdf file name
        /// </summary>
        /// <param name="sSiteSpecID">selected site spec Id</param>
        /// <returns>site spec pdf file name</returns>
        public string GetSiteSpecPDFFileName(long sSiteSpecID)
        {
            return SSPECDL.GetSiteSpecMenuDetailsBySiteSpecID(sSiteSpecID).DownloadSiteSpecFileName;
        }
        /// <summary>
        /// Gets the jot spec pdf file name
        /// </summary>
        /// <param name="sSiteSpecID">selected site spec Id</param>
        /// <returns>jot spec pdf file name</returns>
        public string GetJotSpecPDFFileName(long sSiteSpecID)
        {
            return SSPECDL.GetSiteSpecMenuDetailsBySiteSpecID(sSiteSpecID).DownloadJotSpecFileName;
        }
        /// <summary>
        /// Gets the BuyingCompany name present for the project
        /// </summary>
        /// <param name="projectID">selected projectId</param>
        /// <returns>buying company name</returns>
        public string GetBuyingCompany(long projectID)
        {
            return SSPECDL.getBuyingCompany(projectID);
        }

        /// <summary>
        /// gets the validationn details for given project id
        /// </summary>
        /// <param name="projectID">project id to get the ValidationTSDateDetails</param>
        /// <returns>the validation details of the project id</returns>
        public bool ValidateIssueSiteSpecTSDateDetails(long projectID)
        {
            return SSPECDL.ValidateIssueSiteSpec(projectID);
        }

        /// <summary>
        /// True only when a system position exists and its NonSpecAfpPosition flag is true. A
        /// missing position or a null flag both give false.
        /// </summary>
        public bool IsNonSpecAFP(long sSystemID, long projectID)
        {
            SM_SS_SystemPositions _bo = SSPECDL.GetSystemPositionsDetailsBySystemID(sSystemID, projectID);
            if (_bo != null)
            {
                return _bo.NonSpecAfpPosition.GetValueOrDefault();
            }

            return false;
        }
    }
}
