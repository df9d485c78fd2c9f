/*
 * Drives the inspection record for a coat application task: it builds or loads the record, checks
 * the fields on every tab, and saves the record together with its batch summaries. The constructor
 * either fills a new record from the shared DataFlowClass selections and fetches the site's
 * product data, or loads a saved record, and only then attaches change handlers. ValidateAndSave
 * is the single entry point for saving. It clears ExceptionList, runs the base checks and then
 * each tab validator in a fixed order; each validator appends ErrorMessage entries instead of
 * throwing. If any entry was collected, one IRValidationException carries the whole list to the
 * view; otherwise batch summaries are written and the record is saved. The validators share state:
 * taskName labels every message, and WorkstepProgressed is set by one check and read by later
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.Controllers.Sync;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;

namespace Sitemaster.Controllers
{
	/// <summary>
	/// The record, the baseInspectionRecord snapshot, ExceptionList and the hasChanged and
	/// hasMediaChanged flags used throughout are not declared here, so they come from
	/// BaseIRController and are shared by every method below.
	/// </summary>
	public class CoatApplyController : BaseIRController
	{
		/// <summary>
		/// Used by ValidateBatchNumber to find newly added batches and by ValidateAndSave to write
		/// batch summaries before saving. It is created in the constructor, so it exists for any
		/// validation call.
		/// </summary>
		private BSRController bSRController;
		/// <summary>
		/// Resolves the task type name from the numeric TaskTypeCode, both for taskName and for the
		/// core assessment switch.
		/// </summary>
		private IRCommonController irCommon;
		/// <summary>
		/// Product list for the record: either the site spec data fetched for a new record or a
		/// copy of the products already on it. Only GetProductData fills it.
		/// </summary>
		List<BELRANIXProductsInfoBO> productData;
		/// <summary>
		/// Upper-cased task type name, set at the start of each ValidateAndSave and stamped on
		/// every ErrorMessage as InspectionType. It stays null until the first save attempt, so a
		/// public validator called before that labels its errors with null.
		/// </summary>
		string taskName;

		/// <summary>
		/// Initializes a new instance of the <see cref="Sitemaster.Controllers.CoatApplyController"/> class.
		/// </summary>
		/// <param name="_updateScreen">Updatescreen.</param>
		/// <param name="acType">Actype.</param>
		/// <param name="inspectionRecordId">Inspection record identifier.</param>
		/// <param name="editype">Editype.</param>
		public CoatApplyController(IUpdateScreen _updateScreen, string acType, long inspectionRecordId, string editype = "")
		{
			// An id of 0 means a new record built here; any other id loads the saved record
			// through GetRecordDetail.
			if (inspectionRecordId == 0)
			{
				sM_IR_InspectionRecords = new InspectionRecordBO();

				// Location, task and zone ids for a new record are copied from the shared
				// DataFlowClass selections.
				sM_IR_InspectionRecords.HullMapId = DataFlowClass.HullMapId;
				sM_IR_InspectionRecords.SSISystemPositionId = DataFlowClass.SystemId;
				sM_IR_InspectionRecords.TaskTypeCode = DataFlowClass.TaskTypeCode;
				sM_IR_InspectionRecords.MultizoneList = DataFlowClass.MultiZoneIds;
				sM_IR_InspectionRecords.ProjectId = DataFlowClass.ProjectId;
				sM_IR_InspectionRecords.TankID = DataFlowClass.TankId;
				sM_IR_InspectionRecords.PositionId = DataFlowClass.PositionId;
				sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                sM_IR_InspectionRecords.InspectionDate = DateTime.Now.Date;
                // Start time is cut to the minute: 14:37:52 becomes 14:37:00. The default duration
                // is 15 minutes.
                sM_IR_InspectionRecords.StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, 0);
				sM_IR_InspectionRecords.Duration = TimeSpan.FromMinutes(15);
				// The default attendee is set before the snapshot below, so it counts as part of
				// the starting state.
				GetDefaultAttendee();
				// ValidateProgressedIR later compares ContractorAction against this snapshot to
				// tell whether the user changed it.
				baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
				// Multi-zone and multi-position selections are cleared from DataFlowClass once
				// read. The next new record therefore starts without them, while MultizoneList on
				// this record keeps the value copied above.
				DataFlowClass.MultiZoneIds = null;
				DataFlowClass.MultiPositionIds = null;

				// Fetches site spec products for the new record after the snapshot is taken; see
				// GetProductData for when the fetch is skipped.
				GetProductData();
            }
			else
			{
				// Loads the saved record by id; editype is passed through unchanged.
				GetRecordDetail(inspectionRecordId, editype);
			}

			// Runs for both new and loaded records. A missing PreviousTaskTypeCode is looked up as
			// 0.
			var refCodePrevTaskType = DataBase.RCDL.GetReferenceCodeModel(sM_IR_InspectionRecords.PreviousTaskTypeCode.GetValueOrDefault());
			// IsCoatingDefectsExist is refreshed from the database only when the previous task's
			// reference code contains DCSR. ValidateDefectDetails reads this flag to decide
			// whether a reason for unrectified defects is required.
			if(refCodePrevTaskType.ReferenceCode.Contains("DCSR"))
			{
				sM_IR_InspectionRecords.IsCoatingDefectsExist = iRCommonDL.CheckCoatingDefectsExist(sM_IR_InspectionRecords.ProjectId,  refCodePrevTaskType.ReferenceCodeId, sM_IR_InspectionRecords.HullMapId, sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());

			}

			// Setting object state
			updateScreen = _updateScreen;
			// Both helper controllers are created only after the record is ready, and they share
			// the same screen callback.
			bSRController = new BSRController(updateScreen);
			irCommon = new IRCommonController(_updateScreen);
			// Reset after loading so the values filled in above are not treated as user edits.
			// While both flags stay false and no recording is running, ValidateAndSave does
			// nothing for a saved record.
			hasChanged = false;
			hasMediaChanged = false;

			// To sense changes made by user
			sM_IR_InspectionRecords.PropertyChanged += SM_IR_InspectionRecords_PropertyChanged;
			// Audios may be null, so the collection handler is attached only when a collection
			// exists. A collection assigned to the record later is not subscribed here.
			if (sM_IR_InspectionRecords.Audios != null)
			{
				sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
			}
		}

		/// <summary>
		/// Gets the type of the apply coat.
		/// </summary>
		/// <returns>The apply coat type.</returns>
		/// <param name="acType">Ac type.</param>
		public string GetApplyCoatType(string acType)
		{
			// Maps an exact, case-sensitive task name to its IRUtility coat constant; for example,
			// COAT_3_APPLY gives IRUtility.AC3. acType must not be null, because Equals is called
			// on it.
			if (acType.Equals("COAT_1_APPLY"))
			{
				return IRUtility.AC1;
			}
			else if (acType.Equals("COAT_2_APPLY"))
			{
				return IRUtility.AC2;
			}
			else if (acType.Equals("COAT_3_APPLY"))
			{
				return IRUtility.AC3;
			}
			else if (acType.Equals("COAT_4_APPLY"))
			{
				return IRUtility.AC4;
			}
			else if (acType.Equals("COAT_5_APPLY"))
			{
				return IRUtility.AC5;
			}
			else if (acType.Equals("COAT_6_APPLY"))
			{
				return IRUtility.AC6;
			}
			else if (acType.Equals("COAT_7_APPLY"))
			{
				return IRUtility.AC7;
			}
			else if (acType.Equals("COAT_8_APPLY"))
			{
				return IRUtility.AC8;
			}
			// Any other name, including lower-case forms, returns an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Validates the and save.
		/// </summary>
		public override void ValidateAndSave()
		{
			try
			{
				// Because && binds tighter than ||, a new record (id 0) is always validated. A
				// saved record is validated only if fields or media changed or a recording is
				// active; otherwise the method returns without saving anything.
				if (
					(hasChanged || hasMediaChanged || isRecording)
					&& sM_IR_InspectionRecords.InspectionRecordsID != 0
					|| sM_IR_InspectionRecords.InspectionRecordsID == 0
				)
				{
					// When only photos or audio changed, the record is flagged as a media-only
					// edit before validation.
					if (!hasChanged && hasMediaChanged)
					{
						sM_IR_InspectionRecords.MultiEditForPhotos = true;
					}

					// Cleared first so errors from an earlier attempt do not come back. Every
					// validator below only appends to this list.
					ExceptionList.Clear();
					// Validating fields in all the tabs
					taskName = irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper();

					// taskName is computed just above because the base checks and every validator
					// below use it as the InspectionType of their messages.
					base.ValidateAndSave(taskName);

					// Must run before ValidateInspectionProgress and ValidateProgressedIR, which
					// both read the WorkstepProgressed value it derives from ContractorAction.
					ValidateWorkstepProgressed();
					ValidateInspectionProgress();
					ValidateStartTime(taskName);

					// The checks from here on do not stop at the first failure, so the user sees
					// the errors from every tab in one pass.
					ValidateExtendValue();
					ValidateCoreAssessment();
					ValidateProgressedIR();
					ValidateAttendance();
					ValidateAddOps();
					ValidateAudio(taskName);

					ValidateDefectDetails();

					// Completion status is computed from the record before the batch checks, and
					// it is set on the record even when validation then fails.
					sM_IR_InspectionRecords.CompleteStatus = IRCommonController.SetIRCompletedStatus(sM_IR_InspectionRecords);
					//Product info tab Edit
					CheckForDefaultBatches();
					// CheckForDefaultBatches runs first, so a new record without batches gets
					// copies of the first product's batches, which this call then trims and
					// checks.
					ValidateBatchNumber();
					// One exception carries all collected messages, and nothing is written or
					// saved in that case.
					if (ExceptionList.Count > 0)
					{
						// Raising an exception to show list of errors
						throw new IRValidationException(ExceptionList);
					}

					// When the first product whose upper-cased CoatType is not SC is flagged
					// single pack, every batch summary is marked IsSinglePackProduct before the
					// batches are written.
					if (sM_IR_InspectionRecords.ProductInfo != null && sM_IR_InspectionRecords.ProductInfo.Count() > 0)
					{
						if (Sitemaster.DataBase.BSRDL.FetchIsSinglePackFlagforProduct(sM_IR_InspectionRecords.ProductInfo.ToList().Where(a => a.CoatType.ToUpper() != AppConstants.SC).Select(a => a.productid).FirstOrDefault()) && sM_IR_InspectionRecords.batchSummaryBOs != null && sM_IR_InspectionRecords.batchSummaryBOs.Count > 0)
						{
							foreach (var item in sM_IR_InspectionRecords.batchSummaryBOs)
							{
								item.IsSinglePackProduct = true;
							}
						}
					}
					// Save runs only when the batch update succeeds. On failure, the bare
					// exception goes to the general catch below, which logs it and passes it on. The
					// record is not saved and no validation error reaches the view.
					if (bSRController.UpdataBSRDetailInIR(sM_IR_InspectionRecords.batchSummaryBOs))
					{
						Save();
					}
					else
					{
						throw new Exception();
					}
				}
			}
			catch (IRValidationException ex)
			{
				// Propogating to View to handle list of validation error
				throw ex;
			}
			catch (Exception ex)
			{
				// Any exception other than a validation error is logged here and passed on to the
				// caller.
				DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
				// A bare throw passes the logged exception on with its original stack trace.
				throw;
			}
		}

		/// <summary>
		/// Wraps the data-layer query for the site spec products of a coat task. Any exception is
		/// logged and null is returned instead, so callers must handle a null result.
		/// </summary>
		public static List<BELRANIXProductsInfoBO> GetSiteSpecDataForAppyCoat(long projectID, long systemID, long hullMapID, long currentaskTypeId)
		{
			try
			{
				return DataBase.ACIRDL.GetSiteSpecDataForAppyCoat(projectID, systemID, hullMapID, currentaskTypeId);
			}
			catch (Exception ex)
			{
				DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
				return null;
			}
		}

		/// <summary>
		/// Passes the brand family text to the data layer and returns its long result unchanged.
		/// Exceptions are not caught here.
		/// </summary>
		public static long GetTopProductData(string brandFamilyDetail)
		{
			long lastRecord = DataBase.ACIRDL.GetTopProductData(brandFamilyDetail);
			return lastRecord;
		}

		/// <summary>
		/// Validate Core Assessment values
		/// </summary>
		public void ValidateCoreAssessment()
		{
			// The task name is looked up again here instead of using taskName, so the branch
			// choice depends only on TaskTypeCode even when this is called outside
			// ValidateAndSave.
			string source = irCommon.GetTaskType(Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode)).TaskTypeName.ToUpper();

			switch (source)
			{
			// Only the eight coat application task names reach the checks; any other name adds no
			// errors.
			case "COAT_1_APPLY":
			case "COAT_2_APPLY":
			case "COAT_3_APPLY":
			case "COAT_4_APPLY":
			case "COAT_5_APPLY":
			case "COAT_6_APPLY":
			case "COAT_7_APPLY":
            case "COAT_8_APPLY":
				// A missing core assessment is reported on its own. ContractorAction is required
				// only once an assessment is chosen, so at most one of these two errors is added.
				if (sM_IR_InspectionRecords.CoreAssessment == null)
				{
					ExceptionList.Add(new ErrorMessage
					{
						Text = "IRCoreAssessment",
						TabTypeText = AppResources.Assessment,
						InspectionType = taskName,
						Id = -1,
						ModelProperty = "CoreAssessment"
					});
				}
				// Action taken by contractor
				if (sM_IR_InspectionRecords.CoreAssessment != null)
				{
					if (sM_IR_InspectionRecords.ContractorAction == null)
					{
						ExceptionList.Add(new ErrorMessage
							{
								Text = "IRActionTakenContract",
								TabTypeText = AppResources.Assessment,
								InspectionType = taskName,
								Id = -1,
								ModelProperty = "ContractorAction"
							});
					}
				}
				break;
			}
		}

		public void ValidateAttendance()
		{
			
            // Relative humidity must lie between 0 and 100 inclusive: 100 passes and 101 fails.
            var minRelHumidty = 0;
            var maxRelHumidty = 100;

            /*Attendance related validations*/
            SM_SYS_ReferenceCodes refCode = null;
            // The attendance reference code is resolved only when Attendance is set. Otherwise
            // refCode stays null, and the no-survey block below then depends on NoSurvey alone.
            if (sM_IR_InspectionRecords.Attendance != null)
            {
                refCode = DataBase.RCDL.GetReferenceCodeModel(Convert.ToInt32(sM_IR_InspectionRecords.Attendance));
                //Validate Ambients if attended
                if (refCode.ReferenceCode == "FA001" && sM_IR_InspectionRecords.AmbientCondition != null)
                {
                    // Messages number the rows from count downward: with three rows, the first row
                    // is labelled 3, the second 2 and the last 1, while Id carries the zero-based
                    // position.
                    int count = sM_IR_InspectionRecords.AmbientCondition.Count;
                    foreach (var item in sM_IR_InspectionRecords.AmbientCondition)
                    {
                        // IndexOf returns the position of the first equal item, so index - 1 is
                        // the row's zero-based position when the rows are distinct objects.
                        var index = sM_IR_InspectionRecords.AmbientCondition.IndexOf(item) + 1;

                        //Validate Hours, since it's a nullable, cannot have required field annotation.
                        if (item.Hrs == null || item.Hrs == TimeSpan.Zero)
                        {
                            // An hour of zero counts as missing here, the same as null.
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbTime),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "Hrs"
                            });
                        }

                        //Validating Air exchange and ventilation for IN TANK , in Tank , positionId will be set.
                        if (sM_IR_InspectionRecords.TankID > 0)
                        {
                            // In a tank only the first weather field is required. It is reported
                            // against Weather_Conditions_and_Wind_1 on iOS and against
                            // Air_Exchange_Ventilation on other platforms, with the same text on
                            // both.
                            if (item.Weather_Conditions_and_Wind_1 == null)
                            {
                                if (PlaformVersion.Os_Platform == "iOS")
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbiantTankMsg),
                                        TabTypeText = AppResources.Ambient,
                                        InspectionType = taskName,
                                        Id = index - 1,
                                        AmbientErrorId = item.AmbientConditionsid,
                                        ModelProperty = "Weather_Conditions_and_Wind_1"
                                    });
                                }
                                else
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbiantTankMsg),
                                        TabTypeText = AppResources.Ambient,
                                        InspectionType = taskName,
                                        Id = index - 1,
                                        AmbientErrorId = item.AmbientConditionsid,
                                        ModelProperty = "Air_Exchange_Ventilation"
                                    });
                                }
                            }

                        }
                        else
                        {
                            // Outside a tank, the required fields depend on the weather and wind
                            // setting of the system position, which is fetched again for every
                            // row.
                            string weatherWindCondition = Sitemaster.DataBase.ACIRDL.GetWeatherWindConditionForAC(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());

                            // For SPGHU or SPGEI, day or night plus both weather and wind fields
                            // are required. Any other value requires only the first weather field,
                            // reported per platform as in the tank case.
                            if (weatherWindCondition =="SPGHU"||weatherWindCondition =="SPGEI")

                            {

                                if (item.MeasuredDuringDayNight == null)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbMeasuresMsg),
                                        TabTypeText = AppResources.Ambient,
                                        InspectionType = taskName,
                                        Id = index - 1,
                                        AmbientErrorId = item.AmbientConditionsid,
                                        ModelProperty = "DayNight"
                                    });
                                }
                                if (item.Weather_Conditions_and_Wind_1 == null)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbWeatherMsg),
                                        TabTypeText = AppResources.Ambient,
                                        InspectionType = taskName,
                                        Id = index - 1,
                                        AmbientErrorId = item.AmbientConditionsid,
                                        ModelProperty = "Weather_Conditions_and_Wind_1"
                                    });
                                }
                                if (item.Weather_Conditions_and_Wind_2 == null)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRWindCondMsg),
                                        TabTypeText = AppResources.Ambient,
                                        InspectionType = taskName,
                                        Id = index - 1,
                                        AmbientErrorId = item.AmbientConditionsid,
                                        ModelProperty = "Weather_Conditions_and_Wind_2"
                                    });
                                }



                            }
                            else
                            {

                                if (item.Weather_Conditions_and_Wind_1 == null)
                                {
                                    if (PlaformVersion.Os_Platform == "iOS")
                                    {
                                        ExceptionList.Add(new ErrorMessage
                                        {
                                            Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbiantTankMsg),
                                            TabTypeText = AppResources.Ambient,
                                            InspectionType = taskName,
                                            Id = index - 1,
                                            AmbientErrorId = item.AmbientConditionsid,
                                            ModelProperty = "Weather_Conditions_and_Wind_1"
                                        });
                                    }
                                    else
                                    {
                                        ExceptionList.Add(new ErrorMessage
                                        {
                                            Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbiantTankMsg),
                                            TabTypeText = AppResources.Ambient,
                                            InspectionType = taskName,
                                            Id = index - 1,
                                            AmbientErrorId = item.AmbientConditionsid,
                                            ModelProperty = "Air_Exchange_Ventilation"
                                        });
                                    }
                                }
                            }
					    }

                        // Dry bulb temperature is required for every attended row.
                        if (item.DryBulbTemp == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRDryBulbMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "DryBulbTemp"
                            });
                        }

                        // Together the two humidity checks make RelHumidity required. With both
                        // values missing, one RH_WT error is added; with only the wet bulb given,
                        // a RelHumidity error is added instead.
                        if (item.RelHumidity == null && item.WetBulbTemp == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRBulpTempMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "RH_WT"
                            });
                        }

                        if (item.RelHumidity == null && item.WetBulbTemp != null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAMbRelHumitityMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "RelHumidity"
                            });
                        }

                        if (item.DryBulbTemp != null)
                        {
                            // A wet bulb reading above the dry bulb is rejected; for example, wet
                            // 22 with dry 20 fails. A null wet bulb makes the comparison false and
                            // adds nothing.
                            if (item.WetBulbTemp > item.DryBulbTemp)
                            {
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = ResourceConstants.IRWetBulpTempMsg + " " + count,
                                    TabTypeText = AppResources.Ambient,
                                    InspectionType = taskName,
                                    Id = index - 1,
                                    ModelProperty = "WetBulbTemp",
                                    AmbientErrorId = item.AmbientConditionsid
                                });
                            }
                        }

                        if (item.RelHumidity != null)
                        {
                            if (item.RelHumidity < minRelHumidty || item.RelHumidity > maxRelHumidty)
                            {
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAMbvalidRelHumitityMsg),
                                    TabTypeText = AppResources.Ambient,
                                    InspectionType = taskName,
                                    Id = index - 1,
                                    AmbientErrorId = item.AmbientConditionsid,
                                    ModelProperty = "RelHumidity"
                                });
                            }
                        }

                        // Dew point, steel temperature and delta temperature are each required
                        // separately, so every missing field adds its own error.
                        if (item.DewPoint == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbDewPointMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "DewPoint"
                            });
                        }

                        if (item.SteelTemp == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbtempMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "SteelTemp"
                            });
                        }


                        if (item.DeltaTemp == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbDeltaTempMsg),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "DeltaTemp"
                            });
                        }

                        index = 1;
                        // Moves the label down for the next row, as in the numbering example
                        // above.
                        count = count - 1;
                    }
                }
            }
            //Validate ambient in No survey flow
            if ((refCode != null && refCode.ReferenceCode.Equals("PA001")) || sM_IR_InspectionRecords.NoSurvey)
            {
                // The partly attended (PA001) or no-survey flow makes no field mandatory on its
                // own. It checks only consistency: wet bulb against dry bulb, the humidity range,
                // and an hour for any row that holds readings.
                if (sM_IR_InspectionRecords.AmbientCondition != null)
                {
                    int count = sM_IR_InspectionRecords.AmbientCondition.Count;
                    // Fetched once before the loop here, unlike the attended branch above, which
                    // fetches it per row.
                    string _weatherWindCondition = DataBase.ACIRDL.GetWeatherWindConditionForAC(sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
                    foreach(var item in sM_IR_InspectionRecords.AmbientCondition)
                    {
                        var index = sM_IR_InspectionRecords.AmbientCondition.IndexOf(item) + 1;
                        // Both temperatures must be present before they are compared.
                        if(item.DryBulbTemp != null && item.WetBulbTemp != null)
                        {
                            if(item.WetBulbTemp > item.DryBulbTemp)
                            {
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = ResourceConstants.IRWetBulpTempMsg + " " + count,
                                    TabTypeText = AppResources.Ambient,
                                    InspectionType = taskName,
                                    Id = index - 1,
                                    ModelProperty = "WetBulbTemp",
                                    AmbientErrorId = item.AmbientConditionsid
                                });
                            }
                        }

                        if (item.RelHumidity != null)
                        {
                            if (item.RelHumidity < minRelHumidty || item.RelHumidity > maxRelHumidty)
                            {
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAMbvalidRelHumitityMsg),
                                    TabTypeText = AppResources.Ambient,
                                    InspectionType = taskName,
                                    Id = index - 1,
                                    AmbientErrorId = item.AmbientConditionsid,
                                    ModelProperty = "RelHumidity"
                                });
                            }
                        }

                        // A row with any reading but no hour is rejected, and only null counts as
                        // missing here, not zero. The second weather field counts as a reading
                        // only for SPGHU or SPGEI positions. A row that is entirely empty passes.
                        if (item.Hrs == null
                            && (item.DryBulbTemp != null
                            || item.RelHumidity != null
                            || item.WetBulbTemp != null
                            || item.SteelTemp != null
                            || item.DeltaTemp != null
                            || item.Weather_Conditions_and_Wind_1 != null
                            || (item.Weather_Conditions_and_Wind_2 != null && (_weatherWindCondition == "SPGHU" || _weatherWindCondition == "SPGEI"))))
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = string.Format("{0} {1} {2}", ResourceConstants.IRAmbientMsg, count, ResourceConstants.IRAmbTime),
                                TabTypeText = AppResources.Ambient,
                                InspectionType = taskName,
                                Id = index - 1,
                                AmbientErrorId = item.AmbientConditionsid,
                                ModelProperty = "Hrs"
                            });
                        }
                        index = 1;
                        count = count - 1;
                    }
                }
            }
		}

		/// <summary>
		/// Validates the extend value.
		/// </summary>
		public void ValidateExtendValue()
        {
            // The same 0 to 100 inclusive bound is used for both actual thinning and loss factor.
            var maxThinning = 100;
			if (sM_IR_InspectionRecords.ProductInfo != null && sM_IR_InspectionRecords.ProductInfo.Count > 0)
			{
				
                // Only the first product whose CoatType is not SC is checked; later products are
                // not validated here.
                var productDetail = sM_IR_InspectionRecords.ProductInfo.Where(x => x.CoatType != AppConstants.SC).FirstOrDefault();
                // Either a recommended extent or an "other" value satisfies the check; only both
                // missing is an error.
                if (productDetail.RecomExtent == null && productDetail.OtherRecomExtent == null)
				{
					ExceptionList.Add(new ErrorMessage
					{
						Text = "IRRecommExtent",
						TabTypeText = AppResources.Product,
						InspectionType = taskName,
						Id = -1,
						ModelProperty = "RecomExtent"
					});
				}
				// For example, a thinning of 12 passes, while -1 or 101 fails; the loss factor
				// below uses the same limits.
				if (productDetail.ActualThinning < 0 || productDetail.ActualThinning > maxThinning)
				{
					ExceptionList.Add(new ErrorMessage
					{
						Text = "IRActualThin",
						TabTypeText = AppResources.Product,
						InspectionType = taskName,
                        Id = -1,
                        ModelProperty = "ActualThinning"
					});
				}
				if (productDetail.LossFactor < 0 || productDetail.LossFactor > maxThinning)
				{
					ExceptionList.Add(new ErrorMessage
					{
						Text = "IRLossfactor",
						TabTypeText = AppResources.Product,
						InspectionType = taskName,
                        Id = -1,
                        ModelProperty = "LossFactor"
					});
				}
			}
		}

		/// <summary>
		/// Validates the inspection progress.
		/// </summary>
		public void ValidateInspectionProgress()
		{
			decimal rangeVal;

			// A missing progress value is reported here. The comparisons below then evaluate false
			// for null, so no further progress errors are added.
			if (sM_IR_InspectionRecords.InspectionProgress == null)
			{
				ExceptionList.Add(new ErrorMessage
				{
					Text = "IRInspProgresss",
					TabTypeText = AppResources.Brief,
					InspectionType = taskName,
					Id = -1,
					ModelProperty = "InspectionProgress"
				});
			}

			decimal prevDCValue = iRCommonDL.GetApplyCoatTotalInspectionProcess(sM_IR_InspectionRecords);
			decimal pendingMaxValue = iRCommonDL.GetPendingMax(sM_IR_InspectionRecords);
			// When the work step progressed, progress may not exceed the pending maximum. For
			// example, with a maximum of 40, an entry of 45 fails and the message ends with "40 %
			// ".
			if (sM_IR_InspectionRecords.InspectionProgress > pendingMaxValue && sM_IR_InspectionRecords.WorkstepProgressed)
			{
				ExceptionList.Add(new ErrorMessage
				{
					Text = ResourceConstants.IRInspMorePercentage + pendingMaxValue.ToString() + " % ",
					TabTypeText = AppResources.Brief,
					InspectionType = taskName,
					Id = -1,
					ModelProperty = "InspectionProgress"
				});
			}

			decimal dftTotVal = prevDCValue;

			rangeVal = iRCommonDL.GetDryCoatInspectionProcess(sM_IR_InspectionRecords);

			// Progress plus the earlier total must reach the range value from the data layer. For
			// example, 30 earlier plus 20 now is 50, which fails against 60.
			if ((sM_IR_InspectionRecords.InspectionProgress + dftTotVal) < rangeVal)
			{
                string msg = ResourceConstants.IRNextDC + ResourceConstants.IRNextDCFinal;
				ExceptionList.Add(new ErrorMessage
				{
                    Text = msg,
					TabTypeText = AppResources.Brief,
					InspectionType = taskName,
                    Id = -1,
                    ModelProperty = "InspectionProgress"
				});
			}
		}

		#region Validate Work Step Progressed

		private void ValidateWorkstepProgressed()
		{
			// Starts as an empty reference code, so the check below sees no match when the
			// contractor action is not in the list.
			SM_SYS_ReferenceCodes workstepProgressed = new SM_SYS_ReferenceCodes();
			List<string> worksteps = new List<string>();
			// A contractor action with one of these six codes marks the work step as not
			// progressed.
			worksteps.Add("ACT06");
			worksteps.Add("ACT07");
			worksteps.Add("ACT08");
			worksteps.Add("ACT09");
			worksteps.Add("ACT13");
			worksteps.Add("ACT17");

			// Keeps only the listed reference codes whose id equals the chosen ContractorAction. A
			// null action matches none of them.
			var workstepProgressedList = iRCommonDL.GetRefMultipleCodes(worksteps).Where(x => x.ReferenceCodeId == sM_IR_InspectionRecords.ContractorAction).ToList();
			if (workstepProgressedList.Count > 0)
			{
				workstepProgressed = workstepProgressedList.ElementAt(0);
			}
			// A matched code with a non-zero id sets WorkstepProgressed to false. Every other
			// case, including no action chosen, sets it to true.
			if (workstepProgressed != null && workstepProgressed.ReferenceCodeId != 0)
			{
				sM_IR_InspectionRecords.WorkstepProgressed = false;
			}
			else
			{
				sM_IR_InspectionRecords.WorkstepProgressed = true;
			}
		}

        private void ValidateProgressedIR()
        {
            // New records (id 0) skip this check entirely.
            if (sM_IR_InspectionRecords.InspectionRecordsID != 0)
            {
                // With more than one zone, each zone's latest log entry is checked, and the first
                // offending zone adds a single error and ends the loop. With one zone or none, the
                // hull map from DataFlowClass is used instead.
                if (sM_IR_InspectionRecords.MultizoneList != null && sM_IR_InspectionRecords.MultizoneList.Count > 1)
                {
                    foreach (var zone in sM_IR_InspectionRecords.MultizoneList)
                    {
                        // Takes the newest entry by CreatedDate from GetLLVIRLog for this zone.
                        // Project and system ids come from DataFlowClass, not from the record.
                        InspectionRecordBO lastProgressIR = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, zone.ZoneId, DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();

                        // An error needs all three conditions: the latest log belongs to a
                        // different task type, this record's work step did not progress, and
                        // ContractorAction differs from the value held in baseInspectionRecord.
                        if (lastProgressIR != null && sM_IR_InspectionRecords.TaskTypeCode != lastProgressIR.TaskTypeCode)
                        {
                            if (!sM_IR_InspectionRecords.WorkstepProgressed)
                            {
                                if (sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                                {
                                    ExceptionList.Add(new ErrorMessage
                                    {
                                        Text = "IRActionTaken_NoProgress",
                                        TabTypeText = AppResources.Assessment,
                                        InspectionType = taskName,
                                        Id = -1,
                                        ModelProperty = "ContractorAction"
                                    });
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    InspectionRecordBO lastProgressIR = IRCommonDL.GetLLVIRLog(DataFlowClass.ProjectId, DataFlowClass.HullMapId.GetValueOrDefault(), DataFlowClass.SystemId, true).OrderByDescending(x => x.CreatedDate).FirstOrDefault();

                    if (lastProgressIR != null && sM_IR_InspectionRecords.TaskTypeCode != lastProgressIR.TaskTypeCode)
                    {
                        if (!sM_IR_InspectionRecords.WorkstepProgressed)
                        {
                            if (sM_IR_InspectionRecords.ContractorAction != baseInspectionRecord.ContractorAction)
                            {
                                ExceptionList.Add(new ErrorMessage
                                {
                                    Text = "IRActionTaken_NoProgress",
                                    TabTypeText = AppResources.Assessment,
                                    InspectionType = taskName,
                                    Id = -1,
                                    ModelProperty = "ContractorAction"
                                });
                            }
                        }
                    }
                }
            }
        }

		#endregion

		#region Validate Defect Details
		/// <summary>
		/// Validates the tab defect details.
		/// </summary>
		private void ValidateDefectDetails()
		{
			// Applies only when coating defects were flagged for the previous task; see the
			// constructor.
			if (sM_IR_InspectionRecords.IsCoatingDefectsExist)
			{
				// A reason is required when defects were removed or the question was left
				// unanswered. Only an explicit false skips the check.
				if (sM_IR_InspectionRecords.DefectsObservedRemoved.GetValueOrDefault() || sM_IR_InspectionRecords.DefectsObservedRemoved == null)
				{
					if (sM_IR_InspectionRecords.DefectsRemovedReason == null)
					{
						ExceptionList.Add(new ErrorMessage
							{
								Text = ResourceConstants.DefectUnrectified,
								TabTypeText = AppResources.Defect_Detail,
								InspectionType = taskName,
								Id = -1,
								ModelProperty = "Unrectified"
							});
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Checks for default batches.
		/// </summary>
		private void CheckForDefaultBatches()
		{
			//If there are no batches
			if (sM_IR_InspectionRecords.batchSummaryBOs == null && sM_IR_InspectionRecords.InspectionRecordsID == 0)
			{
				// Only a new record with no batch list gets default batches, taken from the first
				// product's batches.
				if (sM_IR_InspectionRecords.ProductInfo.Any())
				{
					//Default batch summary taking site id of the first product
					BELRANIXProductsInfoBO prodInfo = sM_IR_InspectionRecords.ProductInfo[0];
					if (prodInfo != null && prodInfo.batchSummaryBOs != null)
					{
						//Create a new obserable collection to maintain no reference
						ObservableCollection<BatchSummaryBO> newBatchSummary = new ObservableCollection<BatchSummaryBO>();
						// Each batch is copied field by field into a new object, so edits on the
						// batches tab do not change the product's own batch list. ProjectId comes
						// from the record, not from the source batch.
						foreach (var batch in prodInfo.batchSummaryBOs)
						{
							//Do not use the same object, since referenced to other tab
							BatchSummaryBO newBatch = new BatchSummaryBO();
							newBatch.BatchId = batch.BatchId;
							newBatch.BatchCode = batch.BatchCode;
                            newBatch.SiteId = batch.SiteId;
                            newBatch.ProductId = batch.ProductId;
                            newBatch.Colour = batch.Colour;
                            newBatch.CompNo = batch.CompNo;
                            newBatch.ProjectId = sM_IR_InspectionRecords.ProjectId;
							newBatchSummary.Add(newBatch);
						}
						sM_IR_InspectionRecords.batchSummaryBOs = newBatchSummary;
					}
				}
			}
		}

		/// <summary>
		/// Validates the batch number.
		/// </summary>
		private void ValidateBatchNumber()
		{
            //Check for empty rows
            if (sM_IR_InspectionRecords.batchSummaryBOs != null)
            {
                //To avoid the reference
                ObservableCollection<BatchSummaryBO> BatchSummaryTemp = new ObservableCollection<BatchSummaryBO>();
                foreach (var batch in sM_IR_InspectionRecords.batchSummaryBOs)
                {
                    BatchSummaryTemp.Add(batch);
                }

                //Reverse the loop to avoid the list count change
                for (int i = sM_IR_InspectionRecords.batchSummaryBOs.Count - 1; i >= 0; i--)
                {
                    //Yet to observe a case , so added during flow changes
                    if (sM_IR_InspectionRecords.batchSummaryBOs[i] == null)
                    {
                        // Null rows, and rows with neither a site nor a batch code, are treated as
                        // blank and dropped. Walking from the end keeps the indices still to be
                        // visited valid while items are removed.
                        sM_IR_InspectionRecords.batchSummaryBOs.RemoveAt(i);

                    }
                    else if (sM_IR_InspectionRecords.batchSummaryBOs[i].SiteId == null && sM_IR_InspectionRecords.batchSummaryBOs[i].BatchCode == null)
                    {
                        sM_IR_InspectionRecords.batchSummaryBOs.RemoveAt(i);
                    }
                }

                //Check if at least one row has been entered
                if (sM_IR_InspectionRecords.batchSummaryBOs.Count > 0)
                {
                    // Each remaining row needs a non-zero SiteId and a BatchCode. Id = i is the
                    // row's position after blank rows were removed: removing row 0 of three makes
                    // the old row 2 report Id 1.
                    for (int i = 0; i < sM_IR_InspectionRecords.batchSummaryBOs.Count; i++)
                    {
                        //Check if both site and batch have been entered
                        if (!(sM_IR_InspectionRecords.batchSummaryBOs[i].SiteId == null || sM_IR_InspectionRecords.batchSummaryBOs[i].SiteId == 0)
                            && sM_IR_InspectionRecords.batchSummaryBOs[i].BatchCode != null)
                            continue;
                            
                        // A site of 0 counts as missing, so a single row can get both the site
                        // error and the batch error.
                        if (sM_IR_InspectionRecords.batchSummaryBOs[i].SiteId == null || sM_IR_InspectionRecords.batchSummaryBOs[i].SiteId == 0) 
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                               Text = "IRBSRfactory",
                                TabTypeText = AppResources.Batches,
                                    InspectionType = taskName,
                                    Id = i,
                                    ModelProperty = "SiteId"
                            });
                        }
                        if (sM_IR_InspectionRecords.batchSummaryBOs[i].BatchCode == null)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = "IRBSRBatch",
                                    TabTypeText = AppResources.Batches,
                                    InspectionType = taskName,
                                    Id = i,
                                    ModelProperty = "BatchCode"
                            });
                        }

                    }

                    //Check for duplicate entries
                    var batchGroupedByUniqProp = sM_IR_InspectionRecords.batchSummaryBOs.Where(a => a.SiteId != null && a.BatchCode != null)
                        .GroupBy(
                            a => new { a.CompNo, a.SiteId, a.BatchCode },
                            a => a,
                            (key, group) => new { SiteId = key.SiteId, BatchCode = key.BatchCode, CompNo = key.CompNo, count = group.Count() })
                        .ToList();
                    // Rows missing a site or a code are left out of the grouping, but a SiteId of
                    // 0 is still grouped. One error is added per duplicated combination of CompNo,
                    // SiteId and BatchCode, not per extra row, so three identical rows give one
                    // error.
                    for (int i = 0; i < batchGroupedByUniqProp.Count; i++)
                    {
                        if (batchGroupedByUniqProp[i].count > 1)
                        {
                            ExceptionList.Add(new ErrorMessage
                            {
                                Text = "IRBSRDuplicate",
                                TabTypeText = AppResources.Batches,
                                InspectionType = taskName,
                                Id = -1,
                                ModelProperty = "BatchCode"
                            });
                        }
                    }
                    // Saved records then check for newly added batches. This runs even when errors
                    // were added above.
                    if (sM_IR_InspectionRecords.InspectionRecordsID > 0)
                    {
                        bSRController.CheckForNewBatches(sM_IR_InspectionRecords.batchSummaryBOs, sM_IR_InspectionRecords.InspectionRecordsID);
                    }
                }
            }
			
		}

		public void ValidateAddOps()
		{
            // Runs only when at least one additional operation is listed.
            if (sM_IR_InspectionRecords.AdditionalOperationsInfo != null && sM_IR_InspectionRecords.AdditionalOperationsInfo.Count() !=0)
            {
                // ACO08 is looked up by code to get its reference id. An operation with that id
                // must carry free text that is not blank or whitespace.
                long OthersRefCode = DataBase.RCDL.GetReferenceCodeByCode("ACO08").ReferenceCodeId;
                // Only the first operation with that id is checked.
                AdditionalOperationsBO subInspData = sM_IR_InspectionRecords.AdditionalOperationsInfo.Where(x => x.OperationId == OthersRefCode).FirstOrDefault();
                if (subInspData != null && string.IsNullOrWhiteSpace(subInspData.OthersFreeText) )
                {
                    ExceptionList.Add(new ErrorMessage
                    {
                        Text = "AC_AddlOpValidation",
                        TabTypeText = AppResources.Additional_Operation_Carried_Out,
                        InspectionType = taskName,
                        Id = -1,
                        ModelProperty = "OthersFreeText"
                    });
                }
            }
		}

		/// <summary>
		/// Gets the product data.
		/// </summary>
		void GetProductData()
		{
			//If not prefilled with data, call satellite to feed the products
			if (sM_IR_InspectionRecords.ProductInfo == null || sM_IR_InspectionRecords.ProductInfo.Count == 0 ||
				(sM_IR_InspectionRecords.InspectionRecordsID == 0 && !sM_IR_InspectionRecords.ProductInfo.All(x => x.Productid != 0)))
			{            long hullID = Convert.ToInt32((sM_IR_InspectionRecords.HullMapId != null ? sM_IR_InspectionRecords.HullMapId : sM_IR_InspectionRecords.TankID));
				// Products are fetched when the record has none, or when a new record has any
				// product with Productid 0. The hull id falls back to TankID when HullMapId is
				// null, and Convert.ToInt32 gives 0 if both are null. The record returned by
				// MappingProductInfo then replaces sM_IR_InspectionRecords, and a logged fetch
				// failure passes null product data to it.
				productData = GetSiteSpecDataForAppyCoat(sM_IR_InspectionRecords.ProjectId, (long)sM_IR_InspectionRecords.SSISystemPositionId,
                                                                     hullID , Convert.ToInt32(sM_IR_InspectionRecords.TaskTypeCode));
				//Mapping phone value to satellite value
				sM_IR_InspectionRecords = DataBase.IRCommonDL.MappingProductInfo(sM_IR_InspectionRecords, productData);
			}
			else
			{
				// Otherwise the existing products are copied into a new list, so adding to
				// productData does not change ProductInfo, although both lists refer to the same
				// product objects.
				productData = new List<BELRANIXProductsInfoBO>();
				foreach (var product in sM_IR_InspectionRecords.ProductInfo)
				{
					productData.Add(product);
				}
				//If loaded from DB, record got already saved, so not needed for re computation.
			}
		}
	}
}
