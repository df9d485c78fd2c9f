using SQLite;

namespace Sitemaster.DataBase
{ 
    public partial class CDIDL : DBHelper
    {
        /// <summary>
        /// Static, so every CDIDL instance shares this one flag; starts false.
        /// </summary>
        public static bool isErrorMessage = false;
    }
}
