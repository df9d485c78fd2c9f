using System;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// The last dry dock's finish year and its docking interval in months, shown in the record
    /// editor's dry dock info pop-up.
    /// </summary>
    public partial class CDIHistoryOfLastAFApplicatioBO
    {
        public string TSFinishActualYear { get; set; }
        public Nullable<int> ActualDockingInterval { get; set; }
    }
}
