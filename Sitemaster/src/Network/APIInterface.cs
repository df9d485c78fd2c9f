using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoMapper;
using Newtonsoft.Json;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System.Threading.Tasks;
using System.Net.Http;

namespace Sitemaster.Network
{
	public partial class APIInterface
	{
		/// <summary>
		/// 100 * 1024 = 102,400 bytes.
		/// </summary>
		public const long ApiSize = 100 * 1024; // 100 KB
		private static SiteSpecController siteSpecController;
		/// <summary>
		/// progress report to UI.
		/// </summary>
		public static IUpdateScreen _updateScreen = null;

		public static string SyncMessage;
		/// <summary>
		/// Syncs the Project details.
		/// </summary>
		/// <returns>The Project details.</returns>
		/// <param name="projectId">Project identifier.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		public static async Task<SM_Mob_ProjectDetails> SyncProjectDetails(long projectId, CancellationToken cancellationToken, bool isForLogin = false, HttpClient client = null)
		{

			string request = null;
			SM_Mob_ProjectDetails projectDetailsFromWeb = new SM_Mob_ProjectDetails();
			string response = await APIClient.GetResponseResult(
				APIClient.GET,
				webAPIServer + webAPIServerPath + APIContants.MASTERDATAAPI + "GetProjectDetails/" + projectId,
				request,
				cancellationToken,
				0,
				1, client);
			// A body that deserializes to null is raised as an error tagged with the LOGIN flow,
			// the project id and the call site. Callers can read these tags from Exception.Data.
			projectDetailsFromWeb = JsonConvert.DeserializeObject<SM_Mob_ProjectDetails>(response);
			if (projectDetailsFromWeb == null)
			{
				var ex = new Exception(ResourceConstants.SYNC_ERROR_MESSAGE_DURING_MASTER);
				ex.Data["ExceptionHappenedinFlow"] = "LOGIN";
				ex.Data["ExceptionHappenedinProjectId"] = projectId;
				ex.Data["ExceptionHappenedinSite"] = "APIINTERFACE:2" + ResourceConstants.PROJECTDATA;
				throw ex;
			}

			return projectDetailsFromWeb;
		}

		/// <summary>
		/// Always returns true. A request or save failure is only logged, so callers cannot tell it
		/// apart from success.
		/// </summary>
		public static async Task<bool> CheckIfSyncRequired(List<SM_Mob_SyncDateTimeKeeper> keeper, CancellationToken cancellationToken)
		{
			LoginRequestModel loginRequestModel = new LoginRequestModel();
			List<SM_Mob_SyncDateTimeKeeper> keeperList = null;
			try
			{

				string request = JsonConvert.SerializeObject(keeper).ToString();
				string response = await APIClient.GetResponseResult(
					APIClient.POST,
					webAPIServer + webAPIServerPath + "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject",
					request,
					cancellationToken,
					0,
					1, null);

				keeperList = JsonConvert.DeserializeObject<List<SM_Mob_SyncDateTimeKeeper>>(response);

				if (keeperList != null)
				{
					// The keeper dates returned by the server are stored locally. A null response
					// leaves the stored dates unchanged.
					DBHelper.GetDBHelper().SaveAllKeeperSyncDateTime(keeperList);
				}

			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, 0, string.Empty, IncompleteSyncStatus.OtherError, null, string.Empty, string.Empty);
			}
			return true;
		}

