/*
 * Holds the editable state for one coating system in a multiple-system inspection. It groups grid
 * objects for blasting, power-tool and hand-tool surface preparation, environmental, ambient and
 * surface conditions, the chosen monitoring hole pack and coating products. Flat fi_ properties
 * cover each tool section, environment readings, surface results and fifteen coat application
 * dates with times. The constructor creates coatpro and productList so they start empty; the other
 * lists and grid objects stay null until assigned.
 */
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Sitemaster.Constants;
using Newtonsoft.Json;

namespace Sitemaster.Models
{
    public class MultipleSystemModel : ModelBase
    {
        /// <summary>
        /// Only coatpro and productList are created here; selectedCoatingPro, surfaceprep and the
        /// grid objects remain null until something assigns them.
        /// </summary>
        public MultipleSystemModel()
        {
            coatpro = new List<BlobMulilpleSystemBO>();
            productList = new List<SM_MD_Products>();
        }
        public NavigationPages multipleSystemTab;
        /// <summary>
        /// The three tool grids share the single type MultipleSurfacePrepGrid, one instance per
        /// preparation method.
        /// </summary>
        public MultipleSurfacePrepGrid blastingData { get; set; }
        public MultipleSurfacePrepGrid powerToolData { get; set; }
        public MultipleSurfacePrepGrid handToolData { get; set; }
        public MultipleEnvironmentalConditionGrid multipleEnvironmentalConditionGrid { get; set; }
        public MultipleAmbientCondition multipleAmbientCondition { get; set; }
        public MultipleSurfaceCondition multipleSurfaceCondition { get; set; }
        public FIMonitoringHolePacksBO fiMonitoringHolePacksBO { get; set; }

        /// <summary>
        /// Separate reference from fiMonitoringHolePacksBO though of the same type, so assigning
        /// one does not change the other.
        /// </summary>
        public FIMonitoringHolePacksBO selectedFimonitoring { get; set; }

        /// <summary>
        /// A field rather than a property, so tooling that reflects over properties only will not
        /// see it.
        /// </summary>
        public Guid MappingId;

        /// <summary>
        /// Declared as IList and starting null, unlike coatpro, which the constructor sets to an
        /// empty List.
        /// </summary>
        public IList<BlobMulilpleSystemBO> selectedCoatingPro { get; set; }
        public List<BlobMulilpleSystemBO> coatpro { get; set; }

