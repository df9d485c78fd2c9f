/*
 * Shows a list of documents in a RecyclerView, giving each row a file name, a size, a status and a
 * file-type icon. OnCreateViewHolder inflates a row and caches its views in a ViewHolderDoc, and
 * OnBindViewHolder fills them from the list entry at that position and wires one click handler per
 * row. A click sets a flag on the owning documents screen, then passes the row's current adapter
 * position to the item-click listener. Status text and row colour come from the entry's size, size
 * unit and sync flag, compared against values held by the media controller built in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Java.IO;

namespace Sitemaster.Droid
{
    [Activity(Label = "DocumentAdapter")]
    public class DocumentAdapter : RecyclerView.Adapter, IUpdateScreen
    {
        /// <summary>
        /// The host screen; its hasClicked flag is set on every row click.
        /// </summary>
        private DocumentsActivity context = null;
        /// <summary>
        /// Stored by reference, so the caller's later edits to this list change what the next bind
        /// shows.
        /// </summary>
        public List<DocumentsBO> _mDocumentList;
        MediaLibraryController mediaController;
        /// <summary>
        /// Used only to map a clicked row view back to its adapter position.
        /// </summary>
        private RecyclerView recyclerView;
        IndexActivity.ItemClickListener itemClickListener;
        /// <summary>
        /// Holds the last clicked position and is overwritten on each click.
        /// </summary>
        private int clickedPos;

        public DocumentAdapter(DocumentsActivity context, List<DocumentsBO> mDocumentList, IndexActivity.ItemClickListener itemClickListener,
            RecyclerView recyclerView)
        {
            this.context = context;
            this.recyclerView = recyclerView;
            this.itemClickListener = itemClickListener;
            _mDocumentList = mDocumentList;
            // The controller gets this adapter as its screen; this class reads only its MB,
            // PENDING and DOWNLOADED values, in SetStatus.
            mediaController = new MediaLibraryController(this);
        }     
     
        /// <summary>
        /// A null list counts as empty instead of throwing.
        /// </summary>
        public override int ItemCount => _mDocumentList?.Count ?? 0;

        /// <summary>
        /// Indexes the list directly, so an out-of-range position throws.
        /// </summary>
        public DocumentsBO GetItem(int position)
        { 
            return _mDocumentList[position];
        }

        /// <summary>
        /// Ids are positions, so they move with inserts and removals.
        /// </summary>
        public override long GetItemId(int position)
        {
           return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every holder comes from OnCreateViewHolder below, so this cast gives a
            // ViewHolderDoc.
            ViewHolderDoc viewHolder = holder as ViewHolderDoc;
            // Removing before adding keeps a rebound, recycled holder to one click handler;
            // without it, each bind would add one more.
            viewHolder.ItemView.Click -= RecyclerViewItemClick;
            viewHolder.ItemView.Click += RecyclerViewItemClick;
            // Tagging the row root with its holder lets code that has only the view get back to
            // the cached child views.
            viewHolder.CurrentView.Tag = viewHolder;
            viewHolder.TxtdocumentName.Text = _mDocumentList[position].FileName;
            // Example: a CalculatedSize of 5 with SizeDetails "MB" shows as "5 MB".
            viewHolder.TxtDocumentSize.Text = _mDocumentList[position].CalculatedSize.ToString() + " " + _mDocumentList[position].SizeDetails;
            // SetStatus sets the row background as well as the text, so each bind also resets the
            // colour left on a recycled row.
            SetStatus(viewHolder.CurrentView, position, viewHolder.TxtDocumentStatus);
            SetDocumentType(viewHolder.ImgDocumentType, position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated against the parent but not attached to it; the RecyclerView attaches the
            // row itself.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.DocumentListCustomRow, parent, false);
            ViewHolderDoc viewHolder = new ViewHolderDoc(itemView);
            return viewHolder;
        }

        private void RecyclerViewItemClick(object sender, EventArgs e)
        {
            // Set before the listener runs, so the screen already sees the flag while it handles
            // the click.
            context.hasClicked = true;
            // The position is read from the view at click time, so it follows inserts and removals
            // made after binding.
            clickedPos = recyclerView.GetChildAdapterPosition((View)sender);
            // GetChildAdapterPosition can return RecyclerView.NoPosition (-1) for a view that is
            // being removed, and that value is passed on unchanged.
            itemClickListener.onRecyclerviewItemClick((View)sender, clickedPos);
        }


        /// <summary>
        /// The IUpdateScreen members have empty bodies, so a call through that interface changes
        /// nothing in the list.
        /// </summary>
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

        /// <summary>
        /// Sets the icon on every bind, including the default case, so a recycled row never keeps
        /// the previous file's icon.
        /// </summary>
        private void SetDocumentType(ImageView imgDocumentType, int position)
        {
            // Types are matched as exact lowercase glob strings such as "*.pdf"; any other value,
            // including upper case, falls to the text icon.
            switch (_mDocumentList[position].DocumentType)
            {
                case "*.pdf":
                    imgDocumentType.SetImageResource(Resource.Drawable.pdf);
                    break;
                case "*.xls":
                case "*.xlsx":
                    imgDocumentType.SetImageResource(Resource.Drawable.excel);
                    break;                
                case "*.png":
                case "*.jpg":
                case "*.jpeg":
                    imgDocumentType.SetImageResource(Resource.Drawable.image);
                    break;
                case "*.doc":
                case "*.txt":
                case "*.docx":
                case "*.cs":
                    imgDocumentType.SetImageResource(Resource.Drawable.textfile);
                    break;
                case "*.ppt":
                case "*.pptx":
                    imgDocumentType.SetImageResource(Resource.Drawable.powerpoint);
                    break;              
                // Unknown types get the same icon as the text-file group.
                default:
                    imgDocumentType.SetImageResource(Resource.Drawable.textfile);
                    break;
            }
        }

        /// <summary>
        /// A second example: 2 MB with next-sync set falls to the else branch and shows downloaded
        /// on green even when the content is empty.
        /// </summary>
        public void SetStatus(View convertView, int position, TextView txtDocumentStatus)
        {
            // Read once here; every branch below sets both the status text and the background.
            var item = _mDocumentList[position];
            // Only files of 3 or more in MB units track pending state; for example, 5 MB with
            // next-sync set and empty content shows pending on white.
            if (item.CalculatedSize >= 3 && item.SizeDetails == mediaController.MB)
            {               
                // Throws when ByteContent is null.
                if (item.IsNextSync && item.ByteContent.Length == 0)
                {
                    txtDocumentStatus.Text = mediaController.PENDING;
                    convertView.SetBackgroundResource(Resource.Color.colorBackgroundWhite);
                }
                else if (item.IsNextSync && item.ByteContent.Length != 0)
                {
                    // Example: 4 MB with next-sync set and non-empty content shows downloaded on
                    // green.
                    txtDocumentStatus.Text = mediaController.DOWNLOADED;
                    convertView.SetBackgroundResource(Resource.Color.ColorDownloadedGreen);
                }
                else
                {
                    // A large file not marked for next sync shows no status.
                    txtDocumentStatus.Text = string.Empty;
                    convertView.SetBackgroundResource(Resource.Color.colorBackgroundWhite);
                }
            }
            else
            {
                // When next-sync is false here, the text is cleared and the background set to white,
                // so a recycled row does not keep the previous item's status.
                if (item.IsNextSync)
                {
                    txtDocumentStatus.Text = mediaController.DOWNLOADED;
                    convertView.SetBackgroundResource(Resource.Color.ColorDownloadedGreen);
                }
                else
                {
                    txtDocumentStatus.Text = string.Empty;
                    convertView.SetBackgroundResource(Resource.Color.colorBackgroundWhite);
                }
            }
        }

        /// <summary>
        /// Runs when the adapter is collected without an explicit dispose, and releases through the
        /// dispose path that skips managed members.
        /// </summary>
        ~DocumentAdapter()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Looks up each child view once when a row is created, so binds reuse the references instead
    /// of searching again; CurrentView is the row root that SetStatus recolours.
    /// </summary>
    public class ViewHolderDoc : RecyclerView.ViewHolder
    {
        public ImageView ImgDocumentType { get; set; }
        public TextView TxtdocumentName { get; set; }
        public TextView TxtDocumentSize { get; set; }
        public TextView TxtDocumentStatus { get; set; }
        public View CurrentView { get; set; }
        public ViewHolderDoc(View convertView) : base(convertView)
        {
            // Each id must exist in the row layout; a missing one leaves that property null and
            // the first bind that uses it throws.
            ImgDocumentType = convertView.FindViewById<ImageView>(Resource.Id.imgDocumentType);
            TxtdocumentName = convertView.FindViewById<TextView>(Resource.Id.txt_DocumentName);
            TxtDocumentSize = convertView.FindViewById<TextView>(Resource.Id.txt_documentSize);
            TxtDocumentStatus = convertView.FindViewById<TextView>(Resource.Id.txt_documentStatus);
            CurrentView = convertView;
        }
    }
}
