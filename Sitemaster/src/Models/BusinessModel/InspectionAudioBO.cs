using System;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// Audio note attached to an inspection record. Only AudioName raises PropertyChanged, on every
    /// change including the first. Duration, URL and ids are plain properties, so edits to them are
    /// not reported to bound views.
    /// </summary>
    public class InspectionAudioBO : INotifyPropertyChanged
    {
        public long InspectionAudioID { get; set; }
        public long InspectionRecordId { get; set; }
        private string audioName;
        public string AudioName
        {
            get
            {
                return audioName;
            }
            set
            {
                if (audioName != value)       // Will execute only if value changed
                {
                    audioName = value;
                    OnPropertyChanged("AudioName");
                }
            }
        }
        public string AudioDuration { get; set; }
        public string AudioUrl { get; set; }
        public Nullable<long> MobileAUdioTypeCodeTemp { get; set; }

        // Create the event declaration.
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyname)
        {
            //IF PropertyChanged is not null, means somewhere in UI they have 
            //subscribed to this event. We invoke that event.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

    }
}
