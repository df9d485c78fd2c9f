/*
 * Shows the current unlinked images in a three-column RecyclerView grid and lets the user select
 * them and delete them. CameraMediaController loads the list on a background thread at every
 * resume. A long press starts selection mode, and later taps toggle an image and report the
 * selection count to the host MediaActivity. Outside selection mode a tap opens
 * MediaDocumentActivity instead. lstShipPartimage, selectedImages, isSelected and the adapter's
 * listBool flags are shared state, and listBool is matched to the image list by position.
 */
using Android.App;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Microsoft.Maui.ApplicationModel.Communication;
using Sitemaster.Droid.UI.Views;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Content.Res;

namespace Sitemaster.Droid.UI.Fragments
{
    public class MediaUnlinkedFragment : BaseFragment, IUpdateScreen, UnlinkedImagesHolder.OnItemClickListener, UnlinkedImagesHolder.OnItemLongClickListener
    {
        private string FragmentName = "Unlinked Photos";
        public List<ShipPartImageBO> lstShipPartimage;
        private Activity activity;
        private RecyclerView gridView;
        private View view;
        private GridView unlinkedImages;
        private int spanCount = 3; //set grid view item
        private bool includeEdge = true;
        private int spacing = 20;
        public bool isSelected = false;
        public List<long> selectedAudios;
        private UnlinkedImagesAdapter unlinkedImagesAdapter;
        private CameraMediaController CMController;
        private MediaActivity? mediaactivity;
        private BaseController baseController;
        public List<long?> selectedImages;
        private ProgressDialogViews _progressDialogViews;
        public MediaUnlinkedFragment() { }
        /// <summary>
        /// Keeps the host activity. When the framework recreates the fragment through the
        /// parameterless constructor, OnCreateView falls back to the attached Activity instead.
        /// </summary>
        public MediaUnlinkedFragment(Activity _activity, View view)
        {
            activity = _activity;
        }

        public void NavigateToScreen()
        {
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_media_unlinked, container, false);
            // The controller is handed this fragment as its IUpdateScreen target.
            CMController = new CameraMediaController(this);

            //UI GridView to RecycleView
            gridView = view.FindViewById<RecyclerView>(Resource.Id.grid_view);

            // Fills the field only when the parameterless constructor left it null.
            activity ??= Activity;
            var mLayoutManager = new GridLayoutManager(activity, spanCount);
            gridView.SetLayoutManager(mLayoutManager);

            //Set grid view item
            GridSpacingItemDecoration itemDecoration = new GridSpacingItemDecoration(spanCount, spacing, includeEdge);
            gridView.AddItemDecoration(itemDecoration);
            // The as cast yields null when the host is some other activity type.
            mediaactivity = activity as MediaActivity;
            _progressDialogViews = new ProgressDialogViews(Activity);
            // A new list is created on each view creation, so a selection does not outlive the
            // fragment's view.
            selectedImages = new List<long?>();
            return view;
        }
        /// <summary>
        /// Compares every loaded image with every selected id. For example, 3 images and 2 selected
        /// ids make 6 comparisons and 2 controller calls. Each matching image is marked deleted,
        /// has its data cleared, and is stamped with the current user's employee id and the local
        /// time before it goes to the controller. Afterwards selection mode ends and the grid
        /// reloads without the deleted items.
        /// </summary>
        public override void DeletePhoto()
        {
            for (int i = 0; i < lstShipPartimage.Count; i++)
            {
                for (int j = 0; j < selectedImages.Count; j++)
                {

                    {
                        if (lstShipPartimage[i].ImageId == selectedImages[j])
                        {
                            lstShipPartimage[i].IsDeleted = true;
                            lstShipPartimage[i].ImageData = null;
                            lstShipPartimage[i].UpdateId = DataContainer.baseController.GetUser().EmployeeId;
                            lstShipPartimage[i].UpdateDate = DateTime.Now;
                            CMController.DeleteUnlinkedImages(lstShipPartimage[i]);
                        }
                    }
                }
            }
            isSelected = false;
            selectedImages.Clear();
            LoadDataAsync();
        }
        public override void OnResume()
        {
            base.OnResume();
            // Reloads on every resume, so the grid is refreshed after returning from
            // MediaDocumentActivity.
            LoadDataAsync();
        }

