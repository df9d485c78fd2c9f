using AutoMapper;
using Plugin.Connectivity;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resources.LanguageCulture;
using Sitemaster.Services;
using Sitemaster.Services.Constants;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {

    }
}
