using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// The "Linked to IR" tab of the media screen: the project's photo folders (positional group,
    /// position, work step) as a tree. A work step folder opens its photos.
    /// </summary>
    public class MediaLinkedFragment : BaseFragment, IUpdateScreen, FolderSelectionDelegate
    {
        private Activity activity;
        private View view;
        private LinearLayout linkedFolderTree;

        public MediaLinkedFragment() { }
        public MediaLinkedFragment(Activity _activity)
        {
            activity = _activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_media_linked, container, false);
            linkedFolderTree = view.FindViewById<LinearLayout>(Resource.Id.linkedFolderTree);
            return view;
        }

        /// <summary>
        /// The tree is built again on every resume, so photos linked or deleted elsewhere show.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            LoadFolders();
        }

        private void LoadFolders()
        {
            // The report controller keeps its groups between calls, so each load takes a new one.
            Dictionary<string, object> folders = new MediaReportController(this).SetUpData();
            TreeGenerator treeGenerator = new TreeGenerator(Activity ?? activity, folders);
            treeGenerator.handler = this;
            linkedFolderTree.RemoveAllViews();
            linkedFolderTree.AddView(treeGenerator.CreateTree());
        }

        /// <summary>
        /// Reached for a folder with nothing below it: there is nothing to open.
        /// </summary>
        public void FolderSelected(FolderRowView view)
        {
        }

        public void NavigateToScreen()
        {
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

        public override void DeletePhoto()
        {
        }

        public override void OnBackBtnClick()
        {
        }
    }
}
