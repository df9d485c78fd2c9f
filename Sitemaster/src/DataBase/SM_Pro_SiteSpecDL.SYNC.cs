/*
 * Removes all locally stored site spec rows of one project and offers lookups used with site spec
 * data: project members in certain roles, a company record and the "ApprovedBy" reference codes.
 * The delete starts from the project's site spec menu rows and collects their SiteSpecId values.
 * That id set is used to find rows in each child table, and rows reached through another table's
 * ids (step notes, coat products) are deleted before those parent rows. All queries and deletes go
 * through the shared _connection inherited from DBHelper. GetSiteSpecProjectMembersDetails relies
 * on GetPersonRoleID for the set of role ids it accepts.
 */
using Sitemaster.Constants;
using Sitemaster.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace Sitemaster.DataBase
{
    public partial class SSPECDL : DBHelper
    {
        /// <summary>
        /// Deletes in a fixed order: surface prep notes then steps, recoat times, quality checks,
        /// minor systems, products then main system coats, minor system coats, main coating
        /// systems, system positions, the menu rows, the site spec rows and finally the project's
        /// SiteSpecMain rows. Failures are logged, not thrown.
        /// </summary>
        public void DeleteExistingSiteSpecTablesDatas(long projectID)
        {
            long pId = projectID;
            try
            {   
                List<SM_SS_SiteSpecMenu> searchSiteSpecMenu;
                List<long> searchSiteSpecIds = new List<long>();

                // The menu rows are the only source of site spec ids; the list is kept so the same
                // rows can be deleted near the end.
                searchSiteSpecMenu = GetSiteSpecMenuDetails(pId);
                searchSiteSpecIds = searchSiteSpecMenu.Select(x => x.SiteSpecId).ToList();


                // When the project has no menu rows nothing at all is deleted, including its
                // SM_SS_SiteSpecMain rows.
                if (searchSiteSpecIds.ToList().Count() > 0)
                {
                    ////SM_SS_SurfacePrepSteps
                    var objSurfacePrepSteps = _connection.Table<SM_SS_SurfacePrepSteps>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();

                    // Notes point at steps through SurfaceStepId rather than at a site spec, so
                    // they are found through the loaded steps' IRSurfacePrepId values and removed
                    // before those steps. The whole notes table is read and then filtered in
                    // memory.
                    if (objSurfacePrepSteps.Count() > 0)
                    {
                        //SM_SS_SurfacePrepStepsNotes
                        var objIRSurfContStepsNotes = _connection.Table<SM_SS_SurfacePrepStepsNotes>().ToList().
                                                        Where(p => objSurfacePrepSteps.Select(a => a.IRSurfacePrepId).Contains(p.SurfaceStepId)).ToList();

                        if (objIRSurfContStepsNotes.Count() > 0)
                        {
                            _connection.DeleteAll(objIRSurfContStepsNotes);
                        }

                        if (objSurfacePrepSteps.ToList().Count() > 0)
                        {
                            _connection.DeleteAll(objSurfacePrepSteps);
                        }
                    }


                    var objSSRecoatTimes = _connection.Table<SM_SS_RecoatTimes>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    if (objSSRecoatTimes.Count() > 0)
                    {
                        _connection.DeleteAll(objSSRecoatTimes);
                    }


                    var objSSQualityVerification = _connection.Table<SM_SS_QualityVerification>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    if (objSSQualityVerification.Count() > 0)
                    {
                        _connection.DeleteAll(objSSQualityVerification);
                    }

                    
                    //SM_SS_MinorSystems
                    var SMSSMinorSystemsTable = _connection.Table<SM_SS_MinorSystems>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    if (SMSSMinorSystemsTable.Count() > 0)
                    {
                        _connection.DeleteAll(SMSSMinorSystemsTable);
                    }
                    //SM_SS_MainSystemCoats
                    var SSMainSystemCoatsTable = _connection.Table<SM_SS_MainSystemCoats>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    //SM_SS_MinorSystemCoats


                    var SSMinorSystemCoatsTable = _connection.Table<SM_SS_MinorSystemCoats>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();

                    // Products point at main system coats through MainSystemCoatId, so they are
                    // gathered from the coat Id values and removed before the coats themselves.
                    if (SSMainSystemCoatsTable.Count() > 0)
                    {
                        // Collects each coat's Id as a nullable value for the product match below.
                        List<long?> mainSystemCoatList = new List<long?>();
                        foreach (var item in SSMainSystemCoatsTable)
                        {
                            mainSystemCoatList.Add(item.Id);
                        }

                        // The products table is loaded whole and filtered in memory, like the
                        // notes.
                        var searchSSProductsList = _connection.Table<SM_SS_Products>().ToList().Where(x => mainSystemCoatList.Contains(x.MainSystemCoatId)).ToList();

                        if (searchSSProductsList.Count() > 0)
                        {
                            _connection.DeleteAll(searchSSProductsList);
                        }
                    

                        if (SSMainSystemCoatsTable.ToList().Count() > 0)
                        {
                            _connection.DeleteAll(SSMainSystemCoatsTable);
                        }
                    }


                    if (SSMinorSystemCoatsTable.ToList().Count() > 0)
                    {
                        _connection.DeleteAll(SSMinorSystemCoatsTable);
                    }

                    //SM_SS_MainCoatingSystems
                    var SMSSMainCoatingSystemsTable = _connection.Table<SM_SS_MainCoatingSystems>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    if (SMSSMainCoatingSystemsTable.Count() > 0)
                    {
                        _connection.DeleteAll(SMSSMainCoatingSystemsTable);
                    }

                    var objSSSystemPositions = _connection.Table<SM_SS_SystemPositions>().Where(p => searchSiteSpecIds.Contains(p.SiteSpecId)).ToList();
                    if (objSSSystemPositions.Count() > 0)
                    {
                        _connection.DeleteAll(objSSSystemPositions);
                    }

                    // The menu rows loaded at the start are deleted only after every table matched
                    // by their site spec ids.
                    if (searchSiteSpecMenu.ToList().Count() > 0)
                    {
                        _connection.DeleteAll(searchSiteSpecMenu);
                    }
                    

                    //SM_SS_SiteSpec
                    var SMSSSiteSpecTable = _connection.Table<SM_SS_SiteSpec>().Where(p => searchSiteSpecIds.Contains(p.Id)).ToList();
                    // SM_SS_SiteSpec rows are matched on their own Id, which is the SiteSpecId
                    // value the child tables carry.
                    if (SMSSSiteSpecTable.Count() > 0)
                    {
                        _connection.DeleteAll(SMSSSiteSpecTable);
                    }
                    //SM_SS_SiteSpecMain
                    var SMSSSiteSpecMainTable = _connection.Table<SM_SS_SiteSpecMain>().Where(p => p.ProjectId == pId).ToList();
                    // SiteSpecMain rows are matched by project id rather than by site spec id.
                    if (SMSSSiteSpecMainTable.Count() > 0)
                    {
                        _connection.DeleteAll(SMSSSiteSpecMainTable);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the project id and SyncError status. Deletes made
                // before the exception are not undone here, and the caller gets no signal.
                TraceErrorLog(ex, pId, "DeleteExistingSiteSpecTablesDatas", IncompleteSyncStatus.SyncError);
                return;
            }
        }

        public List<SM_Mob_ProjectMembers> GetSiteSpecProjectMembersDetails(long projectId)
        {
            var projectId_ = projectId;
            var referenceCde = GetPersonRoleID();
            // The database query keeps only this project's rows with a role set. The role-list
            // match then runs in memory, so .Value is never read on null. Example: role ids {5, 9}
            // keep a member with PersonRoleId 9 and drop one with 7.
            var result = _connection.Table<SM_Mob_ProjectMembers>().Where(p => p.ProjectId == projectId_ && p.PersonRoleId != null).ToList().Where(x => referenceCde.Contains(x.PersonRoleId.Value)).ToList();
            return result;
        }


        public List<long> GetPersonRoleID()
        {
            // Keeps reference codes whose ReferenceCode appears in
            // BELRANIXConstants.PersonRolereferenceCode and returns just their ReferenceCodeId
            // values. The list is empty when none match.
            var result = _connection.Table<SM_SYS_ReferenceCodes>().Where(p => BELRANIXConstants.PersonRolereferenceCode.Contains(p.ReferenceCode)).ToList().Select(a => a.ReferenceCodeId).ToList();
            return result;                       
        }

        public SM_CompanyMaster GetSiteSpecCompanyDetails(long companyId)
        {
            var cmpnyId = companyId;
            // Returns the first company with that id, or null when none exists.
            var objCompanyMaster = _connection.Table<SM_CompanyMaster>().Where(p => p.CompanyId == cmpnyId).FirstOrDefault();
            return objCompanyMaster;
        }


        public List<SM_SYS_ReferenceCodes> GetSiteSpecIssuedReferenceCode()
        {
            // Returns every reference code row whose category equals "ApprovedBy" exactly, in no
            // stated order.
            var totalReferenceCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCategory == "ApprovedBy").ToList();
            return totalReferenceCode;
        }
    }
}
