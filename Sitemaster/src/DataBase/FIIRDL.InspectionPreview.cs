/*
 * Reads and writes inspection-record data in the local SQLite database for the inspection preview
 * and completion flow. Public methods each open their own connection with CreateCon and pass it to
 * private query helpers, so the helpers used in one call share that connection.
 * GetLocationsWithRecords builds the task rows of a location, asking GetTaskProgressByMCS for each
 * task's summed progress and GetColor for a red-to-green shade by position.
 * CompleteInspectionRecord builds a draft record when none exists, or asks a stored procedure
 * whether an existing one is outdated. It then either rolls back with a warning or signs, saves as
 * Completed and commits. Smaller helpers count unsynced records, stamp sync times and fill
 * product-info objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Mappings;
using SQLite;
using Sitemaster.View.Common;
using Sitemaster.Localization;
using Sitemaster.View.SurfaceProfileDepth;
using Xamarin.Forms;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class FIIRDL : DBHelper
    {

        /// <summary>
        /// Loads the entry data and builds the preview on one connection, which is disposed before
        /// the preview is returned.
        /// </summary>
        public InspectionPreview GetInspectionPreview(EntryHelper eh)
        {
            InspectionPreview result;
            using (var conn = CreateCon())
            {
                var ent = GetEntryData(conn, eh);
                result = GetInspectionPreview(conn, eh, ent);
            }
            return result;
        }


        /// <summary>
        /// Sums InspectionProgress of the location's records per task sequence and task type code,
        /// then returns the first sum whose sequence equals taskSequence. When the main coating
        /// system yields specification rows, only task types found among them are kept.
        /// </summary>
        private decimal GetTaskProgressByMCS(SQLiteConnection conn, long? mainCoatingSystemId, int? taskSequence,
            long SiteLocationId, long? ProjectId, string pClientId, string pOwnerId, int pAreasWithActivities,
            int isPlan, DateTime Date)
        {
            var spsQuery = GetSpsQueryByMainCoatingSystem(conn, mainCoatingSystemId);

            var query = conn
                        .Table<SM_IR_InspectionRecords>()
                        .Where(ir => ir.SiteLocationID == SiteLocationId)
                        .Join(
                            conn.Table<SM_IR_TaskTypeCodes>(),
                            ir => ir.TaskTypeCode,
                            taskType => (long?)taskType.ReferenceCodeId,
                            (ir, taskType) => new
                            {
                                taskType.TaskSequence,
                                taskTypeCode = taskType.ReferenceCodeId,
                                ir.InspectionProgress
                            }
                        )
                        .GroupBy(c => new { c.TaskSequence, TaskTypeCode = c.taskTypeCode })
                        .Select(a => new
                        {
                            a.Key.TaskSequence,
                            taskTypeCode = a.Key.TaskTypeCode,
                            InspectionProgress = a.Sum(c => c.InspectionProgress)
                        })
                        .Where(t => t.TaskSequence == taskSequence);

            // The join is added only when the spec query has rows; joining an empty set would drop
            // every task and the method would return 0.
            if (spsQuery.Count() != 0)
            {
                query = query.Join(spsQuery, c => c.taskTypeCode, sp => sp.ReferenceCodeId, (c, sp) => c);
            }
            // A null or missing sum becomes 0. For example, two records with progress 30 and 20
            // for the same task give 50.
            return query.Select(c => c.InspectionProgress).FirstOrDefault() ?? 0;
        }

        public void CompleteInspectionRecord(EntryHelper eh)
        {
            using (var conn = CreateCon())
            {
                var entryData = GetEntryData(conn, eh);

                // Starts true and is cleared only when a new record is built here, so the outdated
                // check runs only for a record that already existed.
                bool rioutdated = true;

                if (entryData.InspectionRecord == null)
                {
                    rioutdated = false; // No RI present, No need of any RIoutdated validation

                    var inspectionRecordTypeID = SyncTaskHelper.GetInspectionRecordTypeID(conn);
                    // The new record is a field-inspection draft with zero progress, tied to the
                    // entry's operation, step, location and position. Its values later fill the
                    // EntryHelper passed to SaveInspectionRecord.
                    entryData.InspectionRecord = new SM_IR_InspectionRecords
                    {
                        InspectionRecordsID = eh.Inspection_Record_ID,
                        FieldInspection = true,
                        InspectionProgress = 0,
                        OperationId = entryData.Operation.OperationId,
                        StepId = entryData.Step.StepId,
                        SiteLocationID = entryData.Location.SiteLocationId,
                        SiteSpecificationID = entryData.Position.SiteSpecId,
                        Status = LocalizableStrings.Draft,
                        IsPlanned = eh.OperationIsPlanned,
                        TaskTypeCode = IDs.ReferenceCodes.InspectionRecord_TaskType_Inspection,
                        RecordTypeCode = inspectionRecordTypeID,
                        MainCoatingSystemId = entryData.Position.MainCoatingSystemId
                    };
                }

                //Obtain Database Stored procedure to fetch RIOutdated status, so the code in the app that fetches RIOutdated should not be there
                if (rioutdated &&
                    ExecuteSP(Settings.GetSite(), conn, DbStoredProcedureNames.CheckInspectionRecordVersionIsOutdated,
                        new List<SQLiteParameter>
                        {
                            new SQLiteParameter {ParameterName = DbStoredProcedureParameters.CheckInspectionRecordVersionIsOutdated.InspectionRecordId, DbType = System.Data.DbType.Int64,Value= entryData.InspectionRecord.InspectionRecordsID} }, true))
                {
                    // An outdated record discards the connection's pending changes and only warns
                    // the user; nothing is signed or saved.
                    conn.Rollback();
                    App.notifyUser(LocalizableStrings.PreviewInspectionrecord_Title,
                        LocalizableStrings.PreviewInspectionrecord_OutDated);
                }
                else
                {
                    // Signing starts through the platform ISign service with the default and
                    // dark-gray style colors. The result is kept on the record and also passed to
                    // the save.
                    entryData.InspectionRecord.SigningDataBO = Xamarin.Forms.DependencyService.Get<ISign>()
                        .StartSign(StyleDefaults.DefaultColor.ToHex(), StyleDefaults.DarkGray.ToHex());
                    // The estimate is derived from the record's task type and current progress,
                    // each falling back to 0 when null.
                    var estimatedProgress = GetLocationTaskProgress(conn, eh,
                        entryData.InspectionRecord.TaskTypeCode ?? 0, entryData.InspectionRecord.InspectionProgress ?? 0);


                    // A fresh EntryHelper carries the record's identifiers with Completed status,
                    // no system position and an empty signer list.
                    SaveInspectionRecord(conn, new EntryHelper()
                    {
                        Status = LocalizableStrings.Completed,
                        SiteLocationID = entryData.InspectionRecord.SiteLocationID,
                        SystemPositionCode = null,
                        ProjectID = entryData.InspectionRecord.ProjectId,
                        Inspection_Record_ID = entryData.InspectionRecord.InspectionRecordsID,
                        DispatchConditionsID = entryData.InspectionRecord.DispatchConditionID,
                        RoundSeqNumber = entryData.InspectionRecord.RoundSeqNumber,
                        later = new List<SignInfo>(),
                        estimatedProgress = estimatedProgress
                    }, entryData.InspectionRecord.SigningDataBO);


                    // Commit comes only after the save, and the success message only after the
                    // commit.
                    conn.Commit();
                    SuccessfulNotification(LocalizableStrings.Preview_msg_success_completed);
                }
            }
        }

        /// <summary>
        /// Returns the stream built by the given factory, or a new empty MemoryStream when no
        /// factory is passed.
        /// </summary>
        private Stream GetStreamInstance(Func<MemoryStream> streamgenfn = null)
        {
            return (streamgenfn != null)? streamgenfn() 
                    : new MemoryStream();
        }

        /// <summary>
        /// Counts records flagged dirty that have no server-generated id yet.
        /// </summary>
        public long GetRiPendingCreationsCount()
        {
            long totalPendingCreations = 0;
            using (var conn = CreateCon())
            {
                totalPendingCreations = conn.ExecuteScalar<long>("SELECT Count(1) "+
                                "FROM SM_IR_InspectionRecords "+
                                "WHERE DirtyFlag =1 AND ServerGeneratedId IS NULL");
            }
            return totalPendingCreations;
        }

        /// <summary>
        /// Stamps LastSyncTime on each record whose server id is in the list. The ids are joined
        /// with commas into the IN clause, so 5 and 9 give IN (5,9), while the time is bound as a
        /// parameter.
        /// </summary>
        public void UpdateLastSyncTimeOfRecords(List<long> ServerGenIds, string lastSyncTime)
        {
            using (var conn = CreateCon())
            {
                conn.Execute("UPDATE SM_IR_InspectionRecords "+
                "SET LastSyncTime = ?"+
                "WHERE ServerGeneratedId IN ("+String.Join(",",ServerGenIds.Select(c=>c).ToArray())+")"
                , lastSyncTime);
            }
        }

        /// <summary>
        /// Builds the ordered task rows shown for a location in the preview.
        /// </summary>
        private IList<InspectionPreviewLocations> GetLocationsWithRecords(SQLiteConnection conn, EntryHelper eh)
        {
            long? mainCoatingSystemId = null;

            // The main coating system comes from the existing record when an id is given,
            // otherwise from the system position matching SystemPositionCode. Either lookup may
            // yield null.
            if (eh.Inspection_Record_ID != null)
            {
                mainCoatingSystemId =
                    conn.Table<SM_IR_InspectionRecords>()
                        .Where(rec => rec.InspectionRecordsID == eh.Inspection_Record_ID)
                        .Select(rec => rec.MainCoatingSystemId)
                        .FirstOrDefault();
            }
            else
            {
                mainCoatingSystemId =
                    conn.Table<SM_SS_SystemPositions>()
                        .Where(sp => sp.SiteSpecId == eh.SystemPositionCode)
                        .Select(sp => sp.MainCoatingSystemId)
                        .FirstOrDefault();
            }

            var spsQueryByProject = GetSpsQueryByProject(conn, eh);
            var spsQueryByMainCoatingSystem = GetSpsQueryByMainCoatingSystem(conn, mainCoatingSystemId);

            // The location's records are joined to their status sequence and task sequence, kept
            // only with a status sequence below 8, and ordered from the highest task sequence
            // down.
            var query = conn.Table<SM_IR_InspectionRecords>()
                            .Where(ir => ir.SiteLocationID == eh.SiteLocationID)
                            .Join(
                                conn.Table<SM_SYS_ReferenceCodes>(),
                                ir => ir.StatusCode,
                                Ref => Ref.ReferenceCodeId,
                                (ir, Ref) => new
                                {
                                    TaskTypeCode = ir.TaskTypeCode,
                                    StatusCode = ir.StatusCode,
                                    statusSequence = Ref.StatusSequence
                                })
                            .Join(
                                conn.Table<SM_IR_TaskTypeCodes>(),
                                ir => ir.TaskTypeCode,
                                TaskRef => TaskRef.ReferenceCodeId,
                                (ir, TaskRef) => new
                                {
                                    taskSequence = TaskRef.TaskSequence,
                                    taskTypeCode = TaskRef.ReferenceCodeId,
                                    ir.statusSequence
                                })
                            .Where(ir => ir.statusSequence < 8)
                            .OrderByDescending(ir => ir.taskSequence);

            // Each filter is joined only while the query still has rows. The project join matches
            // status sequence to reference code ids; the coating-system join matches task type
            // codes.
            if (query.Count() != 0)
            {
                query = query.Join(spsQueryByProject,
                                   Ir => Ir.statusSequence,
                                   own => own.ReferenceCodeId,
                                   (Ir, own) => Ir);
            }

            if (query.Count() != 0)
            {
                query = query.Join(spsQueryByMainCoatingSystem,
                                   Ir => Ir.taskTypeCode,
                                   sp => sp.ReferenceCodeId,
                                   (Ir, sp) => Ir);
            }


            // Total is the location's record count plus one, so the fraction passed to GetColor
            // stays below 1 while rows do not outnumber records. For example, with 3 records total
            // is 4, and row 1 gets 1/4.
            double total =
                conn.Table<SM_IR_InspectionRecords>().Where(r => r.SiteLocationID == eh.SiteLocationID).Count() + 1;

            // Progress is the task's summed progress divided by 100, so a sum of 50 becomes 0.5.
            // Order is the 1-based position in descending task sequence, and Name is the task
            // type's reference code name.
            return query.Select(x => new { x.taskSequence, x.taskTypeCode })
                        .Select((a, i) => new InspectionPreviewLocations()
                        {
                            TaskTypeCode = a.taskTypeCode,
                            Progress =
                                GetTaskProgressByMCS(conn, mainCoatingSystemId, a.taskSequence, eh.SiteLocationID, eh.ProjectID,
                                                     Settings.GetClientId(), Settings.GetOwnerId(), Settings.isFromSkyCISite() ? 0 : 1, (eh.OperationIsPlanned ? 1 : 0), DateTime.Now.Date) / 100,
                            Order = i + 1,
                            Color = GetColor(i + 1, total),
                            Name = GetTaskType(conn, a.taskTypeCode),

                        })
                        .ToList();
        }

        /// <summary>
        /// Picks a point on a gradient running from pure red to pure green at value/total and
        /// returns its hex form. For example, row 2 of total 4 asks for the point at 0.5.
        /// </summary>
        private string GetColor(double value, double total)
        {
            var gradient = new ColorGradient(new Color(255, 0, 0), new Color(0, 255, 0));

            var color = gradient.GetColorAt(value / total);
            return $"#{color.ToColor().ToHex()}";

        }

        /// <summary>
        /// Returns the reference code name for the task type id, or null when no code matches.
        /// </summary>
        private string GetTaskType(SQLiteConnection conn, long taskType)
        {
            return conn.Table<SM_SYS_ReferenceCodes>()
                       .Where(t => t.ReferenceCodeId == taskType)
                       .Select(t => t.ReferenceCodeName)
                       .FirstOrDefault();
        }

        /// <summary>
        /// For field inspections, counts additional coats whose accessor date is set and not later
        /// than localDate. Any other inspection counts as 1.
        /// </summary>
        private int GetActiveSystemMaterialCoats(Func<SM_IR_AdditionalCoats, DateTime?> accessor, bool isFieldInspection, DateTime localDate)
        {
            return isFieldInspection
                ? Acessors<SM_IR_AdditionalCoats>.Queryable.Count(c => accessor(c) != null && accessor(c) <= localDate)
                : 1;
        }

        /// <summary>
        /// Copies a product-info row onto the given object and looks up thinner and manufacturer
        /// names. It sets eight material and eight thinner coat slots to 2, each with a maximum
        /// count of 8, and returns the same object.
        /// </summary>
        private BELRANIXProductsInfoBO HistoricalLog(SM_IR_ProductsInfo p, BELRANIXProductsInfoBO dp)
        {
            dp.BELRANIX_Id = p.InspProductsInfoID;
            dp.WeightSolids_p = p.WeightSolids.GetValueOrDefault();
            dp.DFT_p = p.DFTInDeviceUnit;
            dp.ThinnerId_p = p.Thinner;
            dp.ThinnerVolume_p = p.ThinnerVolume;
            dp.BatchId_p = p.BatchId;

            dp.ThinnerName = GetThinner(p.Thinner);

            dp.ActiveSystemMaterialCoatsCountMax = 8;

            dp.ActiveSystemMaterialCoats1 = 2;
            dp.ActiveSystemMaterialCoats2 = 2;
            dp.ActiveSystemMaterialCoats3 = 2;
            dp.ActiveSystemMaterialCoats4 = 2;
            dp.ActiveSystemMaterialCoats5 = 2;
            dp.ActiveSystemMaterialCoats6 = 2;
            dp.ActiveSystemMaterialCoats7 = 2;
            dp.ActiveSystemMaterialCoats8 = 2;

            dp.ActiveSystemThinnerCoatsCountMax = 8;

            dp.ActiveSystemThinnerCoats1 = 2;
            dp.ActiveSystemThinnerCoats2 = 2;
            dp.ActiveSystemThinnerCoats3 = 2;
            dp.ActiveSystemThinnerCoats4 = 2;
            dp.ActiveSystemThinnerCoats5 = 2;
            dp.ActiveSystemThinnerCoats6 = 2;
            dp.ActiveSystemThinnerCoats7 = 2;
            dp.ActiveSystemThinnerCoats8 = 2;


            dp.Manufacturer = new M_KeyValue { Id = p.InspProductManufacturer, Name = GetManufacturer(p.InspProductManufacturer) };
            // BatchDate is set only when an addition date exists, formatted day/month/year;
            // otherwise it is left unchanged.
            if (p.InspProductAdditionDate != null)
            {
                dp.BatchDate = p.InspProductAdditionDate.Value.ToString("dd/MM/yyyy");
            }

            return dp;
        }
    }
}
