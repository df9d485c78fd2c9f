/*
 * Works out which task type comes before a given task sequence for a system position, and looks up
 * a system position's site spec. GetPreviousTaskType reads the current task's reference code and
 * then takes one of two paths. For "FISNP" it derives the earlier sequence from the number of main
 * system coats. For any other code it steps back one sequence, or two when the step before is
 * "FWCSR" and HLVLLVDL.isFWCExists returns false. An "AFPSR" result is kept only when the
 * position's codes allow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// Returns the ReferenceCodeId of the preceding task type, or 0 when none applies.
        /// </summary>
        public long GetPreviousTaskType(long? TaskSequence, long? sysPosId, long projectId)
        {

            // Stays 0 when no task matches; an exception leaves whatever value had been set before
            // it was thrown.
            long prevTaskTypeCode = 0;
            try
            {
                SM_IR_TaskTypeCodes currTask = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => (long)x.TaskSequence == TaskSequence).FirstOrDefault();

                if (currTask != null)
                {
                    var currTaskReff = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == currTask.ReferenceCodeId).FirstOrDefault();
                    long sysposid = sysPosId.GetValueOrDefault();

                    List<long> latestSiteSpeclist = HLVLLVDL.GetLatesttSiteSpecs(projectId);

                    // Only rows from the site specs returned by HLVLLVDL.GetLatesttSiteSpecs
                    // count, and the last matching row is used.
                    var syspositions = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == sysposid && a.IsDeleted == false && latestSiteSpeclist.Contains(a.SiteSpecId)).Select(SP => SP).LastOrDefault();

                    if (currTaskReff.ReferenceCode.Equals("FISNP"))
                    {

                        int mainSystemCount = 0;
                        List<SM_SYS_ReferenceCodes> referenceList = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCategory == "CoatType" && a.IsDeleted == false).ToList();

                        if (syspositions != null)
                        {
                            var mainCoatingSystemid = syspositions.MainCoatingSystemId;
                            var sitesSpecid = syspositions.SiteSpecId;


                            // Joins in memory after ToList and counts the position's non-deleted
                            // coats whose type is in the "CoatType" category, leaving out "CTSC1".
                            // With no position row the count stays 0.
                            mainSystemCount = _connection.Table<SM_SS_MainSystemCoats>().Where(a => a.MainCoatingSystemId == mainCoatingSystemid && a.SiteSpecId == sitesSpecid && a.IsDeleted == false).ToList().Join(referenceList, msc => msc.Type, reference => reference.ReferenceCodeId, (msc, reference) => new { msc, reference }).Where(a => a.reference.ReferenceCode != "CTSC1").Select(a => a.msc).Count();
                        }
                        int coatStepCount=mainSystemCount*2;

                        // Equals 4 + coatStepCount. For example, 3 coats give 6 steps, so 4 + 5 +
                        // 1 = 10. With 0 coats the sequence is 4.
                        long lastDCReferenceTaskSequence = 4 + (coatStepCount-1) + 1;

                        var withMainSystemTaskSequence = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence == lastDCReferenceTaskSequence).ToList().Select(a => (long)a.ReferenceCodeId).FirstOrDefault();
                        prevTaskTypeCode = withMainSystemTaskSequence;

                    }
                    else
                    {
                        // Every code other than "FISNP" uses the plain previous sequence,
                        // TaskSequence - 1.
                        long prevStep = Convert.ToInt64(TaskSequence - 1);

                        SM_IR_TaskTypeCodes prevTask = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == prevStep).FirstOrDefault();
                        if (prevTask != null)
                        {
                            prevTaskTypeCode = prevTask.ReferenceCodeId;

                            var lprevTaskTypeReff = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == prevTaskTypeCode).FirstOrDefault();

                            // Steps back one more sequence. If no task exists at TaskSequence - 2,
                            // the "FWCSR" code and its reference are kept.
                            if (lprevTaskTypeReff.ReferenceCode.Equals("FWCSR") && HLVLLVDL.isFWCExists(sysPosId.GetValueOrDefault()) == false)
                            {
                                prevStep = Convert.ToInt64(TaskSequence - 2);

                                SM_IR_TaskTypeCodes prevTask2 = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == prevStep).FirstOrDefault();
                                if (prevTask2 != null)
                                {
                                    prevTaskTypeCode = prevTask2.ReferenceCodeId;
                                    lprevTaskTypeReff = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == prevTaskTypeCode).FirstOrDefault();

                                }
                            }

                            // An "AFPSR" result survives only when the position has no
                            // SubPosition2 and no SubPosition1Freetext, and the matched code has
                            // AFPSurveyFlag set to true. In every other case it is reset to 0.
                            if (lprevTaskTypeReff.ReferenceCode.Equals("AFPSR"))
                            {
                                SM_SYS_SystemPositionsCodes sysPosCodes = new SM_SYS_SystemPositionsCodes();
                                if (syspositions != null && string.IsNullOrEmpty(syspositions.SubPosition2) && (syspositions.SubPosition1Freetext == null || syspositions.SubPosition1Freetext == 0))
                                {
                                    // SubPosition1 takes precedence over Position. When neither is
                                    // set, the newly created sysPosCodes is the one checked below.
                                    if (syspositions.SubPosition1 != null && syspositions.SubPosition1 != 0)
                                    {
                                        sysPosCodes = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(x => x.ReferenceCodeId == (long?)syspositions.SubPosition1).FirstOrDefault();
                                    }
                                    else if (syspositions.Position != null && syspositions.Position != 0)
                                    {
                                        sysPosCodes = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(x => x.ReferenceCodeId == (long?)syspositions.Position).FirstOrDefault();

                                    }

                                }
                                else
                                    prevTaskTypeCode = 0;

                                // A lookup that found no code row also resets the result to 0.
                                if (sysPosCodes == null || sysPosCodes.AFPSurveyFlag != true)
                                    prevTaskTypeCode = 0;
                            }

                        }

                    }
                }
            }

            catch (Exception)
            {

            }

            return prevTaskTypeCode;

        }
        /// <summary>
        /// Treats a null id as 0 and returns the SiteSpecId of the first position row with that
        /// IrSysPosId, or 0 when there is none.
        /// </summary>
        public long GetSiteSpecId(long? systemId)
        {
            var sysId = systemId ?? 0;
            var syspositions = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == sysId).FirstOrDefault();

            if (syspositions != null)
            {
                return syspositions.SiteSpecId;
            }
            else
                return 0;

        }

        /// <summary>
        /// Recurses down the InnerException chain and returns the deepest exception. It returns ex
        /// unchanged when ex has no inner exception, and null when ex is null.
        /// </summary>
        public Exception GetInnerException(Exception ex)
        {
            if (ex != null && ex.InnerException != null)
            {
                return GetInnerException(ex.InnerException);
            }
            return ex;
        }
    }
}
