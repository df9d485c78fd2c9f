/*
 * Shows a three-column grid of ship-part images for the current inspection record and lets the
 * user pick some. On OK it adds the picks as task media mappings, saves each mapped image through
 * CameraMediaController and closes. OnCreate reads the intent flags, takes the record from the
 * shared DataContainer controller and lets SetTaskMediaReferences choose which mapping collection
 * counts toward the limit. OnResume clears any selection and reloads the grid. The tap handlers
 * toggle entries in the static selectedImages dictionary, keyed by grid position, and cap existing
 * plus new mappings at 3 or 6. They ignore taps that arrive within 250 ms of a handled one.
 */
using Android.App;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using System.Linq;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Interfaces;
using Sitemaster.Utility;


namespace Sitemaster.Droid
{
    /// <summary>
    /// Registered as a non-launcher activity locked to portrait. It is opened by an intent whose
    /// boolean extras (rework, hull, tank, other positions, non-spec CCS, long press) are read in
    /// OnCreate.
    /// </summary>
    [Activity(Label = "UnlinkedImagesActivity", MainLauncher = false, Icon = "@mipmap/icon",
     Theme = "@style/AppThemeStyle", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class UnlinkedImagesActivity : BaseActivity, UnlinkedImagesHolder.OnItemClickListener
    {
        /// <summary>
        /// The record whose TaskMediaMapping receives the chosen images, copied from baseController
        /// in OnCreate. When it is null, SetTaskMediaReferences leaves the limit collection unset.
        /// </summary>
        InspectionRecordBO sM_IR_InspectionRecords;
        BaseController baseController;
        string _topTitleLabel;
        RecyclerView unlinkedImages;
        public List<string> images = new List<string>();
        TextView imageselected;
        /// <summary>
        /// Top Tool Bar
        /// </summary>
        RelativeLayout IncludeToolbar;
        RelativeLayout IncludeToolbarCurrent;
        private List<ShipPartImageBO> List_SM_ML_ShipPartImages;
        /// <summary>
        /// Static, so one dictionary is shared by every instance of this activity, and `new` hides
        /// a base member of the same name. Keys are indexes into List_SM_ML_ShipPartImages, so they
        /// are meaningful only for the list built by the latest LoadData.
        /// </summary>
        public new static Dictionary<int, TaskMediaMappingBO> selectedImages;
        private HLVLLVDL hLVLLVDL;
        TextView Photosassigned;
        /// <summary>
        /// Number of images picked on this screen. ImagesSelected raises it and each deselect
        /// branch lowers it. When it drops back to 0, the selection toolbar, OK button and assigned
        /// counter are hidden again.
        /// </summary>
        int count;
        Button ok;
        Button btnGoback;
        UnlinkedImagesAdapter unlinkedImagesAdapter;
        /// <summary>
        /// The mappings that count toward the 3 or 6 image limit. This is either the record's own
        /// TaskMediaMapping or, for task type 2210 with a position flag, a filtered copy of it.
        /// </summary>
        ObservableCollection<TaskMediaMappingBO> _mLstTaskMediaMappingBos;
        /// <summary>
        /// When any of these four position flags is true, the limit is 3 images in total; otherwise
        /// it is 6.
        /// </summary>
        bool isHull;
        bool isTank;
        bool isOtherpositions;
        bool isNonSpecCCS;
        /// <summary>
        /// When true, OK also stores the record through AddPhotoController.SaveAddPhotosDetails
        /// before closing.
        /// </summary>
        bool isLongPress;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            DisableCameraLongClick = true;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.unlinked_images_layout_1);
            // Missing extras default to false, so an intent with no extras opens the screen in
            // non-rework mode with the limit of 6.
            _mIsRework = Intent.GetBooleanExtra("ISREWORK", false);
            isHull = Intent.GetBooleanExtra("ISHULL", false);
            isTank = Intent.GetBooleanExtra("ISTANK", false);
            isOtherpositions = Intent.GetBooleanExtra("ISOTHERPOSItions", false);
            isNonSpecCCS = Intent.GetBooleanExtra(GetString(Resource.String.isNonSpecCCS), false);
            isLongPress = Intent.GetBooleanExtra(BELRANIXConstants.IS_LongPress, false);
            // Replaced on every creation, so selections left in the static field by an earlier
            // instance are dropped.
            selectedImages = new Dictionary<int, TaskMediaMappingBO>();
            baseController = DataContainer.baseController;
            hLVLLVDL = new HLVLLVDL();
            // Created with no Looper argument, so it posts to the thread running OnCreate. The tap
            // handlers use it to re-enable taps after their 250 ms pause.
            handler = new Android.OS.Handler();
            sM_IR_InspectionRecords = baseController.sM_IR_InspectionRecords;
            // The record's mapping collection is made non-null before SetTaskMediaReferences
            // filters or aliases it, and before the OK handler adds to it.
            if (sM_IR_InspectionRecords != null && sM_IR_InspectionRecords.TaskMediaMapping == null)
            {
                sM_IR_InspectionRecords.TaskMediaMapping = new ObservableCollection<TaskMediaMappingBO>();
            }
            SetTaskMediaReferences();
            FindViews();
            unlinkedImages = FindViewById<RecyclerView>(Resource.Id.unlinkedImages);
            // Three columns; the spacing decoration below is given the same span count so its gaps
            // line up with the grid.
            GridLayoutManager manager = new GridLayoutManager(this, 3);
            unlinkedImages.SetLayoutManager(manager);
            unlinkedImages.AddItemDecoration(new GridSpacingItemDecoration(3, 20, true));//To have items in position
            // No adapter is attached here. LoadData in OnResume attaches it, and Android calls
            // OnResume after OnCreate, so the views found above already exist by then.
            PopulateViews();
        }

        /// <summary>
        /// For task type 2210 with a position flag, builds a new collection from the record's
        /// mappings. Non-rework mode keeps entries whose Rework is not true, meaning false or null;
        /// rework mode keeps only Rework == true. Because that is a copy, adds to it do not reach
        /// the record, so the OK handler adds to the record separately in that case. In every other
        /// case the field aliases the record's collection, and adds go straight into the record.
        /// </summary>
        private void SetTaskMediaReferences()
        {
            if (sM_IR_InspectionRecords == null)
            {
                return;
            }
            if (isHull || isTank || isOtherpositions || isNonSpecCCS)
            {
                // Reads the controller's record, which is the same object stored in
                // sM_IR_InspectionRecords in OnCreate.
                if ((baseController.sM_IR_InspectionRecords.TaskTypeCode == 2210))
                {
                    if (!_mIsRework)
                    { _mLstTaskMediaMappingBos = new ObservableCollection<TaskMediaMappingBO>(sM_IR_InspectionRecords.TaskMediaMapping.Where(_mList => _mList.Rework != true).ToList()); }
                    else
                    { _mLstTaskMediaMappingBos = new ObservableCollection<TaskMediaMappingBO>(sM_IR_InspectionRecords.TaskMediaMapping.Where(_mList => _mList.Rework == true)?.ToList()); }
                }
                else { _mLstTaskMediaMappingBos = sM_IR_InspectionRecords.TaskMediaMapping; }
            }
            else
            {
                _mLstTaskMediaMappingBos = sM_IR_InspectionRecords.TaskMediaMapping;
            }
        }

        /// <summary>
        /// Order matters: the selection is cleared before LoadData rebuilds the image list. This
        /// prevents old position keys in selectedImages from pointing at different images in the
        /// new list.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ClearSelectedImages();
            LoadData();
            DataContainer.isComingFromIR = false;
            InitializeReminderCount();

        }

