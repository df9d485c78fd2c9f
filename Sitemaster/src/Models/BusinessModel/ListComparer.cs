using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class ListComparer : IEqualityComparer<SM_SYS_ReferenceCodes>
    {
        /// <summary>
        /// Two codes are equal when their ReferenceCodeId matches, so Distinct with this comparer
        /// keeps one code per id.
        /// </summary>
        public bool Equals(SM_SYS_ReferenceCodes x, SM_SYS_ReferenceCodes y)
        {
            if (object.ReferenceEquals(x, y)) return true;

            // Check whether any of the compared objects is null.
            if (x == null || y == null)
                return false;

            // Check whether the reference code ids are equal.
            return x.ReferenceCodeId == y.ReferenceCodeId;
        }

        public int GetHashCode(SM_SYS_ReferenceCodes refcode)
        {
            // The cast can drop the high bits of the long id. Colliding ids then only share a
            // bucket, because Equals still compares the full ids.
            return refcode != null ? (int)refcode.ReferenceCodeId : 0;
        }
    }
}
