/*
 * Holds code strings as public static fields rather than const, so each is read at run time and
 * any caller can reassign it. The AC and DC fields come in pairs numbered 1 to 8, and each value
 * ends in its pair number.
 */
namespace Sitemaster.Utility
{
    public class IRUtility
    {
        public IRUtility()
        {
        }
        public static string AFP = "AFPSR";
        public static string FWC = "FWCSR";
        public static string CCS = "CCSSR";
        public static string SP = "SRPSR";
        public static string AC1 = "ACSR1";
        public static string DC1 = "DCSR1";
        public static string AC2 = "ACSR2";
        public static string DC2 = "DCSR2";
        public static string AC3 = "ACSR3";
        public static string DC3 = "DCSR3";
        public static string AC4 = "ACSR4";
        public static string DC4 = "DCSR4";
        public static string AC5 = "ACSR5";
        public static string DC5 = "DCSR5";
        public static string AC6 = "ACSR6";
        public static string DC6 = "DCSR6";
        public static string AC7 = "ACSR7";
        public static string DC7 = "DCSR7";
        public static string AC8 = "ACSR8";
        public static string DC8 = "DCSR8";
        public static string FI = "FISNP";
    } 
}
