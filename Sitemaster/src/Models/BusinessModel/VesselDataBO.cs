/*
 * Holds a project's vessel dimensions and raises change notices so bound views can react. Six
 * properties store into private fields and call OnPropertyChanged with their own name: length
 * overall, breadth, draught, and the forward, mid and aft AF heights. Each does so only when the
 * new value differs, so setting the same value twice raises one event. The ids, the audit fields
 * and the VesselDataChanged flag are plain auto-properties and raise nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sitemaster.Models.BusinessModel
{
    public class VesselDataBO : INotifyPropertyChanged
    {
        public long ProjectVessselId { get; set; }

        public long ProjectId { get; set; }

        private int? lengthOverALL;

        public int? LengthOverALL
        {
            get
            {
                return lengthOverALL;
            }

            set
            {
                // This comparison is on nullable values: null to 5 and 5 to null both count as
                // changes, but null to null does not.
                if (lengthOverALL != value)
                {
                    lengthOverALL = value;
                    // The string must match the property name exactly, or listeners that filter on
                    // the name will miss the change.
                    OnPropertyChanged("LengthOverALL");
                }

            }
        }

        private int? breadth;

        public int? Breadth
        {
            get
            {
                return breadth;
            }

            set
            {
                if (breadth != value)
                {
                    breadth = value;
                    OnPropertyChanged("Breadth");
                }

            }
        }

        private decimal? draught;

        public decimal? Draught
        {
            get
            {
                return draught;
            }

            set
            {
                if (draught != value)
                {
                    draught = value;
                    OnPropertyChanged("Draught");
                }

            }
        }

        private decimal? aFHeightFwd;

        public decimal? AFHeightFwd
        {
            get
            {
                return aFHeightFwd;
            }

            set
            {
                if (aFHeightFwd != value)
                {
                    aFHeightFwd = value;
                    OnPropertyChanged("AFHeightFwd");
                }

            }
        }

        private decimal? aFHeightMid;

        public decimal? AFHeightMid
        {
            get
            {
                return aFHeightMid;
            }

            set
            {
                if (aFHeightMid != value)
                {
                    aFHeightMid = value;
                    OnPropertyChanged("AFHeightMid");
                }

            }
        }

        private decimal? aFHeightAft;

        public decimal? AFHeightAft
        {
            get
            {
                return aFHeightAft;
            }

            set
            {
                if (aFHeightAft != value)
                {
                    aFHeightAft = value;
                    OnPropertyChanged("AFHeightAft");
                }

            }
        }


        public DateTime? MobileUpdatedDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed; the null check avoids a
        /// NullReferenceException on the invoke.
        /// </summary>
        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
        /// <summary>
        /// No setter here assigns it, so changes to the six notifying properties leave it as it
        /// was.
        /// </summary>
        public bool VesselDataChanged { get; set; }
    }
}