        public List<SM_MD_Products> productList { get; set; }
        public string materialComboList { get; set; }
        public List<CoatingSystemForIRList> surfaceprep { get; set; }
        /// <summary>
        /// The blast, powerTool and handTool groups repeat the same ten fields; only NozzleSize
        /// differs, decimal here but int in the two tool groups.
        /// </summary>
        public int? fi_blast_BlastingMachineTypeId { get; set; }
        public int? fi_blast_BlastingMedium { get; set; }
        public int? fi_blast_BlastingMachineId { get; set; }
        public int? fi_blast_BlastingNozzleId { get; set; }
        public decimal? fi_blast_NozzleSize { get; set; }
        public bool? fi_blast_ShippedInAirBlasted { get; set; }
        /// <summary>
        /// Held as text, unlike the nullable bool shipped flag just above it.
        /// </summary>
        public string fi_blast_BlastingCarriedOutInAirConditioning { get; set; }
        public decimal? fi_blast_SurfSaltAfterBlast { get; set; }
        public int? fi_blast_DustGrade { get; set; }
        public string fi_blast_RemarksIfAny { get; set; }
        public int? fi_powerTool_BlastingMachineTypeId { get; set; }
        public int? fi_powerTool_BlastingMedium { get; set; }
        public int? fi_powerTool_BlastingMachineId { get; set; }
        public int? fi_powerTool_BlastingNozzleId { get; set; }
        public int? fi_powerTool_NozzleSize { get; set; }
        public bool? fi_powerTool_ShippedInAirBlasted { get; set; }
        public string fi_powerTool_BlastingCarriedOutInAirConditioning { get; set; }
        public decimal? fi_powerTool_SurfSaltAfterBlast { get; set; }
        public int? fi_powerTool_DustGrade { get; set; }
        public string fi_powerTool_RemarksIfAny { get; set; }
        public int? fi_handTool_BlastingMachineTypeId { get; set; }
        public int? fi_handTool_BlastingMedium { get; set; }
        public int? fi_handTool_BlastingMachineId { get; set; }
        public int? fi_handTool_BlastingNozzleId { get; set; }
        public int? fi_handTool_NozzleSize { get; set; }
        public bool? fi_handTool_ShippedInAirBlasted { get; set; }
        public string fi_handTool_BlastingCarriedOutInAirConditioning { get; set; }
        public decimal? fi_handTool_SurfSaltAfterBlast { get; set; }
        public int? fi_handTool_DustGrade { get; set; }
        public string fi_handTool_RemarksIfAny { get; set; }
        /// <summary>
        /// Environmental readings are nullable decimals where null means not entered; weather
        /// conditions and wind direction are free text.
        /// </summary>
        public string fi_env_WeatherConditions { get; set; }
        public string fi_env_WindDirection { get; set; }
        public decimal? fi_env_AveWindSpeed { get; set; }
        public decimal? fi_env_MaxWindSpeed { get; set; }
        public decimal? fi_env_RelativeHumidity { get; set; }
        public decimal? fi_env_SteelTemp { get; set; }
        public decimal? fi_env_DewPoint { get; set; }
        /// <summary>
        /// Time kept as a nullable decimal, not as a TimeSpan or DateTime.
        /// </summary>
        public decimal? fi_env_FI_Amb_HrsMins { get; set; }
        public decimal? fi_env_ShadeTemp { get; set; }
        public decimal? fi_env_SunTemp_Direct { get; set; }
        public decimal? fi_env_WetBulpTemp_Hg { get; set; }
        public decimal? fi_env_WetBulpTemp_19R { get; set; }
        public decimal? fi_env_DryBulbTemp_Sun { get; set; }
        public decimal? fi_env_WetBulpTemp_W { get; set; }
        public decimal? fi_env_AmbAfterBlast24HourPeriod { get; set; }
        public string fi_env_AmbAfterBlastRemarks { get; set; }
        public string fi_env_ShadeRemarks { get; set; }
        public string fi_env_SunRemarks { get; set; }
        public decimal? fi_surface_Sa { get; set; }
        public string fi_surface_SaRemarks { get; set; }
        public decimal? fi_fiSurface_time { get; set; }
        public decimal? fi_IR_Time { get; set; }
        /// <summary>
        /// Release date kept as a string, unlike the nullable DateTime coat dates below.
        /// </summary>
        public string fi_IR_ReleaseDate { get; set; }
        public string fi_IR_TimesMeasuredBy { get; set; }
        public string fi_IR_TimesMeasuredBy2 { get; set; }
        public int? fi_StatusId { get; set; }
        /// <summary>
        /// Fifteen coat slots, First to Fifteenth, each a nullable date plus a separate time
        /// string. The date uses the fi_surface_ prefix and the time uses fi_fiSurface_.
        /// </summary>
        public DateTime? fi_surface_FirstCoatAppDate { get; set; }
        public string fi_fiSurface_FirstCoatAppTime { get; set; }
        public DateTime? fi_surface_SecondCoatAppDate { get; set; }
        public string fi_fiSurface_SecondCoatAppTime { get; set; }
        public DateTime? fi_surface_ThirdCoatAppDate { get; set; }
        public string fi_fiSurface_ThirdCoatAppTime { get; set; }
        public DateTime? fi_surface_FourthCoatAppDate { get; set; }
        public string fi_fiSurface_FourthCoatAppTime { get; set; }
        public DateTime? fi_surface_FifthCoatAppDate { get; set; }
        public string fi_fiSurface_FifthCoatAppTime { get; set; }
        public DateTime? fi_surface_SixthCoatAppDate { get; set; }
        public string fi_fiSurface_SixthCoatAppTime { get; set; }
        public DateTime? fi_surface_SeventhCoatAppDate { get; set; }
        public string fi_fiSurface_SeventhCoatAppTime { get; set; }
        public DateTime? fi_surface_EighthCoatAppDate { get; set; }
        public string fi_fiSurface_EighthCoatAppTime { get; set; }
        public DateTime? fi_surface_NinthCoatAppDate { get; set; }
        public string fi_fiSurface_NinthCoatAppTime { get; set; }
        public DateTime? fi_surface_TenthCoatAppDate { get; set; }
        public string fi_fiSurface_TenthCoatAppTime { get; set; }
        public DateTime? fi_surface_EleventhCoatAppDate { get; set; }
        public string fi_fiSurface_EleventhCoatAppTime { get; set; }
        public DateTime? fi_surface_TwelfthCoatAppDate { get; set; }
        public string fi_fiSurface_TwelfthCoatAppTime { get; set; }
        public DateTime? fi_surface_ThirteenthCoatAppDate { get; set; }
        public string fi_fiSurface_ThirteenthCoatAppTime { get; set; }
        public DateTime? fi_surface_FourteenthCoatAppDate { get; set; }
        public string fi_fiSurface_FourteenthCoatAppTime { get; set; }
        public DateTime? fi_surface_FifteenthCoatAppDate { get; set; }
        public string fi_fiSurface_FifteenthCoatAppTime { get; set; }
        public string fi_fiSurface_Application { get; set; }
        /// <summary>
        /// Both flags default to false, and nothing in this class reads them.
        /// </summary>
        public bool CopyBlasting { get; set; }
        public bool CopyTools { get; set; }
    }
}
