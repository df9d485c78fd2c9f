/*
 * Holds one recoat time row's minimum immersion bounds in several forms, plus two small holders of
 * product and competitor detail strings. None of the three has logic.
 */
using System;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class RecoatTimesBO
    {
        public long Id { get; set; }
        /// <summary>
        /// The From and To values, their unit ids, texts, value strings and unit strings are stored
        /// side by side. Nothing here derives one form from another, so callers must keep them in
        /// agreement.
        /// </summary>
        public long? MinImmersionTimeFrom { get; set; }
        public long? MinImmersionTimeTo { get; set; }
        public long? MinImmersionTimeFromValueUnit { get; set; }
        public long? MinImmersionTimeToValueUnit { get; set; }
     
        public string MinImmersionTimeFromText { get;  set; }
        public string MinImmersionTimeToText { get;  set; }  

        public string MinImmersionFromValueString { get; set; }

        public string  MinImmersionToValueString { get; set; }

        public String MinImmTimeFromUnit { get; set; }

        public String MinImmTimeToUnit { get; set; }
        public bool? ShowMinImmersion { get; set; }
        public long? MinImmersionType { get; set; } 
        public string MinImmersionTypeName { get; set; }
     
        public bool? IsMinImmServiceValueChanged { get; set; }
           
        public bool? MinImmersionVal { get; set; }
        public long? MainSystemCoatsId { get; set; }
    }

    public class ProductDetailsFetch
    {
        public string BasicProductType { get; set; }
        public string BrandFamily { get; set; }
        public string BrandFamilyDetail { get; set; }
        public string Colour { get; set; }
    }

    public class CompetitorDetailsFetch
    {
        /// <summary>
        /// The only nullable id in this holder; the rest are strings.
        /// </summary>
        public long? competitorNameId { get; set; }
        public string FunctionalArea { get; set; }
        public string ProductFamily { get; set; }
        public string ProductName { get; set; }
    }
}
