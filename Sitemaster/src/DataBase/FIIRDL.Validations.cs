/*
 * Decides whether a system position counts as immersed and checks a final-inspection record before
 * it is saved, both through the shared static `_connection`. The immersion check reads the
 * position's position, sub-position, free-text sub-position and positional group, and resolves
 * them to a `ConditionImmersed` flag on a system-position code, with false as the default. The
 * save check gathers `ErrorMessage` items for a missing rework description and for incomplete
 * surface-prep steps that are marked as observed. It returns them instead of throwing.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using static Sitemaster.Constants.ResourceConstants;

#endregion

namespace Sitemaster.DataBase {
	public partial class FIIRDL : DBHelper {
		#region Final Inspection

		public static bool GetImmersionPosition(long irSysPosId) {
			try {
				bool? immersiongroup = false;
				// Only a non-deleted row with a main coating system qualifies; when none matches,
				// the method returns false.
				var sp = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == irSysPosId && a.MainCoatingSystemId != null && a.IsDeleted == false)
					.FirstOrDefault();
				if (sp != null) {
					var position = sp.Position;
					var subposition = sp.SubPosition1;

					var subpositionFreetext = sp.SubPosition1Freetext;
					var groupsid = sp.PositionalGroup;
					if (subposition != null) {
						// First throws if no non-deleted code row matches, and the catch rethrows
						// it; a null flag here falls back to the position's code below.
						immersiongroup = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == subposition && a.IsDeleted == false).ToList()
							.Select(sysposCodes => sysposCodes).Select(a => a.ConditionImmersed).First();
						// If the position is also null, the flag stays null and GetValueOrDefault
						// turns it into false.
						if (immersiongroup == null && position != null) {
							immersiongroup = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == position && a.IsDeleted == false).ToList()
								.Select(sysposcodes => sysposcodes).Select(a => a.ConditionImmersed).First();
							if (immersiongroup == null) {
								immersiongroup = false;
							}
						}
					} else if (subpositionFreetext != null) {
						// A free-text sub-position is resolved through the positional group's
						// reference code.
						var groupCode = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == groupsid && a.IsDeleted == false).ToList().Select(referen => referen)
							.Select(a => a.ReferenceCode).FirstOrDefault();

						if (position != null) {
							// With a position set, only these two group codes use the position's
							// flag; every other group gives false.
							if (groupCode == "SPGHU" || groupCode == "SPGCH") {
								immersiongroup = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == position && a.IsDeleted == false).ToList()
									.Select(sysposcodes => sysposcodes).Select(a => a.ConditionImmersed).First();
								if (immersiongroup == null) {
									immersiongroup = false;
								}
							} else {
								immersiongroup = false;
							}
						} else {
							// Without a position, the group's child sub-position whose value is
							// "Other: Free-text" supplies the code to read.
							var posid = _connection.Table<SM_SYS_ReferenceCodes>()
								.Where(a => a.ParentId == groupsid && a.ReferenceCategory == "SubPosition1" &&
									a.Value == "Other: Free-text").ToList().Select(referen => referen).Select(a => a.ReferenceCodeId).FirstOrDefault();
							immersiongroup = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == posid && a.IsDeleted == false).ToList()
								.Select(sysposcodes => sysposcodes).Select(a => a.ConditionImmersed).First();

							if (immersiongroup == null) {
								immersiongroup = false;
							}
						}
					} else if (position != null) {
						immersiongroup = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == position && a.IsDeleted == false).ToList()
							.Select(sysposcodes => sysposcodes).Select(a => a.ConditionImmersed).First();
						if (immersiongroup == null) {
							immersiongroup = false;
						}
					} else {
						immersiongroup = false;
					}
				}
				// Null becomes false, so a missing row or missing flag reads as not immersed.
				return immersiongroup.GetValueOrDefault();
			} catch (Exception e) {
				throw e;
			}
		}

		/// <summary>
		/// Any exception is swallowed, and the errors gathered up to that point are returned.
		/// </summary>
		public static List<ErrorMessage> ValidationsBeforeSave(InspectionRecordBO IR) {
			var response = new List<ErrorMessage>();
			try {
				if (string.IsNullOrEmpty(IR.ReworkDescription)) {
					response.Add(new ErrorMessage() {
						Text = ReworkDiscriptionValiation,
						TabTypeText = AppResources.Rework,
						InspectionType = "FINAL",
						Id = -1,
						ModelProperty = nameof(InspectionRecordBO.ReworkDescription)
					});
				}
				if (IR.SurfacePrepMethodsInfo != null && IR.SurfacePrepMethodsInfo.Count() > 0) {
					var SurfaceprepMethodsinfo = IR.SurfacePrepMethodsInfo.ToList();
					int SPSteptIndex = 0;
					foreach (var item in SurfaceprepMethodsinfo) {
						// The step number is 1-based for the message text, while Id takes the list
						// index from IndexOf; the third step gets text ending in 3.
						SPSteptIndex = SPSteptIndex + 1;
						if (item.ObservedByValdalor == true) {
							// Steps not marked ObservedByValdalor are not checked at all.
							if (item.MethodId == null || item.MethodId == 0) {
								response.Add(new ErrorMessage() {
									Text = MiscSPSelectMethod + SPSteptIndex, TabTypeText = AppResources.ReworkME, InspectionType = "FINAL",
									Id = SurfaceprepMethodsinfo.IndexOf(item), ModelProperty = nameof(BELRANIXSurfacePrepMethodBO.MethodId)
								});
							} else if (item.MethodId == RCDL.GetReferenceCodeByCode("SPMTH3").ReferenceCodeId && string.IsNullOrWhiteSpace(item.OthersFreeText)) {
								response.Add(new ErrorMessage() {
									Text = FIReWrkOtherFreeText + SPSteptIndex, TabTypeText = AppResources.ReworkME, InspectionType = "FINAL", Id = SurfaceprepMethodsinfo.IndexOf(item),
									ModelProperty = "MethodId_Free_Text"
								});
							}

							// Either an extent id or OtherExtent satisfies this check.
							if (item.ExtentId == null) {
								if (item.OtherExtent == null) {
									response.Add(new ErrorMessage() {
										Text = MiscSPSelectExtent + SPSteptIndex, TabTypeText = AppResources.ReworkME, InspectionType = "FINAL",
										Id = SurfaceprepMethodsinfo.IndexOf(item), ModelProperty = nameof(BELRANIXSurfacePrepMethodBO.ExtentId)
									});
								}
							}
							if (item.InspectionDate == null) {
								response.Add(new ErrorMessage() {
									Text = MiscSPSelectInspectionDate + SPSteptIndex, TabTypeText = AppResources.ReworkME, InspectionType = "FINAL",
									Id = SurfaceprepMethodsinfo.IndexOf(item), ModelProperty = "InspectionDate_SPStep"
								});
							}
						}
					}
				}
				// Distinct relies on ErrorMessage's own equality.
				if (response.Count() > 0) {
					response = response.Distinct().ToList();
				}
			} catch (Exception ex) {

			}

			return response;
		}
		#endregion
	}
}
