using AutoMapper;
using Plugin.Connectivity;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {

    }
}
