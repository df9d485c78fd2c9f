/*
 * Holds the same columns as the SM_PM_PropertyMap_Master table row as a business object. It places
 * a position within a position group for a project, using integer Lengthways and Breadways values.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class PMPropertyMapMasterBO
    {
        /// <summary>
        /// The internal setters on this and the field-backed properties below let only code in the
        /// same assembly assign them; outside callers can read them but not set them.
        /// </summary>
        public long ProjectId { get; internal set; }

        long positionId;
        public long PositionId
        {
            get { return positionId; }
            internal set { positionId = value; }
        }

        long mapId;
        public long MapId
        {
            get { return mapId; }
            internal set { mapId = value; }
        }

        long positionGroupId;
        public long PositionGroupId
        {
            get { return positionGroupId; }
            internal set { positionGroupId = value; }
        }

        int lengthways;
        public int Lengthways
        {
            get { return lengthways; }
            internal set { lengthways = value; }
        }

        int breadways;
        public int Breadways
        {
            get { return breadways; }
            internal set { breadways = value; }
        }

        bool isDeleted;
        public bool IsDeleted
        {
            get { return isDeleted; }
            internal set { isDeleted = value; }
        }

        /// <summary>
        /// The IMO and audit fields from here on have public setters, unlike the members above.
        /// </summary>
        public long? VesselIMO { get; set; }
        public long? CreatedBy { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public long? UpdatedBy { get; set; }
    }
}
