// Stand-in web API server: what the app uploads, kept in the store (ids given where the app sent none)
// and stamped as changed, so it comes back on the next download.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Uploads
    {
        private readonly Store store;

        public Uploads(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// Replaces the row with the same id, or adds it with a new id when its id is 0 or unknown.
        /// </summary>
        private JObject Upsert(JArray rows, JObject row, string idMember)
        {
            long id = (long?)row[idMember] ?? 0;
            var existing = id == 0 ? null : rows.FirstOrDefault(r => (long?)r[idMember] == id);
            if (id == 0)
            {
                row[idMember] = store.NewId();
            }
            if (existing != null)
            {
                existing.Replace(row);
            }
            else
            {
                rows.Add(row);
            }
            return row;
        }

        /// <summary>
        /// Keeps InspectionRecordBO rows under their projects (WebInspectionRecordsID is the server's id); a kept row is
        /// in sync with the server (Sync 1), as the app reads the answer. A record is stamped as changed, and its recent edit
        /// kept, when it is new or its UpdatedDate or IsDeleted moved; one sent back as held is no change.
        /// </summary>
        public JArray InspectionRecords(JObject user, JArray records)
        {
            var saved = new JArray();
            foreach (var record in records.OfType<JObject>())
            {
                var project = store.Project(user, (long?)record["ProjectId"] ?? 0);
                if (project == null)
                {
                    continue;
                }
                long id = (long?)record["WebInspectionRecordsID"] ?? 0;
                var held = id == 0 ? null : project["InspectionRecords"].FirstOrDefault(r => (long?)r["WebInspectionRecordsID"] == id);
                bool changed = held == null || (DateTime?)held["UpdatedDate"] != (DateTime?)record["UpdatedDate"] || (bool?)held["IsDeleted"] != (bool?)record["IsDeleted"];
                var row = Upsert((JArray)project["InspectionRecords"], (JObject)record.DeepClone(), "WebInspectionRecordsID");
                row["Sync"] = 1;
                if (changed)
                {
                    store.TouchRecord((long)row["WebInspectionRecordsID"]);
                    RecentEdit(user, project, row, held == null);
                }
                saved.Add(row);
            }
            return saved;
        }

        // The app's screen of each task type (IRCommonDL.GetScreenName: every COAT_n_APPLY is AC, every COAT_n_DRY is DC).
        private static readonly Dictionary<string, string> Screens = new Dictionary<string, string>
        {
            ["AFP_SURVEY"] = "AFP", ["FW_CLEAN"] = "FWC", ["CC_SURVEY"] = "CCS", ["SURF_PREP"] = "SP", ["APPLY"] = "AC", ["DRY"] = "DC", ["FINAL"] = "FI"
        };

        /// <summary>
        /// Keeps the recent edit of an uploaded record (one row a record, by the server's id) under the screen name the app
        /// gives that kind of record (IRCommonDL.RecentEdit): its create screen on the first upload, its edit screen after.
        /// A task type the app has no screen for keeps none.
        /// </summary>
        private void RecentEdit(JObject user, JObject project, JObject record, bool insert)
        {
            long id = (long)record["WebInspectionRecordsID"];
            string task = (string)store.Master("TaskTypeCodes").FirstOrDefault(t => (long?)t["ReferenceCodeId"] == (long?)record["TaskTypeCode"])?["TaskTypeName"];
            if (task == null)
            {
                return;
            }
            Screens.TryGetValue(Regex.Replace(task.ToUpper(), "^COAT_[1-8]_", ""), out string code);
            // A position with a minor coating system and no main one is a secondary system (IRCommonDL.checkIfSecondarySystems).
            bool secondary = project["SiteSpec"]["SystemPosition"].Any(p => (long?)p["IrSysPosId"] == (long?)record["SSISystemPositionId"]
                && (long?)p["MinorCoatingSystemId"] != null && (long?)p["MainCoatingSystemId"] == null && (bool?)p["IsDeleted"] == false);
            string screen;
            if (secondary)
            {
                screen = code == "SP" || code == "FI" ? (insert ? "CreateNewMisc" : "SecSys-Edit-") + code : null;
            }
            else if ((bool?)record["NonSpecCCSFlag"] == true)
            {
                screen = insert ? "CreateNewNSP-CCS" : "EditNSP-CCS";
            }
            else
            {
                screen = code == null ? null : (insert ? "CreateNew-" : "Edit-") + code;
            }
            if (screen == null)
            {
                return;
            }
            var edits = (JArray)project["RecentEdits"];
            var edit = edits.FirstOrDefault(e => (long?)e["InspectionRecordId"] == id) as JObject;
            if (edit == null)
            {
                edit = new JObject { ["HistoryId"] = store.NewId(), ["ProjectId"] = project["Index"]["ProjectId"], ["InspectionRecordId"] = id, ["IsDeleted"] = false };
                edits.Add(edit);
            }
            edit["screenName"] = screen;
            edit[insert ? "CreatedBy" : "UpdatedBy"] = user["UserDetails"]["EmployeeId"];
            edit[insert ? "CreateDate" : "UpdateDate"] = record[insert ? "CreatedDate" : "UpdatedDate"];
            store.Touch((long)project["Index"]["ProjectId"], "RecentEdits");
        }

        /// <summary>
        /// Marks inspection records deleted on the server (so the next download reports them deleted).
        /// </summary>
        public void DeleteInspectionRecords(JObject user, long projectId, IEnumerable<long> webIds)
        {
            var project = store.Project(user, projectId);
            foreach (var row in project == null ? Enumerable.Empty<JToken>() : project["InspectionRecords"].Where(r => webIds.Contains((long)r["WebInspectionRecordsID"])))
            {
                row["IsDeleted"] = true;
                store.TouchRecord((long)row["WebInspectionRecordsID"]);
            }
        }

        /// <summary>
        /// Issues site specs (SiteSpecIssuedBO rows: Id is the site spec) and returns the updated menus.
        /// </summary>
        public JArray IssueSiteSpecs(JObject user, IEnumerable<JObject> issued)
        {
            var menus = new JArray();
            foreach (var bo in issued)
            {
                long projectId = (long?)bo["ProjectId"] ?? 0;
                var project = store.Project(user, projectId);
                var spec = project?["SiteSpec"]["SiteSpec"].FirstOrDefault(s => (long)s["Id"] == (long?)bo["Id"]);
                if (spec == null)
                {
                    continue;
                }
                string status = string.IsNullOrEmpty((string)bo["Status"]) ? "Issued" : (string)bo["Status"];
                spec["Status"] = status;
                spec["IssuedDate"] = bo["issueDate"];
                spec["IssuedTime"] = bo["issueTime"];
                spec["IssuedBy"] = bo["IssuedBy"];
                spec["IssuedByUserRole"] = bo["IssuedByUserRole"];
                spec["CustomerRepName"] = bo["CustomerRepName"];
                spec["CustomerRepNameFreeText"] = bo["CustomerRepNameFreeText"];
                spec["CustomerApproval"] = bo["CustomerApproval"];
                spec["Signature"] = bo["SignatureFlag"];
                spec["IssuedByMobile"] = true;
                spec["UpdatedBy"] = bo["UpdatedBy"];
                spec["UpdatedDate"] = DateTime.Now;
                foreach (var menu in project["SiteSpec"]["SiteSpecMenu"].Where(m => (long)m["SiteSpecId"] == (long)spec["Id"]))
                {
                    menu["ReviewStatus"] = status;
                    menu["IssuedByMobile"] = true;
                    menu["LastUpdatedDate"] = DateTime.Now;
                    menu["ReSyncFile"] = true;
                    menus.Add(menu.DeepClone());
                }
                store.Touch(projectId, "SiteSpec.SiteSpec");
                store.Touch(projectId, "SiteSpec.SiteSpecMenu");
            }
            return menus;
        }

        /// <summary>
        /// Keeps the app's error logs (SM_MobileErrorLogData rows) with the project they name, or the user.
        /// </summary>
        public int ErrorLogs(JObject user, JArray logs)
        {
            foreach (var log in logs.OfType<JObject>())
            {
                var project = store.Project(user, (long?)log["ProjectId"] ?? 0);
                var owner = project ?? user;
                if (owner["ErrorLogs"] == null)
                {
                    owner["ErrorLogs"] = new JArray();
                }
                ((JArray)owner["ErrorLogs"]).Add(log);
            }
            return logs.Count;
        }

        /// <summary>
        /// Takes the sections of a CDILiveBO the app sent in place of the stored ones; returns CDISyncBO.
        /// </summary>
        public JObject Cdi(JObject user, JObject cdi)
        {
            long projectId = (long?)cdi["projectId"] ?? 0;
            var project = store.Project(user, projectId);
            if (project == null)
            {
                return new JObject { ["IsSyncStatus"] = 0, ["LastSyncDate"] = DateTime.Now.ToString("o") };
            }
            var stored = (JObject)project["Cdi"];
            foreach (var section in new[] { "CDIProjectVesselScheduleBO", "CDICAExtraTaskBOData", "CDIHistoryOfLastAFApplicationBOData", "CDIVesselData", "ProjectData", "CDIMobileProjectDataMembersDataBO", "AdviceFromSAR", "moreInfoAboutCA" })
            {
                if (cdi[section] != null && cdi[section].Type != JTokenType.Null)
                {
                    stored[section] = cdi[section].DeepClone();
                }
            }
            var deleted = cdi["DeletedWebInspectionRecordId"] as JArray;
            if (deleted != null && deleted.Count > 0)
            {
                DeleteInspectionRecords(user, projectId, deleted.Values<long>().ToList());
            }
            store.Touch(projectId, "Cdi");
            var data = (JObject)stored.DeepClone();
            data["projectId"] = projectId;
            return new JObject { ["IsSyncStatus"] = 1, ["LastSyncDate"] = DateTime.Now.ToString("o"), ["CDIData"] = data };
        }

        /// <summary>
        /// Keeps the folders, images, media library rows and documents of a FolderSyncShipImagesBO.
        /// </summary>
        public void Media(JObject user, long projectId, JObject details)
        {
            var project = store.Project(user, projectId);
            if (project == null || details == null)
            {
                return;
            }
            Save(project, projectId, details["FolderStructure"], "Folders", "id");
            Save(project, projectId, details["ImageDetails"], "Images", "WebImageId");
            Save(project, projectId, details["MediaLibrary"], "MediaLibrary", "WebMediaObjectId");
            Save(project, projectId, details["DocumentDetails"], "Documents", "DocumentId");
        }

        private void Save(JObject project, long projectId, JToken rows, string section, string idMember)
        {
            if (!(rows is JArray list) || list.Count == 0)
            {
                return;
            }
            foreach (var row in list.OfType<JObject>())
            {
                var copy = (JObject)row.DeepClone();
                if (copy.ContainsKey("ProjectId"))
                {
                    copy["ProjectId"] = projectId;
                }
                Upsert((JArray)project[section], copy, idMember);
            }
            store.Touch(projectId, section);
        }

        /// <summary>
        /// Keeps the batches the app uploaded (BatchSummaryBO rows, BatchId the tablet's id): one the project holds already
        /// (same product, component, colour, factory and batch number) stays as it is, a new one is kept under a new server
        /// id, in BatchId and WebBatchId as the server's own batches have them. Returns the tablet's id of each by its server id.
        /// </summary>
        public Dictionary<long, long> Batches(JObject user, long projectId, JArray rows)
        {
            var mobileIds = new Dictionary<long, long>();
            var project = store.Project(user, projectId);
            if (project == null || rows == null || rows.Count == 0)
            {
                return mobileIds;
            }
            var held = (JArray)project["BatchSummary"];
            foreach (var row in rows.OfType<JObject>())
            {
                var same = held.FirstOrDefault(b => new[] { "ProductId", "CompNo", "Colour", "SiteId", "BatchCode" }.All(m => JToken.DeepEquals(b[m], row[m])));
                long id = same == null ? store.NewId() : (long)same["BatchId"];
                mobileIds[id] = (long?)row["BatchId"] ?? 0;
                if (same == null)
                {
                    var copy = (JObject)row.DeepClone();
                    copy["BatchId"] = id;
                    copy["WebBatchId"] = id;
                    copy["ProjectId"] = projectId;
                    held.Add(copy);
                }
            }
            store.Touch(projectId, "BatchSummary");
            return mobileIds;
        }

        /// <summary>
        /// Keeps uploaded rows of a project section (phases, recent edits).
        /// </summary>
        public void Rows(JObject user, long projectId, JArray rows, string section, string idMember)
        {
            var project = store.Project(user, projectId);
            if (project != null && rows != null)
            {
                Save(project, projectId, rows, section, idMember);
            }
        }
    }
}
