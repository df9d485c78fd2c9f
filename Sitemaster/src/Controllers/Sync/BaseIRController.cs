using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Resource;
using Sitemaster.Utility;

namespace Sitemaster.Controllers.Sync
{
    /// <summary>
    /// Base of the inspection-record controllers: change tracking, the checks every record type
    /// shares, loading and saving through IRCommonDL.
    /// </summary>
    public abstract class BaseIRController : BaseController
    {
        public bool hasChanged;
        public bool isRecording;
        public List<ErrorMessage> ExceptionList = new List<ErrorMessage>();
        public IRCommonDL iRCommonDL = new IRCommonDL();

        /// <summary>
        /// Loads a stored record and keeps a copy of it as the "as loaded" state.
        /// </summary>
        public void GetRecordDetail(long inspectionRecordId, string editType = "")
        {
            sM_IR_InspectionRecords = IRCommonDL.GetLLVDataForIR(inspectionRecordId, editType);
            baseInspectionRecord = sM_IR_InspectionRecords.copyByValue();
        }

        /// <summary>
        /// The current user becomes the only attendee when they are a member of the project.
        /// </summary>
        public void GetDefaultAttendee()
        {
            sM_IR_InspectionRecords.Attendees = new ObservableCollection<AttendeesBO>();
            var user = GetUser();
            var member = GetProjectMembers().FirstOrDefault(x => user != null && x.EmployeeId == user.EmployeeId);
            if (member != null)
            {
                sM_IR_InspectionRecords.Attendees.Add(new AttendeesBO
                {
                    FirstName = member.FirstName,
                    LastName = member.LastName,
                    Name = member.Name,
                    ProjectTSSpecsId = member.PersonId,
                    InspectionRecordsID = sM_IR_InspectionRecords.InspectionRecordsID,
                    isDelete = false
                });
            }
        }

        /// <summary>
        /// Checks every record type shares; errors go to ExceptionList. A timeline marked not
        /// applicable waives the date and start time, as in the completeness check.
        /// </summary>
        public void ValidateAndSave(string taskType)
        {
            if (!sM_IR_InspectionRecords.NATimeline && !sM_IR_InspectionRecords.InspectionDate.HasValue)
            {
                ExceptionList.Add(new ErrorMessage { Text = "IRInspDate", TabTypeText = AppResources.Timing, InspectionType = taskType, Id = -1, ModelProperty = ModelPropertyConstants.InspectionDate });
            }
            if (!sM_IR_InspectionRecords.NATimeline && !sM_IR_InspectionRecords.StartTime.HasValue)
            {
                ExceptionList.Add(new ErrorMessage { Text = "IRStartTime", TabTypeText = AppResources.Timing, InspectionType = taskType, Id = -1, ModelProperty = ModelPropertyConstants.StartTime });
            }
            if (!sM_IR_InspectionRecords.NADuration && !sM_IR_InspectionRecords.Duration.HasValue)
            {
                ExceptionList.Add(new ErrorMessage { Text = "IRDuration", TabTypeText = AppResources.Timing, InspectionType = taskType, Id = -1, ModelProperty = ModelPropertyConstants.Duration });
            }
            if (sM_IR_InspectionRecords.NoSurvey && !sM_IR_InspectionRecords.ReasonCodeForNoSurvey.HasValue)
            {
                ExceptionList.Add(new ErrorMessage { Text = "IRReasonForNoSurvey", TabTypeText = AppResources.Timing, InspectionType = taskType, Id = -1, ModelProperty = ModelPropertyConstants.ReasonCodeForNoSurvey });
            }
        }

        /// <summary>
        /// The inspection may not start before the previous work step's inspection ended.
        /// </summary>
        public void ValidateStartTime(string taskType)
        {
            if (!sM_IR_InspectionRecords.InspectionDate.HasValue || !sM_IR_InspectionRecords.StartTime.HasValue)
            {
                return;
            }
            var previousEnd = IRCommonDL.GetPreviousInspectionsDate(sM_IR_InspectionRecords, taskType);
            var start = sM_IR_InspectionRecords.DateStartTimeSort;
            if (previousEnd.HasValue && start < previousEnd.Value)
            {
                ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.IRStartTimeBeforePrevious, TabTypeText = AppResources.Timing, InspectionType = taskType, Id = -1, ModelProperty = ModelPropertyConstants.StartTime });
            }
        }

        /// <summary>
        /// Every audio note needs a name; one error per unnamed note, Id is its index.
        /// </summary>
        public void ValidateAudio(string taskType)
        {
            if (sM_IR_InspectionRecords.Audios == null)
            {
                return;
            }
            foreach (var audio in sM_IR_InspectionRecords.Audios.Where(x => string.IsNullOrEmpty(x.AudioName)))
            {
                ExceptionList.Add(new ErrorMessage { Text = ResourceConstants.BLANK_AUDIO_NAME, TabTypeText = AppResources.Notes, InspectionType = taskType, Id = sM_IR_InspectionRecords.Audios.IndexOf(audio), ModelProperty = ModelPropertyConstants.Audios });
            }
        }

        /// <summary>
        /// A record can close when its timeline, duration and attendees are filled or marked not
        /// applicable.
        /// </summary>
        public virtual bool CheckForClosure()
        {
            if (sM_IR_InspectionRecords.Attendees == null && !sM_IR_InspectionRecords.NAAttendees)
            {
                return false;
            }
            return IRCommonDL.CompleteStatusGeneral(sM_IR_InspectionRecords);
        }

        /// <summary>
        /// Stores the record and its details; the new id is written back on the record.
        /// </summary>
        public void Save()
        {
            sM_IR_InspectionRecords.InspectionRecordsID = iRCommonDL.SaveInspectionRecord(sM_IR_InspectionRecords);
        }

        public bool GetWorkStepEditStatus()
        {
            return IRCommonDL.GetWorkStepEditStatus(sM_IR_InspectionRecords.ProjectId, sM_IR_InspectionRecords.TaskTypeCode.GetValueOrDefault(), sM_IR_InspectionRecords.SSISystemPositionId.GetValueOrDefault());
        }

        /// <summary>
        /// A new collection is watched when assigned; NoPhotoAvailable is a media change, any
        /// other property an edit.
        /// </summary>
        public void SM_IR_InspectionRecords_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Audios")
            {
                sM_IR_InspectionRecords.Audios.CollectionChanged += Audios_CollectionChanged;
            }
            else if (e.PropertyName == "TaskMediaMapping")
            {
                sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += TaskMediaMapping_CollectionChanged;
            }
            else if (e.PropertyName == "MeasurementFindingsInfo")
            {
                sM_IR_InspectionRecords.MeasurementFindingsInfo.CollectionChanged += MeasurementFindingsInfo_CollectionChanged;
            }
            else if (e.PropertyName == "NoPhotoAvailable")
            {
                hasMediaChanged = true;
            }
            else
            {
                hasChanged = true;
            }
        }

        public void Audios_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }

        public void MeasurementFindingsInfo_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            hasChanged = true;
        }
    }
}
