/*
 * Reads PDP records for one project from local tables through the inherited connection and turns
 * them into business objects. GetPDPMasterData takes complete, non-deleted master rows and can
 * swap each row's stored bytes for those of a linked library document. GetPDPPositionDetails maps
 * one master's non-deleted position rows and reduces them to distinct combinations. Both methods
 * also ask MediaDL for the project's published PDP documents.
 */
using AutoMapper;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public class MiscTasksDL : DBHelper
    {
        /// <summary>
        /// Each MiscTasksDL creates its own MediaDL.
        /// </summary>
        public MediaDL _mediaDL = new MediaDL();

        public List<PDPDataBO> GetPDPMasterData(long projectId)
        {
            var pdpDocument = _connection.Table<SM_MISC_PDPMaster>()
                .Where(p => p.ProjectId == projectId &&
                p.IsDeleted == false &&
                p.IsComplete == 1).ToList();

            var mediaObjectsDocument = _connection.Table<SM_ML_MediaLibrary>()
                .Where(p => p.PDPMappedID > 0).ToList();

            var pdpDocuments = _mediaDL.GetPDPProjectDocuments(projectId).Where(x => x.IsPDPPublished);

            var pdpDataList = pdpDocument.Select(PDP => new PDPDataBO
            {
                PDPMasterId = PDP.PDPMasterId,
                ByteContent = PDP.PDPByeContent,
                DockId = PDP.DockId,
                IsComplete = PDP.IsComplete,
                PDPNumber = PDP.PDPNumber,
                ProjectId = PDP.ProjectId
            }).ToList();

            // Each PDP uses the first media library row mapped to its master id. If there is no
            // such row, or its DocumentId is null, the id becomes 0, and the document lookup then
            // normally finds nothing.
            foreach (var data in pdpDataList)
            {
                var sDocumentID = _connection.Table<SM_ML_MediaLibrary>()
                    .Where(p => p.PDPMappedID == data.PDPMasterId)
                    .Select(x => x.DocumentId.GetValueOrDefault()).FirstOrDefault();

                var sDocument = (_connection.Table<SM_ML_Documents>().Where(p => p.DocumentId == sDocumentID)).FirstOrDefault();

                if (sDocument != null)
                {
                    // An empty linked document leaves the master's own bytes in place rather than
                    // blanking them.
                    if (sDocument.ByteContent.Length > 0)
                        data.ByteContent = sDocument.ByteContent;
                }
            }
            return pdpDataList;
        }

        public List<PDPPositionDetailsBO> GetPDPPositionDetails(long projectId, long sPDPMasterID)
        {
            var PDPFileData = _connection.Table<SM_MISC_PDPMaster>()
            .Where(p => p.ProjectId == projectId && p.IsDeleted == false && p.PDPMasterId == sPDPMasterID && p.IsComplete == 1)
            .ToList();
            var pdpDocuments = _mediaDL.GetPDPProjectDocuments(projectId).Where(x => x.IsPDPPublished);

            if (pdpDocuments != null)
            {
                var documents = _connection.Table<SM_MISC_PDPPositionDetails>().Where(p => p.PDPMasterId == sPDPMasterID && p.IsDeleted == false).ToList();
                // The static AutoMapper needs a map from SM_MISC_PDPPositionDetails to
                // PDPPositionDetailsBO configured before this call.
                var positions = Mapper.Map<List<SM_MISC_PDPPositionDetails>, List<PDPPositionDetailsBO>>(documents);
                // Rows are grouped on seven fields, so two rows that differ only outside that key,
                // such as in their ids, come out as one item. Fields outside the key keep their
                // default values.
                return positions.GroupBy(x => new { x.PositionName, x.Dimension, x.CoatId, x.ProductName, x.PDPMasterId, x.MainSysytemCoatsId, x.CoatType }).Select(v => new PDPPositionDetailsBO
                {
                    CoatId = v.Key.CoatId,
                    PDPMasterId = v.Key.PDPMasterId,
                    MainSysytemCoatsId = v.Key.MainSysytemCoatsId,
                    PositionName = v.Key.PositionName,
                    Dimension = v.Key.Dimension,
                    CoatType = v.Key.CoatType,
                    ProductName = v.Key.ProductName
                }).ToList();
            }

            return null;

        }
    }
}
