/*
 * A property bag for one recoat-time entry tied to a site spec and a main coat. It holds a minimum
 * immersion time range whose From and To ends each come as a long, a string value and an optional
 * unit id, plus display flags and audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSRecoatTimesBO
    {

        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        public long MainCoatsId { get; set; }
        /// <summary>
        /// From and To share the same shape: a required long, a string value and a nullable unit
        /// id, so a value may be stored without a unit.
        /// </summary>
        public long MinImmersionTimeFrom { get; set; }
        public string MinImmersionTimeFromValue { get; set; }
        public Nullable<long> MinImmersionTimeFromValueUnit { get; set; }
        public long MinImmersionTimeTo { get; set; }
        public string MinImmersionTimeToValue { get; set; }
        public Nullable<long> MinImmersionTimeToValueUnit { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        /// <summary>
        /// Nullable bool, so besides true and false it can be null, meaning not set.
        /// </summary>
        public Nullable<bool> ShowMinImmersion { get; set; }
        /// <summary>
        /// MinImmersionType is a nullable long, so it can be left empty.
        /// </summary>
        public Nullable<long> MinImmersionType { get; set; }
    }
}
