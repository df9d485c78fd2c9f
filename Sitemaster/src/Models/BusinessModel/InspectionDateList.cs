/*
 * Pairs one inspection date with an NAFlag; both are non-nullable.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class InspectionDateList
    {
        public DateTime InspectionDate { get; set; }
        public bool NAFlag { get; set; }
    }
}
