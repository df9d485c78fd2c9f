/*
 * Lists the coats of one system position's main coating system. It picks the position row, reads
 * that row's live coats in order, then names each coat's type, extent and product through
 * reference codes and master product rows.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// The coats of the position's main coating system in coat order: type, product and
        /// extent as named by their reference codes.
        /// </summary>
        public List<LastDDSiteSpecMobBO> GetCoatSystemData(long projectId, long IRSysPosId)
        {
            // Sorting on IsDeleted puts live rows before deleted ones, and the highest Id wins
            // among equals, so a deleted row is used only when no live one exists.
            var position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == IRSysPosId && x.MainCoatingSystemId != null).ToList()
                .OrderBy(x => x.IsDeleted).ThenByDescending(x => x.Id).FirstOrDefault();
            // A missing position gives an empty list, not null.
            if (position == null)
                return new List<LastDDSiteSpecMobBO>();
            // Coats must match both the chosen row's site spec and its coating system; MainSeqNo
            // sets the coat order.
            var coats = _connection.Table<SM_SS_MainSystemCoats>().Where(x => x.SiteSpecId == position.SiteSpecId && x.MainCoatingSystemId == position.MainCoatingSystemId && x.IsDeleted == false)
                .OrderBy(x => x.MainSeqNo).ToList();
            return coats.Select(coat =>
            {
                // Only the coat's first live product counts; with none, ProductName stays null.
                var product = _connection.Table<SM_SS_Products>().Where(x => x.MainSystemCoatId == coat.Id && x.IsDeleted == false).FirstOrDefault();
                var masterProduct = product == null ? null : _connection.Table<SM_MD_Products>().Where(x => x.ProductId == product.MasterProductId).FirstOrDefault();
                return new LastDDSiteSpecMobBO
                {
                    Type = GetReferenceCodesId(coat.Type)?.Value,
                    Extent = GetReferenceCodesId(coat.Extent)?.Value,
                    ProductName = masterProduct == null ? null : masterProduct.BrandFamilyDetail
                };
            }).ToList();
        }
    }
}
