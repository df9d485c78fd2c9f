/*
 * One static list of RecentEditsModel entries, shared across the process.
 */
using Sitemaster.Models;
using System.Collections.Generic;

namespace Sitemaster.Droid
{
    public class RecentEditsdata
    {

        public static List<RecentEditsModel> recenteditsdata = new List<RecentEditsModel>();
    }
}
