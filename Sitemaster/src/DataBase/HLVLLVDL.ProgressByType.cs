/*
 * Works out inspection progress per task type, as a percentage, for the HLV/LLV tank positions of
 * a project, either across a whole position group (IRSysPosId of 0) or for one system position.
 * Each branch gathers tank map rows, LLV tank data, tank images, progressed inspection records and
 * task type codes, then joins them to weight progress by each tank's zone area. The group branch
 * also adds system-position progress and divides by a tank count. The result overwrites, with
 * rounding, the progress of matching entries in the workstep list from GetBELRANIXProgressDetails
 * or GetBELRANIXDetails.
 */
#region Namespace

using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System.Data;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using static Plugin.DeviceInfo.CrossDeviceInfo;

#endregion

namespace Sitemaster.DataBase
{
	public partial class HLVLLVDL : DBHelper
	{
		public async static Task<List<BELRANIXProgressBO>> RetrieveNoOfHLVLLVByCSS(long projectId, List<long?> positionList, long? posGroup, long IRSysPosId)
		{
			try
			{
				var noOfHLVHLVBytypeList = new List<BELRANIXProgressBO>();
				var noOfHLVHLVBytype = new List<BELRANIXProgressBO>();

				// An IRSysPosId of 0 selects the whole position group; any other value restricts
				// every query to that single system position.
				if (IRSysPosId == 0)
				{
					//Get all HLV LLV steps
					var hlvStep = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode.ToUpper() == "SPHOL").Select(Ref => Ref.ReferenceCodeId).FirstOrDefault();
					// When the position list holds the SPHOL code, the SPHBL code is added to that
					// same list. The caller's list is therefore changed, and every later query and
					// the details call see the added position.
					var steeleStep = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode.ToUpper() == "SPHBL").Select(Ref => Ref.ReferenceCodeId).FirstOrDefault();

					if (positionList.Contains(hlvStep))
						positionList.Add(steeleStep);

					// Called only after positionList has been extended, so the details lookup uses
					// the augmented positions. Its result is awaited after the local queries.
					var noOfHLVHLVBytypeTask = GetBELRANIXProgressDetails(projectId, posGroup.GetValueOrDefault(), positionList);

					var posList = _connection.Table<SM_IR_TankMapHLV>()
					.Where(a => a.ProjectID == projectId &&
								positionList.Contains(a.PositionId) &&
								a.PositionGroupId == posGroup)
					.ToList();
					// The system position ids from the tank map decide which LLV tank rows are
					// loaded.
					var _posList = posList.Select(a => a.SystemPositionsId).ToList();

					// Only positions with a main coating system and at least one of the listed
					// position fields set are kept. These feed the non-tank progress below.
					var syspos = _connection.Table<SM_SS_SystemPositions>()
						.Where(a => a.PositionalGroup == posGroup && positionList.Contains(a.Position)
									&& a.ProjectId == projectId && a.MainCoatingSystemId != null
									&& (a.SubPosition1 != null
										 || a.SubPosition2 != null
										 || a.SubPosition1Freetext != null
										 || a.Position != null
									   ))
						.ToList();

					var llvList = _connection.Table<SM_TankData_LLV>()
						.Where(a => _posList.Contains(a.irsysposid))
						.ToList();
					var _llvImageList = llvList.Select(a => a.LLVImageId).ToList();

					var tankImageList = _connection.Table<SM_TankData_LLVImages>()
						.Where(a => _llvImageList.Contains(a.LLVImageId))
						.ToList();

					// Only records that are not deleted, are marked as progressed and have no
					// non-spec flag (null or false) count toward progress.
					var irList = _connection.Table<SM_IR_InspectionRecords>()
						.Where(a => a.ProjectId == projectId &&
									a.IsDeleted == false && a.WorkstepProgressed == true &&
									(a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false))
						.ToList();

					var taskList = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

					var latestSiteSpecList = new List<long>();
					latestSiteSpecList = GetLatesttSiteSpecs(projectId);

					// Matches each tank image to its inspection records on both system position
					// and LLV image id, with nulls read as 0. Progress is summed per tank image
					// and task type, then scaled by the tank's zone area. Example: records of 40
					// and 30 on a tank with zoneArea 50 give 70 × 50 / 100 = 35.
					var SSS = (

					from p in posList

					join llv in llvList on p.SystemPositionsId equals llv.irsysposid

					join tankImages in tankImageList on llv.LLVImageId equals tankImages.LLVImageId

					join ir in irList on new { irSysPosId = llv.irsysposid.GetValueOrDefault(), ImageId = tankImages.LLVImageId } equals new { irSysPosId = ir.SSISystemPositionId.GetValueOrDefault(), ImageId = ir.IRLLVImageId.GetValueOrDefault() }

					join taskType in taskList on ir.TaskTypeCode equals taskType.ReferenceCodeId

					select new
					{
						LLVImageId = tankImages.LLVImageId,
						IRSysPosId = llv.irsysposid,
						TankNo = llv.No,
						TaskTypeCode = ir.TaskTypeCode.GetValueOrDefault(),
						InpsectionProgresss = ir.InspectionProgress,
						TaskTypeName = taskType.TaskTypeName,
						TaskSequence = taskType.TaskSequence,
						CssClassCode = taskType.CssClassCode,
						zoneArea = llv.ZoneArea

					}
					).GroupBy(c => new { c.IRSysPosId, c.LLVImageId, c.TankNo, c.zoneArea, c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode })

					.Select(a => new BELRANIXProgressCalculationList
					{
						LLVImageId = a.Key.LLVImageId,
						SSISystemPositionId = a.Key.IRSysPosId.GetValueOrDefault(),
						TankNo = a.Key.TankNo.GetValueOrDefault(),
						TaskTypeCode = a.Key.TaskTypeCode,
						TaskSequence = a.Key.TaskSequence,
						TaskTypeName = a.Key.TaskTypeName,
						CssClassCode = a.Key.CssClassCode,
						InspectionProgresss = Convert.ToDecimal(Convert.ToDouble(a.Sum(z => z.InpsectionProgresss.GetValueOrDefault())) * (Convert.ToDouble(a.Key.zoneArea) / 100))
					}).ToList();

					// Only system positions on a site spec returned by GetLatesttSiteSpecs are
					// kept. Their rows carry 0 for LLVImageId and TankNo because they are not tied
					// to a tank image.
					var spList = (

					from sp in syspos
					where latestSiteSpecList.Contains(sp.SiteSpecId)
					join ir in irList
					on sp.IrSysPosId equals ir.SSISystemPositionId

					join taskTypeCode in taskList
					on ir.TaskTypeCode equals taskTypeCode.ReferenceCodeId

					where sp.MainCoatingSystemId.HasValue
					select new
					{
						// A deleted or cancelled position counts as 100 percent for each of its
						// task types. Otherwise the sum of its records' progress is used.
						SSIsysPosId = sp.IrSysPosId,
						TaskTypeName = taskTypeCode.TaskTypeName,
						TaskSequence = taskTypeCode.TaskSequence,
						CssClassCode = taskTypeCode.CssClassCode,
						TaskTypeCode = ir.TaskTypeCode.GetValueOrDefault(),
						InpsectionProgress = ir.InspectionProgress,
						IsDeletedStatus = sp.IsDeleted,
						IsCancelledStatus = sp.IsCancelled.GetValueOrDefault()
					}).GroupBy(c => new { c.SSIsysPosId, c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode, c.IsDeletedStatus, c.IsCancelledStatus })

					.Select(a => new BELRANIXProgressCalculationList
					{
						LLVImageId = Convert.ToInt64(0),
						SSISystemPositionId = a.Key.SSIsysPosId,
						TankNo = Convert.ToInt64(0),
						TaskTypeCode = a.Key.TaskTypeCode,
						TaskSequence = a.Key.TaskSequence,
						TaskTypeName = a.Key.TaskTypeName,
						CssClassCode = a.Key.CssClassCode,
						InspectionProgresss = a.Key.IsDeletedStatus || a.Key.IsCancelledStatus ? Convert.ToDecimal(100) : Convert.ToDecimal(a.Sum(h => h.InpsectionProgress.GetValueOrDefault()))

					}).ToList();

					// Tank rows and position rows are merged, so both sources add into the same
					// per-task-type totals.
					SSS.AddRange(spList);

					var query = from c in SSS
								group c by new { c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode } into g
								select g;

					// Yields one entry per task type holding the summed progress of all tanks and
					// positions.
					noOfHLVHLVBytypeList = (query
										.Select(a => new BELRANIXProgressBO
										{
											TaskTypeName = a.Key.TaskTypeName,
											TaskSequence = a.Key.TaskSequence,
											CssClassCode = a.Key.CssClassCode,
											InspectionProgress = a.Sum(h => h.InspectionProgresss)
										})).ToList();

					foreach (var item in noOfHLVHLVBytypeList)
					{
						// The total is divided by the tank count for this task sequence. A count
						// of 0 or less leaves the raw sum unchanged.
						var numberOfTanks = RetrieveNoOfTanks(item.TaskSequence, positionList, latestSiteSpecList, projectId);
						if (numberOfTanks > 0)
						{
							item.InspectionProgress = item.InspectionProgress / numberOfTanks;
						}
					}

					noOfHLVHLVBytype = await noOfHLVHLVBytypeTask;

					// Entries with TaskSequence 1 are dropped from the base list, so that step
					// never receives computed progress here.
					noOfHLVHLVBytype = noOfHLVHLVBytype.Where(a => a.TaskSequence != 1).ToList();

					if (noOfHLVHLVBytype.Count() > 0)
					{
						foreach (var item in noOfHLVHLVBytype)
						{
							// Only base entries with a computed total of the same TaskSequence are
							// overwritten. The rest keep the progress from the details call.
							if (noOfHLVHLVBytypeList.Where(a => a.TaskSequence == item.TaskSequence).Count() > 0)
							{
								var progress = noOfHLVHLVBytypeList.Where(a => a.TaskSequence == item.TaskSequence).Select(c => c.InspectionProgress).FirstOrDefault();

								// Values above 99 are floored so that 99.6 shows as 99 rather than
								// reaching 100. Other values round half away from zero, so 49.5
								// becomes 50.
								if (progress > 99)
								{
									progress = Math.Floor(progress);
								}
								else
								{
									progress = Math.Round(progress, 0, MidpointRounding.AwayFromZero);
								}
								item.InspectionProgress = progress;
							}
						}
					}
					else
					{
						// With no base entries left, the computed list is returned unrounded and
						// in grouping order, and it may include TaskSequence 1.
						noOfHLVHLVBytype = noOfHLVHLVBytypeList;
					}
				}
				else
				{
					// The site specs go to GetBELRANIXDetails here; the tank and inspection
					// queries in this branch do not filter by them.
					var latestSiteSpeclist = GetLatesttSiteSpecs(projectId);
					var noOfWorkstepsTask = GetBELRANIXDetails(projectId, IRSysPosId, latestSiteSpeclist);//HLV


					// The same pipeline as the group branch, narrowed to one system position. It
					// has no system-position rows and no division by tank count.
					var tankMap = _connection.Table<SM_IR_TankMapHLV>()
						.Where(a => a.ProjectID == projectId &&
									positionList.Contains(a.PositionId) &&
									a.PositionGroupId == posGroup &&
									a.SystemPositionsId == IRSysPosId)
						.ToList();

					var llvTankData = _connection.Table<SM_TankData_LLV>()
						.Where(a => a.irsysposid == IRSysPosId)
						.ToList();
					// The whole image table is loaded; the join on LLVImageId keeps only the
					// images of this position's tanks.
					var llvImages = _connection.Table<SM_TankData_LLVImages>().ToList();

					var hlvInspectionList = _connection.Table<SM_IR_InspectionRecords>()
						.Where(a => a.ProjectId == projectId &&
									a.IsDeleted == false && a.WorkstepProgressed == true &&
									(a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false)
									&& a.SSISystemPositionId == IRSysPosId)
						.ToList();

					var taskList = _connection.Table<SM_IR_TaskTypeCodes>().ToList();

					var SSSS = (
					from p in tankMap

					join llv in llvTankData on p.SystemPositionsId equals llv.irsysposid

					join tankImages in llvImages on llv.LLVImageId equals tankImages.LLVImageId

					join ir in hlvInspectionList on new { irSysPosId = llv.irsysposid.GetValueOrDefault(), ImageId = tankImages.LLVImageId } equals new { irSysPosId = ir.SSISystemPositionId.GetValueOrDefault(), ImageId = ir.IRLLVImageId.GetValueOrDefault() }

					join taskType in taskList on ir.TaskTypeCode equals taskType.ReferenceCodeId

					select new
					{
						LLVImageId = tankImages.LLVImageId,
						IRSysPosId = llv.irsysposid,
						TankNo = llv.No,
						TaskTypeCode = ir.TaskTypeCode.GetValueOrDefault(),
						InpsectionProgresss = ir.InspectionProgress,
						TaskTypeName = taskType.TaskTypeName,
						TaskSequence = taskType.TaskSequence,
						CssClassCode = taskType.CssClassCode,
						zoneArea = llv.ZoneArea

					}
					).GroupBy(c => new { c.IRSysPosId, c.LLVImageId, c.TankNo, c.zoneArea, c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode })

					.Select(a => new BELRANIXProgressCalculationList
					{
						LLVImageId = a.Key.LLVImageId,
						SSISystemPositionId = a.Key.IRSysPosId.GetValueOrDefault(),
						TankNo = a.Key.TankNo.GetValueOrDefault(),
						TaskTypeCode = a.Key.TaskTypeCode,
						TaskSequence = a.Key.TaskSequence,
						TaskTypeName = a.Key.TaskTypeName,
						CssClassCode = a.Key.CssClassCode,
						InspectionProgresss = Convert.ToDecimal(Convert.ToDouble(a.Sum(z => z.InpsectionProgresss.GetValueOrDefault())) * (Convert.ToDouble(a.Key.zoneArea) / 100))
					}).ToList();

					var query = from c in SSSS
								group c by new { c.TaskTypeCode, c.TaskSequence, c.TaskTypeName, c.CssClassCode } into g
								select g;

					noOfHLVHLVBytypeList = (query
										.Select(a => new BELRANIXProgressBO
										{
											TaskTypeName = a.Key.TaskTypeName,
											TaskSequence = a.Key.TaskSequence,
											CssClassCode = a.Key.CssClassCode,
											InspectionProgress = a.Sum(h => h.InspectionProgresss)
										})).ToList();

					// TaskSequence 1 is dropped and rounding is applied here just as in the group
					// branch.
					noOfHLVHLVBytype = await noOfWorkstepsTask;

					noOfHLVHLVBytype = noOfHLVHLVBytype.Where(a => a.TaskSequence != 1).ToList();

					if (noOfHLVHLVBytype.Count() > 0)
					{
						foreach (var item in noOfHLVHLVBytype)
						{
							if (noOfHLVHLVBytypeList.Where(a => a.TaskSequence == item.TaskSequence).Count() > 0)
							{
								var progress = noOfHLVHLVBytypeList.Where(a => a.TaskSequence == item.TaskSequence).Select(c => c.InspectionProgress).FirstOrDefault();

								if (progress > 99)
								{
									progress = Math.Floor(progress);
								}
								else
								{
									progress = Math.Round(progress, 0, MidpointRounding.AwayFromZero);
								}
								item.InspectionProgress = progress;
							}
						}
					}
					else
					{
						// Unlike the group branch, this fallback orders the unrounded computed
						// entries by TaskSequence.
						noOfHLVHLVBytype = noOfHLVHLVBytypeList.OrderBy(a => a.TaskSequence).ToList();
					}
				}

				return noOfHLVHLVBytype;
			}
			catch (Exception ex)
			{

				// Any failure from the queries or the awaited details call is rethrown to the
				// caller.
				throw ex;
			}

		}
	}
}
