using SQLite;

namespace Sitemaster.DataBase
{ 
    public partial class CDIDL : DBHelper
    {
        /// <summary>
        /// Read through the CDIDL instance that saved (CDILiveActivity); starts false.
        /// </summary>
        public bool isErrorMessage = false;
    }
}
