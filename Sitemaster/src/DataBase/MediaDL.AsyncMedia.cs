/*
 * Reads and writes the local SQLite media data for the current project. It builds media positions
 * by joining system positions with folder, reference-code, site-spec and tank tables, and finds a
 * system's media through a chain of fallbacks. It also pushes one pending ship-part image or media
 * item to the server, deletes media, counts images, videos and attachments, and computes a minimum
 * corrosion value. GetPosition, GetAllMedia and ForceToSyncAllMedia call InitializeDB first; the
 * other methods use DB as it stands. DeleteMedia calls ForceToSyncAllMedia by default, so a
 * deletion is followed by an upload attempt.
 */
using AutoMapper;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Constants;
using Sitemaster.DataBase.LocalDatabase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Source.ViewModels;
using Sitemaster.Utils.Helper;
using Sitemaster.Utils.ExceptionLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;

namespace Sitemaster.DataBase
{
	public partial class MediaDL : DBHelper
	{
		public async Task<List<MediaPositionBO>> GetPosition()
		{
			await InitializeDB();

			// Each table is read whole before the try, so a failing read reaches the caller
			// instead of being tracked; all joins below then run in memory.
			var refcodes = await DB.Table<SM_SYS_ReferenceCodes>().ToListAsync();
			var folder = await DB.Table<SM_ML_FolderSync>().ToListAsync();
			var irMapHLV = await DB.Table<SM_IR_TankMapHLV>().ToListAsync();
			var irTankLLV = await DB.Table<SM_TankData_LLV>().ToListAsync();
			var mainCoatLLV = await DB.Table<SM_SS_MainCoatingSystems>().ToListAsync();
			var minorTankLLV = await DB.Table<SM_SS_MinorSystems>().ToListAsync();
			var siteSpecHLV = await DB.Table<SM_SS_SiteSpec>().ToListAsync();

			try
			{
				long folderTypeCodeId = 0;
				// Only site specs flagged as latest are kept here; the list is used solely by the
				// deck scrapper filter.
				List<long> latestSiteSpec = siteSpecHLV.Where(x => x.IsLatestSiteSpec).Select(y => y.SiteSpecId).ToList();
				List<MediaPositionBO> listNSPCCS = new List<MediaPositionBO>();

				try
				{
					// If the folder-type reference code is missing, FirstOrDefault yields 0, so
					// the deck scrapper filter then matches no folders.
					folderTypeCodeId = refcodes.Where(p => p.RefCode == NonLocalizedConstants.RCFolderType).Select(p => p.CodeId).FirstOrDefault();
				}
				catch (Exception ex2)
				{

				}

				// Folder, reference code and site spec are inner joins, so a position missing any
				// of them is dropped. Tank, main coating, minor system and tank map are left joins
				// that multiply rows, e.g. two tanks and three minor systems give six rows for one
				// position.
				var positionQuery = CurrentProject.SystemPositions
					.Join(folder, sp => sp.FolderId, fs => fs.FolderId, (sp, fs) => new { sp, fs })
					.Join(refcodes, spf => spf.fs.FolderTypeCodeId, rc => (long?)rc.CodeId, (spf, rc) => new { spf, rc })
					.Join(siteSpecHLV, spr => spr.spf.sp.SiteSpecId, ss => ss.SiteSpecId, (spr, ss) => new { spr, ss })
					.GroupJoin(irTankLLV, cs => cs.spr.spf.sp.SystemId, sy => sy.SystemId, (cs, irSys) => new { cs, irSys })
					.SelectMany(x => x.irSys.DefaultIfEmpty(), (cis, tank) => new { cis, tank })
					.GroupJoin(mainCoatLLV, ct => ct.cis.cs.spr.spf.sp.SystemId, z => z.MainSystemId, (ct, mscs) => new { ct, mscs })
					.SelectMany(x => x.mscs.DefaultIfEmpty(), (cm, mainCoat) => new { cm, mainCoat })
					.GroupJoin(minorTankLLV, cmc => cmc.cm.ct.cis.cs.spr.spf.sp.SystemId, m => m.MainSystemId, (cmc, mi) => new { cmc, mi })
					.SelectMany(x => x.mi.DefaultIfEmpty(), (cmi, minor) => new { cmi, minor })
					.GroupJoin(irMapHLV, cmn => cmn.cmi.cmc.cm.ct.cis.cs.spr.spf.sp.IrSysPosId, m => m.IrSysPosId, (cmn, maps) => new { cmn, maps })
					.SelectMany(x => x.maps.DefaultIfEmpty(), (cmm, map) => new { cmm, map });

				if (App.CurrentUser.IsDeckScrapper)
				{
					// Deck scrappers only see positions in the folder type above whose site spec
					// is the latest one.
					positionQuery = positionQuery.Where(x => x.cmm.cmn.cmi.cmc.cm.ct.cis.cs.spr.spf.fs.FolderTypeCodeId == folderTypeCodeId && latestSiteSpec.Contains(x.cmm.cmn.cmi.cmc.cm.ct.cis.cs.spr.spf.sp.SiteSpecId));
				}

				// Rows that GetPositionFromDBDetail does not turn into a MediaPositionBO come back
				// as null and are dropped.
				List<MediaPositionBO> _mediaPositions = positionQuery.Select(ms => GetPositionFromDBDetail(ms) as MediaPositionBO).Where(p => p != null).ToList();

				// A deleted or cancelled row is collected only when the same IrSysPosId also has a
				// live row. For example, position 7 with one deleted and one active row loses the
				// deleted row, while position 8 with only a cancelled row keeps it.
				foreach (var pos in _mediaPositions.Where(p => p.IsDeleted || p.IsCancelled))
				{
					if (_mediaPositions.Where(x => x.IrSysPosId == pos.IrSysPosId).Any(x => !x.IsDeleted && !x.IsCancelled))
					{
						listNSPCCS.Add(pos);
					}
				}

				if (_mediaPositions.Any(m => listNSPCCS.Select(y => y.IrSysPosId).Contains(m.IrSysPosId) && (m.IsDeleted || m.IsCancelled)))
				{
					_mediaPositions.RemoveAll(x => listNSPCCS.Select(y => y.IrSysPosId).Contains(x.IrSysPosId) && (x.IsDeleted || x.IsCancelled));
				}

				return _mediaPositions;
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}

			// Reached only after an error has been tracked, so callers get null rather than an
			// empty list.
			return null;
		}

