// Stand-in web API server: what each download route sends, built from the store. The same builders give
// the sizes the size route reports, so the app asks only for what changed since its last sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Downloads
    {
        private readonly Store store;

        public Downloads(Store store)
        {
            this.store = store;
            Catalogue = new Dictionary<string, Func<JObject, long, DateTime, JToken>>
            {
                ["SMMobile/MasterData/GetReferenceCodeData"] = (u, p, since) => MasterList("ReferenceCodes", "ReferenceCodeList", since),
                ["SMMobile/MasterData/GetCompetitorMasterData"] = (u, p, since) => Competitors(since),
                ["SMMobile/MasterData/GetCascadingData_IR"] = (u, p, since) => MasterList("SDMSchemes", "SDMSchemeList", since),
                ["SMMobile/MasterData/GetAllFactorySiteMasterData"] = (u, p, since) => Changed(store.Master("FactorySites"), 0, "FactorySites", since),
                ["SMMobile/MasterData/GetAllSystemPositionCodeData"] = (u, p, since) => MasterList("SystemPositionCodes", "SystemPositionsCodesList", since),
                ["SMMobile/MasterData/GetSupportTeamMembersData/"] = (u, p, since) => MasterList("SupportTeam", "SupportTeamMember", since),
                ["SMMobile/MasterData/GetAllProductMasterDataByProject"] = (u, p, since) => Products(u, p, since),
                ["SMMobile/MasterData/GetAllProductThinnerMasterDataByProject"] = (u, p, since) => Thinners(u, p, since),
                ["SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature"] = (u, p, since) => Temperatures(u, p, since),
                ["SMMobile/SiteSpecMobile/GetAllSiteSpecMain_MainCoatingSystemDetails/"] = (u, p, since) => SiteSpec(u, p, since, "SiteSpecMain", "MainCoatingSystem", "MainSystemCoat", "ProjectCompanyData"),
                ["SMMobile/SiteSpecMobile/GetAllSiteSpec_MinorCoat_ProductDetails/"] = (u, p, since) => SiteSpec(u, p, since, "MinorCoatSystem", "MinorSystemCoat", "Product"),
                ["SMMobile/SiteSpecMobile/GetAllSiteSpec_QualityVerification_RecoatTimeDetails/"] = (u, p, since) => SiteSpec(u, p, since, "QualityVerification", "RecoatTime", "SiteSpecMenuNew", "SiteSpec"),
                ["SMMobile/SiteSpecMobile/GetAllSurfacePrep_SystemPositionDetails/"] = (u, p, since) => SiteSpec(u, p, since, "SurfacePrepStepNotes", "SystemPosition", "SurfacePrepSteps", "SiteSpecReqRecNotes", "SDMData"),
                ["SMMobile/SiteSpecMobile/GetSiteSpecDetailsByProjectID/"] = (u, p, since) => SiteSpec(u, p, since, SiteSpecSections),
                ["SMMobile/SiteSpecMobile/GeneratePdfByProjectID/"] = (u, p, since) => SiteSpecPdfs(u, p, since),
                ["SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/"] = (u, p, since) => HullMapImages(u, p, since),
                ["SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/"] = (u, p, since) => TanksHLV(u, p, since),
                ["SMMobile/BELRANIXMobile/GetLLVTanksMobSync/"] = (u, p, since) => TanksLLV(u, p, since),
                ["SMMobile/BSRMobile/GetBSRDetailsByProjectID/"] = (u, p, since) => Batches(u, p, since),
                ["SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/"] = (u, p, since) => Section(u, p, "Phases", since),
                ["SMMobile/MasterData/GetRecentEditDataByProjectId"] = (u, p, since) => Section(u, p, "RecentEdits", since),
                ["SMMobile/CDIMobile/GetCDILiveInfo"] = (u, p, since) => Cdi(u, p, since),
                ["SMMobile/MiscTasksMobile/GetPDPDetailsByProjectId"] = (u, p, since) => Pdp(u, p, since),
                ["SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject"] = (u, p, since) => InspectionRecords(u, new[] { p }, since),
                ["SMMobile/BELRANIXMobile/GetIRWebDetails_Sync"] = (u, p, since) => InspectionRecords(u, new[] { p }, since),
                ["SMMobile/BELRANIXMobile/GetIndexDetails_Mobile/"] = (u, p, since) => ProjectDetails(u, p, since),
                ["SMMobile/BELRANIXMobile/SyncIndexDetails_Mobile_Appversion"] = (u, p, since) => ProjectDetails(u, p, since),
                ["SMMobile/MediaMobile/SyncFolderStructureAndImageDetails"] = (u, p, since) => Media(u, p, since, true),
                ["SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync"] = (u, p, since) => Media(u, p, since, false),
            };
        }

        public static readonly string[] SiteSpecSections =
        {
            "SiteSpecMenu", "MainCoatingSystem", "MainSystemCoat", "MinorCoatSystem", "MinorSystemCoat", "Product", "QualityVerification", "RecoatTime", "SiteSpec",
            "SystemPosition", "SurfacePrepStepNotes", "SurfacePrepSteps", "SiteSpecMain", "SiteSpecReqRecNotes", "SDMData", "ProjectMembersData", "ProjectCompanyData"
        };

        /// <summary>
        /// Download routes by the names the app sizes them by: (user, project, since) to what the route sends.
        /// </summary>
        public Dictionary<string, Func<JObject, long, DateTime, JToken>> Catalogue { get; }

        private JArray Changed(JArray rows, long projectId, string section, DateTime since)
        {
            return store.Changed(projectId, section) > since ? rows : new JArray();
        }

        private JObject MasterList(string section, string member, DateTime since)
        {
            return new JObject { [member] = Changed(store.Master(section), 0, section, since), ["LastSyncDate"] = DateTime.Now };
        }

        private JObject Competitors(DateTime since)
        {
            return new JObject
            {
                ["LastSyncDate"] = DateTime.Now.ToString("o"),
                ["objCompetitorList"] = Changed(store.Master("Competitors"), 0, "Competitors", since),
                ["objCompetitorNameList"] = Changed(store.Master("CompetitorNames"), 0, "CompetitorNames", since)
            };
        }

        // Master products used by the project's site spec, and their thinners.
        private JObject Products(JObject user, long projectId, DateTime since)
        {
            var used = UsedProducts(user, projectId);
            return new JObject { ["MDProductList"] = Changed(new JArray(store.Master("Products").Where(p => used.Contains((long)p["ProductId"]))), 0, "Products", since), ["LastSyncDate"] = DateTime.Now };
        }

        private JObject Thinners(JObject user, long projectId, DateTime since)
        {
            var used = UsedProducts(user, projectId);
            return new JObject { ["MDProductThinnerList"] = Changed(new JArray(store.Master("ProductThinners").Where(p => used.Contains((long)p["ProductId"]))), 0, "ProductThinners", since), ["LastSyncDate"] = DateTime.Now };
        }

        private HashSet<long> UsedProducts(JObject user, long projectId)
        {
            var ids = projectId == 0 ? store.ProjectIds(user) : new List<long> { projectId };
            return new HashSet<long>(ids.Select(id => store.Project(user, id)).Where(p => p != null)
                .SelectMany(p => p["SiteSpec"]["Product"]).Select(p => (long?)p["MasterProductId"]).Where(id => id.HasValue).Select(id => id.Value));
        }

        private JObject Temperatures(JObject user, long projectId, DateTime since)
        {
            return new JObject { ["LastSyncDate"] = DateTime.Now.ToString("o"), ["objMinImmersionTemperatureList"] = Section(user, projectId, "ProductTemperatures", since) };
        }

        /// <summary>
        /// The project's rows of one section when it changed after since, else none.
        /// </summary>
        public JArray Section(JObject user, long projectId, string section, DateTime since)
        {
            var project = store.Project(user, projectId);
            return project == null ? new JArray() : Changed((JArray)project[section], projectId, section, since);
        }

        /// <summary>
        /// SM_SS_MasterData with the named lists of the project's site spec (SiteSpecMenuNew is the menu list).
        /// </summary>
        public JObject SiteSpec(JObject user, long projectId, DateTime since, params string[] sections)
        {
            var result = new JObject();
            var project = store.Project(user, projectId);
            foreach (var section in sections)
            {
                string stored = section == "SiteSpecMenuNew" ? "SiteSpecMenu" : section;
                result[section] = project == null ? new JArray() : Changed((JArray)project["SiteSpec"][stored], projectId, "SiteSpec." + stored, since);
            }
            result["LastSyncDateTime"] = DateTime.Now;
            return result;
        }

        private JArray SiteSpecPdfs(JObject user, long projectId, DateTime since)
        {
            var project = store.Project(user, projectId);
            if (project == null)
            {
                return new JArray();
            }
            return new JArray(Changed((JArray)project["SiteSpec"]["SiteSpecMenu"], projectId, "SiteSpec.SiteSpecMenu", since)
                .Select(m => SiteSpecPdf((JObject)m)).Where(m => m["SiteSpecPdfByteContent"] != null));
        }

        /// <summary>
        /// A site spec menu row with its PDF (data/blobs/sitespec/<file>) as SiteSpecMenuBO carries it.
        /// </summary>
        public JObject SiteSpecPdf(JObject menu)
        {
            var result = MenuBO(menu);
            string file = Path.Combine(store.DataFolder, "blobs", "sitespec", (string)menu["SiteSpecFileName"] ?? string.Empty);
            if (File.Exists(file))
            {
                result["SiteSpecPdfByteContent"] = File.ReadAllBytes(file);
            }
            return result;
        }

        /// <summary>
        /// A site spec menu row (SM_SS_SiteSpecMenu) as SiteSpecMenuBO names its members.
        /// </summary>
        public static JObject MenuBO(JObject menu)
        {
            var result = new JObject();
            foreach (var member in menu.Properties().Where(p => p.Name != "prevIssuedSate"))
            {
                result[member.Name.Replace("SelnoVik", "JotSpec")] = member.Value.DeepClone();
            }
            return result;
        }

        private JArray HullMapImages(JObject user, long projectId, DateTime since)
        {
            return Section(user, projectId, "HullMapImages", since);
        }

        private JObject TanksHLV(JObject user, long projectId, DateTime since)
        {
            return new JObject { ["TankHLVData"] = Section(user, projectId, "TankHLV", since), ["LastSyncDate"] = DateTime.Now };
        }

        public JObject TanksLLV(JObject user, long projectId, DateTime since)
        {
            return new JObject
            {
                ["TankData"] = Section(user, projectId, "TankData", since),
                ["TankImages"] = Section(user, projectId, "TankImages", since),
                ["LastSyncDate"] = DateTime.Now
            };
        }

        public JObject Batches(JObject user, long projectId, DateTime since)
        {
            return new JObject { ["BatchSummary"] = Section(user, projectId, "BatchSummary", since), ["LastSyncDate"] = DateTime.Now };
        }

        /// <summary>
        /// The project's CDI data (CDILiveBO) when it changed after since, else null.
        /// </summary>
        public JToken Cdi(JObject user, long projectId, DateTime since)
        {
            var project = store.Project(user, projectId);
            if (project == null || store.Changed(projectId, "Cdi") <= since)
            {
                return JValue.CreateNull();
            }
            var cdi = (JObject)project["Cdi"].DeepClone();
            cdi["projectId"] = projectId;
            cdi["LastSyncDate"] = DateTime.Now.ToString("o");
            return cdi;
        }

        public JObject Pdp(JObject user, long projectId, DateTime since)
        {
            return new JObject
            {
                ["PDPMasterDetails"] = Section(user, projectId, "PdpMaster", since),
                ["PDPPositionalDetails"] = Section(user, projectId, "PdpPositions", since),
                ["LastSyncDate"] = DateTime.Now
            };
        }

        /// <summary>
        /// InspectionRecordWebSyncBO: the records of the projects changed after since (deleted ones with IsDeleted
        /// set) and the ids of those deleted.
        /// </summary>
        public JObject InspectionRecords(JObject user, IEnumerable<long> projectIds, DateTime since)
        {
            var records = projectIds.Select(id => store.Project(user, id)).Where(p => p != null).SelectMany(p => p["InspectionRecords"])
                .Where(r => store.RecordChanged((long)r["WebInspectionRecordsID"]) > since).ToList();
            return new JObject
            {
                ["InspectionRecords"] = new JArray(records),
                ["InspectionRecordDeletedIDList"] = new JArray(records.Where(r => (bool?)r["IsDeleted"] ?? false).Select(r => r["WebInspectionRecordsID"])),
                ["LastSyncDate"] = DateTime.Now
            };
        }

        /// <summary>
        /// SM_Mob_ProjectDetails: the user, their open projects (all, or the one asked for) and the projects' members.
        /// </summary>
        public JObject ProjectDetails(JObject user, long projectId, DateTime since)
        {
            var ids = store.ProjectIds(user).Where(id => projectId == 0 || id == projectId).ToList();
            var projects = ids.Select(id => store.Project(user, id)).ToList();
            return new JObject
            {
                ["UserDetails"] = user["UserDetails"].DeepClone(),
                ["ProjectList"] = new JArray(projects.Select(p => p["Index"])),
                ["ProjectMemberList"] = new JArray(projects.SelectMany(p => p["Members"])),
                ["ApiTimeOuts"] = store.Master("ApiTimeOuts")
            };
        }

        /// <summary>
        /// MasterDataBO with FolderstructureAndImageDetails: folders, images and media library (images) or documents.
        /// </summary>
        public JObject Media(JObject user, long projectId, DateTime since, bool images)
        {
            string region = (string)user["Region"];
            var details = new JObject();
            if (images)
            {
                details["FolderStructure"] = Section(user, projectId, "Folders", since);
                details["ImageDetails"] = new JArray(Section(user, projectId, "Images", since).Select(i => WithUrl(i, "ImagePath", region)));
                details["MediaLibrary"] = Section(user, projectId, "MediaLibrary", since);
            }
            var documents = Section(user, projectId, "Documents", since);
            details["DocumentDetails"] = new JArray(documents.Select(d => WithUrl(d, "DocumentPath", region)));
            // Each document sits in the project's media library as a "Documents" entry.
            details["DocumentMediaLibrary"] = new JArray(documents.Select(d => new JObject
            {
                ["WebMediaObjectId"] = d["DocumentId"], ["ProjectId"] = projectId, ["MediaType"] = "Documents", ["DocumentId"] = d["DocumentId"], ["IsDeleted"] = d["IsDeleted"] ?? false
            }));
            return new JObject { ["FolderstructureAndImageDetails"] = details, ["LastSyncDate"] = DateTime.Now };
        }

        private static JObject WithUrl(JToken row, string member, string region)
        {
            var copy = (JObject)row.DeepClone();
            copy[member] = Blobs.Url((string)row[member], region);
            return copy;
        }

        /// <summary>
        /// How many rows a download would send and how many bytes it takes.
        /// </summary>
        public static (int Count, long Size) Measure(JToken payload)
        {
            if (payload == null || payload.Type == JTokenType.Null)
            {
                return (0, 0);
            }
            int count = payload is JArray rows ? rows.Count : payload.Children<JProperty>().Sum(p => p.Value is JArray a ? a.Count : p.Value is JObject o ? o.Properties().Sum(q => q.Value is JArray b ? b.Count : 0) : 0);
            // An object that is one record (project details, CDI data) counts as one row.
            if (count == 0 && !(payload is JObject && (payload["UserDetails"] != null || payload["projectId"] != null)))
            {
                return (0, 0);
            }
            return (Math.Max(count, 1), payload.ToString(Formatting.None).Length);
        }
    }
}
