/*
 * Holds one project row of CA role, name and provider ids with display names, man-days and audit
 * fields. Only ManDaysLogged notifies: its setter stores a differing value and raises
 * PropertyChanged so bound views refresh. Every other property stores silently.
 */
using System;
using System.ComponentModel;


namespace Sitemaster.Models.BusinessModel
{
    public class TechServiceSpecificMobileBO : INotifyPropertyChanged
    {
        /// <summary>
        /// Private by default; writing it directly bypasses the setter and raises no event.
        /// </summary>
        Nullable<decimal> manDaysLogged;
        public Int64 ProjectTSSpecsId { get; set; }
        public String UserName { get; set; }
        public Int64 ProjectId { get; set; }
        public Nullable<Int64> CARole { get; set; }
        public Nullable<Int64> CAName { get; set; }
        public Nullable<Int64> ProvidedBy { get; set; }
        public Nullable<Int64> CAsLocality { get; set; }
        public Nullable<int> CreateId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<int> UpdateId { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        public Nullable<bool> IsAssign { get; set; }
        public String ProvidedByName { get; set; }
        public Nullable<Decimal> ManDaysLogged
        {
            get
            {
                return manDaysLogged;
            }
            set
            {
                // With 2.5 stored, assigning 2.50 is equal by value and raises nothing; assigning
                // null differs and raises the event.
                if (manDaysLogged != value)
                {
                    manDaysLogged = value;
                    this.OnPropertyChanged("ManDaysLogged");
                }
            }
        }
        public String CANameOther { get; set; }
        public Boolean IsEditManDays { get; set; }
        public string CARoleName { get; set; }
        public Nullable<DateTime> MobileUpdatedDate { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY PROPERTY CHANGED. IF THIS CONDITION IS NESSARY THEN WE NEED TO 
        // NOTIFY MANUALLY OTHERWISE VIEW / UI WILL NOT UPDATE
        private void OnPropertyChanged(string propertyname)
        {
            // With no subscribers the event is null, so invocation is skipped rather than
            // throwing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
