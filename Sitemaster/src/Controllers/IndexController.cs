#region "Controller Class"
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using System.Threading.Tasks;
using Sitemaster.DataBase;
using Sitemaster.Network;
using Sitemaster.Utility;
using AutoMapper;
using System.Threading;
using Plugin.DeviceInfo;
using Sitemaster.Constants;
using System.Net.Http;
using Plugin.Connectivity;
using Sitemaster.Interfaces;
#if PORTABLE
#else
using System.Windows.Controls;
#endif

namespace Sitemaster.Controllers
{
    public class IndexController : BaseController
    {
        public SM_Mob_UserDetails sM_Mob_UserDetails;
        public IndexController(IUpdateScreen updateScreen, CancellationToken cancellationToken,HttpClient hTTPClient = null, HttpClient downloadClient = null)
        {
            AutoMapperBootstrapper.BootStrap();
            this.updateScreen = updateScreen;
            this.client = hTTPClient;
            this.downloadClient = downloadClient;
            this.cancellationToken = cancellationToken;
        }

        public async Task<List<SM_Mob_IndexProjects>> GetIndexProjects(bool versionFlag)
        {
            sM_Mob_UserDetails = DBHelper.GetDBHelper().GetUserDetails();
            List<SM_Mob_IndexProjects> objProjects = DBHelper.GetDBHelper().GetIndexProjects();
            try
            {
                await CheckAppVersion();
            }
            catch (Exception e)
            {
                if (versionFlag)
                {
                    updateScreen.ShowError(e.Message);
                }
            }
            return SortIndexProjects(objProjects);
        }

        public List<SM_Mob_IndexProjects> SortIndexProjects(List<SM_Mob_IndexProjects> ProjectList)
        {
             return  
                 Mapper.Map<List<IndexProjectsBO>, List<SM_Mob_IndexProjects>>
                     (Mapper.Map<List<SM_Mob_IndexProjects>, List<IndexProjectsBO>>(ProjectList).
                         OrderBy(f => f.RoleSortSequence).
                         ThenBy(y => y.IsSynced).
                         ThenByDescending(a => a.LastSynced).ToList());
         
        }
        public List<SM_SYS_ReferenceCodes> Get_ReferenceCodes()
        {
            return DBHelper.GetDBHelper().GetReferenceCodes();
        }

