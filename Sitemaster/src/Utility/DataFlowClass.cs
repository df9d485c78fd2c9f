using System.Collections.Generic;
using Newtonsoft.Json;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DataBaseModel;

namespace Sitemaster.Utility
{
    /// <summary>
    /// Data flow class.
    /// </summary>
    public class DataFlowClass
    {
        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>The project identifier.</value>
        public static long ProjectId
        {
            // Every get loads and deserializes the whole stored state; nothing is cached. With no
            // state, this returns 0.
            get
            {
                return GetDataFlowBO().ProjectId;
            }
            set
            {
                // Deleting the app state first resets every other field to its default, so only
                // the new ProjectId survives. Set ProjectId before any other field when switching
                // project.
                DBHelper.GetDBHelper().DeleteAppState();
                var dataflowObj = GetDataFlowBO();
                dataflowObj.ProjectId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the system.
        /// </summary>
        /// <value>The identifier of the system.</value>
        public static long SystemId
        {
            get
            {
                return GetDataFlowBO().SystemId;
            }
            set
            {
                // Every setter loads the whole object, changes one field and saves the whole
                // object back. Two setters running at once can lose one of the updates.
                var dataflowObj = GetDataFlowBO();
                dataflowObj.SystemId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the type of the edit.
        /// </summary>
        /// <value>The type of the edit.</value>
        public static string TypeOfEdit
        {
            get
            {
                return GetDataFlowBO().TypeOfEdit;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.TypeOfEdit = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the position identifier.
        /// </summary>
        /// <value>The position identifier.</value>
        public static long PositionId
        {
            get
            {
                return GetDataFlowBO().PositionId;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.PositionId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }


        public static long SiteSpecId
        {
            get
            {
                return GetDataFlowBO().SiteSpecId;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.SiteSpecId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }
        public static long TankId
        {
            get
            {
                return GetDataFlowBO().TankId;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.TankId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }
        public static long? HullMapId
        {
            get
            {
                // Null is stored and returned as null; with no state, this reads null.
                var dataflowObj = GetDataFlowBO();
                return dataflowObj.HullMapId;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.HullMapId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        public static long? LLVImageId
        {
            get
            {
                var dataflowObj = GetDataFlowBO();
                return dataflowObj.LLVImageId;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.LLVImageId = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the type of the task.
        /// </summary>
        /// <value>The type of the task.</value>
        public static long? TaskTypeCode
        {
            get
            {
                return GetDataFlowBO().TaskTypeCode;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.TaskTypeCode = value;
                SaveDataFlowBO(dataflowObj);
            }

        }

        /// <summary>
        /// Gets or sets the sequence of the task.
        /// </summary>
        /// <value>The sequence of the task.</value>
        public static long? TaskSequence
        {
            get
            {
                return GetDataFlowBO().TaskSequence;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.TaskSequence = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the area of the system.
        /// </summary>
        /// <value>The area of the system.</value>
        public static decimal SystemArea
        {
            get
            {
                return GetDataFlowBO().SystemArea;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.SystemArea = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the area of the zone.
        /// </summary>
        /// <value>The area of the zone.</value>
        public static decimal ZoneArea
        {
            get
            {
                return GetDataFlowBO().ZoneArea;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.ZoneArea = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync progress.
        /// </summary>
        /// <value><c>true</c> if this instance is sync progress; otherwise, <c>false</c>.</value>
        public static bool IsSyncProgress { get; set; }

        /// <summary>
        /// Gets or sets the selected zones.
        /// </summary>
        /// <value>The selected zones.</value>
        public static List<SM_SYS_ReferenceCodes> SelectedZones
        {
            // Each get returns a fresh deserialized list. Changes made to it in place are not
            // stored; assign the property to save them.
            get
            {
                return GetDataFlowBO().SelectedZones;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.SelectedZones = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the multi zone identifiers.
        /// </summary>
        /// <value>The multi zone identifiers.</value>
        public static List<MultizoneBO> MultiZoneIds
        {
            get
            {
                // A fresh copy on each read, as with SelectedZones.
                return GetDataFlowBO().MultiZoneIds;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.MultiZoneIds = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets or sets the multi position identifiers.
        /// </summary>
        /// <value>The multi position identifiers.</value>
        public static List<MultiPositionBO> MultiPositionIds
        {
            get
            {
                // A fresh copy on each read; assign the property to save changes.
                return GetDataFlowBO().MultiPositionIds;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.MultiPositionIds = value;
                SaveDataFlowBO(dataflowObj);
            }
        }

        /// <summary>
        /// Gets the data flow bo.
        /// </summary>
        /// <returns>The data flow bo.</returns>
        private static DataFlowBO GetDataFlowBO()
        {
            // With no stored row, or JSON that deserializes to null, this returns a new default
            // object. Unset fields then read as 0 or null rather than failing.
            DataFlowBO dataFlowObj = null;
            var appStateJsonObj = DBHelper.GetDBHelper().GetAppState();
            if (appStateJsonObj != null)
            {
                dataFlowObj = JsonConvert.DeserializeObject<DataFlowBO>(appStateJsonObj.AppData);
            }
            if (dataFlowObj == null)
            {
                dataFlowObj = new DataFlowBO();
            }
            return dataFlowObj;
        }

        /// <summary>
        /// Saves the data flow bo.
        /// </summary>
        /// <param name="dataFlowBO">Data flow bo.</param>
        private static void SaveDataFlowBO(DataFlowBO dataFlowBO)
        {
            // Writes every field of the object, not only the one that changed.
            var appStateJsonObj = new AppState();
            appStateJsonObj.AppData = JsonConvert.SerializeObject(dataFlowBO);
            DBHelper.GetDBHelper().SaveAppState(appStateJsonObj);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sync complete.
        /// </summary>
        /// <value><c>true</c> if this instance is sync complete; otherwise, <c>false</c>.</value>
        public static bool IsSyncComplete { get; set; }

        public static string AndroidFilePath
        {
            get
            {
                return GetDataFlowBO().AndroidFilePath;
            }
            set
            {
                var dataflowObj = GetDataFlowBO();
                dataflowObj.AndroidFilePath = value;
                SaveDataFlowBO(dataflowObj);
            }
        }
    }
}
