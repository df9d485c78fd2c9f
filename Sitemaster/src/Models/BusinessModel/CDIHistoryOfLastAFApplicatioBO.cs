/*
 * Holds the last AF application history of one project as a bindable object. Properties backed by
 * a private field have setters that store a value only when it differs from the current one. They
 * then raise PropertyChanged with the property's name, so bound views refresh. Auto-properties and
 * the lst* lists store values without any notification. Equality on the nullable types is lifted,
 * so null to a value, or a value to null, counts as a change. Nothing in the class sets
 * LastAFHasChanged, so code that edits values has to set that flag itself.
 */
using Sitemaster.Models.DBModels;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sitemaster.Models.BusinessModel
{
    public partial class CDIHistoryOfLastAFApplicatioBO : INotifyPropertyChanged
    {
        public Int64 HistoryofLastAFId { get; set; }
        public Int64 ProjectId { get; set; }
        /// <summary>
        /// These private fields back the notifying properties below; writing a field directly skips
        /// PropertyChanged, so bound views would not see the change.
        /// </summary>
        private Nullable<Int64> dockingOrNewBuilding;
        private Nullable<DateTime> dateOfLastUndocking;
        private Nullable<Int64> lastAFSupplierType;
        private Nullable<int> specifiedAFLife;
        private Nullable<int> specifiedVoyageFactor;
        private Nullable<decimal> specifiedSpeed;

        public Nullable<Int64> DockingOrNewBuilding
        {
            get { return dockingOrNewBuilding; }
            set{
                // Lifted != on Int64?: going from null to 5 differs and raises the event, while 5
                // to 5 returns early, so assigning the same value again produces no notification.
                if (dockingOrNewBuilding != value)
                {
                    dockingOrNewBuilding = value;
                    this.OnPropertyChanged("DockingOrNewBuilding");
                }
            }
        }
        public Nullable<DateTime> DateOfLastUndocking
        {
            get { return dateOfLastUndocking; }
            set
            {
                // DateTime equality compares ticks only, so a value with the same ticks but a
                // different DateTimeKind counts as unchanged and raises nothing.
                if (dateOfLastUndocking != value)
                {
                    dateOfLastUndocking = value;
                    this.OnPropertyChanged("DateOfLastUndocking");
                }
            }
        }
        public Nullable<Int64> LastAFSupplierType {
            get { return lastAFSupplierType; }
            set
            {
                if (lastAFSupplierType != value)
                {
                    lastAFSupplierType = value;
                    this.OnPropertyChanged("LastAFSupplierType");
                }
            }
        }
        public Nullable<int> SpecifiedAFLife {
            get { return specifiedAFLife; }
            set
            {
                if (specifiedAFLife != value)
                {
                    specifiedAFLife = value;
                    this.OnPropertyChanged("SpecifiedAFLife");
                }
            }
        }
        public Nullable<int> SpecifiedVoyageFactor {
            get { return specifiedVoyageFactor; }
            set
            {
                if (specifiedVoyageFactor != value)
                {
                    specifiedVoyageFactor = value;
                    this.OnPropertyChanged("SpecifiedVoyageFactor");
                }
            }
        }
        public Nullable<decimal> SpecifiedSpeed {
            get { return specifiedSpeed; }
            set
            {
                // Decimal comparison is by numeric value: with 12.0 stored, assigning 12.00 is
                // equal, so the stored 12.0 keeps its scale and no event fires.
                if (specifiedSpeed != value)
                {
                    specifiedSpeed = value;
                    this.OnPropertyChanged("SpecifiedSpeed");
                }
            }
        }
        /// <summary>
        /// Audit values are plain auto-properties and use int ids, while ProjectId and
        /// HistoryofLastAFId are Int64.
        /// </summary>
        public Nullable<int> CreateId { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }
        public Nullable<int> UpdateId { get; set; }
        public Nullable<DateTime> UpdateDate { get; set; }
        public Nullable<bool> IsDeleted { get; set; }
        /// <summary>
        /// The FlatBottom coat ids are auto-properties, unlike FBFirstAFCoat and FBFinalAFCoat
        /// further down, so setting them raises no PropertyChanged.
        /// </summary>
        public Nullable<Int64> FlatBottomFirstAFCoat { get; set; }
        public Nullable<Int64> FlatBottomFinalCoat { get; set; }

        private string flatBottomYearOfLastFullBlast;
        public string FlatBottomYearOfLastFullBlast
        {
            get { return flatBottomYearOfLastFullBlast; }
            set
            {
                // String != compares content ordinally, so equal text from another string instance
                // is not a change; null and the empty string do differ, so switching between them
                // raises the event.
                if (flatBottomYearOfLastFullBlast != value)
                {
                    flatBottomYearOfLastFullBlast = value;
                    this.OnPropertyChanged("FlatBottomYearOfLastFullBlast");
                }
            }
        }
        /// <summary>
        /// Side bottom and boot top repeat the flat-bottom split: their coat ids are stored
        /// silently, while their year-of-last-full-blast text notifies.
        /// </summary>
        public Nullable<Int64> SideBottomFirstAFCoat { get; set; }
        public Nullable<Int64> SideBottomFinalCoat { get; set; }

        private string sideBottomYearOfLastFullBlast;
        public string SideBottomYearOfLastFullBlast
        {
            get { return sideBottomYearOfLastFullBlast; }
            set
            {
                if (sideBottomYearOfLastFullBlast != value)
                {
                    sideBottomYearOfLastFullBlast = value;
                    this.OnPropertyChanged("SideBottomYearOfLastFullBlast");
                }
            }
        }
        public Nullable<Int64> BootTopFirstAFCoat { get; set; }
        public Nullable<Int64> BootTopFinalCoat { get; set; }

        private string bootTopYearOfLastFullBlast;
        public string BootTopYearOfLastFullBlast
        {
            get { return bootTopYearOfLastFullBlast; }
            set
            {
                if (bootTopYearOfLastFullBlast != value)
                {
                    bootTopYearOfLastFullBlast = value;
                    this.OnPropertyChanged("BootTopYearOfLastFullBlast");
                }
            }
        }

        /// <summary>
        /// Supplier name, reference code and competitor name are plain strings with no
        /// notification, unlike LastAFManufacturerId below.
        /// </summary>
        public string LastAFSupplierName { get; set; }
        public string LastAFSupplierRefCode { get; set; }
        public string CompetitorName { get; set; }

        private Nullable<Int64> lastAFManufacturerId;
        public Nullable<Int64> LastAFManufacturerId {
            get { return lastAFManufacturerId; }
            set
            {
                if (lastAFManufacturerId != value)
                {
                    lastAFManufacturerId = value;
                    this.OnPropertyChanged("LastAFManufacturerId");
                }
            }
        }
        private Nullable<Boolean> dateOfLastUndockingUnknown;
        /// <summary>
        /// Nullable flag with three states, null, false and true; moving from null to false counts
        /// as a change and notifies.
        /// </summary>
        public Nullable<Boolean> DateOfLastUndockingUnknown {
            get { return dateOfLastUndockingUnknown; }
            set
            {
                if (dateOfLastUndockingUnknown != value)
                {
                    dateOfLastUndockingUnknown = value;
                    this.OnPropertyChanged("DateOfLastUndockingUnknown");
                }
            }
        }
        /// <summary>
        /// The product list is null until assigned, so iterating it on a fresh instance throws.
        /// </summary>
        public List<CDIHistoryOfLastAFApplicatioProductBO> lstHistoryLastAFPProductsInfo { get; set; }
        private Nullable<Int64> fBFirstAFCoat;
        /// <summary>
        /// FBFirstAFCoat notifies, while FlatBottomFirstAFCoat above does not; the two are separate
        /// stores, and setting one leaves the other as it was.
        /// </summary>
        public Nullable<Int64> FBFirstAFCoat
        {
            get { return fBFirstAFCoat; }
            set
            {
                if (fBFirstAFCoat != value)
                {
                    fBFirstAFCoat = value;
                    this.OnPropertyChanged("FBFirstAFCoat");
                }
            }
        }
        private Nullable<Int64> fBFinalAFCoat;
        public Nullable<Int64> FBFinalAFCoat
        {
            get { return fBFinalAFCoat; }
            set
            {
                if (fBFinalAFCoat != value)
                {
                    fBFinalAFCoat = value;
                    this.OnPropertyChanged("FBFinalAFCoat");
                }
            }
        }
        /// <summary>
        /// Like every lst* property here, these lists carry no notification: neither replacing a
        /// list nor changing its items tells bound views.
        /// </summary>
        public List<DropdownDetailsBO> lstFBFirstCoatDetails { get; set; }
        public List<DropdownDetailsBO> lstFBFinalCoatDetails { get; set; }

        public Nullable<Int64> bTFirstAFCoat;
        public Nullable<Int64> BTFirstAFCoat
        {
            get { return bTFirstAFCoat; }
            set
            {
                if (bTFirstAFCoat != value)
                {
                    bTFirstAFCoat = value;
                    this.OnPropertyChanged("BTFirstAFCoat");
                }
            }
        }

        private Nullable<Int64> bTFinalAFCoat;
        public Nullable<Int64> BTFinalAFCoat
        {
            get { return bTFinalAFCoat; }
            set
            {
                if (bTFinalAFCoat != value)
                {
                    bTFinalAFCoat = value;
                    this.OnPropertyChanged("BTFinalAFCoat");
                }
            }
        }
        public List<DropdownDetailsBO> lstBTFirstCoatDetails { get; set; }
        public List<DropdownDetailsBO> lstBTFinalCoatDetails { get; set; }
        private Nullable<Int64> sBFirstAFCoat;
        public Nullable<Int64> SBFirstAFCoat
        {
            get { return sBFirstAFCoat; }
            set
            {
                if (sBFirstAFCoat != value)
                {
                    sBFirstAFCoat = value;
                    this.OnPropertyChanged("SBFirstAFCoat");
                }
            }
        }
        private Nullable<Int64> sBFinalAFCoat;

        public Nullable<Int64> SBFinalAFCoat
        {
            get { return sBFinalAFCoat; }
            set
            {
                if (sBFinalAFCoat != value)
                {
                    sBFinalAFCoat = value;
                    this.OnPropertyChanged("SBFinalAFCoat");
                }
            }
        }
        public List<DropdownDetailsBO> lstSBFirstCoatDetails { get; set; }
        public List<DropdownDetailsBO> lstSBFinalCoatDetails { get; set; }
        public List<DropdownDetailsBO> lstCompetitorList { get; set; }
        public List<DropdownDetailsBO> lstLastAFSupplierList { get; set; }
        public List<DropdownDetailsBO> lstDockingNewBuildingList { get; set; }
        public List<DropdownDetailsBO> lstYearsOfLastBlast { get; set; }
        /// <summary>
        /// Second-coat ids for each area are auto-properties, so unlike the first and final coat
        /// ids above they raise no change event.
        /// </summary>
        public Nullable<Int64> FBSecondAFCoat { get; set; }
        public List<DropdownDetailsBO> lstFBSecondCoatDetails { get; set; }
        public Nullable<Int64> SBSecondAFCoat { get; set; }
        public List<DropdownDetailsBO> lstSBSecondCoatDetails { get; set; }
        public Nullable<Int64> BTSecondAFCoat { get; set; }
        public List<DropdownDetailsBO> lstBTSecondCoatDetails { get; set; }
        public Nullable<decimal> SpecifiedOperationalTemp { get; set; }
        /// <summary>
        /// Lower-case yearOfLastFullBlast is a separate plain string, independent of the three
        /// per-area year properties above; setting one does not touch the others.
        /// </summary>
        public string yearOfLastFullBlast { get; set; }

        public Nullable<DateTime> MobileUpdatedDate { get; set; }


        /// <summary>
        /// Raised by OnPropertyChanged with this instance as sender and the changed property's
        /// name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // NOTIFY PROPERTY CHANGED. IF THIS CONDITION IS NESSARY THEN WE NEED TO 
        // NOTIFY MANUALLY OTHERWISE VIEW / UI WILL NOT UPDATE
        private void OnPropertyChanged(string propertyname)
        {
            // With no subscribers the event is null, and invoking it would throw
            // NullReferenceException, so raising is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// Will be TRUE only if Last AF Details value has changed
        /// </summary>
        public Boolean LastAFHasChanged { get; set; }
    }
}
