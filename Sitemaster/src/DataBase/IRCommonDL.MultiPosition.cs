/*
 * Builds the multi-position view for one inspection record. It loads the record, gathers the
 * non-deleted records in the same multi-position group and project, and enriches each one with its
 * operations, defects, audio and extent. It then reduces them to one entry per system position
 * that has a main coating system. For each position it fills a zone list from tank zones or
 * hull-map zones, or copies product DFT values straight onto the position. The static HullDivNos
 * is refreshed first because the hull-map queries filter on it.
 */
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sitemaster.Models;

using Plugin.Connectivity;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;

using Sitemaster.Constants;
namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        
        /// <summary>
        /// Returns one MultiPositionBO per grouped position, copying IsMultiPositionEdit onto each
        /// entry. The id must match an existing record, because CurrentRecord is dereferenced
        /// without a null check.
        /// </summary>
        public static List<MultiPositionBO> GetMultiPositionData_FWC_DC(long InspectionRecordId, bool IsMultiPositionEdit)
        {
            HullDivNos = GetHullDivisionNum();
         SM_IR_InspectionRecords CurrentRecord = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.InspectionRecordsID == InspectionRecordId).FirstOrDefault();
         // Sibling records share CurrentRecord's MultiPosGroupingID and ProjectId, so the current
         // record is included when it meets the same filters.
         var objList = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.MultiPosGroupingID == CurrentRecord.MultiPosGroupingID && x.ProjectId == CurrentRecord.ProjectId && x.IsDeleted == false && (x.NonSpecCCSFlag == null || x.NonSpecCCSFlag == false)).ToList(); // NonSpecCCSFlag == null condition handles the old records
         var IrPositionList = objList.Select(x => x.SSISystemPositionId).Distinct().ToList();

         // Positions without a MainCoatingSystemId are excluded here, and the inner join below
         // drops their records too.
         var PositionList = _connection.Table<SM_SS_SystemPositions>().Where(x => IrPositionList.Contains(x.IrSysPosId) && x.MainCoatingSystemId != null).ToList();


            // The loop attaches child data to each mapped record. Audio is read without an
            // IsDeleted filter, and only the first step row supplies the extent fields.
            List<InspectionRecordBO> irList = Mapper.Map<List<InspectionRecordBO>>(objList);
            foreach (var objIR in irList)
            {
                List<SM_IR_AdditionalOperations> additionalList = _connection.Table<SM_IR_AdditionalOperations>().Where(p => p.InspectionRecordId == objIR.InspectionRecordsID && p.IsDeleted == false).ToList();
                objIR.AdditionalOperationsInfo = Mapper.Map<ObservableCollection<AdditionalOperationsBO>>(additionalList);

                List<SM_IR_CoatingDefects> coatingDefects = _connection.Table<SM_IR_CoatingDefects>().Where(p => p.InspectionRecordId == objIR.InspectionRecordsID && p.IsDeleted == false).ToList();
                objIR.CoatingDefectsInfo = Mapper.Map<ObservableCollection<CoatingDefectsBO>>(coatingDefects);

                List<SM_IR_Audio> audios = _connection.Table<SM_IR_Audio>().Where(x => x.InspectionRecordId == objIR.InspectionRecordsID).ToList();
                objIR.Audios = Mapper.Map<ObservableCollection<InspectionAudioBO>>(audios);
                SM_IR_Steps objStep = _connection.Table<SM_IR_Steps>().Where(x => x.InspectionRecordId == objIR.InspectionRecordsID).FirstOrDefault();
                if (objStep != null)
                {
                    objIR.ExtentCode = objStep.ActualExtent;
                    objIR.OtherExtent = objStep.OtherExtent;
                }

            }


            // The join runs before grouping, so each position takes its DFT values and
            // InspectionRecordId from its first joined record. For example, records A and B at
            // position 5 and C at position 7 give two entries, with position 5 taken from A.
            List<MultiPositionBO> multiPostionList = irList.Join(PositionList, IR => IR.SSISystemPositionId, P => P.IrSysPosId, (IR, P) => new MultiPositionBO
            {
                IrSysPosId = P.IrSysPosId,
                PositionName = P.PositionName,
                SSMainSystemCoatsId = P.MainCoatingSystemId,
                DFTMeasured = IR.DFTMeasured,
                DFTMin = IR.DFTMin,
                DFTMax = IR.DFTMax,
                DFTAvg = IR.DFTAvg,
                IsMultiPositionEdit = IsMultiPositionEdit,
                InspectionRecordId = IR.InspectionRecordsID,

            }).GroupBy(x => (x.IrSysPosId)).Select(x => x.FirstOrDefault()).ToList();


            foreach (var Pos in multiPostionList)
            {
                // This overwrites the joined PositionName, and the zone entries below copy the
                // overwritten value.
                Pos.PositionName = HLVLLVDL.GetPositionName(Pos.IrSysPosId, true, false);
                var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == Pos.IrSysPosId).FirstOrDefault();
                var posGroup = RCDL.GetReferenceCodeObject(position.PositionalGroup);         
                // A position is treated as a tank when it has a number and no sub-position or
                // sub-position free text.
                if (position.No != null && position.SubPosition1 == null && position.SubPosition2 == null && position.SubPosition1Freetext == null)
                {
                    // No is already known to be non-null here, so tankId is simply its value.
                    long tankId = position.No ?? 0;
                    var Zones = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == Pos.IrSysPosId && a.No == tankId && a.ExcludeTankTop != true).ToList();
                    List<MultizoneBO> objZoneList = new List<MultizoneBO>();
                    for (int j = 0; j < Zones.Count(); j++)
                    {
                        var irllvImageId = Zones[j].LLVImageId;

                        // A zone is listed only if some record with IsMultiPositionEdit set to
                        // true points at its LLV image. Zones without such a record are skipped.
                        if (irList.Where(x => x.IsMultiPositionEdit == true).Select(x => x.IRLLVImageId).Contains(irllvImageId))
                        {
                            MultizoneBO objZone = new MultizoneBO();
                            {
                                objZone.PositionName = Pos.PositionName;
                                objZone.ZoneId = irllvImageId;
                                objZone.ZoneName = _connection.Table<SM_TankData_LLVImages>().Where(a => a.LLVImageId == irllvImageId).Select(a => a.ZoneName).ToList().FirstOrDefault();
                                // Only the zone matching both the current record's position and
                                // its LLV image is marked active.
                                objZone.Active = Pos.IrSysPosId == CurrentRecord.SSISystemPositionId && irllvImageId == CurrentRecord.IRLLVImageId;

                                // Every zone reads the first flagged record's id. If no record is
                                // flagged, FirstOrDefault yields 0.
                                var IRID = irList.Where(x => x.IsMultiPositionEdit == true).Select(x => x.InspectionRecordsID).FirstOrDefault();

                                var objProduct = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == IRID && x.IsDeleted == false).FirstOrDefault();
                                if (objProduct != null)
                                {
                                    // ProductId and SSMainSystemCoatsId on the position are
                                    // rewritten on each zone from the same product row, so the
                                    // last write equals the first.
                                    Pos.ProductId = objProduct.Productid;
                                    Pos.SSMainSystemCoatsId = objProduct.SSMainSystemCoatsId;
                                }
                                if (objProduct != null)
                                {
                                    // A missing DFTMeasured becomes the type default. Min, max and
                                    // average are copied as they are.
                                    objZone.DFTMeasured = objProduct.DFTMeasured ?? default;
                                    objZone.DFTMin = objProduct.DFTMin;
                                    objZone.DFTMax = objProduct.DFTMax;
                                    objZone.DFTAvg = objProduct.DFTAvg;
                                }
                                objZone.InspectionRecordId = IRID;

                                objZoneList.Add(objZone);
                            }
                        }
                    }
                    Pos.Zonelist = objZoneList;
                }
                else if (posGroup.ReferenceCode == "SPGHU" && position.SubPosition1 == null && position.SubPosition2 == null && position.SubPosition1Freetext == null && Pos.position != 0)
                {
                        // Hull-map images are matched on the project, Pos.position as the
                        // positional group, non-split cases and the division number set at the
                        // start.
                        List<SM_IR_HullMapImages> hullMap = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ProjectId == CurrentRecord.ProjectId && a.PoistionalGroupId == Pos.position && a.SplitCase == false && a.HullDivisionNo == HullDivNos).ToList();

                        List<HLVLLVHullMapBO> objHullMapBO = new List<HLVLLVHullMapBO>();
                        objHullMapBO = Mapper.Map<List<SM_IR_HullMapImages>, List<HLVLLVHullMapBO>>(hullMap);
                        List<MultizoneBO> objZoneList = new List<MultizoneBO>();
                        foreach (var item in objHullMapBO)
                        {
                            // Unlike the tank branch, this check uses every grouped record's
                            // HullMapId, not just the flagged ones.
                            if (irList.Select(x => x.HullMapId).Contains(item.SharedHullMapId))
                            {
                                MultizoneBO objZone = new MultizoneBO();
                                {
                                    objZone.ZoneId = item.SharedHullMapId;
                                    // The zone name comes from a second lookup that also excludes
                                    // deleted images.
                                    objZone.ZoneName = _connection.Table<SM_IR_HullMapImages>().Where(a => a.SharedHullMapId == item.SharedHullMapId && a.SplitCase == false && a.IsDelete == false && a.HullDivisionNo == HullDivNos).ToList().Select(a => a.ZoneName).FirstOrDefault();
                                    objZone.PositionName = Pos.PositionName;
                                    // The active zone is the one whose shared hull-map id equals
                                    // the current record's HullMapId.
                                    objZone.Active = item.SharedHullMapId == CurrentRecord.HullMapId;
                                    var IRID = irList.Where(x => x.IsMultiPositionEdit == true).Select(x => x.InspectionRecordsID).FirstOrDefault();

                                    var objProduct = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == IRID && x.IsDeleted == false).FirstOrDefault();
                                    if (objProduct != null)
                                    {
                                        Pos.ProductId = objProduct.Productid;
                                        Pos.SSMainSystemCoatsId = objProduct.SSMainSystemCoatsId;
                                    }
                                    if (objProduct != null)
                                    {
                                        objZone.DFTMeasured = objProduct.DFTMeasured ?? default;
                                        objZone.DFTMin = objProduct.DFTMin;
                                        objZone.DFTMax = objProduct.DFTMax;
                                        objZone.DFTAvg = objProduct.DFTAvg;
                                    }
                                    objZone.InspectionRecordId = IRID;
                                    objZoneList.Add(objZone);

                                }
                            }
                        }
                        Pos.Zonelist = objZoneList;
                }
                else
                {
                    // This requires at least one record in irList with IsMultiPositionEdit true,
                    // since FirstOrDefault's result is dereferenced directly.
                    long IRIDsubPosition = (irList.Where(p => p.IsMultiPositionEdit == true).FirstOrDefault()).InspectionRecordsID;

                    var objProduct = _connection.Table<SM_IR_ProductsInfo>().Where(x => x.InspectionRecordId == IRIDsubPosition && x.IsDeleted == false).FirstOrDefault();
                    if (objProduct != null)
                    {
                        Pos.ProductId = objProduct.Productid;
                        Pos.SSMainSystemCoatsId = objProduct.SSMainSystemCoatsId;
                    }

                    if (objProduct != null)
                    {
                        // In this branch, null DFT values of every kind fall back to the default
                        // rather than staying null.
                        Pos.DFTMeasured = objProduct.DFTMeasured ?? default;
                        Pos.DFTMin = objProduct.DFTMin ?? default;
                        Pos.DFTMax = objProduct.DFTMax ?? default;
                        Pos.DFTAvg = objProduct.DFTAvg ?? default;
                    }
                }
                                               
            }
            // The result is sorted descending on IsActive, which this method never assigns itself.
            return multiPostionList.OrderByDescending(x => x.IsActive).ToList();
        }
    }
}
