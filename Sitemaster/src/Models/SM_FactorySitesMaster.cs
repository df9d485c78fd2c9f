/*
 * sqlite-net row for a factory site that also notifies listeners, but only when SiteId changes to
 * a different value; the other properties raise nothing.
 */
using SQLite;
using System.ComponentModel;

namespace Sitemaster.Models
{
    public class SM_FactorySitesMaster : INotifyPropertyChanged
    {
        private long siteId;
        [PrimaryKey]
        public long SiteId
        {
            get { return siteId; }
            set
            {
                if (siteId != value)
                {
                    siteId = value;
                    // The name is passed as a literal, so renaming SiteId without changing this
                    // string leaves listeners watching the old name.
                    OnPropertyChanged("SiteId");
                }
            }
        }
        public string SiteCode { get; set; }
        public string SiteDescription { get; set; }
        public long CompanyId { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
