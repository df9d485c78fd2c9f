/*
 * Reshapes data from two data-layer objects, MediaDL and IRCommonDL, for a media library screen.
 * The constructor creates both, and each call reads or writes through them. FetchFolderData turns
 * flat folder rows into a nested tree, bottom level first, because each level's children come from
 * the level built before it. GetMediaPhotos sets a status label on each photo, and
 * GetProjectDocuments works out display sizes and name prefixes, then puts documents with content
 * first. The save and delete methods map business objects to SM_ML_TaskMediaMapping entities with
 * AutoMapper's static Mapper before handing them to IRCommonDL.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Interfaces;


namespace Sitemaster.Controllers
{
    public class MediaLibraryController : BaseController
    {
        #region global variables
        /// <summary>
        /// Both data-layer fields are public and writable, so code outside the class can replace
        /// them after the constructor has set them.
        /// </summary>
        public MediaDL _mediaDL;
        public IRCommonDL _commonDL;
      
        /// <summary>
        /// Wildcard patterns in the form used for file-name matching; none of the methods here
        /// reads them.
        /// </summary>
        public const string JPEG = "*.jpeg";
        public const string JPG = "*.jpg";
        public const string PNG = "*.png";
        public const string XLS = "*.xls";
        public const string PDF = "*.pdf";
        public const string XLSX = "*.xlsx";
        public const string DOC = "*.doc";
        public const string DOCX = "*.docx";
        public const string CS = "*.cs";
        public const string TXT = "*.txt";
        public const string PPT = "*.ppt";
        public const string PPTX = "*.pptx";
        /// <summary>
        /// Display and extension strings; GetProjectDocuments writes its own "kb" and "mb" literals
        /// rather than reading these fields.
        /// </summary>
        public string MB = "mb";
        public string KB = "kb";
        public string OK = "OK";
        public string DOWNLOAD = "DOWNLOAD";
        public string DOWNLOADED = "Downloaded";
        public string DOCS = "Documents";
        public string PENDING = "Pending Download";
        public string _DOC = ".doc";
        public string _PDF = ".pdf";
        public string _PNG = ".png";
        public string _XLSX = ".xlsx";
        public string _TXT = ".txt";
        public string _CS = ".cs";
        public string _PPT = ".ppt";
        public string ALERTMESSAGE = "ALERTMESSAGE";

        #endregion
        /// <summary>
        /// updateScreen is assigned through this, so the field is inherited from BaseController;
        /// each controller gets its own new data-layer instances.
        /// </summary>
        public MediaLibraryController(IUpdateScreen updateScreen) {
          this.updateScreen = updateScreen;
            _mediaDL = new MediaDL();
            _commonDL = new IRCommonDL();
        }

        #region Methods

        /// <summary>
        /// Controller Method to Fetch folders and subfolders
        /// </summary>
        public List<MediaFolderSyncBO> FetchFolderData(long projectId)
        {
            // The fetch sits outside the try, so a data-layer exception reaches the caller, while
            // an error while building the tree is swallowed and returns null.
            List<MediaFolderSyncBO> folderList = _mediaDL.FetchFolderData(projectId);
            try
            {
                // Custom folders take as children every raw row whose ParentId equals their id,
                // without a type filter. Unlike the levels above, this level does not require a
                // non-null ProjectId; rows with id 0 are dropped after projection.
                List<MediaFolderSyncBO> folderListCustomLevel = folderList.Where(a => a.FolderTypeCode == "FOTCF")
                                                                          .Select(y => new MediaFolderSyncBO()
                                                                          {
                                                                              id = y.id,
                                                                              IRSysPosId = y.IRSysPosId,
                                                                              PositionalgroupId = y.PositionalgroupId,
                                                                              TaskTypeCodesId = y.TaskTypeCodesId,
                                                                              ParentId=y.ParentId,
                                                                              name = y.name,
                                                                              children = folderList.Where(a => a.ParentId == y.id).ToList(),
                                                                              FolderTypeCode = "FOTCF"
                                                                          }).OrderBy(a => a.id).Where(a => a.id != 0).ToList();
                // Each FOTWS folder gets its children from the already built custom-folder list,
                // not from the raw rows.
                List<MediaFolderSyncBO> folderListWSLevel = folderList.Where(a => a.ProjectId != null && a.FolderTypeCode == "FOTWS").Select(y => new MediaFolderSyncBO()
                {
                    id = y.id,
                    IRSysPosId = y.IRSysPosId,
                    PositionalgroupId = y.PositionalgroupId,
                    TaskTypeCodesId = y.TaskTypeCodesId,
                    TaskSequence = y.TaskSequence,
                    ParentId = y.ParentId,
                    RefrenceSortOrderWS = y.RefrenceSortOrderWS,
                    name = y.name,
                    children = folderListCustomLevel.Where(a => a.ParentId == y.id).ToList(),
                    FolderTypeCode = "FOTWS"
                }).OrderBy(a => a.TaskTypeCodesId).Where(a => a.id != 0).ToList();

                // OrderBy is stable, so this resort by TaskSequence keeps the earlier
                // TaskTypeCodesId order among ties: with A (sequence 1, type 5) and B (sequence 1,
                // type 2), B comes before A.
                folderListWSLevel = folderListWSLevel.OrderBy(cw => cw.TaskSequence).ToList();

                // FOTPO folders take their children from the FOTWS level and keep the order in
                // which the data layer returned them.
                List<MediaFolderSyncBO> folderListPosLevel = folderList.Where(a => a.ProjectId != null && a.FolderTypeCode == "FOTPO").Select(y => new MediaFolderSyncBO()
                {
                    id = y.id,
                    IRSysPosId = y.IRSysPosId,
                    PositionalgroupId = y.PositionalgroupId,
                    TaskTypeCodesId = y.TaskTypeCodesId,
                    ParentId = y.ParentId,
                    name = y.name,
                    children = folderListWSLevel.Where(a => a.ParentId == y.id).ToList(),
                    FolderTypeCode = "FOTPO"
                }).Where(a => a.id != 0).ToList();

                // The FOTPG folders are the roots of the returned tree, ordered by
                // RefrenceSortOrderPosGrp, followed by the FOTMI folder when there is one.
                List<MediaFolderSyncBO> folderListPosMainLevel = folderList.Where(a => a.ProjectId != null && a.FolderTypeCode == "FOTPG").Select(y => new MediaFolderSyncBO()
                {
                    id = y.id,
                    IRSysPosId = y.IRSysPosId,
                    PositionalgroupId = y.PositionalgroupId,
                    TaskTypeCodesId = y.TaskTypeCodesId,
                    RefrenceSortOrderPosGrp = y.RefrenceSortOrderPosGrp,
                    ParentId = y.ParentId,
                    name = y.name,
                    children = folderListPosLevel.Where(a => a.ParentId == y.id).ToList(),
                    FolderTypeCode = "FOTPG"
                }).OrderBy(a => a.RefrenceSortOrderPosGrp).Where(a => a.id != 0).ToList();

                // FirstOrDefault gives null when the project has no FOTMI folder, and then no
                // miscellaneous folder is added to the tree.
                MediaFolderSyncBO folderListMiscLevel = folderList.Where(a => a.FolderTypeCode == "FOTMI").FirstOrDefault();

                // The misc folder is the original row object from folderList, not a copy, so its
                // children list is overwritten in place with custom folders only.
                if (folderListMiscLevel != null)
                {
                    folderListMiscLevel.children = folderListCustomLevel.Where(a => a.ParentId == folderListMiscLevel.id).ToList();
                    folderListPosMainLevel.Add(folderListMiscLevel);
                }

                return folderListPosMainLevel;
            }
            catch (Exception)
            {

            }
            // Reached only when building the tree threw, so callers must handle a null result.
            return null;
        }

       

        public List<MediaPhotosBO> GetMediaPhotos(long projectId, long selectedFolderId)
        {
            // Everything, including the data-layer call, is inside the try; any exception is
            // discarded and the method returns null.
            try
            {
                List<MediaPhotosBO> _MediaPhotos = _mediaDL.GetMediaPhotos(projectId, selectedFolderId);

                foreach (MediaPhotosBO fol in _MediaPhotos)
                {
                    if (_MediaPhotos != null)
                    {
                        // True gives "Complete" and false gives "In progress". Any other value,
                        // which for a nullable bool means null, gives "NA".
                        if (fol.CompleteStatus == true)
                        {
                            fol.Status = "Complete";
                        }
                        else if (fol.CompleteStatus == false)
                        {
                            fol.Status = "In progress";
                        }
                        else
                        {
                            fol.Status = "NA";
                        }
                    }

                }

                return _MediaPhotos;
            }
            catch (Exception )
            {
               
            }
            return null; 
        }


        /// <summary>
        /// Method to fetch Project documents
        /// </summary>
        /// <param name="projectId"></param>
        public List<DocumentsBO> GetProjectDocuments(long projectId)
        {
            // The empty list is replaced at once by the data-layer result. There is no try here,
            // so any exception in this method reaches the caller.
            List<DocumentsBO> documentsList = new List<DocumentsBO>();
            documentsList= _mediaDL.GetProjectDocuments(projectId);
            ///Decimal should contain only three decimal digits  

            foreach (DocumentsBO document in documentsList)
            {
                // Size is divided by 1024 in its own type before the conversion to decimal, and
                // the result is rounded to three places as kilobytes.
                decimal fileSize = Math.Round(Convert.ToDecimal(document.Size / 1024), 3);

                document.SizeDetails = "kb";
                //If filesize is grater then 1024 KB it will convert into MB
                if (fileSize >= 1024)
                {
                    // Math.Round on a decimal rounds halves to even. For example, 2,621,440 bytes
                    // gives 2560 kb, then 2.5, which is shown as 2 mb, while 2,097,152 bytes gives
                    // 2 mb exactly.
                    fileSize = Math.Round(Convert.ToDecimal(fileSize / 1024), 0);
                    document.SizeDetails = "mb";
                }

                document.CalculatedSize = fileSize;

                //SetDocumentName to show very first in the row 
                String documentRowItem = string.Empty;
                // The first true flag in this order decides the prefix. A document flagged both
                // IsHRR and IsNCR gets only the IsHRR label.
                if (document.IsPLSPublished)
                {
                    documentRowItem = ResourceConstants.IsPLSPublished;
                }
                else if (document.IsSignedSS)
                {
                    documentRowItem = ResourceConstants.IsSignedSS;
                }
                else if (document.IsPDPPublished)
                {
                    documentRowItem = ResourceConstants.IsPDPPublished;
                }
                else if (document.IsHRR)
                {
                    documentRowItem = ResourceConstants.IsHRR;
                }
                else if (document.IsNCR)
                {
                    documentRowItem = ResourceConstants.IsNCR;
                }
                else if (document.IsSignedPC)
                {
                    documentRowItem = ResourceConstants.IsSignedPC;
                }
                else if (document.IsAFC)
                {
                    documentRowItem = ResourceConstants.IsAFC;
                }
                else if (document.IsSeastockOrder)
                {
                    documentRowItem = ResourceConstants.IsSeastockOrder;
                }
                else if (document.IsHistoricDDNBReport)
                {
                    documentRowItem = ResourceConstants.IsHistoricDDNBReport;
                }
                else if (document.IsPreDDNBReport)
                {
                    documentRowItem = ResourceConstants.IsPreDDNBReport;
                }
                else if (document.IsOtherDocs)
                {
                    documentRowItem = ResourceConstants.IsOtherDocs;
                }
                else
                {
                    documentRowItem = string.Empty;
                }
                //Appending Doc Type to Name
                if (!string.IsNullOrEmpty(documentRowItem))
                {
                    // FileName is changed on the object returned by the data layer, so a caller
                    // that keeps these objects sees the prefixed name, for example "Label
                    // [report.pdf]".
                    document.FileName = documentRowItem + " [" + document.FileName + "]";


                }

            }
            // Documents with at least one byte of content come first, newest CreateDate first.
            // Those with null or empty content follow, also newest first, and no document is
            // dropped.
            List<DocumentsBO> documents = documentsList.Where(x => x.ByteContent != null && x.ByteContent.Count() > 0).OrderByDescending(x => x.CreateDate).ToList();
            documents.AddRange(documentsList.Where(x => (x.ByteContent == null || x.ByteContent.Count() == 0)).OrderByDescending(x => x.CreateDate).ToList());
            return documents;

        }
        /// <summary>
        /// Method to Save Isnextsunc Value
        /// </summary>
        /// <param name="sObject"></param>
        public void SaveIsNextSync(DocumentsBO sObject)
        {
            // Passes the document straight to the data layer without any checks.
            _mediaDL.SaveIsNextSync(sObject);
        }

        /// <summary>
        /// This will fetch Task media for Add Photos
        /// </summary>
        public AddPhotosBO GetAddPhotosDetails(long projectID,long mapId, long systemId)
        {
            // Calls a static member on the MediaDL type, not the _mediaDL instance created in the
            // constructor.
            return MediaDL.GetAddPhotosDetails(projectID,mapId,systemId);
        }

        public void SaveAddPhotosDetails(InspectionRecordBO inspectionrecordBO)
        {
            try
            {
                // AutoMapper's Map throws if no mapping from TaskMediaMappingBO to
                // SM_ML_TaskMediaMapping has been configured on the static Mapper.
                List<SM_ML_TaskMediaMapping> SMTaskMediaMapping = Mapper.Map<ObservableCollection<TaskMediaMappingBO>, List<SM_ML_TaskMediaMapping>>(inspectionrecordBO.TaskMediaMapping);
                // All mapped images are saved against the record's InspectionRecordsID in one
                // data-layer call.
                _commonDL.SaveImages(SMTaskMediaMapping, inspectionrecordBO.InspectionRecordsID, 0);

             
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region Delete Image
        public void DeleteImages(List<TaskMediaMappingBO> sImages, long sInspectionRecordId)
        {

            // Uses the same static Mapper configuration as SaveAddPhotosDetails, here from a List
            // rather than an ObservableCollection. There is no try, so mapping or delete errors
            // reach the caller.
            List<SM_ML_TaskMediaMapping> SMTaskMediaMapping = Mapper.Map<List<TaskMediaMappingBO>, List<SM_ML_TaskMediaMapping>>(sImages);
            _commonDL.DeleteImages(SMTaskMediaMapping, sInspectionRecordId);
        }
        #endregion

        #endregion
    }
}
