using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Views;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Lists the documents of the current project. A downloaded document opens in a viewer; one
    /// not downloaded yet is marked to come down with the next sync, and one already marked says so.
    /// </summary>
    [Activity(Label = "DocumentsActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DocumentsActivity : BaseActivity, IndexActivity.ItemClickListener
    {
        public bool hasClicked;
        RecyclerView _mDocumentsListView;
        DocumentAdapter _mDocumentAdapter;
        MediaLibraryController _mMediaController;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_documents);
            base.InitializeToolBar(GetString(Resource.String.Documents));
            _mMediaController = new MediaLibraryController(this);
            _mDocumentsListView = FindViewById<RecyclerView>(Resource.Id.documentsRecycler);
            _mDocumentAdapter = new DocumentAdapter(this, _mMediaController.GetProjectDocuments(DataFlowClass.ProjectId), this, _mDocumentsListView);
            _mDocumentsListView.SetAdapter(_mDocumentAdapter);
        }

        public void onRecyclerviewItemClick(View view, int position)
        {
            DocumentsBO document = _mDocumentAdapter.GetItem(position);
            if (document.ByteContent != null && document.ByteContent.Length > 0)
            {
                // The file is named by its document id and the extension of its type ("*.pdf" or
                // "pdf" give ".pdf"), which picks the viewer.
                new PDFViewer(this).OpenPDF(document.ByteContent, document.DocumentId + "." + document.DocumentType.TrimStart('*', '.'));
            }
            else if (!document.IsNextSync)
            {
                _mMediaController.SaveIsNextSync(document);
                document.IsNextSync = true;
                _mDocumentAdapter.NotifyItemChanged(position);
            }
            else
            {
                // Asked for already: its file comes with a sync.
                new DialogViews(this).ShowError(Utility.GetLocalizedString(this, "NoFileDownload"), false);
            }
        }
    }
}
