/*
 * Plain record of weather, wind, a third-party measure flag and a start time of day, with no
 * logic.
 */
using System;

namespace Sitemaster.Models.Common
{
    public class SortedAmbientCondition
    {
        public bool ThirdPartyMeasure { get; set; }
        public string WeatherCondition { get; set; }
        public string WindCondition { get; set; }
        public TimeSpan StartTime { get; set; }
    }
}
