/*
 * Carries one zone of a tank map for display: the zone image and its layout coordinates, the
 * zone's area and status flags, the tank name, and progress and styling values that the
 * constructor leaves unset. The three-argument constructor copies values from an image row, an LLV
 * row and an HLV row. BELRANIXTankIRlist is a separate per-record progress entry.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXTankLLVBO
    {
        /// <summary>
        /// Leaves every property at its default: null for references and nullable values, false and
        /// 0 otherwise.
        /// </summary>
        public BELRANIXTankLLVBO()
        {
        }

        /// <summary>
        /// One tank zone from the tank's HLV cell, its LLV row and the zone image.
        /// </summary>
        public BELRANIXTankLLVBO(SM_IR_TankMapHLV tankHLV, SM_TankData_LLV tankLLV, Sitemaster.Models.DBModels.SM_TankData_LLVImages image)
        {
            // HullMapId and LLVImageId both take image.LLVImageId, so after this constructor the
            // two are equal. Each argument is dereferenced, so a null argument throws
            // NullReferenceException; image is read first.
            HullMapId = image.LLVImageId;
            LLVImageId = image.LLVImageId;
            ZoneId = image.ZoneId;
            ImageInBytes = image.ImageInBytes;
            ZoneName = image.ZoneName;
            ZoneNote = image.ZoneNote;
            Checkbox_X_Coordinate = image.Checkbox_X_Coordinate;
            Checkbox_Y_Coordinate = image.Checkbox_Y_Coordinate;
            ZoneRowSequence = image.ZoneRowSequence;
            ZoneColumnSequence = image.ZoneColumnSequence;
            CellAlign = image.CellAlign;
            IsSameline = image.IsSameline;
            Gradient = image.Gradient;
            IsSamelineS = image.IsSamelineS;
            GradientS = image.GradientS;
            FileName = image.FileName;
            // Area, image type, status flags and ExcludeTankTop come from the LLV row, not from
            // the image.
            ZoneArea = tankLLV.ZoneArea;
            LLVImageType = tankLLV.LLVImageType;
            IsDeletedStatus = tankLLV.IsDeletedStatus;
            IsCancelledStatus = tankLLV.IsCancelledStatus;
            ExcludeTankTop = tankLLV.ExcludeTankTop;
            // Only TankName is taken from the HLV argument.
            TankName = tankHLV.TankName;
        }

        public long LLVImageId { get; set; }
        public long HullMapId { get; set; }
        public long ZoneId { get; set; }
        public byte[] ImageInBytes { get; set; }
        public string ZoneName { get; set; }
        public string ZoneNote { get; set; }
        public decimal? Checkbox_X_Coordinate { get; set; }
        public decimal? Checkbox_Y_Coordinate { get; set; }
        public decimal ZoneArea { get; set; }
        public string TankName { get; set; }
        public int ZoneRowSequence { get; set; }
        public int ZoneColumnSequence { get; set; }
        public string CellAlign { get; set; }
        public string LLVImageType { get; set; }
        /// <summary>
        /// The constructor does not set CssClassCode through ExclamationStatus; they stay null, 0
        /// or false until assigned.
        /// </summary>
        public string CssClassCode { get; set; }
        public long taskTypeCode { get; set; }
        public decimal? InspectionProgress { get; set; }
        public string PrevTaskColor { get; set; }
        public decimal? PrevProgress { get; set; }
        public bool PhotoObligatoryStatus { get; set; }
        public bool ExclamationStatus { get; set; }
        public bool IsDeletedStatus { get; set; }
        public bool IsCancelledStatus { get; set; }
        public bool? IsSameline { get; set; }
        public decimal? Gradient { get; set; }
        public bool? IsSamelineS { get; set; }
        public decimal? GradientS { get; set; }

        public bool? ExcludeTankTop { get; set; }

        /// <summary>
        /// The constructor also leaves NextInspectionList, IsEnabled and the two span styles unset,
        /// so the list is null until assigned.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> NextInspectionList { get; set; }
        public bool IsEnabled { get; set; }

        public string spn1Style { get; set; }
        public string spn2Style { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Separate from ZoneArea. The constructor fills ZoneArea only, so this stays null until
        /// set.
        /// </summary>
        public decimal? ZoneAreaCalculated { get; set; }
        public bool isCheckBoxHidden { get; set; }
    }
    /// <summary>
    /// Per-record progress entry. Unlike BELRANIXTankLLVBO, InspectionProgress here is non-nullable, so
    /// an unset value reads as 0.
    /// </summary>
    public class BELRANIXTankIRlist
    {
        public long InspectionRecordsId { get; set; }
        public long TaskSequence { get; set; }
        public string CssClassCode { get; set; }
        public decimal InspectionProgress { get; set; }
        public long TaskTypeCode { get; set; }
        public bool PhotoObligatoryStatus { get; set; }
        public bool ExclamationStatus { get; set; }
        public bool IsFinalInspStatus { get; set; }
    }
}
