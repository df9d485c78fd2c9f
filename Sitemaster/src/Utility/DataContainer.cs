/*
 * Holds static, process-wide values, a BaseController and several flags, which any code can read
 * and write with no locking around them.
 */
using Sitemaster.Controllers;

namespace Sitemaster.Utility
{
    public class DataContainer
    { 
        public static BaseController baseController { get; set; }
        public static bool isComingFromIR { get; set; }
        public static bool isNotObserved_Ckd_Unckd { get; set; }
        public static bool InspectionRecordController { get; set; }
        public static bool? IsComingAfpphotoLLVUnlinked { get; set; }
    }
}