        /// <summary>
        /// Builds a new adapter on each load and wires both click listeners to this fragment. It
        /// then sets listBool for every position whose image id is still in selectedImages, so
        /// highlighting survives a reload. Any exception is caught and dropped, which leaves the
        /// previous adapter in place.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                // This await has no ConfigureAwait, so the adapter work below resumes on the UI
                // context. The ConfigureAwait(false) inside PrepareDataAsync affects only its own
                // empty continuation.
                await PrepareDataAsync();
                UnlinkedImagesAdapter adapter = new UnlinkedImagesAdapter(activity, lstShipPartimage);
                adapter.SetOnItemClickListener(this);
                adapter.SetOnItemLongClickListener(this);
                gridView.SetAdapter(adapter);
                if (adapter != null)
                {
                    var recyclerView = gridView.GetAdapter();
                    adapter.images = lstShipPartimage;
                    if(selectedImages != null && adapter.images != null)
                    {
                        for(int i =0; i < adapter.images.Count; i++)
                        {
                            for(int j = 0; j < selectedImages.Count; j++)
                            {
                                if(selectedImages[j].Value == adapter.images[i].ImageId)
                                {
                                    // listBool is indexed by the same positions as images.
                                    adapter.listBool[i] = true;
                                    // One match is enough to mark a position.
                                    break;
                                }
                            }
                        }
                    }
                    adapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            { }
        }
        private async Task PrepareDataAsync()
        {
            // Runs the controller query on the thread pool and replaces the shared image list when
            // it finishes.
            await Task.Run(() =>
            {
                lstShipPartimage = CMController.GetUnlinkedImages(null);
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// Leaves selection mode and reloads, so the grid redraws with no items marked.
        /// </summary>
        public override void OnBackBtnClick()
        {
            selectedImages.Clear();
            isSelected = false;
            LoadDataAsync();
        }

        public void PopulateData(object obj)
        {
        }
        public void ShowDialog(object obj)
        {
        }

        public void ShowError(object obj)
        {
        }

        public void ShowSuccess(object obj)
        {
        }

        public override void OnScreenVisible()
        {
        }

        /// <summary>
        /// In selection mode a tap toggles the image's id in selectedImages and its listBool flag,
        /// then reports the new count. Outside selection mode it opens the viewer with the grid
        /// position and this fragment's name.
        /// </summary>
        public void OnItemClick(int position, UnlinkedImagesAdapter unlinkadapter)
        {
            if (isSelected && selectedImages.Count > 0)
            {
                if (!selectedImages.Contains(lstShipPartimage[position].ImageId))
                {
                    selectedImages.Add(lstShipPartimage[position].ImageId);
                    mediaactivity.OnSelectionOfUnlinkedImages(this, selectedImages.Count);
                    unlinkadapter.listBool[position] = true;
                }
                else
                {
                    unlinkadapter.listBool[position] = false;
                    selectedImages.Remove(lstShipPartimage[position].ImageId);
                    mediaactivity.OnSelectionOfUnlinkedImages(this, selectedImages.Count);
                }
                unlinkadapter.NotifyDataSetChanged();
            }
            else
            {
                var intent = new Intent(Activity, typeof(MediaDocumentActivity));
                intent.PutExtra("FragmentId", FragmentName);
                intent.PutExtra("ImageRes", position);
                StartActivity(intent);
            }
            // Also runs after a toggle that removed the last id. For example, deselecting the only
            // selected image reports 0 twice and turns selection mode off.
            if (selectedImages == null || selectedImages.Count == 0)
            {
                isSelected = false;
                mediaactivity.OnSelectionOfUnlinkedImages(this, selectedImages.Count);
            }
        }

        /// <summary>
        /// Refreshes the list synchronously so that position indexes the current data. Only the
        /// first long press starts selection; while selection mode is on, further long presses
        /// change nothing.
        /// </summary>
        public void OnItemLongClick(int position, UnlinkedImagesAdapter unlinkadapter, UnlinkedImagesHolder holder)
        {
            lstShipPartimage = CMController.GetUnlinkedImages(null);
            if (selectedImages == null)
            {
                selectedImages = new List<long?>();
            }
            if (!isSelected)
            {
                isSelected = true;
                selectedImages.Add(lstShipPartimage[position].ImageId);
                mediaactivity.OnSelectionOfUnlinkedImages(this, selectedImages.Count);
                unlinkadapter.listBool[position] = true;
                unlinkadapter.NotifyDataSetChanged();
            }
        }
    }
}