		/// <summary>
		/// Downloads the master data.
		/// </summary>
		/// <returns>The master data async.</returns>
		/// <param name="loginRequestModel">Login request model.</param>
		/// <param name="updateScreen">Update screen.</param>
		/// <param name="projectId">Project identifier.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		public static async Task<bool> DownloadMasterDataAsync(LoginRequestModel loginRequestModel, IUpdateScreen updateScreen, long projectId, CancellationToken cancellationToken, HttpClient _client = null)
		{

			bool isSuccess = false;
			string request = null;
			string APIPath = string.Empty;
			try
			{
				/* Sync TaskType Codes*/
				if (DataFlowClass.IsSyncProgress)
				{
					#region SITEMASTER3_2_30_1_68065
					DateTime start = DateTime.Now;
					#endregion
					// Task type codes and minor systems are fetched only when the local database
					// says they need syncing. The later steps are gated by the server's size list.
					if (DBHelper.GetDBHelper().SyncTaskType())
					{
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						string response = await APIClient.GetResponseResult(
															APIClient.GET,
															webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllTaskTypeCodes",
															request,
															cancellationToken, projectId, 1, _client);
						List<SM_IR_TaskTypeCodes> taskTypeCodesWeb = JsonConvert.DeserializeObject<List<SM_IR_TaskTypeCodes>>(response);
						if (taskTypeCodesWeb != null)
						{
							DBHelper.GetDBHelper().SaveTaskTypeCodes(taskTypeCodesWeb);
						}
						else
						{
							DBHelper.TraceErrorLog(null, projectId, webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllTaskTypeCodes", IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetAllTaskTypeCodes", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				/* Sync TaskTypeCodMinorSystems Codes*/
				if (DataFlowClass.IsSyncProgress)
				{
					#region SITEMASTER3_2_30_1_69649
					DateTime start = DateTime.Now;
					#endregion
					if (DBHelper.GetDBHelper().SyncTaskTypeCodeMinor())
					{
						updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						string response = await APIClient.GetResponseResult(
															APIClient.GET,
															webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllTaskTypeCodesMinorSystems",
															request,
															cancellationToken, projectId, 1, _client);
						List<SM_IR_TaskTypeCodes_MinorSystems> taskTypeCodesWeb = JsonConvert.DeserializeObject<List<SM_IR_TaskTypeCodes_MinorSystems>>(response);
						if (taskTypeCodesWeb != null)
						{
							DBHelper.GetDBHelper().SaveTaskTypeCodesMinorSystems(taskTypeCodesWeb);
						}
						else
						{
							DBHelper.TraceErrorLog(null, projectId, webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllTaskTypeCodesMinorSystems", IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetAllTaskTypeCodesMinorSystems", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				if (DataFlowClass.IsSyncProgress)
				{
					// This step runs only when the size list has an entry for this API with a size
					// greater than zero. A missing or empty list skips it.
					if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Count != 0 &&
					SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetReferenceCodeData" && x.Size.Size > 0))
					{
						#region SITEMASTER3_2_30_1_69649
						DateTime start = DateTime.Now;
						#endregion
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						APIPath = "SMMobile/MasterData/GetReferenceCodeData";
						MasterDataBO masterData = await GetMasterData(APIPath, cancellationToken, null, projectId, _client);
						if (masterData != null && masterData.ReferenceCodeList != null)
						{
							DBHelper.GetDBHelper().SaveReferenceCodes(masterData.ReferenceCodeList);
						}
						else
						{
							// A null result caused by a stop during the call returns false quietly
							// instead of logging a sync error.
							if (!DataFlowClass.IsSyncProgress)
							{
								return isSuccess;
							}
							var ex = new Exception("ResponseData not returned");
							DBHelper.TraceErrorLog(ex, projectId, APIPath, IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetReferenceCodeData", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				if (DataFlowClass.IsSyncProgress)
				{
					if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Count != 0 &&
					SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetCompetitorMasterData" && x.Size.Size > 0))
					{
						#region SITEMASTER3_2_30_1_69649
						DateTime start = DateTime.Now;
						#endregion
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						APIPath = "SMMobile/MasterData/GetCompetitorMasterData";
						CompetitorMasterMobileData competitorMasterData = await GetCompetitorData(APIPath, cancellationToken, null, _client);
						if (competitorMasterData != null && competitorMasterData.objCompetitorList != null)
						{
							List<SM_INT_Competitor> competitorlist = Mapper.Map<List<SM_INT_Competitor>>(competitorMasterData.objCompetitorList);
							DBHelper.GetDBHelper().SaveCompetitorData(competitorlist);
							List<SM_INT_CompetitorName> competitorNamelist = Mapper.Map<List<SM_INT_CompetitorName>>(competitorMasterData.objCompetitorNameList);
							DBHelper.GetDBHelper().SaveCompetitorNameData(competitorNamelist);
						}
						else
						{
							var ex = new Exception("ResponseData not returned");
							DBHelper.TraceErrorLog(ex, projectId, APIPath, IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetCompetitorMasterData", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				if (DataFlowClass.IsSyncProgress)
				{
					/*For GetCascadeData*/
					if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Count != 0 &&
					SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetCascadingData_IR" && x.Size.Size > 0))
					{
						#region SITEMASTER3_2_30_1_69649
						DateTime start = DateTime.Now;
						#endregion
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						APIPath = "SMMobile/MasterData/GetCascadingData_IR";
						MasterDataBO masterData = await GetMasterData(APIPath, cancellationToken, null, projectId, _client);
						if (masterData != null && masterData.SDMSchemeList != null)
						{
							// A non-null but empty scheme list counts as success and saves
							// nothing.
							if (masterData.SDMSchemeList.Count > 0)
							{
								List<SM_SYS_SDMScheme> SDMSchemeList = Mapper.Map<List<SM_SYS_SDMScheme>>(masterData.SDMSchemeList);
								DBHelper.GetDBHelper().SaveCascadingData(SDMSchemeList);
							}
						}
						else
						{
							if (!DataFlowClass.IsSyncProgress)
							{
								return isSuccess;
							}
							DBHelper.TraceErrorLog(null, projectId, APIPath, IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}

						await SizeApiController.SetProgress("SMMobile/MasterData/GetCascadingData_IR", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				if (DataFlowClass.IsSyncProgress)
				{
					/*Factory Sites Master Data*/
					#region SITEMASTER3_2_30_1_66732

					DateTime start = DateTime.Now;
					#endregion
					// Factory sites are fetched if either the local database asks for them or the
					// server reports a non-zero size for the API.
					if (DBHelper.GetDBHelper().SyncFactoryMaster()
							||
							(SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Count != 0 &&
							SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetAllFactorySiteMasterData" && x.Size.Size > 0)))
					{
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						var requestObj = new { ProjectIds = SyncDataDL.GetAdditionalApiData(0, "SMMobile/MasterData/GetAllFactorySiteMasterData") };
						request = JsonConvert.SerializeObject(requestObj);
						// The stop flag is checked again just before the request is sent.
						if (!DataFlowClass.IsSyncProgress)
						{
							return isSuccess;
						}
						string response = await APIClient.GetResponseResult(
																APIClient.POST,
																webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllFactorySiteMasterData",
																request,
																cancellationToken, projectId, 1, _client);

						List<SM_FactorySitesMaster> factorSiteMasterData = JsonConvert.DeserializeObject<List<SM_FactorySitesMaster>>(response);
						if (factorSiteMasterData != null)
						{
							DBHelper.GetDBHelper().SaveFactorySiteMasterData(factorSiteMasterData);
						}
						else
						{
							DBHelper.TraceErrorLog(null, projectId, webAPIServer + webAPIServerPath + "SMMobile/MasterData/GetAllFactorySiteMasterData", IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetAllFactorySiteMasterData", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}

				if (DataFlowClass.IsSyncProgress)
				{
					if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Count != 0 &&
					SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetAllSystemPositionCodeData" && x.Size.Size > 0))
					{
						#region SITEMASTER3_2_30_1_69649
						DateTime start = DateTime.Now;
						#endregion
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SYSTEMDATA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}
						APIPath = "SMMobile/MasterData/GetAllSystemPositionCodeData";
						MasterDataBO masterData = await GetMasterData(APIPath, cancellationToken, null, projectId, _client);
						if (masterData != null && masterData.SystemPositionsCodesList != null)
						{
							DBHelper.GetDBHelper().saveSystemPositionsCodes(masterData.SystemPositionsCodesList);
						}
						else
						{
							if (!DataFlowClass.IsSyncProgress)
							{
								return isSuccess;
							}
							DBHelper.TraceErrorLog(null, projectId, APIPath, IncompleteSyncStatus.SyncError);
							throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
						}
						await SizeApiController.SetProgress("SMMobile/MasterData/GetAllSystemPositionCodeData", projectId, System.DateTime.Now - start, true, 0, 0, null, _client);
					}
				}
				else
				{
					return isSuccess;
				}
				// Reached only when every step either ran or was skipped by its gate.
				isSuccess = true;
			}
			catch (Exception ex)
			{
				// Any failure stops the whole sync by clearing IsSyncProgress. A connection-lost
				// message is rethrown as CONNECTION_LOST. Every other failure surfaces as the
				// system-data sync message, and only messages without SYNC_ERROR are logged here.
				isSuccess = false;
				DataFlowClass.IsSyncProgress = false;
				//Checking for the connection based exception
				if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
				{
					throw new Exception(ResourceConstants.CONNECTION_LOST);
				}
				if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
				{
					throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
				}
				else
				{
					DBHelper.TraceErrorLog(ex, projectId, string.Empty, IncompleteSyncStatus.SyncError);
					throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_SYSTEMDATA));
				}

			}
			return isSuccess;
		}

		/// <summary>
		/// Projects the synchronize.
		/// </summary>
		/// <returns>The synchronize.</returns>
		/// <param name="ProjectId">Project identifier.</param>
		/// <param name="updateScreen">Update screen.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		public static async Task<bool> ProjectSync(long ProjectId, IUpdateScreen updateScreen, bool isDayLightSaving, CancellationToken cancellationToken, HttpClient _client = null, HttpClient downloadClient = null)
		{
			// APIClient reports progress through this screen during every request that follows.
			APIClient.updateScreen = updateScreen;
			var isSuccess = false;
			// Each stage runs only if the previous one returned true and sync is still in
			// progress. A stage returning false skips every later stage. If sync is not in
			// progress on entry, no stage runs and false is returned.
			if (DataFlowClass.IsSyncProgress)
			{
				isSuccess = await new APIInterface().SyncSystemData(ProjectId, updateScreen, cancellationToken, _client, isDayLightSaving);
				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await SyncMedia(updateScreen, ProjectId, cancellationToken, _client, downloadClient);
					}
					else
					{
						return isSuccess;
					}

				}
				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await SyncInspectionRecords(updateScreen, ProjectId, cancellationToken, _client, downloadClient);
					}
					else
					{
						return isSuccess;
					}

				}
				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await DownLoadData(updateScreen, ProjectId, cancellationToken, _client);
					}
					else
					{
						return isSuccess;
					}

				}
				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await SyncSupportTeam(updateScreen, ProjectId, cancellationToken, _client);
					}
					else
					{
						return isSuccess;
					}
				}

				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await SyncProjectData(ProjectId, updateScreen, cancellationToken, _client);
					}
					else
					{
						return isSuccess;
					}
				}

				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await SyncDocuments(ProjectId, updateScreen, cancellationToken, _client);
					}
					else
					{
						return isSuccess;
					}
				}

				if (isSuccess)
				{
					if (DataFlowClass.IsSyncProgress)
					{
						isSuccess = await DownloadDocuments(ProjectId, updateScreen, cancellationToken, _client);
					}
					else
					{
						return isSuccess;
					}
				}
			}
			return isSuccess;
		}

		public static async Task<bool> SyncDocuments(long ProjectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
		{
			var toggleFromWeb = false;
			if (DataFlowClass.IsSyncProgress)
			{
				// When the project has no ClientToggle switch, the toggle stays false.
				ProjectSwitchData projectSwitch = await SyncDataDL.GetProjectSwitch(ProjectId, (int)ProjectSwitchMasterEnum.ClientToggle);
				if (projectSwitch != null)
				{
					toggleFromWeb = projectSwitch.ProjectSwitchSelected;
				}
			}
			else
			{
				return IsSyncSuccess;
			}

			if (DataFlowClass.IsSyncProgress)
			{
				#region SITEMASTER3_2_30_1_69649
				DateTime start = DateTime.Now;
				#endregion
				var isSuccess = await GetClientToggle(ProjectId, toggleFromWeb, updateScreen, cancellationToken, _client);
				DBHelper.GetDBHelper().InsertIRSyncIncompleteLog(IncompleteSyncStatus.InspectionRecordSync, "SYNCING", System.DateTime.Now, ProjectId);
				await SizeApiController.SetProgress("SMMobile/ClientToggleMobile/Get", ProjectId, System.DateTime.Now - start, true, 0, 0, null, _client);
			}
			else
			{
				return IsSyncSuccess;
			}
			return IsSyncSuccess;

		}

#if OTHER_VERSION // Other versions of the recent-edit and record sync (IRM routes), uncalled: ProjectSync uses DownLoadData and the fuller SyncInspectionRecords/GetWebInspectionRecords (see README).
		private static async Task<bool> RecentEditsSync(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
		{
			try
			{
				List<Task<bool>> recenticonSyncTasks = new List<Task<bool>>();

				List<int?> projectIDs = new List<int?> { (int?)projectID };

				// The incomplete-data upload must finish before any template sync starts. If it
				// returns false, none of the later syncs run and the method returns false.
				Task<bool> incompleteDataTask = UploadIncomletDataAsync(projectID, cancellationToken, updateScreen, false, _client);
				if (!await incompleteDataTask)
					return false;
				recenticonSyncTasks.Add(SyncRecentEditTemplate(projectIDs, updateScreen, cancellationToken, _client));
				recenticonSyncTasks.Add(SyncAuditTrail(projectIDs, updateScreen, cancellationToken, _client));

				// incompleteDataTask has already completed with true by this point, so awaiting it
				// again returns at once and SyncTaskActivityTemplate is always added.
				if (await incompleteDataTask)
					recenticonSyncTasks.Add(SyncTaskActivityTemplate(projectIDs, updateScreen, cancellationToken, _client));
				recenticonSyncTasks.Add(SyncTaskActivityTypeTemplate(projectIDs, updateScreen, cancellationToken, _client));
				recenticonSyncTasks.Add(Sync_RE_RejectReasons(projectIDs, updateScreen, cancellationToken, _client));
				recenticonSyncTasks.Add(Sync_RE_ChangeScheduleReasons(projectIDs, updateScreen, cancellationToken, _client));

				bool[] recenticoneditTaskResultArr;
				// The template syncs run concurrently, and the method succeeds only if every one
				// returns true. If any task throws, this await rethrows, and the catch logs the
				// error under RecentEditsSync.
				recenticoneditTaskResultArr = await Task.WhenAll(recenticonSyncTasks);
				var recenticoneditTaskResult = recenticoneditTaskResultArr.All(t => t);

				if (!recenticoneditTaskResult)
					return false;
				return true;

			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, projectID, string.Empty, IncompleteSyncStatus.RecentEditsSync);
				throw ex;
			}
		}

		private static async Task<bool> SyncInspectionRecords(long projectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null, HttpClient downloadClient = null)
		{
			try
			{
				// Project 0 has nothing to sync and counts as success. GetWebInspectionRecords
				// returns null for it.
				if (projectId == 0)
				{
					return true;
				}
				DateTime lastSyncDate = APIInterface.GetLastSyncDate(projectId);

				InspectionRecordWebSyncBO inspectionRecord = await GetWebInspectionRecords(projectId, lastSyncDate, cancellationToken, _client);
				if (inspectionRecord == null)
				{
					return false;
				}
				bool isSuccess = false;
				// If the server sends neither the record list nor the deleted-ID list, this
				// returns false, and ProjectSync skips all later stages.
				if (inspectionRecord != null && (inspectionRecord.InspectionRecordsList != null || inspectionRecord.InspectionRecordDeletedIDList != null))
				{
					#region sync checkbox columns on get service.
					// The checkbox columns are fetched only when no downloadClient is supplied.
					if (downloadClient == null)
					{
						#region SITEMASTER3_2_30_1_69624
						DateTime start = DateTime.Now;
						#endregion
						List<InspectionRecordAdditionalFieldsWebSyncBO> inspectionAdditionalFieldsList =
							await GetWebInspectionRecordsAdditionalFields(projectId, lastSyncDate, cancellationToken, _client);
						CommonDataController.SetSizeApiData("IRM/InspectionRecords/GetInspectionRecordAdditionalFields/", projectId, System.DateTime.Now - start);
						// A null or empty additional-fields list leaves the columns untouched and
						// is not an error.
						if (inspectionAdditionalFieldsList != null && inspectionAdditionalFieldsList.Count > 0)
						{
							isSuccess = DBHelper.GetDBHelper().UpdateInspectionRecordsCheckBoxColumns(inspectionAdditionalFieldsList);
							if (!isSuccess)
							{
								if (!DataFlowClass.IsSyncProgress)
								{
									return isSuccess;
								}
								DBHelper.TraceErrorLog(null, projectId, string.Empty, IncompleteSyncStatus.SyncError);
								throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
							}
						}
					}

					#endregion
					if (inspectionRecord.InspectionRecordsList != null)
					{
						if (DataFlowClass.IsSyncProgress)
						{
							isSuccess = await SyncMobileNWebInspectionRecords(updateScreen, inspectionRecord.InspectionRecordsList, inspectionRecord.LastSyncDate, projectId, cancellationToken, _client, downloadClient);
						}
						else
						{
							return isSuccess;
						}
					}
					if (DataFlowClass.IsSyncProgress)
					{
						// Deletions are applied only after the record sync succeeded, or when the
						// server sent no records. Records deleted on the web are marked
						// DELETEDONWEB rather than removed.
						if (isSuccess || (inspectionRecord.InspectionRecordsList == null))
						{
							#region SITEMASTER3_2_30_1_69624
							DateTime start = DateTime.Now;
							#endregion
							if (inspectionRecord.InspectionRecordDeletedIDList != null)
							{
								isSuccess = DBHelper.GetDBHelper().UpdateInspectionRecordsSyncStatus(inspectionRecord.InspectionRecordDeletedIDList, SyncStatus.DELETEDONWEB);
								if (!isSuccess)
								{
									if (!DataFlowClass.IsSyncProgress)
									{
										return isSuccess;
									}
									DBHelper.TraceErrorLog(null, projectId, string.Empty, IncompleteSyncStatus.SyncError);
									throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
								}
							}
							await SizeApiController.SetProgress("IRM/InspectionRecords/GetWebInspectionRecords/", projectId, System.DateTime.Now - start);
						}
					}
					else
					{
						return isSuccess;
					}

				}
				else
				{
					return isSuccess;
				}
				return isSuccess;
			}
			catch (Exception ex)
			{
				// Any failure is logged, then replaced by the generic inspection-record message.
				// The original exception is kept only in the log.
				DBHelper.TraceErrorLog(ex, projectId, webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "_SyncIRInspectionRecords", IncompleteSyncStatus.SyncError);
				throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
			}
		}
		public static async Task<InspectionRecordWebSyncBO> GetWebInspectionRecords(long projectID, DateTime lastSyncDate, CancellationToken cancellationToken, HttpClient _client = null)
		{
			try
			{
				if (projectID == 0)
				{
					return null;
				}

				List<int?> irResidentsList = DBHelper.GetDBHelper().GetResidentIdList(projectID);
				#region SITEMASTER3_2_30_1_69624
				DateTime start = DateTime.Now;
				#endregion
				// The server returns records changed since lastSyncDate for the resident IDs
				// stored locally for this project.
				InspectionRecordWebSyncBO inspectionRecord =
					await APIClient.GetResponseResult<InspectionRecordWebSyncBO>(APIClient.POST, webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "GetInspectionRecords", new { LastSyncDate = lastSyncDate, ResidentIdsList = irResidentsList }, cancellationToken, projectID, 1, _client);
				CommonDataController.SetSizeApiData("IRM/InspectionRecords/GetInspectionRecords/", projectID, System.DateTime.Now - start);
				return inspectionRecord;

			}
			catch (NotImplementedException)
			{
				if (!DataFlowClass.IsSyncProgress)
				{
					return null;
				}
				throw;

			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, projectID, webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "GetInspectionRecords", IncompleteSyncStatus.SyncError);
				throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
			}

		}
#endif
		public static async Task<bool> SyncMobileNWebInspectionRecords(IUpdateScreen updateScreen, List<InspectionRecordBO> inspectionRecordsList, DateTime lastSynDate, long projectId, CancellationToken cancellationToken, HttpClient _client = null, HttpClient downloadClient = null)
		{
			try
			{
				// Documents for every record are fetched before the list is posted. The stop flag
				// is checked between records, so a stop mid-loop returns false without posting.
				for (int i = 0; i < inspectionRecordsList.Count; i++)
				{
					if (!DataFlowClass.IsSyncProgress)
					{
						return false;
					}
					await GetInspectionDocuments(inspectionRecordsList[i], cancellationToken, null, downloadClient);

				}
				if (!DataFlowClass.IsSyncProgress)
				{
					return false;
				}

				// updateScreen is dereferenced without a null check, so callers must pass a
				// screen.
				updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_INSPECTIONRECORD_MESSAGE", "", "", true, false, false, false, false, null, false));

				string jsonResult = APIInterface.SerializeObject(inspectionRecordsList);
				#region SITEMASTER3_2_30_1_69624
				DateTime start = DateTime.Now;
				#endregion
				string response = await APIClient.GetResponseResult(
					APIClient.POST,
					webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "_SyncMobileNWebInspectionRecords",
					jsonResult,
					cancellationToken, projectId, 1, downloadClient);
				CommonDataController.SetSizeApiData("IRM/InspectionRecords/_SyncMobileNWebInspectionRecords/", projectId, System.DateTime.Now - start);
				updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_INSPECTIONRECORD_MESSAGE", "", "", true, false, false, false, false, null, false));

				// An empty or null response body counts as a failed upload.
				if (!string.IsNullOrEmpty(response))
				{
					// The server answers with the records as it now holds them; they are kept on the device.
					List<InspectionRecordBO> syncedRecords = JsonConvert.DeserializeObject<List<InspectionRecordBO>>(response);
					if (syncedRecords != null && syncedRecords.Count > 0)
					{
						await new SyncDataDL().SaveWebInspectionRecordData(syncedRecords, updateScreen);
					}
					// The records are in step with the server as of its answer's date.
					foreach (string apiName in new[] { "SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject", "SMMobile/BELRANIXMobile/GetIRWebDetails_Sync" })
					{
						DBHelper.GetDBHelper().SaveKeeperSyncDateTime(new SM_Mob_SyncDateTimeKeeper { TableName = apiName, LastSyncDateTime = lastSynDate, ProjectId = projectId });
					}
					return true;
				}
				else
				{
					DBHelper.TraceErrorLog(null, projectId, webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "_SyncMobileNWebInspectionRecords", IncompleteSyncStatus.SyncError);
					throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
				}
			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, projectId, webAPIServer + webAPIServerPath + APIContants.INSR + "/" + APIContants.INSPECTING + "/" + "_SyncMobileNWebInspectionRecords", IncompleteSyncStatus.SyncError);
				throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.MODULE_INSPECTIONRECORD));
			}

		}

		private static async Task<bool> DownloadSiteSpecPDF(long projectId, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client = null)
		{
			updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SITESPEC_MESSAGE", "", "", true, false, false, false, false, null, false));
			List<SiteSpecMenuBO> specIdList = IRCommonDL.GetSiteSpecMenuDetails(projectId);
			int FileCount = specIdList.Where(x => x.ReSyncFile).Count();
			bool ResyncAll = false;
			// sizeBOsServer and SizeApiWebs are not null-checked here, so both must already be
			// loaded before this runs.
			if (SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/" && x.Size.Size > 0))
			{
				// Integer division by the 300,000-byte per-file size. If the server reports
				// 900,000 bytes for three specs, 900000 / 300000 = 3 matches the count, and every
				// spec is downloaded. 950,000 bytes also gives 3.
				if (SizeApiController.sizeBOsServer.SizeApiWebs.Where(x => x.ApiName == "SMMobile/SiteSpecMobile/GeneratePdfByProjectID/" && x.Size.Size > 0).FirstOrDefault().Size.Size / 300000L == specIdList.Count)
				{
					ResyncAll = true;
					FileCount = specIdList.Count();
				}
			}
			int FileNumber = 0;
			foreach (var item in specIdList)
			{
				if (!DataFlowClass.IsSyncProgress)
				{
					return false;
				}
				if (item.ReSyncFile || ResyncAll)
				{
					FileNumber++;
					DateTime start = DateTime.Now;

					SiteSpecMenuBO siteSpecPDF = await GetSiteSpecPDFForSync(projectId, item.SiteSpecId, updateScreen, cancellationToken, _client);
					if (siteSpecPDF != null)
					{
						SSPECDL.UpdateSiteSpecPDF(siteSpecPDF);
					}

					// The flag is cleared only after the download call returns. Specs not reached
					// before a stop keep their flag for the next run.
					SSPECDL.SetResyncStatus(item.SiteSpecId, false);

					// FileNumber counts only downloaded specs, so progress runs from 1 to
					// FileCount.
					await SizeApiController.SetProgress("SMMobile/SiteSpecMobile/GeneratePdfByProjectID/", projectId, System.DateTime.Now - start, false, FileCount, FileNumber, 300000L, _client);
					updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SITESPEC_MESSAGE", "", "", true, false, false, false, false, null, false));
				}
			}
			return true;

		}

	}
}
