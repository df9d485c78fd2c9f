/*
 * Reads hull map images and tank LLV images for non-spec CCS positions from the local database and
 * maps the rows into business objects. Hull images are filtered by project, positional group, a
 * non-split case and the hull division number, which is first fetched from IRCommonDL into the
 * shared HullDivNums field. Tank images start from the newest non-spec system position row, remap
 * some position codes, select the LLV rows and join them with their image rows on LLVImageId. Both
 * methods log exceptions through TraceErrorLog; the hull method then returns an empty list, while
 * the tank method returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// <para>Loading tank hull image details for non spec only.</para>
        /// </summary>
        public static List<HLVLLVHullMapBO> GetHullImagesForNonSpecCCS(long projectId, long positionId)
        {
            // HullDivNums is static state shared across the partial class and is overwritten on
            // every call; the query below reads it, so it must be set before the query runs.
            HullDivNums = IRCommonDL.GetHullDivisionNum();

            try
            {
                // SplitCase is compared with a nullable false, so rows whose SplitCase is null do
                // not match and are left out along with split-case rows.
                List<SM_IR_HullMapImages> hullMapImg = _connection.Table<SM_IR_HullMapImages>().Where(a => a.ProjectId == projectId
                                                                                                        && a.PoistionalGroupId == positionId && a.SplitCase == (bool?)false && a.HullDivisionNo == HullDivNums).ToList();
                return hullMapImg.Select(hullImg => new HLVLLVHullMapBO
                {
                    HullMapId = hullImg.HullMapId,
                    SharedHullMapId = hullImg.SharedHullMapId,
                    PoistionalGroupId = hullImg.PoistionalGroupId,
                    ZoneRowSequence = hullImg.ZoneRowSequence,
                    ZoneColumnSequence = hullImg.ZoneColumnSequence,
                    UnifiedZoneName = hullImg.UnifiedZoneName,
                    ImageInBytes = hullImg.ImageInBytes,
                    ServerImagePath = hullImg.ServerImagePath,
                    ZoneId = hullImg.ZoneId,
                    ZoneName = hullImg.ZoneName
                }).ToList();
                
            }
            catch (Exception ex)
            {
                // Failures are logged with OtherError status and an empty list is returned, so
                // callers of this method never receive null.
                TraceErrorLog(ex, projectId, "GetHullImagesForNonSpecCCS", IncompleteSyncStatus.OtherError);
                return new List<HLVLLVHullMapBO>();
            }
        }

        /// <summary>
        /// <para>Loading tank LLV image details fornon spec only.</para>
        /// </summary>
        public static List<BELRANIXTankLLVBO> GetTankImagesForNonSpecCCS(long projectId, long IRSysPosId, string tankName)
        {
            try
            {
                // When several non-spec rows share the IR position id, the one with the highest Id
                // wins; if there are none, the method skips to the null return.
                SM_SS_SystemPositions ssSysPos = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IRSysPosId && a.NonSpecCcsPosition == 1).OrderByDescending(a => a.Id).ToList().FirstOrDefault();
                List<SM_TankData_LLV> tankLLVData = new List<SM_TankData_LLV>();
                if (ssSysPos != null)
                {
                    long? positionid = ssSysPos.Position;
                    // FirstOrDefault yields 0 here if no SPHOL reference code exists.
                    long otherPositionId = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPHOL").Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();
                    string comparePosition = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCodeId == positionid).Select(a => a.ReferenceCode).ToList().FirstOrDefault();
                    // An SPHBL position is redirected to the SPHOL position id, so its tank data
                    // is read from SPHOL rows.
                    if(comparePosition== "SPHBL")
                    {
                        positionid = otherPositionId;
                    }
                    // For SPFPK and SPAfP every tank at the position is taken and tankName is
                    // ignored; any other code, or a null one when no reference row matches, also
                    // requires a matching tank name.
                    if (comparePosition == "SPFPK" || comparePosition == "SPAfP")
                    {
                        tankLLVData = _connection.Table<SM_TankData_LLV>().Where(a => a.ProjectId == projectId && a.PositionId == (long?)positionid).ToList();
                    }
                    else
                    {
                        tankLLVData = _connection.Table<SM_TankData_LLV>().Where(a => a.ProjectId == projectId && a.PositionId == (long?)positionid && a.TankName == tankName).ToList();
                    }
                    List<long> llvImageIdList = tankLLVData.Select(a => a.LLVImageId).ToList();
                    // Only image rows whose ids occur in the selected LLV rows are loaded.
                    List<SM_TankData_LLVImages> _llvImages = _connection.Table<SM_TankData_LLVImages>().Where(a=>llvImageIdList.Contains(a.LLVImageId)).ToList();
                    // This is an inner join, so an LLV row without a matching image row is
                    // dropped, and HullMapId carries the LLV image id rather than a hull map id.
                    return tankLLVData.Join(_llvImages, tankData => tankData.LLVImageId, tankLLVImages => tankLLVImages.LLVImageId, (tankData, tankLLVImages) => new BELRANIXTankLLVBO
                    {
                        HullMapId = tankLLVImages.LLVImageId,
                        ZoneName = tankLLVImages.ZoneName,
                        ZoneId = tankLLVImages.ZoneId,
                        ZoneArea = tankData.ZoneArea,
                        ZoneRowSequence = tankLLVImages.ZoneRowSequence,
                        ZoneColumnSequence = tankLLVImages.ZoneColumnSequence,
                        LLVImageType = tankData.LLVImageType,
                        ImageInBytes = tankLLVImages.ImageInBytes,
                        IsSameline = tankLLVImages.IsSameline,
                        IsSamelineS = tankLLVImages.IsSamelineS
                    }).ToList();
                }

            }
            catch (Exception ex)
            {
                // After logging, control falls through to the null return below.
                TraceErrorLog(ex, projectId, "GetTankImagesForNonSpecCCS", IncompleteSyncStatus.OtherError);
            }

            //Return Null if data is not available
            return null;
        }
    }
}
