/*
 * Defines two records of recent edits. RecentEditsBO ties an edit to a project, screen, inspection
 * record and optional position, hull map, image or tank. WebRecentEditsBO keeps a screen name and
 * url with audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class RecentEditsBO
    {
            public long Id { get; set; }
            public long ProjectId { get; set; }
            public string ScreenName { get; set; }
            public long InspectionRecordId { get; set; }
            /// <summary>
            /// LastUpdate is non-nullable, so an unset value reads as DateTime.MinValue.
            /// </summary>
            public DateTime LastUpdate { get; set; }
            public long SystemId { get; set; }
            public long? PositionId { get; set; }
            public long? HullMapId { get; set; }
            public long? LLVImageID { get; set; }
            public long? TankID { get; set; }
            public long TaskTypeCode { get; set; }
            public decimal? InspectionProgress { get; set; }
            /// <summary>
            /// Sync is an int, not a bool.
            /// </summary>
            public int Sync { get; set; }

    }

    public class WebRecentEditsBO
        {
            public long HistoryId { get; set; }
            public long ProjectId { get; set; }
            public string screenName { get; set; }
            /// <summary>
            /// Plain string, not validated as a url here.
            /// </summary>
            public string url { get; set; }    
            public long CreatedBy { get; set; }
            public DateTime CreateDate { get; set; }  
                
            public long? UpdatedBy { get; set; }
            public DateTime? UpdateDate { get; set; } 
                 
            public bool IsDeleted { get; set; }
            public long InspectionRecordId { get; set; }        
    }
}
