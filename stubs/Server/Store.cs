// Stand-in for the web API server's database: the users, master data and projects loaded at start from
// data/ (JSON in the app's model shapes, checked against the app's model types), with what the app
// uploads kept beside them. Every section remembers when it last changed (until an upload, when the data
// files were last written), so downloads can send only what changed since the date the app sends. With a
// state folder (SITEMASTER_SERVER_STATE) the store writes its state there after each request and a later
// start goes on from it; without one it is kept in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Server
{
    public class Store
    {
        private readonly object gate = new object();
        private readonly JObject master;
        private readonly List<JObject> users;
        private readonly Dictionary<long, JObject> projects = new Dictionary<long, JObject>();
        private Dictionary<string, DateTime> changed = new Dictionary<string, DateTime>();
        private Dictionary<long, DateTime> recordChanged = new Dictionary<long, DateTime>();
        private DateTime written;
        private long lastId;

        // Sections checked against the app's model types when loaded.
        private static readonly Dictionary<string, Type> MasterTypes = new Dictionary<string, Type>
        {
            ["TaskTypeCodes"] = typeof(List<SM_IR_TaskTypeCodes>), ["TaskTypeCodesMinorSystems"] = typeof(List<SM_IR_TaskTypeCodes_MinorSystems>),
            ["ReferenceCodes"] = typeof(List<SM_SYS_ReferenceCodes>), ["Competitors"] = typeof(List<CompetitorMasterDataBO>),
            ["CompetitorNames"] = typeof(List<CompetitorNameMobileBo>), ["SDMSchemes"] = typeof(List<SDMSchemaBO>),
            ["FactorySites"] = typeof(List<SM_FactorySitesMaster>), ["SystemPositionCodes"] = typeof(List<SM_SYS_SystemPositionsCodes>),
            ["SupportTeam"] = typeof(List<SupportTeamMemberDataBO>), ["FreeTexts"] = typeof(List<SM_SYS_FreeTextCntrl>),
            ["Products"] = typeof(List<SM_MD_Products>), ["ProductThinners"] = typeof(List<SM_MD_ProductThinner>), ["ApiTimeOuts"] = typeof(List<ApiTimeOuts>)
        };

        private static readonly Dictionary<string, Type> ProjectTypes = new Dictionary<string, Type>
        {
            ["Index"] = typeof(SM_Mob_IndexProjects), ["Members"] = typeof(List<SM_Mob_ProjectMembers>), ["SiteSpec"] = typeof(SM_SS_MasterData),
            ["HullMapImages"] = typeof(List<SM_IR_HullMapImages>), ["TankHLV"] = typeof(List<SM_IR_TankMapHLV>), ["TankData"] = typeof(List<BELRANIXTankDataBO>),
            ["TankImages"] = typeof(List<BELRANIXTankDataImagesBO>), ["Phases"] = typeof(List<SM_ProjectPhase>), ["RecentEdits"] = typeof(List<WebRecentEditsBO>),
            ["Folders"] = typeof(List<MediaFolderSyncBO>), ["Images"] = typeof(List<ShipPartImageBO>), ["MediaLibrary"] = typeof(List<MediaLibraryBO>),
            ["Documents"] = typeof(List<DocumentsBO>), ["BatchSummary"] = typeof(List<BatchSummaryBO>), ["ProductTemperatures"] = typeof(List<MDProductsImmersionTemperature>)
        };

        private Store(JObject master, List<JObject> users)
        {
            this.master = master;
            this.users = users;
        }

        public string DataFolder { get; private set; }

        /// <summary>
        /// The file the state is kept in (store.json in the state folder), or null when it is kept in memory only.
        /// </summary>
        public string StateFile { get; private set; }

        public static Store Load(string folder, string stateFolder)
        {
            var master = Read(Path.Combine(folder, "master.json"));
            Check(master, MasterTypes, "master.json");
            var users = ((JArray)JToken.Parse(File.ReadAllText(Path.Combine(folder, "users.json")))).Cast<JObject>().ToList();
            foreach (var user in users)
            {
                Check(user, new Dictionary<string, Type> { ["UserDetails"] = typeof(SM_Mob_UserDetails) }, "users.json");
            }
            var store = new Store(master, users) { DataFolder = folder };
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "projects"), "*.json"))
            {
                var project = Read(file);
                Check(project, ProjectTypes, Path.GetFileName(file));
                store.projects[(long)project["Index"]["ProjectId"]] = project;
            }
            store.written = Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).Max(File.GetLastWriteTime);
            store.lastId = 10_000_000;
            if (!string.IsNullOrEmpty(stateFolder))
            {
                Directory.CreateDirectory(stateFolder);
                store.StateFile = Path.Combine(stateFolder, "store.json");
                if (File.Exists(store.StateFile))
                {
                    store.Restore(Read(store.StateFile));
                }
            }
            return store;
        }

        // What an earlier run left: the users and projects with what was uploaded, when each part changed, the last id given.
        private void Restore(JObject state)
        {
            users.Clear();
            users.AddRange(state["Users"].Cast<JObject>());
            foreach (var project in state["Projects"].Cast<JObject>())
            {
                projects[(long)project["Index"]["ProjectId"]] = project;
            }
            changed = state["Changed"].ToObject<Dictionary<string, DateTime>>();
            recordChanged = state["RecordChanged"].ToObject<Dictionary<long, DateTime>>();
            lastId = (long)state["LastId"];
        }

        /// <summary>
        /// Writes the state to StateFile, when there is one.
        /// </summary>
        public void Save()
        {
            if (StateFile == null)
            {
                return;
            }
            var state = new JObject
            {
                ["Users"] = new JArray(users), ["Projects"] = new JArray(projects.Values), ["Changed"] = JObject.FromObject(changed),
                ["RecordChanged"] = JObject.FromObject(recordChanged), ["LastId"] = lastId
            };
            File.WriteAllText(StateFile, state.ToString(Formatting.None));
        }

        private static JObject Read(string file)
        {
            using (var reader = new JsonTextReader(new StreamReader(file)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        // A member the app's model lacks is a data error: fail at start rather than send it.
        private static void Check(JObject data, Dictionary<string, Type> types, string file)
        {
            var settings = new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error };
            foreach (var pair in types)
            {
                if (data[pair.Key] == null)
                {
                    throw new InvalidDataException(file + ": " + pair.Key + " is missing");
                }
                try
                {
                    JsonConvert.DeserializeObject(data[pair.Key].ToString(), pair.Value, settings);
                }
                catch (JsonException ex)
                {
                    throw new InvalidDataException(file + ": " + pair.Key + " does not fit " + pair.Value.Name + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs the action with the store to itself; every read and write goes through here.
        /// </summary>
        public T Locked<T>(Func<T> action)
        {
            lock (gate)
            {
                return action();
            }
        }

        public JObject User(string userName)
        {
            return users.FirstOrDefault(u => string.Equals((string)u["UserName"], userName, StringComparison.OrdinalIgnoreCase));
        }

        public List<string> Regions()
        {
            return users.Select(u => (string)u["Region"]).Distinct().ToList();
        }

        public List<long> ProjectIds(JObject user)
        {
            return user["ProjectIds"].Values<long>().Where(projects.ContainsKey).ToList();
        }

        /// <summary>
        /// The user's project with that id, or null when it is not one of theirs.
        /// </summary>
        public JObject Project(JObject user, long projectId)
        {
            return ProjectIds(user).Contains(projectId) ? projects[projectId] : null;
        }

        public JArray Master(string section)
        {
            return (JArray)master[section];
        }

        public DateTime Changed(long projectId, string section)
        {
            DateTime when;
            return changed.TryGetValue(projectId + "/" + section, out when) ? when : written;
        }

        public DateTime Touch(long projectId, string section)
        {
            return changed[projectId + "/" + section] = DateTime.Now;
        }

        public DateTime RecordChanged(long webRecordId)
        {
            DateTime when;
            return recordChanged.TryGetValue(webRecordId, out when) ? when : written;
        }

        public void TouchRecord(long webRecordId)
        {
            recordChanged[webRecordId] = DateTime.Now;
        }

        public long NewId()
        {
            return ++lastId;
        }
    }
}
