/*
 * Defines three data shapes for hull-map zones: a stored SQLite row for each zone image, a display
 * object that inherits every zone column and adds current and previous task, progress and status
 * fields, and a plain record for one fouling condition. Because the display object derives from
 * the zone row, code can read zone and task data from a single instance. The fouling record
 * carries no SQLite attributes and is not linked to the other two classes here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    /// <summary>
    /// Model class created for Project 644- All Images- New shape of zones
    /// </summary>
    public class SM_IR_HullMapImages
    {
        /// <summary>
        /// sqlite-net writes the generated key back here after insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int64 Id { get; set; }
        /// <summary>
        /// HullMapId, SharedHullMapId, ParentHullMapId and ZoneId are plain numbers with no
        /// foreign-key attribute, so SQLiteNetExtensions does not follow them.
        /// </summary>
        public Int64 HullMapId { get; set; }                        
        public Int64 ProjectId { get; set; }
        public Int64 SharedHullMapId { get; set; }
        public string FileName { get; set; }
        public Int32? Size { get; set; }
        public string ImageType { get; set; }
        public string ImagePath { get; set; }
        public Int64 ZoneId { get; set; }
        /// <summary>
        /// The row and column sequences are non-nullable and read as 0 when never set.
        /// </summary>
        public Int32 ZoneRowSequence { get; set; }
        public Int32 ZoneColumnSequence { get; set; }
        public Int64 ParentHullMapId { get; set; }
        public string ZoneName { get; set; }
        public Int64 PoistionalGroupId { get; set; }
        public Int32 HullDivisionNo { get; set; }
        public string UnifiedZoneName { get; set; }
        public string ReportsZoneName { get; set; }
        public string AbrphotoLabel { get; set; }
        
        //121884 : Zone Check Box Position fix.
        public Decimal? Checkbox_X_Coordinate { get; set; }
        //121884 : Zone Check Box Position fix.
        public Decimal? Checkbox_Y_Coordinate { get; set; }
        public bool WithBootTop { get; set; }
        //121966: 4.12.1- ZH- Adjust overlay gradient.
        public decimal Gradient1 { get; set; }
        //121966: 4.12.1- ZH- Adjust overlay gradient.
        public decimal Gradient2 { get; set; }
        //121966: 4.12.1- ZH- Adjust overlay gradient.
        public decimal OtherBrowserGradient1 { get; set; }
        //121966: 4.12.1- ZH- Adjust overlay gradient.
        public decimal OtherBrowserGradient2 { get; set; }
        //121336: After Sync, Zone's background type is different.
        public decimal GradientDeg { get; set; }
        public Boolean? AFPSurveyFlag { get; set; }
        public long? IRSysPosId { get; set; }
        public long? SiteSpecId { get; set; }
        /// <summary>
        /// NonSpecAFPPosition is a plain bool, while the flags around it are nullable and can also
        /// be unset.
        /// </summary>
        public Boolean NonSpecAFPPosition { get; set; }
        public Boolean? SSIsDeletedStatus { get; set; }
        public Boolean? SSIsCancelledStatus { get; set; }
        public decimal? SysPosEstArea { get; set; }
        /// <summary>
        /// ZoneArea is required, while SysPosEstArea is nullable and can be missing for a zone.
        /// </summary>
        public decimal ZoneArea { get; set; }
        public bool? SplitCase { get; set; }
        public bool IsDelete { get; set; }
        /// <summary>
        /// ServerImagePath is kept apart from ImagePath and LargePlansPicPath, so a row can hold a
        /// local and a server location at once.
        /// </summary>
        public string ServerImagePath { get; set; }
        public decimal? RotationAngle { get; set; }
        public string LargePlansPicPath { get; set; }

        //Changes for Task 123391 : Record Zone Status - Must Photograph/Close-up Photo
        public byte[] ImageInBytes { get; set; }
    }   

    /// <summary>
    /// Display object for a zone; any zone row value can be copied into it because it inherits all
    /// of SM_IR_HullMapImages.
    /// </summary>
    public class HLVLLVHullMapBO : SM_IR_HullMapImages
    {        
        /// <summary>
        /// AbrPhotoLabel differs from the inherited AbrphotoLabel only in letter case; C# treats
        /// them as two properties, so setting one leaves the other unchanged.
        /// </summary>
        public string AbrPhotoLabel { get; set; }
        public string CssClassCode { get; set; }
        public long TaskSequence { get; set; }
        public long TaskTypeCodeRefId { get; set; }
        public bool ExclamationStatus { get; set; }
        public bool ObligatoryPhotoStatus { get; set; }
        public decimal? InspectionProgress { get; set; }       
        /// <summary>
        /// The Prev fields pair with the current task fields: colour, sequence, type code and
        /// progress.
        /// </summary>
        public string PrevTaskColor { get; set; }
        public long PrevTaskSequence { get; set; }
        public long PrevTaskTypeCodeRefId { get; set; }
        /// <summary>
        /// PrevProgress is non-nullable and reads as 0 when unset, while InspectionProgress above
        /// can be null.
        /// </summary>
        public decimal PrevProgress { get; set; }
        public bool SSSysPosIsCancelled { get; set; }
        public bool SSSysPosIsDeleted { get; set; }
        /// <summary>
        /// Stays null until it is assigned, so readers must check it before enumerating.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> NextInspectionList { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsSplitZone { get; set; }
        public bool FinalInspComplete { get; set; }

    }

    /// <summary>
    /// Plain record for one fouling entry: codes, a numeric extent, names and free text, with no
    /// table mapping.
    /// </summary>
    public class SortedFoulingCondition
    {
        public long? foulingCode { get; set; }
        public long? ExtentCode { get; set; }
        /// <summary>
        /// ExtentValue is a non-nullable double, while ExtentCode can be null, so a missing code
        /// still has an extent of 0.
        /// </summary>
        public double ExtentValue { get; set; }
        public string DispersionType { get; set; }
        public string FoulingName { get; set; }
        public int IndexValue { get; set; }
        public bool CommonDefectType { get; set; }
        public string OtherFreeText { get; set; }
        // Changes For Bug id-120253 
        public string Fouling_ReferenceCode { get; set; }
    }
}
