/*
 * Internal row linking a Breadthways number to a menu item id, with audit and deleted fields.
 */
using SQLite;
using System;

namespace Sitemaster.Models
{
    class SM_PM_BreadthwayMenu
    {
        public Int64 Id { get; set; }
        public Int32 Breadthways { get; set; }
        public Int64 MenuItemId { get; set; }

        public Int64 CreatedBy { get; set; }
        public DateTime CreateDate { get; set; }
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdateDate { get; set; }        
        public Boolean IsDeleted { get; set; }
    }
}
