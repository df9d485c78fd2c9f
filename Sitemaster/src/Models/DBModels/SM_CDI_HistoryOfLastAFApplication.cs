/*
 * One SQLite row per history id, holding a project's docking, supplier and specified life, voyage
 * and speed values, then the first AF coat, final coat and year of last full blast for flat
 * bottom, side bottom and boot top, and last the audit and sync fields. Nearly every value is
 * nullable, so a row may be only partly filled.
 */
using System;

namespace Sitemaster.Models.DBModels
{
    /// <summary>
    /// History of the last antifouling application of a project (CDIHistoryOfLastAFApplicatioBO).
    /// </summary>
    public class SM_CDI_HistoryOfLastAFApplication
    {
        /// <summary>
        /// The key is not auto-incremented, so each row needs its id set before insert; a plain
        /// insert of an id already stored fails on the key.
        /// </summary>
        [SQLite.PrimaryKey]
        public long HistoryofLastAFId { get; set; }

        public long ProjectId { get; set; }

        public long? DockingOrNewBuilding { get; set; }

        public DateTime? DateOfLastUndocking { get; set; }

        /// <summary>
        /// The date and its unknown flag are separate; a null date alone does not tell whether the
        /// date is unknown or just not entered.
        /// </summary>
        public bool? DateOfLastUndockingUnknown { get; set; }

        public long? LastAFSupplierType { get; set; }

        public string LastAFSupplierName { get; set; }

        public string LastAFSupplierRefCode { get; set; }

        public long? LastAFManufacturerId { get; set; }

        public string CompetitorName { get; set; }

        public int? SpecifiedAFLife { get; set; }

        public int? SpecifiedVoyageFactor { get; set; }

        public decimal? SpecifiedSpeed { get; set; }

        public long? FlatBottomFirstAFCoat { get; set; }

        public long? FlatBottomFinalCoat { get; set; }

        /// <summary>
        /// Years of last full blast are kept as text, so they are not checked or compared as
        /// numbers here.
        /// </summary>
        public string FlatBottomYearOfLastFullBlast { get; set; }

        public long? SideBottomFirstAFCoat { get; set; }

        public long? SideBottomFinalCoat { get; set; }

        public string SideBottomYearOfLastFullBlast { get; set; }

        public long? BootTopFirstAFCoat { get; set; }

        public long? BootTopFinalCoat { get; set; }

        public string BootTopYearOfLastFullBlast { get; set; }

        public int? CreateId { get; set; }

        public DateTime? CreateDate { get; set; }

        public int? UpdateId { get; set; }

        public DateTime? UpdateDate { get; set; }

        public bool? IsDeleted { get; set; }

        public DateTime? MobileUpdatedDate { get; set; }

        public bool isWebSync { get; set; }

        /// <summary>
        /// Sync is a non-nullable int, so a row built without setting it starts at 0.
        /// </summary>
        public int Sync { get; set; }
    }
}
