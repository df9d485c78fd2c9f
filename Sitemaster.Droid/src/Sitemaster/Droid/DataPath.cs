using Android.App;
using Android.Graphics;
using Android.Runtime;
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Sitemaster.Droid
{
    [Application]
    public class DataPath : Application
    {
        // Application data Current Run Time
        public static DataPath Current { get; private set; }

        /// <summary>
        /// .NET for Android needs this handle constructor to wrap the Application object that Java
        /// creates, and Current is set here.
        /// </summary>
        public DataPath(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Current = this;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // The locale is set first so the later startup steps format with en-US on this thread.
            SetAppLocale();

            SetDefaultFont();

            // Telementry Setup 
            Sitemaster.Utility.TelementryService.Instance.InitTelemetryService();

            Sitemaster.Utility.PlaformVersion.SetAppVersion(new Sitemaster.Droid.Utils.AppVersion().GetVersion());

            Sitemaster.Utility.PlaformVersion.SetOsPlatform("Android");

            // DB Iitalise 

            var sqliteFilename = "SitemasterDB.db";
            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), sqliteFilename);
            // DateTime values are stored as ticks, and the database file lives in the user profile
            // folder.
            var connection = new SQLite.SQLiteConnection(path, storeDateTimeAsTicks: true);
            Sitemaster.DataBase.DBHelper.Initialse(connection);


            // Auto Mapper  Data for complilation wtih .net 5

            AutoMapper.AutoMapperBootstrapper.BootStrap();


            // Help Code for cross Current activity method get the Activity Event GET

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this);

           


        }


        void SetAppLocale()
        {
            //Set the locale to take seconds in time format
            //You can change this according to your needs
            CultureInfo customCulture = new CultureInfo("en-US");

            // Only the current thread's culture changes, while other threads keep their own.
            Thread.CurrentThread.CurrentCulture = customCulture;
        }

        private void SetDefaultFont() //Set Default Font for the application
        {
            
        }
    }
}
