using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using SQLite;
using Sitemaster.Constants;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
	{
		IRCommonDL _irCommonDL = new IRCommonDL ();
		public static int HullDivNums = default(int);


		public NSPCCSDL()
		{
		}

		#region Drop Downs

		/// <summary>
		/// Gets the all positional group dropdown details
		/// </summary>
		/// <returns>The all positional group dropdown details</returns>
		public List<ReferenceCodesBO> GetAllPositionalGroupDropdownDetails()
		{
			return GetMasterDetailsByField (0, 1,  NSPCCSConstants.PositionalGroup); 
		}


		/// <summary>
		/// Gets the reference code ID by code name.
		/// </summary>
		/// <returns>The reference code ID by code name.</returns>
		/// <param name="referenceCode">Reference code.</param>
		public long GetReferenceCodeIDByCodeName(string referenceCode)
		{
			// Returns 0 when no undeleted code matches.
			return _connection.Table<SM_SYS_ReferenceCodes>().Where(e=> e.IsDeleted == false && e.ReferenceCode == referenceCode).Select (S=>S.ReferenceCodeId).FirstOrDefault ();
		}

		/// <summary>
		/// Gets the main position dropdown details for the given parent.
		/// </summary>
		/// <returns>The main position dropdown details.</returns>
		/// <param name="projectId">Project identifier.</param>
		/// <param name="parentId">Parent identifier.</param>
		public List<ReferenceCodesBO> GetMainPositionDropDownDetailsByScopeId(long projectId,long parentId)
		{

			// This lookup must return at least one row whenever boottop is absent, since its first
			// element is indexed below.
			List<ReferenceCodesBO> referenceCodesBOList = GetMasterDetailsByField (0, 2,  "SPGHU");
			List<ReferenceCodesBO> positionDropDownDetails = GetMasterDetailsByField (parentId, 1,  NSPCCSConstants.Position);
			//if boottop is not present
			if(!CheckIfBoottopPresent(projectId) && parentId == referenceCodesBOList[0].ReferenceCodeId)
			{
				//remove boottop from the list
				foreach (ReferenceCodesBO p in positionDropDownDetails) {
					if (p.ReferenceCode == "SPBTP") {
						// The list is changed while it is being enumerated, so the loop must stop
						// here or the next step throws; only the first boottop entry is removed.
						positionDropDownDetails.Remove (p);
						break;
					}
				}
			}
			return positionDropDownDetails;
		}

		#endregion

		#region Calculations

		private long? GetTankId(long projectId, long? referenceCodeId)
		{
			SM_TankData_LLV tankData = (from x in _connection.Table<SM_TankData_LLV>()
			        where x.ProjectId == projectId && x.PositionId == referenceCodeId
			        select x).FirstOrDefault ();
			// No tank row for this project and position gives null rather than 0.
			if (tankData == null) {
				return null;
			}
			return tankData.No;
		}

		public List<long> GetLatestSiteSpecIdsByProjectId(long projectId)
		{
			try
			{
				List<SM_SS_SiteSpecMain> siteSpecMainList = (from a in _connection.Table<SM_SS_SiteSpecMain>()
					where a.ProjectId == projectId select a).ToList ();
				List<long> _siteSpecMainList = siteSpecMainList.Select (a => a.Id).ToList ();
				
				List<SM_SS_SiteSpec> SiteSpecList = (from a in _connection.Table<SM_SS_SiteSpec>()
					where _siteSpecMainList.Contains (a.SiteSpecMainId) select a).ToList ();

				List<long> FilteredSiteSpecList = new List<long> ();
				var CompleteList = ( from ssm in siteSpecMainList
					join ss in SiteSpecList on ssm.Id equals ss.SiteSpecMainId
					select new { SiteSpecMainid = ssm.Id,RevisionNo = ss.RevisionNo,seqNo = ss.SeqNo}).ToList();
				
				var MaxSiteSpecList = (from c in CompleteList
					group c by c.SiteSpecMainid into a
					select new {
						SiteSpecMainId = a.Key,
						revisionNo = a.Max(c => c.RevisionNo),
						seqNo = a.Where(c => c.RevisionNo == a.Max(x => x.RevisionNo)).Max(c => c.seqNo)}).ToList();

				for (int i = 0; i < SiteSpecList.Count(); i++) {
					long ssmId = SiteSpecList [i].SiteSpecMainId;
					int revisionNo = SiteSpecList [i].RevisionNo;
					int seqNo = SiteSpecList [i].SeqNo;

					// A row is kept only when it carries the highest revision of its group and the
					// highest sequence among that group's rows of that revision. Two rows tying on
					// both are both kept.
					if (MaxSiteSpecList.Where(a => a.SiteSpecMainId == ssmId 
						&& a.revisionNo == revisionNo && a.seqNo == seqNo).Count() > 0) {
						FilteredSiteSpecList.Add (SiteSpecList [i].Id);
					}
				}
				
				return FilteredSiteSpecList;
			}
			catch(Exception exception)
			{
				// On any failure the error is logged and an empty list is returned, so callers see
				// the same result as a project with no specifications.
				TraceErrorLog (exception, projectId, "GetLatestSiteSpecIdsByProjectId", IncompleteSyncStatus.OtherError);
				return new List<long>();
			}
		}

		#endregion

		#region Zones

		/// <summary>
		/// Gets the zone names by project identifier.
		/// </summary>
		/// <returns>The zone names by project identifier.</returns>
		/// <param name="projectId">Project identifier.</param>
		public List<ZoneBO> GetZoneNamesByProjectId(long projectId, long? positionalGroupId)
		{
			//get the hull zones
			List<ZoneBO> zones = GetZonesForHull(projectId);

			List<ZoneBO> TankZones = GetZonesForTanks(projectId, positionalGroupId);

			return zones.Concat(TankZones).ToList();
		}

		private List<ZoneBO> GetZonesForTanks(long projectId, long? positionalGroupId)
		{
			//get the anti foul ID
			long antifoulID = GetReferenceCodeIDByCodeName ("SPAfP");
			//get the FP ID
			long fppk	= GetReferenceCodeIDByCodeName("SPFPK");
			//get the list of zones already added
			List<ZoneBO> oldZoneList = ZonesAlreadyPresentForTanks(projectId);
			//Get the hull refID
			long hullRefID = _connection.Table<SM_SYS_ReferenceCodes>().Where(a=>a.ReferenceCode == "SPHOL").Select(a=>a.ReferenceCodeId).FirstOrDefault();
			//if the olfZoneList is not null and greater than 0
			if ((oldZoneList != null) && (oldZoneList.Count()>0)) {
				//then get the position refID of that items
				foreach (ZoneBO zoneBO in oldZoneList) {
					// Zones at the SPHBL position are given the hull ID in memory so that the
					// comparison below matches them under the hull position.
					string KeelId = _connection.Table<SM_SYS_ReferenceCodes> ().Where (a => a.ReferenceCodeId == zoneBO.PositionId).Select (a => a.ReferenceCode).FirstOrDefault ();
					if (KeelId == "SPHBL") {
						zoneBO.PositionId = hullRefID;
					}
				}
			}

			 List<ZoneBO> TankZonesList1 = GetZones (projectId, positionalGroupId, 0, true);
			List<ZoneBO> TankZonesList2 = GetZones (projectId, positionalGroupId, antifoulID, false);
			List<ZoneBO> TankZonesList3 = GetZones (projectId, positionalGroupId, fppk, false);

			List<ZoneBO> zones = new List<ZoneBO> ();
			zones.AddRange (TankZonesList1);
			zones.AddRange (TankZonesList2);
			zones.AddRange (TankZonesList3);
			// Set difference: zones equal to an existing one under ZoneComparer are dropped, and
			// so are duplicates among the new zones.
			return zones.Except (oldZoneList, new ZoneComparer()).ToList ();
		}

		#endregion
	}
}
