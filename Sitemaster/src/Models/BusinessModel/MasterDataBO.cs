/*
 * Bundles reference codes, products, thinners, position codes, folder and image data, schemes, PDP
 * master and position details, media, support team and batch summaries in one object, with no
 * logic.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
     #region MasterData
     public class MasterDataBO 
     {

                    public List<SM_SYS_ReferenceCodes> ReferenceCodeList { get; set; }

                    public List<SM_MD_Products> MDProductList { get; set; }

                    public List<Sitemaster.Models.DBModels.SM_MD_ProductThinner> MDProductThinnerList { get; set; }

                    public List<SM_SYS_SystemPositionsCodes> SystemPositionsCodesList { get; set; }

                    /// <summary>
                    /// A single nested object rather than a list, and null until assigned.
                    /// </summary>
                    public FolderSyncShipImagesBO FolderstructureAndImageDetails { get; set; }

                    public List<SDMSchemaBO> SDMSchemeList { get; set; }

                    public List<Sitemaster.Models.DBModels.SM_MISC_PDPMaster> PDPMasterDetails { get; set; }

                    public List<Sitemaster.Models.DBModels.SM_MISC_PDPPositionDetails> PDPPositionalDetails { get; set; }

                    public List<MediaLibraryBO> MediaLibrary { get; set; }

                    public List<SupportTeamMemberDataBO> SupportTeamMember { get; set; }

                    public List<BatchSummaryBO> BatchSummary { get; set; }

                    /// <summary>
                    /// Non-nullable, so an instance that never had it set reports DateTime.MinValue
                    /// rather than null.
                    /// </summary>
                    public DateTime LastSyncDate { get; set; }


     }
     #endregion
}
