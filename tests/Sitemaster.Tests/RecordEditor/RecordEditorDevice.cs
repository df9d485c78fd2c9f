using System.Text.RegularExpressions;
using Android.Content;
using Sitemaster.DataBase;
using Sitemaster.Droid;
using Sitemaster.Models;
using StandIn;

namespace Sitemaster.Tests.RecordEditor
{
    /// <summary>
    /// The device with project 101 signed in and synced from the server stand-in (its site spec
    /// issued, its flat bottom's zone surveyed at 50%) as a user does it on the login screen and
    /// the project list, and the steps a user takes from the map to the record editor and from
    /// the record list back to it.
    /// </summary>
    public sealed class RecordEditorDevice : IDisposable
    {
        readonly ScreenDevice device = new ScreenDevice();

        public RecordEditorDevice()
        {
            device.SignInAndSync();
        }

        public StandInServer Server => device.Server;

        /// <summary>The project's next sync, as the project list starts it; returns its dashboard.</summary>
        public string Sync()
        {
            return device.Sync();
        }

        /// <summary>
        /// Opens a screen as the app's navigation does (the high level view, for one); returns the
        /// screen once it has loaded.
        /// </summary>
        public string Start(Type activity)
        {
            Device.Application.StartActivity(new Intent(Device.Application, activity).SetFlags(ActivityFlags.NewTask));
            return Run("wait 1500");
        }

        /// <summary>
        /// Opens the flat bottom's map as a user does from the high level view; returns the screen.
        /// </summary>
        public string OpenFlatBottomMap()
        {
            return OpenHullZoneMap(2, "Flat Bottom");
        }

        /// <summary>
        /// Opens a hull zone's map as a user does from the high level view: the hull's main
        /// positions, then the zone's position (its image there); returns the screen.
        /// </summary>
        public string OpenHullZoneMap(int image, string zone)
        {
            Start(typeof(HLVActivity));
            Run("tap HLVListView 0");
            Until("#imgMage ImageView");
            Run("tap imgMage " + image);
            return Until("#chkBox CheckBox \"" + zone + "\"");
        }

        /// <summary>
        /// Lets the app work (its maps load on a worker thread behind a progress dialog) until the
        /// screen shows the text and no dialog; returns the screen.
        /// </summary>
        public string Until(string text)
        {
            string screen = Run("wait 500");
            for (int i = 0; i < 40 && !(screen.Contains(text) && !screen.Contains("\n-- dialog")); i++)
            {
                Thread.Sleep(100);
                screen = Run("wait 500");
            }
            return screen;
        }

        /// <summary>
        /// On the map: picks the flat bottom's zone, taps create and picks the task type by the
        /// name the create-record list shows; returns the record editor's screen.
        /// </summary>
        public string CreateRecord(string taskTypeName)
        {
            Until("#chkBox CheckBox");
            string screen = Run("check chkBox 0", "tap createInspectionbtn");
            var names = Regex.Matches(screen, "#txt_spinner_item TextView \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
            int item = names.IndexOf(taskTypeName);
            if (item < 0)
            {
                throw new InvalidOperationException("the create-record list offers " + string.Join(", ", names) + ", not " + taskTypeName + "\n" + screen);
            }
            return Run("tap lvTaskTypes " + item, "wait 1000");
        }

        /// <summary>
        /// On the map: the zone's record list; returns its screen.
        /// </summary>
        public string OpenRecordList()
        {
            Until("#chkBox CheckBox");
            Run("tap inspectionRecordbtn");
            return Until("#dataexportview RecyclerView");
        }

        /// <summary>
        /// In the record list: swipes the record's row and taps its edit button (the first one
        /// the swipe uncovers, at the row's end); returns the record editor's screen.
        /// </summary>
        public string EditRecord(long recordId)
        {
            string screen = Run("show");
            var ids = Regex.Matches(screen, "#txtInspectionRecordId TextView \"(\\d+)\"").Select(m => long.Parse(m.Groups[1].Value)).ToList();
            int row = ids.IndexOf(recordId);
            if (row < 0)
            {
                throw new InvalidOperationException("the record list does not show record " + recordId);
            }
            return Run("swipe dataexportview " + row, "tap dataexportview " + row + " end", "wait 1000");
        }

        /// <summary>
        /// Device commands in turn; returns the screen after the last.
        /// </summary>
        public string Run(params string[] commands)
        {
            return device.Run(commands);
        }

        public List<SM_IR_InspectionRecords> Records(string taskType)
        {
            long code = RCDL.GetReferenceCodeId(taskType);
            return DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.TaskTypeCode == code && x.IsDeleted == false).ToList();
        }

        public void Dispose()
        {
            device.Dispose();
        }
    }
}