		/// <summary>
		/// Returns the UpdatedDate of the newest inspection record for the project, system and
		/// folder.
		/// </summary>
		public async Task<DateTime?> GetLastUpdatedDateTime(long projectId, long systemId, long folderId, IRTypeEnum.IRType irType)
		{
			SM_IR_InspectionRecord data;
			// Inspection records match on FolderId; every other IR type matches the id against
			// FolderInspectionRecordId instead.
			if (irType == IRTypeEnum.IRType.Inspection)
			{
				// When no record matches, a new empty record stands in, so the result is its
				// default UpdatedDate instead of a null reference error.
				data = await DB.Table<SM_IR_InspectionRecord>().Where(i => i.ProjectId == projectId && i.SystemId == systemId && i.FolderId == folderId).OrderByDescending(i => i.UpdatedDate).FirstOrDefaultAsync() ?? new SM_IR_InspectionRecord();
			}
			else
			{
				data = await DB.Table<SM_IR_InspectionRecord>().Where(i => i.ProjectId == projectId && i.SystemId == systemId && i.FolderInspectionRecordId == folderId).OrderByDescending(i => i.UpdatedDate).FirstOrDefaultAsync() ?? new SM_IR_InspectionRecord();
			}
			return data.UpdatedDate;
		}

		/// <summary>
		/// Check whether the media alreay exists in sqlite database. 
		/// </summary>
		/// <param name="systemId">The system identifier.</param>
		/// <param name="selectedFolderId">Selected folder identifier.</param>
		/// <param name="projectId">The project identifier.</param>
		/// <param name="workStepTaskIds">Work step task identifiers.</param>
		/// <returns></returns>
		public async Task<List<MediaLibraryBO>> GetAllMedia(long systemId, long selectedFolderId, long projectId, List<long> workStepTaskIds)
		{
			await InitializeDB();
			try
			{
				List<MediaLibraryBO> result = new List<MediaLibraryBO>();
				// Media tied to a document are kept only if that document belongs to this project;
				// media with no document always pass the filter.
				var docList = (await DB.Table<SM_ML_Documents>().Where(d => d.ProjectId == projectId).ToListAsync()).Select(d => d.DocumentId as long?).Distinct().ToList();

				if (selectedFolderId != 0)
				{
					// An explicit folder returns at once, even when empty, and skips every
					// fallback below.
					result = (await DB.Table<SM_ML_MediaLibrary>().Where(m => m.FolderId == selectedFolderId && m.ProjectId == projectId && (m.DocumentId == null || (m.DocumentId != null && docList.Contains(m.DocumentId)))).ToListAsync())
						.Select(m => GetMLBOFromDBDetail(m)).ToList();

					return result;
				}
				else
				{
					// With no folder chosen, the folders attributed to the system are searched
					// first.
					var attbs = await DB.Table<SM_ML_Attributions>().Where(ml => ml.SystemId == systemId).ToListAsync();
					if (attbs != null && attbs.Count > 0)
					{
						var folderIds = attbs.Select(a => a.FolderId).ToList();
						result = (await DB.Table<SM_ML_MediaLibrary>().Where(m => folderIds.Contains(m.FolderId) && m.ProjectId == projectId && (m.DocumentId == null || (m.DocumentId != null && docList.Contains(m.DocumentId)))).ToListAsync())
							.Select(m => GetMLBOFromDBDetail(m)).ToList();
					}
				}

				if (result.Count == 0)
				{
					// First fallback: the system id is treated as an IrSysPosId to find task media
					// of the task type. A missing task-type code becomes 0. The whole media table
					// is then read and joined with those tasks' attributions in memory.
					var taskTypeCode = (await DB.Table<SM_SYS_ReferenceCodes>().Where(t => t.RefCode == NonLocalizedConstants.RCTaskType).FirstOrDefaultAsync())?.CodeId ?? 0;
					var taskIds = (await DB.Table<SM_ML_TaskMediaMapping>().Where(t => t.IrSysPosId == systemId && t.TaskTypeCodeId == taskTypeCode).ToListAsync()).Select(t => t.TaskMediaId).ToList();

					if (taskIds != null && taskIds.Count > 0)
					{
						var taskAttributions = await DB.Table<SM_ML_Attributions>().Where(a => taskIds.Contains(a.FolderId) && a.FolderTypeCodeId == taskTypeCode).ToListAsync();
						result = (await DB.Table<SM_ML_MediaLibrary>().ToListAsync()).Join(taskAttributions, ml => ml.FolderId, at => at.FolderId, (ml, at) => new { ml, at })
							.Select(x => x.ml).Select(m => GetMLBOFromDBDetail(m)).ToList();
					}
				}
				if (result.Count == 0)
				{

					// Second fallback: site specs mapped to the position are used as folder ids
					// for attributions.
					var siteSpecIds = (await DB.Table<SM_IR_TankMapHLV>().Where(i => i.IrSysPosId == systemId).ToListAsync()).Select(i => i.SiteSpecId).ToList();

					if (siteSpecIds != null && siteSpecIds.Count > 0)
					{
						var siteSpecAttributions = await DB.Table<SM_ML_Attributions>().Where(a => siteSpecIds.Contains(a.FolderId)).ToListAsync();
						result = (await DB.Table<SM_ML_MediaLibrary>().ToListAsync()).Join(siteSpecAttributions, ml => ml.FolderId, at => at.FolderId, (ml, at) => new { ml, at })
							.Select(x => x.ml).Select(m => GetMLBOFromDBDetail(m)).ToList();
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}

			return null;
		}

		/// <summary>
		/// sync the media that are not synced(new or edited).
		/// </summary>
		/// <param name="projectId">The project identifier.</param>
		/// <param name="isSizeCalc">if set to <c>true</c> [is size calc].</param>
		/// <param name="isSyncData">if set to <c>true</c> [is sync data].</param>
		/// <param name="shouldShowErrorMsg">if set to <c>true</c> [should show error message].</param>
		/// <returns></returns>
		public async Task<int> ForceToSyncAllMedia(long projectId, bool isSizeCalc, bool isSyncData, bool shouldShowErrorMsg)
		{
			await InitializeDB();
			// The online state is refreshed before checking it, so a stale flag does not decide
			// whether to sync.
			await SMDataAccess.RefreshOnlineState();
			if (!Globals.IsOnline)
			{
				return (int)SyncCodes.NoInternet;
			}
			try
			{
				// Newest media item in the project by CreatedDate; it is only synced when no
				// ship-part image is pending.
				var ml = await DB.Table<SM_ML_MediaLibrary>()
				   .Where(i => i.ProjectId == projectId)
				   .OrderByDescending(i => i.CreatedDate).FirstOrDefaultAsync();

				var mediaLibraries = await DB.Table<SM_ML_MediaLibrary>().Where(i => i.ProjectId == projectId).ToListAsync();
				// Ship-part images with ImageId 0 are candidates. Without isSizeCalc a candidate
				// also needs a non-empty ImagePath; with it, any joined candidate qualifies. Only
				// the first match is handled per call.
				var shipPartImages = await DB.Table<SM_ML_ShipPartImages>().Where(i => i.ProjectId == projectId && i.ImageId == 0).ToListAsync();
				var objShipPart = mediaLibraries.Join(shipPartImages, m => m.MediaId, s => s.MediaId, (mediaLibrary, shipPart) => new { mediaLibrary, shipPart })
					.Where(a => (!isSizeCalc && !string.IsNullOrEmpty(a.shipPart.ImagePath)) || isSizeCalc)
					.Select(a => a.shipPart).FirstOrDefault();
				if (objShipPart != null)
				{
					// Children are loaded first so the mapped ShipPartImageBO carries its
					// MediaLibrary items.
					await DB.GetChildrenAsync(objShipPart);
					var objPart = Mapper.Map<SM_ML_ShipPartImages, ShipPartImageBO>(objShipPart);

					using (SMDataAccess data = new SMDataAccess())
					{
						var i = await data.ShipPartImageObjSync(objPart, CurrentUser.UserId, Globals.CompanyCode);
						// A positive result stores each returned media item locally; otherwise the
						// ship part's sync lock is released so a later attempt can take it. The
						// server's result is returned either way.
						if (i > 0)
						{
							foreach (var item in objPart.MediaLibrary)
							{
								await DB.InsertAsync(item);
							}
						}
						else
						{
							await UnlockSyncTable(SMTableNames.SHIPPARTMEDIATABLENAME, objShipPart.ShipPartId.ToString());
						}
						return i;
					}
				}
				else
				{
					string strSyncMsg = "";
					if (ml != null)
					{
						strSyncMsg = await HandleMLSync(ml);
					}
					else
					{
						strSyncMsg = NonLocalizedConstants.NoMediaToSave;
					}

					// Any non-blank message other than the cancelled one counts as Success; only a
					// blank message falls through to NoDataToSync.
					if (!string.IsNullOrWhiteSpace(strSyncMsg))
					{
						if (strSyncMsg == NonLocalizedConstants.MediaSavingCancelled)
						{
							return (int)SyncCodes.HandledExceptions;
						}
						else
						{
							return (int)SyncCodes.Success;
						}
					}
				}
				return (int)SyncCodes.NoDataToSync;
			}
			catch (Exception ex)
			{
				// API errors are passed on for handling, optionally showing a message, and the
				// call reports HandledExceptions.
				await ProcessAPIExceptions(ex, shouldShowErrorMsg);
			}

			return (int)SyncCodes.HandledExceptions;
		}

		/// <summary>
		/// Delete the specified media
		/// </summary>
		/// <param name="PartObj">The media to delete.</param>
		/// <param name="messageText">The specific message to be displayed while show the progress</param>
		/// <param name="isRemoveMediaLocally">Whether the media is removed locally.</param>
		/// <param name="systemId">The system identifier.</param>
		/// <param name="isSync">Whether to sync the media afterwards</param>
		public async Task DeleteMedia(MediaLibraryBO PartObj, string messageText, bool isRemoveMediaLocally, long systemId, bool isSync = true)
		{
			await SendAnalytics("DL_MediaDeletion", "Media ID: " + PartObj.ImageId, systemId, PartObj.ProjectId, PartObj.FolderId, null);

			// Media with ImageId 0 is removed outright together with its task links, task links
			// first. Any other media is written back with its children instead of being removed.
			if (PartObj.ImageId == 0)
			{
				foreach (var tm in PartObj.TaskMedia)
				{
					await DB.DeleteAsync(tm);
				}
				await DB.DeleteAsync(PartObj);
			}
			else
			{
				await DB.UpdateWithChildrenAsync(PartObj);
			}
			if (isSync)
			{
				// The follow-up sync runs without size calculation and without showing error
				// messages.
				await ForceToSyncAllMedia(PartObj.ProjectId, false, false, false);
			}
		}

		/// <summary>
		/// Counts distinct images for a position across ship-master entries whose media is not
		/// deleted and is mapped to a task at that position.
		/// </summary>
		public async Task<int> GetMLImageCount(long irSysPosId)
		{
			string query = "SELECT COUNT(DISTINCT msm.MLImageId) FROM SM_ML_ShipMaster msm " +
				"INNER JOIN SM_ML_MediaLibrary SM ON msm.MLImageId = SM.MLImageId AND SM.IsDeleted = 0 " +
				"INNER JOIN SM_ML_TaskMediaMapping TM ON TM.MediaId = SM.MediaId " +
				"WHERE TM.IrSysPosId = ?";

			var result = await DB.ExecuteScalarAsync<int>(query, irSysPosId);
			return result;
		}

		public async Task<int> GetMLAllImageCount(long ProjectId)
		{
			// The table name comes from the MediaLibraryBO mapping, so the query follows whatever
			// table that type maps to.
			var mapping = DB.GetMapping(typeof(MediaLibraryBO));
			var tableName = mapping.TableName;
			var result = await DB.QueryScalarsAsync<int>("SELECT COUNT(DISTINCT MLImageId) FROM " + tableName + " where ProjectId = ?", ProjectId);
			// COUNT always yields one row, so the first scalar is the count.
			return result[0];
		}

		public async Task<int> GetMLImageVideoCount(long irSysPosId)
		{
			string query = "SELECT COUNT(DISTINCT msm.MLImageId) FROM SM_ML_ShipMaster msm " +
				"INNER JOIN SM_ML_MediaLibrary SM ON msm.MLImageId = SM.MLImageId AND SM.IsDeleted = 0 " +
				"INNER JOIN SM_ML_TaskMediaMapping TM ON TM.MediaId = SM.MediaId " +
				"WHERE TM.IrSysPosId = ? and SM.MediaType in (?,?)";

			// Media types are passed as strings here, while GetMLAllImageVideoCount passes the
			// constants as they are.
			var result = await DB.ExecuteScalarAsync<int>(query, irSysPosId, NonLocalizedConstants.MediaTypeImage.ToString(), NonLocalizedConstants.MediaTypeVideo.ToString());
			return result;
		}

		public async Task<int> GetMLAllImageVideoCount(long ProjectId)
		{
			var mapping = DB.GetMapping(typeof(MediaLibraryBO));
			var tableName = mapping.TableName;
			var result = await DB.QueryScalarsAsync<int>("SELECT COUNT(DISTINCT MLImageId) FROM " + tableName + " where ProjectId = ? and MediaType in (?,?)", ProjectId, NonLocalizedConstants.MediaTypeImage, NonLocalizedConstants.MediaTypeVideo);
			return result[0];
		}

		public async Task<int> GetMLPdfCount(long irSysPosId)
		{
			string query = "SELECT COUNT(DISTINCT msm.MLImageId) FROM SM_ML_ShipMaster msm " +
				"INNER JOIN SM_ML_MediaLibrary SM ON msm.MLImageId = SM.MLImageId AND SM.IsDeleted = 0 " +
				"INNER JOIN SM_ML_TaskMediaMapping TM ON TM.MediaId = SM.MediaId " +
				"WHERE TM.IrSysPosId = ? and SM.MediaType = ?";

			var result = await DB.ExecuteScalarAsync<int>(query, irSysPosId, NonLocalizedConstants.MediaTypeAttachment.ToString());
			return result;
		}

		public async Task<int> GetEditHistory(long MLImageId)
		{
			// All matching edit-history rows are loaded, and their count is returned.
			var resObj = await DB.Table<SM_ML_EditHistory>().Where(i => i.MLImageId == MLImageId).ToListAsync();
			return resObj.Count;
		}

		public async Task UpdateCorrosionRateData(long apiDataId, List<double?> corrosionValues)
		{
			string corrRate = "";
			double crRateValue = 0;

			// Null readings are removed first, so they never produce a placeholder.
			corrosionValues = corrosionValues.Where(c => c != null).ToList();

			// One placeholder row per value, e.g. three values give "(?),(?),(?)".
			string toInsert = "";

			for (int i = 0; i < corrosionValues.Count; i++)
			{
				toInsert = toInsert + "(?)";

				if (i != corrosionValues.Count - 1)
				{
					toInsert = toInsert + ",";
				}
			}

			if (corrosionValues.Count == 0)
			{
				// With no readings, a single null row keeps the VALUES clause valid, and min then
				// yields null.
				toInsert = "(null)";
			}

			// Each subquery takes the minimum of the readings, skipping -1, and the outer query
			// takes the minimum of the five. For example, readings 3.2, null, -1 and 1.5 become
			// three placeholders, and the result is 1.5.
			string query = String.Format("select ifnull(min(val),null) minCor from " +
				"(select min(column1) as val from (values {0}) where column1 != -1 " +
				"union all select min(column1) as val from (values {0}) where column1 != -1 " +
				"union all select min(column1) as val from (values {0}) where column1 != -1 " +
				"union all select min(column1) as val from (values {0}) where column1 != -1 " +
				"union all select min(column1) as val from (values {0}) where column1 != -1)", toInsert);

			var queryArgs = new List<object>();
			// The same placeholders appear in all five subqueries, so the values are supplied five
			// times, e.g. three readings give fifteen arguments.
			for (int i = 0; i < 5; i++)
			{
				queryArgs.AddRange(corrosionValues.Cast<object>());
			}

			var corrResult = await DB.ExecuteScalarAsync<string>(query, queryArgs.ToArray());

			// A null result, from no usable readings, leaves corrRate empty; otherwise the minimum
			// is parsed and stored as text, e.g. "1.5".
			if (corrResult != null)
			{
				crRateValue += Convert.ToDouble(corrResult);
				corrRate = crRateValue.ToString();
			}
		}
	}
}
