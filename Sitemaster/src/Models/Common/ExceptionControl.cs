/*
 * Plain settable data with no logic: ids of views, a view cell and labels, an optional cell index
 * that starts as null, and control and tab Type objects.
 */
using System;

namespace Sitemaster.Models.Common
{
    public class ExceptionControl
    {
        public int ViewID { get; set; }
        public int? SecondViewId { get; set; }
        public int ViewCellId { get; set; }
        public int LabelId { get; set; }
        public int SecondLabelId { get; set; }
        public int? ViewCellIndex { get; set; } = null;
        public Type ControlType { get; set; }
        public Type TabType { get; set; }
    }
}