        public async void SyncVessel(long projectId, bool isDayLightSaving)
        {
            try
            {
                DataFlowClass.IsSyncComplete = false;
                SyncPopupBO syncPopup = new SyncPopupBO();
                IncompleteSyncLogController.DeleteExistingLogs(projectId); 
                if (CrossConnectivity.Current.IsConnected)
                {
                    bool isGoogleHostAvailable = false, isBaiduHostAvailable = false;
                    int tryCount = 0;
                    // With the API address set, the probes go to that server.
                    string googleHost = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI") != null ? APIInterface.webAPIServer : "http://www.google.com", baidu = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI") != null ? APIInterface.webAPIServer : "http://www.baidu.com/";
                    DataFlowClass.IsSyncProgress = true;
                    while (tryCount < 3 && !isGoogleHostAvailable && !isBaiduHostAvailable && DataFlowClass.IsSyncProgress)
                    {
                        tryCount++;
                        if(tryCount > 1 && updateScreen != null)
                        {
                            updateScreen.ShowDialog(IncompleteSyncLogController.SetSyncPopupDetails(ResourceConstants.RetrySync, "", "", true, false, false, false, false, null, false));
                        }
                        isGoogleHostAvailable = await CrossConnectivity.Current.IsRemoteReachable(googleHost, 80, 3000);
                        if (!isGoogleHostAvailable && DataFlowClass.IsSyncProgress)
                        {
                            isBaiduHostAvailable = await CrossConnectivity.Current.IsRemoteReachable(baidu, 80, 3000);
                        }
                    }
                    if (!DataFlowClass.IsSyncProgress)
                    {
                        throw (new Exception(SyncConstants.SYNC_CANCEL_MESSAGE));
                    }
                    if (isGoogleHostAvailable || isBaiduHostAvailable)
                    {
                        APIClient.updateScreen = updateScreen;
                        DateTime apiCallTimetoGetProjectDetails = System.DateTime.Now;
                        await APIInterface.SyncProjectDetails(projectId, cancellationToken, false, client);
                        SizeApiController.ApicallTime = System.DateTime.Now - apiCallTimetoGetProjectDetails;
                        bool fromHomeScreenFlag = await new SizeApiController().GetSizeDetails(projectId, cancellationToken, client);
                        if (fromHomeScreenFlag)
                        {
                            syncPopup.FirstBlackMessage = "SYNC_INDEX_MESSAGE";
                            syncPopup.CancelButton = true;
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                updateScreen.ShowDialog(syncPopup);
                                if (fromHomeScreenFlag && (isGoogleHostAvailable || isBaiduHostAvailable))
                                {
                                    if (await GetProjectSyncList(projectId, updateScreen))
                                    {
                                        if (await APIInterface.ProjectSync(projectId, updateScreen, isDayLightSaving, cancellationToken, client, downloadClient))
                                        {
                                            new ReminderDL().UpdateReminders(projectId, false);
                                            await Task.Delay(1000);
                                        }

                                    }
                                }
                                else
                                {
                                    ConnectionLost(projectId, syncPopup);
                                }
                            }
                            else
                            {
                                ConnectionLost(projectId, syncPopup);
                            }
                            DataFlowClass.IsSyncComplete = true;
                            if (DataFlowClass.IsSyncProgress)
                            {
                                syncPopup.FirstBlackMessage = string.Empty;
                                syncPopup.CancelButton = false;
                                updateScreen.ShowDialog(syncPopup);
                            }
                        }
                    }                                                 
                    else
                    {
                        ConnectionLost(projectId, syncPopup);
                    }
                    googleHost = null;
                    baidu = null; 
                }
                else
                {
                    DataFlowClass.IsSyncProgress = false;
                    DBHelper.TraceErrorLog(new Exception(ResourceConstants.CONNECTION_LOST), projectId, "SyncVessel", IncompleteSyncStatus.ConnectionLost);
                    syncPopup.ThirdBlackMessage = ResourceConstants.CONNECTION_LOST;
                    syncPopup.CancelButton = false;
                    syncPopup.RestartSyncButton = true;
                    syncPopup.GoBackButton = true;
                    updateScreen.ShowDialog(syncPopup);
                }
                syncPopup = null;
            }
            catch (Exception e)
            {
                DataFlowClass.IsSyncProgress = false;
                DataFlowClass.IsSyncComplete = true;
                SyncPopupBO syncPopup = new SyncPopupBO();
                if (e.Message.ToUpper().Equals("Authorization has been denied for this request".ToUpper()))
                {
                    syncPopup.FirstBlackMessage = "Please logout and login again";
                }
                else if (e.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()) || e.Message.Contains("Connection Not present"))
                {
                    syncPopup.ThirdBlackMessage = e.Message;
                }
                else if (e.Message.ToUpper().Contains(ResourceConstants.FluctuatingNetwork.ToUpper()))
                {
                    syncPopup.ThirdBlackMessage = e.Message;
                }
                else if (e.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    syncPopup.ThirdBlackMessage = e.Message;
                    syncPopup.NotifyGSDButton = true;
                }
                else if (e.Message.ToUpper().Contains("Version mismatch update the app with ".ToUpper()))
                {
                    syncPopup.FirstBlackMessage = e.Message;
                    DBHelper.TraceErrorLog(e, 0, "", IncompleteSyncStatus.OtherError);
                }
                else if (e.Message.Contains(SyncConstants.SYNC_CANCEL_MESSAGE))
                {
                    syncPopup.ThirdBlackMessage = ResourceConstants.SYNC_STOPPED;
                }
                else
                {
                    syncPopup.ThirdBlackMessage = ResourceConstants.SYNC_ERROR;
                    DBHelper.TraceErrorLog(e, projectId, "SyncVessel", IncompleteSyncStatus.SyncError);
                }
                syncPopup.RestartSyncButton = true;
                syncPopup.GoBackButton = true;
                updateScreen.ShowDialog(syncPopup);
            }
        }
        private void ConnectionLost(long projectId, SyncPopupBO syncPopup)
        {
            DataFlowClass.IsSyncProgress = false;
            DBHelper.TraceErrorLog(new Exception(ResourceConstants.CONNECTION_LOST), projectId, "SyncVessel", IncompleteSyncStatus.ConnectionLost);
            syncPopup.ThirdBlackMessage = ResourceConstants.CONNECTION_LOST;
            syncPopup.CancelButton = false;
            syncPopup.RestartSyncButton = true;
            syncPopup.GoBackButton = true;
            updateScreen.ShowDialog(syncPopup);
        }

        public  List<SM_SS_SystemPositions> GetHullMaps(long projectId)
        {
            return DBHelper.GetDBHelper().GetHullMaps(projectId);
        }

        public string GetAppversion(long employeeId)
        {
            return CommonDL.GetAppVersion(employeeId);
        }


        private async Task<bool> CheckAppVersion()
        {
            string currentVersion;
            if (PlaformVersion.Os_Platform == "iOS")
            {
                currentVersion = PlaformVersion.App_Version.ToString().Substring(PlaformVersion.App_Version.ToString().IndexOf('v') + 1, PlaformVersion.App_Version.ToString().IndexOf('(') - 1);
            }
            else
            {
                currentVersion = PlaformVersion.App_Version.ToString();
            }
            if (sM_Mob_UserDetails == null)
            {
                return false;
            }
            else if (sM_Mob_UserDetails.Latest_App_Version.ToString() == currentVersion)
            {
                return true;
            }
            else
            {
                var latestversionstr = sM_Mob_UserDetails.Latest_App_Version.Split('.').Select(int.Parse).ToList();
                var currentversionstr = currentVersion.Split('.').Select(int.Parse).ToList();
                if (latestversionstr.Count > 0 && currentversionstr.Count > 0)
                {
                    if (currentversionstr[0] > latestversionstr[0])
                    {
                        return true;
                    }
                    else if (currentversionstr[0] == latestversionstr[0])
                    {
                        if (currentversionstr[1] > latestversionstr[1])
                        {
                            return true;
                        }
                        else if (currentversionstr[1] == latestversionstr[1])
                        {
                            if (currentversionstr[2] > latestversionstr[2])
                            {
                                return true;
                            }
                        }
                    }
                }
                throw (new Exception(string.Format("Version mismatch update the app with " + sM_Mob_UserDetails.Latest_App_Version)));
            }
        }
    }
}
#endregion
