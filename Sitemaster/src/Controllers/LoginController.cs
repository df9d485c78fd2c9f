using System;
using System.Net.Http;
using System.Threading;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Utility;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// Signs the user in against the server, lets the user in offline inside the offline window,
    /// and signs the user out.
    /// </summary>
    public class LoginController : BaseController
    {
        public LoginController(IUpdateScreen updateScreen)
        {
            AutoMapperBootstrapper.BootStrap();
            this.updateScreen = updateScreen;
        }

        public LoginController(IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient hTTPClient)
        {
            AutoMapperBootstrapper.BootStrap();
            this.updateScreen = updateScreen;
            this.cancellationToken = cancellationToken;
            this.client = hTTPClient;
        }

        /// <summary>
        /// Downloads the user and the index projects with the stored token and opens the index.
        /// Offline inside the offline window the index opens without the server.
        /// </summary>
        public async void Login(LoginRequestModel loginRequestModel)
        {
            if (CheckLastLogin() == StatusCodes.SessionTimeOut)
            {
                LoadIndex(loginRequestModel, false);
                return;
            }
            // The network calls run only while a sync is in progress.
            DataFlowClass.IsSyncProgress = true;
            bool isLoggedIn = await GetProjectIndexList(loginRequestModel);
            DataFlowClass.IsSyncProgress = false;
            // With a request model GetProjectIndexList has already reported the success.
            if (isLoggedIn && loginRequestModel == null)
            {
                LoadIndex(loginRequestModel, true);
            }
        }

        /// <summary>
        /// Opens the index; without the server only while the last online login is inside the
        /// offline window.
        /// </summary>
        public void LoadIndex(LoginRequestModel loginRequestModel, bool isOnline)
        {
            SM_Mob_UserDetails userDetails = DBHelper.GetDBHelper().GetUserDetails();
            if (isOnline || (userDetails != null && userDetails.LastLoginDate > DateTime.Now))
            {
                updateScreen.NavigateToScreen();
            }
            else
            {
                updateScreen.ShowError("SitemasterError");
            }
        }

        /// <summary>
        /// Removes the stored token and user; false when that fails.
        /// </summary>
        public bool Logout()
        {
            try
            {
                DBHelper.GetDBHelper().DeleteLoginResponse();
                DBHelper.GetDBHelper().DeleteUserDeatails();
                return true;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
                return false;
            }
        }

        /// <summary>
        /// Removes the stored terms-of-use acceptance.
        /// </summary>
        public void DeleteAcceptance()
        {
            DBHelper.GetDBHelper().DeleteAcceptance();
        }
    }
}
