/*
 * Synchronises a project's media and its support-team data with the web API, each step gated by
 * the per-API sizes in SizeApiController and by the shared DataFlowClass.IsSyncProgress flag.
 * SyncMedia uploads pending media, posts local image details to the folder-sync endpoint and
 * stores the returned folder structure, images and media library, then downloads media. Between
 * steps it re-reads IsSyncProgress and returns false once the flag is cleared. SyncSupportTeam
 * runs one member-data fetch when the server reports data for it. Both methods clear
 * IsSyncProgress on any exception, and they either rethrow a normalised message or record the
 * error and show a dialog.
 */
using AutoMapper;
using Newtonsoft.Json;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Network;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        #region Private Methods
		/// <summary>
		/// Runs the media phase in order: upload, then folder and image details, then download. It
		/// returns true when every step finishes or the sizes show nothing to do, and false if
		/// IsSyncProgress is cleared between steps.
		/// </summary>
		private static async Task<bool> SyncMedia(IUpdateScreen updateScreen, long projectID, CancellationToken cancellationToken, HttpClient _client, HttpClient downloadClient)
		{
			// Stays false until the end of the try block, so each early return reports a stopped
			// sync as failure.
			bool success = false;
			try
			{
				MediaDL mediaDl;

				string Url = APIInterface.webAPIServer + APIInterface.webAPIServerPath + "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails";

				
				if (DataFlowClass.IsSyncProgress)
				{
					// The media phase runs only when some media-related size is above zero. These
					// are the local folder-sync, upload and download entries and the server
					// folder-sync entry; otherwise the method skips to success = true.
					if (SizeApiController.sizeBOslocal != null && (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails" && x.Size.Size > 0) ||
						SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiNames.AzureUpload && x.Size.Size > 0)
						|| SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiNames.AzureDownload && x.Size.Size > 0)
						|| (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails" && x.Size.Size > 0))))
					{
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_MEDIA_MESSAGE", "", "", true, false, false, false, false, null, false));
						}

						DateTime start = DateTime.Now;
						var isSuccess = false;
						// Upload is tried only when the local upload size is above zero; a missing
						// or zero entry counts as nothing to upload.
						if (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == ApiNames.AzureUpload && x.Size.Size > 0))
						{
							// When NETWORKCONSTANT contains "Quabetec", both the upload and the
							// download are skipped.
							if (!APIInterface.NETWORKCONSTANT.Contains("Quabetec"))
							{
								DateTime startUpload = DateTime.Now;
								// Passes the server-side APIRegion, so sizeBOsServer must be
								// non-null whenever a local upload size exists.
								isSuccess = await MediaDL.UploadMediaToAzureAsync(projectID, updateScreen, cancellationToken, _client, SizeApiController.sizeBOsServer.APIRegion);

								if (DataFlowClass.IsSyncProgress)
								{
									// Records the upload's elapsed time against the upload entry,
									// and only while the sync is still active.
									await SizeApiController.SetProgress(ApiNames.AzureUpload, projectID, (DateTime.Now - startUpload), true, 0, 0, null, _client);
								}
								else
								{
									return success;
								}
							}
						}
						else
						{
							// With nothing to upload, the upload counts as successful for the
							// combined check after the download.
							isSuccess = true;
						}


						string mediaResponse = string.Empty;

						if (DataFlowClass.IsSyncProgress)
						{
							// The folder and image exchange needs its own size entry above zero,
							// locally or on the server; the upload and download steps do not
							// depend on it.
							if (SizeApiController.sizeBOslocal.Exists(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails" && x.Size.Size > 0)
								|| (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails" && x.Size.Size > 0)))
							{

								APIInterface.recenEdit = true;
								mediaDl = new MediaDL();
								FolderSyncShipImagesBO allDataFromFolderSync = new FolderSyncShipImagesBO();

								// Collects the locally held ship-part image details that are sent
								// to the server with this request.
								allDataFromFolderSync = MediaDL.GetShipPartImageForSync(projectID, false);
								APIInterface._updateScreen = updateScreen;
								SyncMessage = "SYNC_MEDIA_MESSAGE";

								// The stored last-sync time for this endpoint lets the server
								// return only what changed since then.
								SM_Mob_SyncDateTimeKeeper sk = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectID, "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails");

								var jsonMedia = JsonConvert.SerializeObject(new { projectId = projectID, imageDetails = allDataFromFolderSync, lastSyncDateTIme = sk.LastSyncDateTime });
								if (DataFlowClass.IsSyncProgress)
								{
									mediaResponse = await APIClient.GetResponseResult(APIClient.POST, Url, jsonMedia, cancellationToken, projectID, 1, _client);
									// A null result and the literal text "null" are both treated
									// as no response and fall to the third error branch.
									if (mediaResponse != null && mediaResponse != "null")
									{
										var masterData = JsonConvert.DeserializeObject<MasterDataBO>(mediaResponse);
										if (masterData != null)
										{
											var folderSyncImages = masterData.FolderstructureAndImageDetails;

											if (folderSyncImages != null)
											{
												// Folder structure is saved unconditionally, but
												// only the image and media-library save results
												// decide whether the sync time advances.
												mediaDl?.SaveMediaFolderSync(Mapper.Map<List<SM_ML_FolderSync>>(folderSyncImages.FolderStructure));


												var images = Mapper.Map<List<SM_ML_ShipPartImages>>(folderSyncImages.ImageDetails);

												var isSuccessShipPartImage = mediaDl != null ? mediaDl.SaveShipPartImageData(images) : false;

												var mediaLibrary = Mapper.Map<List<SM_ML_MediaLibrary>>(folderSyncImages.MediaLibrary);
												var isSuccessShipPartImageMediaLibrary = mediaDl != null ? mediaDl.SaveMediaLibrary(mediaLibrary) : false;

												if (isSuccessShipPartImage && isSuccessShipPartImageMediaLibrary)
												{
													// Takes the newest UpdatedDateUTC among non-deleted
													// images. If images is null the chain yields null
													// and Convert.ToDateTime returns DateTime.MinValue,
													// which cannot exceed the server date.
													DateTime maxLastDateSyncDateFromAllTables = Convert.ToDateTime(images?.Where(x => x.IsDeleted == false).OrderBy(x => x.UpdatedDateUTC).Max(x => x.UpdatedDateUTC));

													// The later of the server's LastSyncDate and the
													// newest saved image wins. For example, a server
													// date of 10:00 and an image updated at 10:05 stores
													// 10:05.
													if (maxLastDateSyncDateFromAllTables > masterData.LastSyncDate)
													{
														masterData.LastSyncDate = maxLastDateSyncDateFromAllTables;
													}

													// The keeper is written only after both saves
													// succeed, so a failed save leaves the old time and
													// the next sync asks for the same changes again.
													SM_Mob_SyncDateTimeKeeper keeper = new SM_Mob_SyncDateTimeKeeper();

													keeper.TableName = "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails";
													keeper.LastSyncDateTime = masterData.LastSyncDate;
													keeper.ProjectId = projectID;
													DBHelper.GetDBHelper().SaveKeeperSyncDateTime(keeper);



												}
												else
												{
													// The trailing digits 1 to 4 in the logged messages
													// tell which media step failed: a failed save, no
													// folder data, no response, or a failed upload or
													// download.
													DBHelper.TraceErrorLog(new Exception($"{string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media)} 1"), projectID, Url, IncompleteSyncStatus.SyncError);
													updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media), true, false, false, false, false, null, false));
												}
											}
											else
											{
												DBHelper.TraceErrorLog(new Exception($"{string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media)} 2"), projectID, Url, IncompleteSyncStatus.SyncError);
												updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails( "",  "",  string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media),  true,  false,  false,  false,  false,  null,  false));

											}
										}
									}
									else
									{
										DBHelper.TraceErrorLog(new Exception($"{string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media)} 3"), projectID, Url, IncompleteSyncStatus.SyncError);
										updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails( "",  "",  string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media),  true,  false,  false,  false,  false,  null,  false));

									}
								}
								else
								{
									return success;
								}

								// The data-layer instance is used only for this exchange.
								mediaDl = null;
							}

							if (DataFlowClass.IsSyncProgress)
							{

								APIInterface._updateScreen = updateScreen;
								SyncMessage = "SYNC_MEDIA_MESSAGE";

								if (!APIInterface.NETWORKCONSTANT.Contains("Quabetec"))
								{
									DateTime startDownload = DateTime.Now;


									// Before downloading, the local download size is folded into
									// the server folder-sync entry. For example, server Size 10
									// and Count 2 plus local Size 5 and Count 1 give 15 and 3.
									var item = SizeApiController.sizeBOslocal.Where(x => x.ApiName == ApiNames.AzureDownload).FirstOrDefault();
									var region = SizeApiController.sizeBOsServer?.SizeApiWebs?.Where(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails").FirstOrDefault();
									if ((region != null) && (item != null))
									{
										region.Size.Size = region.Size.Size + item.Size.Size;
										region.Size.Count = region.Size.Count + item.Size.Count;
									}

									if (region != null)
									{
										// Looks up the same first matching entry that region
										// already refers to, so this writes its Size back onto
										// itself.
										SizeApiController.sizeBOsServer.SizeApiWebs.Where(x => x.ApiName == "SMMobile/MediaMobile/SyncFolderStructureAndImageDetails").FirstOrDefault().Size = region.Size;
									}
									// The local download entry is dropped once merged; if none
									// existed, item is null and List.Remove finds nothing.
									SizeApiController.sizeBOslocal.Remove(item);

									var downloadResult = await MediaDL.DownloadMediaFromAzureAsync(projectID, updateScreen, cancellationToken, downloadClient);

									if (DataFlowClass.IsSyncProgress)
									{
										// Upload and download outcomes are reported together, so a
										// failed upload is logged here even when the download
										// succeeded.
										if (!downloadResult || !isSuccess)
										{
											DBHelper.TraceErrorLog(new Exception($"{string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media)} 4"), projectID, Url, IncompleteSyncStatus.SyncError);
											updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails( "",  "",  string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media),  true,  false,  false,  false,  false,  null,  true));

										}

										// Download progress is recorded after any error dialog,
										// whether or not the step failed.
										await SizeApiController.SetProgress(ApiNames.AzureDownload, projectID, (DateTime.Now - startDownload), true, 0, 0, null, _client);
									}
									else
									{
										return success;
									}
								}

								// Clears the shared screen and message set for this phase so later
								// phases do not report under the media label.
								APIInterface._updateScreen = null;
								SyncMessage = string.Empty;
							}
							else
							{
								return success;
							}
						}
						else
						{
							return success;
						}

						Url = null;
					}
					// Also reached when the size gate found nothing to sync, which counts as
					// success.
					success = true;
				}
				else
				{
					return success;
				}


			}
			catch (Exception ex)
			{
				success = false;
				// Any exception stops the whole sync through the shared flag, so phases that run
				// later see IsSyncProgress false.
				DataFlowClass.IsSyncProgress = false;

				APIInterface._updateScreen = null;
				// Exceptions are classified by case-insensitive substring matches on the message,
				// tested in this order.
				if (ex.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
				{
					using (var cancelTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
					{
						cancelTokenSource.Cancel();
					}
					throw new Exception(ResourceConstants.CONNECTION_LOST);
					
				}

                else if (ex.Message.ToUpper().Contains(ResourceConstants.FluctuatingNetwork.ToUpper()))
                {
                    throw new Exception(ResourceConstants.FluctuatingNetwork);

                }
                else if (ex.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
				{
					throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media));
				}
				else if(ex.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
				{
					// Cancellation keeps the original exception, so callers can still match the
					// cancel message.
					throw ex;
				}
				else
				{
					// Unrecognised errors are logged under "SyncMedia" and replaced by the generic
					// media-error message.
					DBHelper.TraceErrorLog(ex, projectID, "SyncMedia", IncompleteSyncStatus.SyncError);
					throw new Exception(string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.Media));
				}


				
			}
			return success;
		}
        #region Sync Support Team Members

        /// <summary>
        /// Fetches support-team member data when the server size list reports any for it. It
        /// returns true unless the sync was stopped beforehand or an exception was caught.
        /// </summary>
        private static async Task<bool> SyncSupportTeam(IUpdateScreen updateScreen, long projectID, CancellationToken cancellationToken, HttpClient _client)
        {
            // A fresh, empty request model is passed to SyncSupportMemberData.
            LoginRequestModel requestHeaderModelToken = new LoginRequestModel();
            bool success = false;
            try
            {

				if (DataFlowClass.IsSyncProgress)
				{
					// This phase looks only at the server size list; local sizes are not
					// consulted.
					if (SizeApiController.sizeBOsServer != null && SizeApiController.sizeBOsServer.SizeApiWebs != null && SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == "SMMobile/MasterData/GetSupportTeamMembersData/" && x.Size.Size > 0))
					{
						if (updateScreen != null)
						{
							updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("SYNC_SUPPORT_TEAM_DATA", "", "", true, false, false, false, false, null, false));
						}
						DateTime start = DateTime.Now;
						bool isSuccess = await SyncSupportMemberData(requestHeaderModelToken, cancellationToken, _client);
						// Progress is recorded right after the fetch, whether or not it succeeded.
						await SizeApiController.SetProgress("SMMobile/MasterData/GetSupportTeamMembersData/", projectID, (DateTime.Now - start), true, 0, 0, null, _client);

						// A failed fetch is logged and shown but still lets the method return
						// true, so the sync goes on.
						if (!isSuccess)
						{
							Exception ex = new Exception($"{string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.SupportTeamData)}");
							DBHelper.TraceErrorLog(ex, projectID, "SMMobile/MasterData/GetSupportTeamMembersData/", IncompleteSyncStatus.SyncError);
							updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", ex.Message, true, false, false, false, false, null, false));
						}
					}

					success = true;
				}
				else
				{
					return success;
				}

			}
            catch (Exception syncException)
            {
                success = false;
                // As in SyncMedia, any exception clears the shared flag, but only connection loss
                // and cancellation are rethrown here.
                DataFlowClass.IsSyncProgress = false;
                if (syncException.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw new Exception(ResourceConstants.CONNECTION_LOST);
                }
                else if (syncException.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    // A SYNC_ERROR is shown to the user and swallowed, so the method returns false
                    // instead of throwing.
                    updateScreen?.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.SupportTeamData), true, false, false, false, false, null, false));


                }
				else if (syncException.Message.ToUpper().Contains(SyncConstants.SYNC_CANCEL_MESSAGE.ToUpper()))
				{
					throw syncException;
				}
				else
                {
                    // Other errors, including network fluctuation, are logged and shown, and the
                    // method returns false.
                    DBHelper.TraceErrorLog(syncException, projectID, "SMMobile/MasterData/GetSupportTeamMembersData/", IncompleteSyncStatus.SyncError);
                    if (updateScreen != null)
                    {
                        updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails("", "", string.Format(ResourceConstants.SYNC_ERROR_MESSAGE_DURING, ResourceConstants.SupportTeamData), true, false, false, false, false, null, false));

                    }
                }
            }
            return success;
        }
        #endregion Sync Support Team Members
        #endregion Private Methods
    }

}
