/*
 * Reads and flags project documents in the local SQLite store, mapping database rows to business
 * objects with AutoMapper. The two listing methods first pick the project's non-deleted
 * media-library rows of the documents media type, then match their DocumentId values against the
 * documents table.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using AutoMapper;
using Sitemaster.Models.DBModels;
using Microsoft.WindowsAzure.Storage.File;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {
        public List<DocumentsBO> GetProjectDocuments(long projectId)
        {
            // sqlite-net cannot run the enum lookup inside the query, so it is read first.
            string documents = StringEnum.GetStringValue(Constants.MediaType.Documents);
            List<long?> docList = _connection.Table<SM_ML_MediaLibrary>()
                .Where(p => p.ProjectId == projectId && p.IsDeleted == false &&
                (p.MediaType == documents)).Select(x=>x.DocumentId).ToList();

            // The id filter runs in the query, but sorting by UpdateDate, newest first, happens in
            // memory after mapping.
            return Mapper.Map<List<DocumentsBO>>(_connection.Table<SM_ML_Documents>().Where(a => docList.Contains(a.DocumentId)).ToList()).OrderByDescending(x => x.UpdateDate).ToList();
        }

        public bool SaveIsNextSync(DocumentsBO sObject)
        {
            var DBObject = _connection.Table<SM_ML_Documents>().Where(p => p.DocumentId == sObject.DocumentId).FirstOrDefault();
            // An unknown DocumentId writes nothing and returns false.
            if(DBObject != null)
            {
                DBObject.IsNextSync = true;
                _connection.Update(DBObject);
                return true;
            }

            return false;
        }

        public List<DocumentsBO> GetPDPProjectDocuments(long projectId)
        {
            string documents = StringEnum.GetStringValue(Constants.MediaType.Documents);
            var documentMedia = _connection.Table<SM_ML_MediaLibrary>().Where(p => p.ProjectId == projectId && p.IsDeleted == false &&
            (p.MediaType == documents)).ToList();

            // This loads every document with a non-empty path, from all projects; the join below
            // narrows it to this project.
            var DocumentList = _connection.Table<SM_ML_Documents>().Where(p => p.DocumentPath != null && p.DocumentPath != string.Empty).ToList();

            // The join runs in memory, so a document linked by several media rows appears once per
            // row.
            return Mapper.Map<List<DocumentsBO>>((from M in documentMedia
                                                 join S in DocumentList on M.DocumentId equals S.DocumentId
                                                 select S).ToList());


        }

    }
}
