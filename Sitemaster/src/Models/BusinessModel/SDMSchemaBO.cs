/*
 * Plain scheme row with its name id, data string, audit ids typed int? rather than the long? used
 * in MediaPhotosBO, and a nullable deletion flag.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SDMSchemaBO
    {
        #region Properties
        public long SchemeId { get; set; }
        public int? SchemeNameId { get; set; }
        public string SchemeData { get; set; }
        public int? CreateId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int? UpdateId { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool? IsDeleted { get; set; }
        #endregion
    }
}
