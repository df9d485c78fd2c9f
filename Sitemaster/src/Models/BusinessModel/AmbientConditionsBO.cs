/*
 * Keeps the ambient readings taken for one inspection record: temperatures, humidity, dew point,
 * steel temperature and its delta, the reading time and day count, two weather and wind
 * code-and-text pairs, product and image references, and audit fields. Measured values sit in
 * private fields behind setters that raise PropertyChanged only when the new value differs, so
 * listeners hear once per real change. Descriptive, product and image properties are plain
 * auto-properties that raise nothing. No property here derives one value from another, so dew
 * point, delta and humidity are each stored exactly as given.
 */
using Sitemaster.Utility;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sitemaster.Models.BusinessModel
{
    public class AmbientConditionsBO : INotifyPropertyChanged
    {
        public long AmbientConditionsid { get; set; }

        public long InspectionRecordId { get; set; }

        /// <summary>
        /// A nullable bool has three states, and null is distinct from false, so moving from null
        /// to false raises a change.
        /// </summary>
        private bool? thirdPartyMeasurer;
        public bool? ThirdPartyMeasurer
        {
            get
            {
                return this.thirdPartyMeasurer;
            }
            set
            {
                // Lifted != on bool? treats two nulls as equal and treats null against a value as
                // unequal, so only an actual state change notifies.
                if (this.thirdPartyMeasurer != value)
                {
                    this.thirdPartyMeasurer = value;
                    OnPropertyChanged("ThirdPartyMeasurer");
                }
            }
        }

        private TimeSpan? hrs;
        public TimeSpan? Hrs
        {
            get
            {
                return this.hrs;
            }
            set
            {
                // TimeSpan equality compares ticks, so setting 08:30 again over 08:30 raises
                // nothing, but 08:30:01 does.
                if (this.hrs != value)
                {
                    this.hrs = value;
                    OnPropertyChanged("Hrs");
                }
            }
        }

        private decimal? dryBulbTemp;
        public decimal? DryBulbTemp
        {
            get
            {
                return this.dryBulbTemp;
            }
            set
            {
                // Decimal equality ignores scale, so 21.5 and 21.50 compare equal. Assigning 21.50
                // over 21.5 raises no event and keeps the stored 21.5 with its original scale.
                if (this.dryBulbTemp != value)
                {
                    this.dryBulbTemp = value;
                    OnPropertyChanged("DryBulbTemp");
                }
            }
        }

        private bool? wbtChecked;
        public bool? WBTChecked
        {
            get
            {
                return this.wbtChecked;
            }
            set
            {
                if (this.wbtChecked != value)
                {
                    this.wbtChecked = value;
                    OnPropertyChanged("WBTChecked");
                }
            }
        }

        private decimal? wetBulbTemp;
        public decimal? WetBulbTemp
        {
            get
            {
                return this.wetBulbTemp;
            }
            set
            {
                if (this.wetBulbTemp != value)
                {
                    this.wetBulbTemp = value;
                    OnPropertyChanged("WetBulbTemp");
                }
            }
        }

        private decimal? relHumidity;
        public decimal? RelHumidity
        {
            get
            {
                return this.relHumidity;
            }
            set
            {
                if (this.relHumidity != value)
                {
                    this.relHumidity = value;
                    OnPropertyChanged("RelHumidity");
                }
            }
        }

        /// <summary>
        /// Dew point is stored as supplied, and nothing here recomputes it from DryBulbTemp or
        /// RelHumidity, so callers must set each value they need.
        /// </summary>
        private decimal? dewPoint;
        public decimal? DewPoint
        {
            get
            {
                return this.dewPoint;
            }
            set
            {
                if (this.dewPoint != value)
                {
                    this.dewPoint = value;
                    OnPropertyChanged("DewPoint");
                }
            }
        }

        private decimal? steelTemp;
        public decimal? SteelTemp
        {
            get
            {
                return this.steelTemp;
            }
            set
            {
                if (this.steelTemp != value)
                {
                    this.steelTemp = value;
                    OnPropertyChanged("SteelTemp");
                }
            }
        }

        /// <summary>
        /// DeltaTemp is likewise independent of SteelTemp and DewPoint, so changing either of those
        /// neither updates it nor raises a DeltaTemp event.
        /// </summary>
        private decimal? deltaTemp;
        public decimal? DeltaTemp
        {
            get
            {
                return this.deltaTemp;
            }
            set
            {
                if (this.deltaTemp != value)
                {
                    this.deltaTemp = value;
                    OnPropertyChanged("DeltaTemp");
                }
            }
        }

        /// <summary>
        /// The numeric code and the WeatherConditionValue1 text are separate fields. Setting one
        /// leaves the other unchanged, so callers that show the text must set both.
        /// </summary>
        private long? weather_Conditions_and_Wind_1;
        public long? Weather_Conditions_and_Wind_1
        {
            get
            {
                return this.weather_Conditions_and_Wind_1;
            }
            set
            {
                if (this.weather_Conditions_and_Wind_1 != value)
                {
                    this.weather_Conditions_and_Wind_1 = value;
                    OnPropertyChanged("Weather_Conditions_and_Wind_1");
                }
            }
        }

        private long? weather_Conditions_and_Wind_2;
        public long? Weather_Conditions_and_Wind_2
        {
            get
            {
                return this.weather_Conditions_and_Wind_2;
            }
            set
            {
                if (this.weather_Conditions_and_Wind_2 != value)
                {
                    this.weather_Conditions_and_Wind_2 = value;
                    OnPropertyChanged("Weather_Conditions_and_Wind_2");
                }
            }
        }

        private string weatherConditionValue1;
        public string WeatherConditionValue1
        {
            get
            {
                return this.weatherConditionValue1;
            }
            set
            {
                // Ordinal content comparison means a change of case notifies, but reassigning
                // identical text does not.
                if (this.weatherConditionValue1 != value)
                {
                    this.weatherConditionValue1 = value;
                    OnPropertyChanged("WeatherConditionValue1");
                }
            }
        }

        private string weatherConditionValue2;
        public string WeatherConditionValue2
        {
            get
            {
                return this.weatherConditionValue2;
            }
            set
            {
                if (this.weatherConditionValue2 != value)
                {
                    this.weatherConditionValue2 = value;
                    OnPropertyChanged("WeatherConditionValue2");
                }
            }
        }

        /// <summary>
        /// Apart from Days, the properties from here on are plain auto-properties, so assigning
        /// them raises no PropertyChanged and listeners keep the old value until they read again.
        /// </summary>
        public string Comments_Remarks { get; set; }
        public string ProductOtherColor { get; set; }

        private int? days;
        public int? Days
        {
            get
            {
                return this.days;
            }
            set
            {
                if (this.days != value)
                {
                    this.days = value;
                    OnPropertyChanged("Days");
                }
            }
        }
        public long? MeasuredDuringDayNight { get; set; }
        public string MeasuredDuringDayNightValue { get; set; }
        public long? Product { get; set; }
        public long? ProductId { get; set; }
        public string ProductName { get; set; }
        public string vVentillageImg { get; set; }
        public string vWeatherCondImg { get; set; }
        public string vWindCondImg { get; set; }

        public string VentillageDescription { get; set; }
        public string VentillageImg { get; set; }
        /// <summary>
        /// IsDeleted carries no IgnoreCompare attribute, unlike the four audit properties below it.
        /// </summary>
        public bool IsDeleted { get; set; }
        [IgnoreCompare]
        public long CreatedBy { get; set; }
        [IgnoreCompare]
        public DateTime CreatedDate { get; set; }
        [IgnoreCompare]
        public long? UpdatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? UpdatedDate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The property name arrives as a literal string, so renaming a property means updating its
        /// matching string, or listeners will receive the old name. With no subscribers the call
        /// does nothing.
        /// </summary>
        void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
