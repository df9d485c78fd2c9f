/*
 * Describes one image with its labels, paths, raw bytes, visibility and photo flags, and audit
 * fields. Only EditableLabel, IsVisible and IsReprPhoto raise PropertyChanged, each when the new
 * value differs; the rest are plain auto-properties.
 */
using System;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public class ShipPartImageBO : INotifyPropertyChanged
    {
        /// <summary>
        /// Gives LinkLabel, EditableLabel, ImageLocalPath and FileName empty strings and ImageType
        /// the pattern "*.jpg", so a new instance has no null text in these. Assigning
        /// EditableLabel here already goes through its setter, which raises the event before anyone
        /// can have subscribed, so nothing is notified.
        /// </summary>
        public ShipPartImageBO()
        {
            LinkLabel = string.Empty;
            EditableLabel = string.Empty;
            ImageType = "*.jpg";
            ImageLocalPath = string.Empty;
            FileName = string.Empty;
        }
        public long ImageId { get; set; }
        public int Sync { get; set; }
        public string FileName { get; set; }
        public int Size { get; set; }
        public string ImageType { get; set; }
        public string LinkLabel { get; set; }
        private string editableLabel;
        public string EditableLabel
        {
            get
            {
                return editableLabel;
            }
            set
            {
                if (editableLabel != value)       // Will execute only if value changed
                {
                    editableLabel = value;
                        OnPropertyChanged("EditableLabel");
                    
                }
            }
        }
        public string ImageLocalPath { get; set; }
        public string ImagePath { get; set; }
        /// <summary>
        /// Holds the image bytes alongside ImagePath and ImageLocalPath; nothing in this class
        /// keeps the three in step.
        /// </summary>
        public byte[] ImageData { get; set; }

        private Nullable<bool> isVisible;
        public Nullable<bool> IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }
        public Nullable<bool> IsLinked { get; set; }
        public Nullable<bool> IsCoverPhoto { get; set; }

        private Nullable<bool> isReprPhoto;
        public Nullable<bool> IsReprPhoto
        {
            get
            {
                return isReprPhoto;
            }
            set
            {
                if (isReprPhoto != value)
                {
                    isReprPhoto = value;
                    OnPropertyChanged("IsReprPhoto");
                }
            }
        }
        public Nullable<bool> IsAppendixForDDR { get; set; }

        public Nullable<long> CreateId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<long> UpdateId { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public Nullable<DateTime> UpdatedDateUTC { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public long WebImageId { get; set; }
        public Nullable<long> FolderId { get; set; }

        // Create the event declaration.
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed as literals, so renaming a property means changing its literal
        /// too.
        /// </summary>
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
