/*
 * Turns the project's media folder tree into nested dictionaries for the media report: each
 * top-level group name maps to a dictionary of position names, and each of those maps to a
 * dictionary of workstep names and their ids. SetUpData fetches the tree through a
 * MediaLibraryController and walks it through GetPositionalList and GetWorkstep. Those two methods
 * pass results through the PositionalList and WorkSteps fields rather than return values, so each
 * must run before its result is read. PositionalGroupList is created once per instance, so
 * repeated SetUpData calls add to the same dictionary.
 */
using System;
using System.Collections.Generic;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using AutoMapper;

namespace Sitemaster.Controllers
{
    /// <summary>
    /// implements the controller for media report
    /// </summary>
    public class MediaReportController : BaseController, IUpdateScreen
    {

        /// <summary>
        /// initializes the constructor
        /// </summary>
        /// <param name="_updateScreen">instance of IUpdateScreen</param>
        public MediaReportController(IUpdateScreen _updateScreen)
        {
            updateScreen = _updateScreen;
            // The library controller gets this controller, not the caller's screen, as its
            // IUpdateScreen.
            _mediaLibController = new MediaLibraryController(this);
        }

        #region Local Variables
        MediaLibraryController _mediaLibController;
        List<MediaFolderSyncBO> finalFolderList;
        /// <summary>
        /// Results keyed by group name; the values are PositionalList dictionaries.
        /// </summary>
        Dictionary<string, object> PositionalGroupList = new Dictionary<string, object>();
        Dictionary<string, object> PositionalList;
        Dictionary<string, object> WorkSteps;
        #endregion
        /// <summary>
        /// implements the controller for SetUpData
        /// </summary>
        /// <returns>list of object</returns>
        public Dictionary<string, object> SetUpData()
        {
            // The folder tree is loaded for the project currently held in DataFlowClass.ProjectId.
            finalFolderList = _mediaLibController.FetchFolderData(DataFlowClass.ProjectId);
            if (finalFolderList == null)
                return PositionalGroupList;
            foreach (MediaFolderSyncBO _positionGroup in finalFolderList)
            {
                // This rebuilds the PositionalList field, which the Add below then stores for this
                // group.
                GetPositionalList(_positionGroup.children);
                // If two groups share a name, the first one is kept and the later group's
                // positions are dropped.
                if (!PositionalGroupList.ContainsKey(_positionGroup.name))
                    PositionalGroupList.Add(_positionGroup.name, PositionalList);
            }
            return PositionalGroupList; ;
        }

        /// <summary>
        /// Gets the positional list 
        /// </summary>
        /// <param name="children"> list of positional group Id </param>
        /// <returns> positional location list</returns>
        private void GetPositionalList(List<MediaFolderSyncBO> children)
        {
            PositionalList = new Dictionary<string, object>();
            foreach (MediaFolderSyncBO _positionList in children)
            {
                // This refreshes WorkSteps for this position before any branch below stores it.
                GetWorkstep(_positionList.children);
                // Cancelled is checked before deleted, so a position that is both cancelled and
                // deleted named "P1" is stored as "Canceled_P1".
                if (_positionList.IsCancelled)
                {
                    if (!PositionalList.ContainsKey("Canceled_" + _positionList.name))
                        PositionalList.Add("Canceled_" + _positionList.name, WorkSteps);
                }
                else if (_positionList.IsDeleted == true)
                {
                    if (!PositionalList.ContainsKey("Deleted_" + _positionList.name))
                        PositionalList.Add("Deleted_" + _positionList.name, WorkSteps);
                }
                else
                {
                    if (!PositionalList.ContainsKey(_positionList.name))
                    {
                        PositionalList.Add(_positionList.name, WorkSteps);
                    }
                    else
                    {
                        // For active positions that share a name, the later position's worksteps
                        // are merged into the stored dictionary and existing keys win; for example
                        // {A:1} merged with {A:2, B:3} gives {A:1, B:3}.
                        try
                        {
                            // This placeholder is overwritten by TryGetValue's out value.
                            object _dict = new Dictionary<string, object>();
                            PositionalList.TryGetValue(_positionList.name, out _dict);
                            Dictionary<string, object> _worksteps = (Dictionary<string, object>)_dict;
                            if (_worksteps != null)
                            {
                                foreach (KeyValuePair<string, object> Values in WorkSteps)
                                {
                                    if (!_worksteps.ContainsKey(Values.Key))
                                    {
                                        _worksteps.Add(Values.Key, Values.Value);
                                    }
                                }
                                PositionalList[_positionList.name] = _worksteps;
                            }

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
                    
            }

        }
        /// <summary>
        /// Gets the list of work step
        /// </summary>
        /// <param name="children"> list of work step</param>
        private void GetWorkstep(List<MediaFolderSyncBO> children)
        {
            // A new dictionary is created on each call, so dictionaries already stored for earlier
            // positions are not changed.
            WorkSteps = new Dictionary<string, object>();
            foreach (MediaFolderSyncBO _workstep in children)
            {
                // If two top-level worksteps share a name, the first is kept and the later one's
                // sub-steps are skipped too.
                if (!WorkSteps.ContainsKey(_workstep.name))
                {
                    WorkSteps.Add(_workstep.name, _workstep.id);
                    if (_workstep.children != null)
                    {
                        foreach (MediaFolderSyncBO _workSubStep in _workstep.children)
                        {
                            // Sub-steps are flattened to "parent/child" keys, such as
                            // "Blast/Photo", in the same dictionary as their parent.
                            string arr = _workstep.name + "/" + _workSubStep.name;
                            AddWorkstep(arr, _workSubStep.id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the work step
        /// </summary>
        /// <param name="name"> work step name</param>
        /// <param name="id"> work step id</param>
        public void AddWorkstep(string name, object id)
        {
            try
            {
                if (!WorkSteps.ContainsKey(name))
                {
                    WorkSteps.Add(name, id);
                }
                else
                {
                    // On a name clash a space is appended and the add is tried again, so a second
                    // "A/B" becomes "A/B " and a third becomes "A/B  ".
                    name = name + " ";
                    AddWorkstep(name, id);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with record id 0, an empty text and the OtherError status.
                DBHelper.TraceErrorLog(ex, 0, "", IncompleteSyncStatus.OtherError);
            }
        }
        
        #region Interface Methods
        /// <summary>
        /// Shows the dialog message
        /// </summary>
        /// <param name="obj"> object</param>
        public void ShowDialog(object obj)
        {
        }
        /// <summary>
        /// Shows the error message
        /// </summary>
        /// <param name="obj"> object</param>
        public void ShowError(object obj)
        {
        }
        /// <summary>
        /// Shows the success message
        /// </summary>
        /// <param name="obj"> object</param>
        public void ShowSuccess(object obj)
        {
        }
        /// <summary>
        ///  Method which will be implemented in xamarin page which needs to be navigated.
        /// </summary>
        public void NavigateToScreen()
        {
        }
        /// <summary>
        /// Populates the data
        /// </summary>
        /// <param name="obj"> object</param>
        public void PopulateData(object obj)
        {
        }
        #endregion
    }
}