        /// <summary>
        /// SetTopTitletext must run first, because InitializeToolBar reads _topTitleLabel as the
        /// second title.
        /// </summary>
        private void PopulateViews()
        {
            String toolBarTitle = GetString(Resource.String.unlinked_images);
            SetTopTitletext();
            InitializeToolBar(toolBarTitle, _topTitleLabel);
        }

        /// <summary>
        /// Maps the upper-cased task type name to an entry of BELRANIXConstants.recordHeader; for
        /// example, COAT_2_DRY gives recordHeader[7]. A name not listed, or a code for which
        /// GetTaskType returns null, leaves _topTitleLabel unchanged, which is null on first use. A
        /// missing record sets the label to an empty string.
        /// </summary>
        private void SetTopTitletext()
        {

            if (baseController.sM_IR_InspectionRecords != null)
            {
                if (hLVLLVDL.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode) != null)
                {
                    switch (hLVLLVDL.GetTaskType(baseController.sM_IR_InspectionRecords.TaskTypeCode).TaskTypeName.ToUpper())
                    {
                        case "AFP_SURVEY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[0];
                            break;
                        case "FW_CLEAN":
                            _topTitleLabel = BELRANIXConstants.recordHeader[1];
                            break;
                        case "CC_SURVEY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[2];
                            break;
                        case "SURF_PREP":
                            _topTitleLabel = BELRANIXConstants.recordHeader[3];
                            break;
                        case "COAT_1_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[4];
                            break;
                        case "COAT_1_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[5];
                            break;
                        case "COAT_2_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[6];
                            break;
                        case "COAT_2_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[7];
                            break;
                        case "COAT_3_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[8];
                            break;
                        case "COAT_3_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[9];
                            break;
                        case "COAT_4_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[10];
                            break;
                        case "COAT_4_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[11];
                            break;
                        case "COAT_5_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[12];
                            break;
                        case "COAT_5_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[13];
                            break;
                        case "COAT_6_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[14];
                            break;
                        case "COAT_6_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[15];
                            break;
                        case "COAT_7_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[16];
                            break;
                        case "COAT_7_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[17];
                            break;
                        case "COAT_8_APPLY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[18];
                            break;
                        case "COAT_8_DRY":
                            _topTitleLabel = BELRANIXConstants.recordHeader[19];
                            break;
                        // FINAL takes index 20, the highest of the 21 header entries used by this
                        // switch.
                        case "FINAL":
                            _topTitleLabel = BELRANIXConstants.recordHeader[20];
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                _topTitleLabel = string.Empty;
            }

        }

        /// <summary>
        /// Collects the ship-part images already referenced by the record's mappings and passes
        /// them to GetUnlinkedImages. It then builds a fresh adapter over the returned list and
        /// attaches it to the grid.
        /// </summary>
        void LoadData()
        {
            // Resets the header to the prompt text; ImagesSelected replaces it with "N selected"
            // after the first pick.
            imageselected.Text = GetString(Resource.String.selectimages);
            List<ShipPartImageBO> _mLstAssignedSPi = new List<ShipPartImageBO>();
            if (sM_IR_InspectionRecords != null)
            {
                if (sM_IR_InspectionRecords.TaskMediaMapping != null)
                {
                    foreach (var _mITaskMediaMappingBo in sM_IR_InspectionRecords.TaskMediaMapping)
                    {
                        if (_mITaskMediaMappingBo != null)
                        {
                            if (_mITaskMediaMappingBo.MediaLibrary != null)
                            {
                                // The projection covers every mapping, with null where
                                // MediaLibrary or ShipPartImage is missing. If no mapping has a
                                // MediaLibrary, the list stays empty and the controller receives
                                // an empty list.
                                _mLstAssignedSPi = sM_IR_InspectionRecords.TaskMediaMapping.Select(x => x?.MediaLibrary?.ShipPartImage).ToList();

                            }
                        }
                    }

                }

            }
            // The returned list defines grid positions: position n in each tap handler indexes
            // List_SM_ML_ShipPartImages[n].
            List_SM_ML_ShipPartImages = baseController.GetUnlinkedImages(_mLstAssignedSPi);
            var unlinkedImagesAdapter = new UnlinkedImagesAdapter(this, List_SM_ML_ShipPartImages);
            unlinkedImagesAdapter.SetOnItemClickListener(this);
            unlinkedImages.SetAdapter(unlinkedImagesAdapter);
            if (unlinkedImagesAdapter != null)
            {
                // Kept in the field so ClearSelectedImages can reset this adapter's listBool flags
                // on the next resume or Go back.
                this.unlinkedImagesAdapter = unlinkedImagesAdapter;
                this.unlinkedImagesAdapter.images = List_SM_ML_ShipPartImages;
                this.unlinkedImagesAdapter.NotifyDataSetChanged();
            }

        }

        /// <summary>
        /// Looks up the buttons, labels and both toolbars. It sets the idle state: the normal
        /// toolbar is shown, and the selection toolbar, OK button and assigned counter are hidden
        /// until the first pick. It also wires the OK and Go back handlers.
        /// </summary>
        void FindViews()
        {
            btnGoback = FindViewById<Button>(Resource.Id.btnGoback);
            ok = FindViewById<Button>(Resource.Id.ok);
            imageselected = FindViewById<TextView>(Resource.Id.imageselected);
            Photosassigned = FindViewById<TextView>(Resource.Id.photosassigned);
            IncludeToolbar = FindViewById<RelativeLayout>(Resource.Id.toolbarsub);
            IncludeToolbarCurrent = FindViewById<RelativeLayout>(Resource.Id.toolbarcurrentview);

            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
            IncludeToolbar.Visibility = ViewStates.Visible;
            ok.Visibility = ViewStates.Invisible;
            Photosassigned.Visibility = ViewStates.Invisible;
            // Applies the selection and closes. It adds the picks to the limit collection, and for
            // task type 2210 also to the record. It then saves every mapped image as unlinked,
            // optionally saves the add-photo details, and finishes the activity.
            ok.Click += delegate
            {
                // Subscribed before any add, so every mapping added to the record's collection
                // below raises the controller's CollectionChanged handler.
                sM_IR_InspectionRecords.TaskMediaMapping.CollectionChanged += baseController.TaskMediaMapping_CollectionChanged;
                ObservableCollection<TaskMediaMappingBO> _mLstFinalImages = new ObservableCollection<TaskMediaMappingBO>();
                // Iterates a snapshot of the selected mappings. When _mLstTaskMediaMappingBos
                // aliases the record's collection, the second add already places each pick in the
                // record.
                foreach (var _mList in new ObservableCollection<TaskMediaMappingBO>(selectedImages.Values.ToList()))
                {
                    _mLstFinalImages.Add(_mList);
                    _mLstTaskMediaMappingBos.Add(_mList);
                }
                // Only in the 2210 case is _mLstTaskMediaMappingBos a filtered copy, so only there
                // must the picks be added to the record explicitly.
                if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                {
                    if ((baseController.sM_IR_InspectionRecords.TaskTypeCode == 2210))
                    {
                        if (_mIsRework)
                        {
                            foreach (var _mListNew in _mLstFinalImages)
                            {
                                // In rework mode the new mappings are flagged Rework first. A
                                // later SetTaskMediaReferences then places them in the rework
                                // subset, not the non-rework one.
                                _mListNew.Rework = true;
                            }
                        }
                        foreach (var _mList in new ObservableCollection<TaskMediaMappingBO>(_mLstFinalImages))
                        {
                            sM_IR_InspectionRecords.TaskMediaMapping.Add(_mList);
                        }
                    }
                }
                //Upgrade Apply Logic to be Unlinked
                CameraMediaController cameraMediaController = new CameraMediaController(this);
                // Walks every mapping in the record, not only the new ones. Each one with a
                // MediaLibrary gets IsLinked false, folder 1, the current user and time. It is
                // then saved with the project id, and the returned id is stored as its
                // MediaObjectId.
                foreach (var each in sM_IR_InspectionRecords.TaskMediaMapping)
                {
                    // A mapping without a MediaLibrary is skipped. One with a MediaLibrary must
                    // also carry a ShipPartImage, since its fields are written without a further
                    // check.
                    if (each.MediaLibrary != null)
                    {
                        each.MediaLibrary.ShipPartImage.IsLinked = false;
                        each.MediaLibrary.ShipPartImage.FolderId = 1; //Set Default 1
                        each.MediaLibrary.ShipPartImage.UpdateId = DataContainer.baseController.GetUser().EmployeeId;
                        each.MediaLibrary.ShipPartImage.UpdateDate = DateTime.Now;
                        each.MediaObjectId = cameraMediaController.SaveUnlinkedImages(each.MediaLibrary.ShipPartImage, DataFlowClass.ProjectId);
                    }
                }
                /*Saving Certification Context Photos to AddPhotosTable from Detail Panel - For Saving Certification Context Photos*/
                if (isLongPress)
                {
                    (baseController as AddPhotoController).SaveAddPhotosDetails(sM_IR_InspectionRecords);
                }
                // Closes only after all saves above have returned.
                this.Finish();

            };

            // Go back only clears the current selection; the screen stays open.
            btnGoback.Click += BackBtnClick;

        }

        private void BackBtnClick(object sender, EventArgs e)
        {
            ClearSelectedImages();
        }

        /// <summary>
        /// Returns the screen to the idle state: count is 0, the normal toolbar is shown and the
        /// assigned counter is hidden. Every listBool flag is unchecked and selectedImages is
        /// emptied only when the stored adapter and its listBool exist. On the first OnResume,
        /// before LoadData has made an adapter, the dictionary is left as OnCreate created it.
        /// </summary>
        void ClearSelectedImages()
        {
            count = 0;
            IncludeToolbar.Visibility = ViewStates.Visible;
            IncludeToolbarCurrent.Visibility = ViewStates.Gone;

            if (selectedImages != null)
            {
                if (unlinkedImagesAdapter != null)
                {
                    if (unlinkedImagesAdapter.listBool != null)
                    {
                        for (int i = 0; i < unlinkedImagesAdapter.listBool.Count(); i++)
                        {
                            unlinkedImagesAdapter.listBool[i] = false;
                        }
                        selectedImages.Clear();
                    }
                }
            }
            if (unlinkedImagesAdapter != null)
            {
                unlinkedImagesAdapter.NotifyDataSetChanged();
            }
            Photosassigned.Visibility = ViewStates.Invisible;
        }



        /// <summary>
        /// Called by the tap handlers once a pick has passed the limit check, just before the
        /// mapping is added. It swaps to the selection toolbar, shows OK and the counter, and
        /// writes the new count, e.g. "1 selected" after the first pick.
        /// </summary>
        public void ImagesSelected()
        {

            IncludeToolbarCurrent.Visibility = ViewStates.Visible;
            IncludeToolbar.Visibility = ViewStates.Gone;


            ok.Visibility = ViewStates.Visible;
            ok.Visibility = ViewStates.Visible;

            count++;
            imageselected.Text = count + " " + GetString(Resource.String.selected);
            Photosassigned.Visibility = ViewStates.Visible;

        }

        /// <summary>
        /// Same selection logic as OnItemClick(int), driven by an AdapterView item click and using
        /// e.Position as the key.
        /// </summary>
        private void PerformOperation(object sender, AdapterView.ItemClickEventArgs e)
        {

            // Tap debounce: a handled tap sets isItemClicked to false, and a posted action sets it
            // back to true 250 ms later. Taps in that window only post another re-enable.
            if (isItemClicked)
            {
                UnlinkedImagesAdapter unlinkedImagesAdapter = new UnlinkedImagesAdapter(this, List_SM_ML_ShipPartImages);
                if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                {
                    // The remaining allowance is 3 minus the mappings already counted. With 1
                    // existing mapping, two picks pass and a third tap fails 2 < 2 and shows the
                    // error. If _mLstTaskMediaMappingBos is null, the lifted arithmetic yields
                    // null and the comparison is false, so no new pick is accepted.
                    if ((selectedImages?.Count < 3 - _mLstTaskMediaMappingBos?.Count && (selectedImages?.ContainsKey(e.Position) == false)))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[e.Position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[e.Position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        selectedImages.Add(e.Position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[e.Position] = true;
                        // The two counts are summed before the string is appended, e.g. 1 existing
                        // plus 2 picked gives "3/3 ". A null list makes the sum null, which
                        // concatenates as an empty string.
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);

                    }

                    else if (selectedImages.ContainsKey(e.Position))
                    {


                        // Second tap on a picked image: unchecks it, removes its mapping and
                        // lowers count. When nothing is left picked, it restores the idle toolbar
                        // and hides OK and the counter.
                        unlinkedImagesAdapter.listBool[e.Position] = false;
                        selectedImages.Remove(e.Position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        // Reached when the limit is used up. The message shows the allowance, e.g.
                        // 3 - 1 = 2 with one existing mapping.
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (3 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }
                else
                {
                    // Without a position flag the cap is 6; with 4 existing mappings, only two
                    // picks are accepted.
                    if ((selectedImages.Count < 6 - _mLstTaskMediaMappingBos?.Count)
                 && !selectedImages.ContainsKey(e.Position))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[e.Position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[e.Position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        selectedImages.Add(e.Position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[e.Position] = true;
                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                    }

                    else if (selectedImages.ContainsKey(e.Position))
                    {


                        unlinkedImagesAdapter.listBool[e.Position] = false;
                        selectedImages.Remove(e.Position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;

                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (6 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }

                unlinkedImagesAdapter.NotifyDataSetChanged();
                // Blocks further taps until the re-enable action posted below runs.
                isItemClicked = false;
            }
            // Assigned and posted on every call, including blocked taps, so each tap queues its
            // own re-enable 250 ms later.
            myAction = () =>
            {
                isItemClicked = true;
            };
            handler.PostDelayed(myAction, 250);
        }
        /// <summary>
        /// Starts true so the first tap on the grid is handled.
        /// </summary>
        bool isItemClicked = true;
        Android.OS.Handler handler;
        Action myAction;
        /// <summary>
        /// Appends to the limit collection, so later limit checks and counters include the new
        /// mapping. The mapping also lands in the record unless the collection is the 2210 filtered
        /// copy.
        /// </summary>
        public void AddImageModels(TaskMediaMappingBO value)
        {
            _mLstTaskMediaMappingBos.Add(value);
        }

        /// <summary>
        /// Replaces the entry at position in the limit collection; an index outside the collection
        /// makes the ObservableCollection indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void EditImageModel(int position, TaskMediaMappingBO value)
        {
            _mLstTaskMediaMappingBos[position] = value;
        }


        /// <summary>
        /// Closes without applying the selection; only the OK handler writes picks to the record.
        /// </summary>
        public override void OnBackPress()
        {
            base.OnBackPress();
            this.Finish();
        }

        /// <summary>
        /// Selection handler keyed by grid position. It adds a pick while the limit allows, removes
        /// it on a second tap, or shows the limit error. The same 250 ms debounce applies.
        /// </summary>
        public void OnItemClick(int position)
        {
            if (isItemClicked)
            {
                UnlinkedImagesAdapter unlinkedImagesAdapter = new UnlinkedImagesAdapter(this, List_SM_ML_ShipPartImages);
                if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                {
                    // Same allowance rule as in PerformOperation: 3 minus the counted mappings,
                    // with a null collection turning the test false.
                    if ((selectedImages?.Count < 3 - _mLstTaskMediaMappingBos?.Count && (selectedImages?.ContainsKey(position) == false)))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        selectedImages.Add(position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[position] = true;
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);
                    }

                    else if (selectedImages.ContainsKey(position))
                    {


                        unlinkedImagesAdapter.listBool[position] = false;
                        selectedImages.Remove(position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (3 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }
                else
                {
                    if ((selectedImages.Count < 6 - _mLstTaskMediaMappingBos?.Count)
                 && !selectedImages.ContainsKey(position))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        selectedImages.Add(position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[position] = true;
                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        // With a position flag absent, the text reads e.g. "5/6 " for 4 existing
                        // mappings plus 1 pick.
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                    }

                    else if (selectedImages.ContainsKey(position))
                    {


                        unlinkedImagesAdapter.listBool[position] = false;
                        selectedImages.Remove(position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;

                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (6 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }

                unlinkedImagesAdapter.NotifyDataSetChanged();
                isItemClicked = false;
            }
            myAction = () =>
            {
                isItemClicked = true;
            };
            handler.PostDelayed(myAction, 250);
        }
        /// <summary>
        /// Same selection logic, but it marks and refreshes the adapter passed by the caller, so
        /// the check state is set on that adapter's listBool.
        /// </summary>
        public void OnItemClick(int position, UnlinkedImagesAdapter unlinkedImagesAdapter)
        {
            if (isItemClicked)
            {
                if (isHull || isTank || isOtherpositions || isNonSpecCCS)
                {
                    // The key is the tapped grid position, so tapping the same image twice toggles
                    // it off through the branch below.
                    if ((selectedImages?.Count < 3 - _mLstTaskMediaMappingBos?.Count && (selectedImages?.ContainsKey(position) == false)))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        selectedImages.Add(position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[position] = true;
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);

                    }
                    else if (selectedImages.ContainsKey(position))
                    {
                        unlinkedImagesAdapter.listBool[position] = false;
                        selectedImages.Remove(position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/3 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (3 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }
                else
                {
                    if ((selectedImages.Count < 6 - _mLstTaskMediaMappingBos?.Count)
                 && !selectedImages.ContainsKey(position))
                    {
                        ImagesSelected();
                        TaskMediaMappingBO taskMediaMappingBO = new TaskMediaMappingBO();
                        taskMediaMappingBO.MediaLibrary = baseController.GetMediaLibraryBO(List_SM_ML_ShipPartImages[position].ImageId);
                        taskMediaMappingBO.MediaLibrary.ShipPartImage = List_SM_ML_ShipPartImages[position];
                        taskMediaMappingBO.MediaLibrary.ShipPartImage.IsReprPhoto = false;
                        // Stored under its position key; the OK handler later reads only the
                        // values, so the keys serve just for toggling and the listBool index.
                        selectedImages.Add(position, taskMediaMappingBO);


                        unlinkedImagesAdapter.listBool[position] = true;
                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                    }

                    else if (selectedImages.ContainsKey(position))
                    {


                        unlinkedImagesAdapter.listBool[position] = false;
                        selectedImages.Remove(position);
                        count--;

                        imageselected.Text = count + " " + GetString(Resource.String.selected);
                        Photosassigned.Visibility = ViewStates.Visible;

                        Photosassigned.Text = _mLstTaskMediaMappingBos?.Count + selectedImages.Count + "/6 " + GetString(Resource.String.assigned);
                        if (count == 0)
                        {
                            IncludeToolbarCurrent.Visibility = ViewStates.Gone;
                            IncludeToolbar.Visibility = ViewStates.Visible;
                            ok.Visibility = ViewStates.Invisible;
                            Photosassigned.Visibility = ViewStates.Invisible;
                        }


                    }
                    else
                    {
                        DialogViews dialogViews = new DialogViews(this);
                        dialogViews.ShowError(GetString(Resource.String.reach) + " "
                            + (6 - _mLstTaskMediaMappingBos?.Count) + " " + GetString(Resource.String.selectmore), false);
                    }
                }
                // Redraws the caller's adapter so the changed check mark appears.
                unlinkedImagesAdapter.NotifyDataSetChanged();
                isItemClicked = false;
            }
            // As in the other handlers, re-enables taps 250 ms after this call.
            myAction = () =>
            {
                isItemClicked = true;
            };
            handler.PostDelayed(myAction, 250);

        }
    }
}
