/*
 * Plain mutable model with no logic. It carries a row's id, texts and defect selections, an image
 * id and three long reference codes for fouling, extent and dispersion. Some values are stored as
 * strings, such as ExtentPercent.
 */
using System;

namespace Sitemaster.Models.DroidModels    // Interal Sitemaster App related model file
{
    public class DroidDatModel
    {
        public int Id { get; set; }
        public String Text { get; set; }
        public String FoulingConditionText { get; set; } 
        public string DispersionState { get; set; }
        public string ExtentPercent { get; set; }
        public String selectDefectType { get; set; }
        public string selectsubtype { get; set; }
        public String  selectdetails { get; set; }
        public int Imageid { get; set; }

        public long foulingReferenceCode { get; set; }
        public long extentReferenceCode { get; set; }
        public long DispersionReferenceCode { get; set; }

    }
}
