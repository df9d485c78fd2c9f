/*
 * Shows a project's site specs and jot specs in two lists, opens a row's PDF in an external
 * viewer, and lets the user issue a spec that is in Customer Review from a swipe button. At
 * startup it finds the two RecyclerViews, builds row lists from the controller's menu for
 * DataFlowClass.ProjectId, wires the adapters and attaches the swipe helper. A row tap fetches the
 * PDF bytes and checks write permission. It then saves the bytes under the app's storage, unless a
 * file with identical bytes is already there, and launches a viewer intent. The issue dialog keeps
 * its choices in fields set by spinner and text listeners, validates them when the issue button is
 * pressed, saves through the controller and reloads both lists.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using AlertDialog = Android.App.AlertDialog;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Utility;
using Environment = Android.OS.Environment;
using Google.Android.Material.Navigation;
using Path = System.IO.Path;
using Android.Util;
using GC = Android.Graphics.Color;
using Orientation = Android.Widget.Orientation;
using static System.Net.Mime.MediaTypeNames;
using SwipeMenuDemo.SwipeToMore;
using Application = Android.App.Application;
using Sitemaster.Droid.UI;
using Sitemaster.Models;
using Sitemaster.Controllers;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Droid.UI.Fragments;
using Sitemaster.Droid.Utils;
using Sitemaster.Constants;
using Sitemaster.Interfaces;
using File = Java.IO.File;
using Sitemaster.DataBase;
using Sitemaster.Droid.UI.Views;

namespace Sitemaster.Droid
{
    /// <summary>
    /// Activity that lists a project's site specs and jot specs. It also serves as the row type for
    /// both lists: each row is a SpecView holding SpecName, Status and sSiteSpecID.
    /// </summary>
    [Activity(Label = "SpecViewActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SpecView :BaseActivity, SwipeHelper.UnderlayButtonClickListener , SpecView.ItemClickListenerSiteSpec

        
    {
        NavigationView navigationView;
        /// <summary>
        /// specListView holds site spec rows and jotspecListView holds jot spec rows. Both must be
        /// found before LoadSiteSpecMenu runs.
        /// </summary>
        public RecyclerView specListView, jotspecListView;
        EditText edtHours, edtMinutes;
        TextView txtDateTime;
        HourAndMinutes hoursandmins;
        DefaultStartTime defaultStartTime;
        EditText edtotherFreeText;
        LinearLayout layoutOtherCustomerName;
        private List<SiteSpecMenuBO> siteSpecMenu;
        private SiteSpecController siteSpecController;
        private List<SMMobProjectMembersBO> sCompanylist;
        private List<SM_SYS_ReferenceCodes> sAppdRecvList;
        private SMCompanyMasterBO companyDetails;
        /// <summary>
        /// Reused for every issue: SiteSpecBOMethod overwrites its fields each time before it is
        /// saved.
        /// </summary>
        private SiteSpecIssuedBO issueSpec = new SiteSpecIssuedBO();
        /// <summary>
        /// Row lists for the two RecyclerViews. The same list objects are handed to the adapters
        /// and to the swipe helper, so LoadSiteSpecMenu refills them in place with Clear and Add
        /// instead of replacing them.
        /// </summary>
        public List<SpecView> specData = new List<SpecView>();
        List<SpecView> jotSpecData = new List<SpecView>();
        Spinner spinnerSiteSpec, spinnerCustomerName;
        CheckBox checkboxSignatureFlag;
        string othersText = string.Empty;
        /// <summary>
        /// Name of the PDF being saved. The row click handlers set it and DownloadPDF reads it.
        /// </summary>
        string fileName = string.Empty;
        /// <summary>
        /// Id of the chosen approval reference code. 0 means the placeholder entry is selected,
        /// which blocks issuing.
        /// </summary>
        private long referenceCodeId = 0;
        /// <summary>
        /// Customer chosen in the dialog: 0 for nothing chosen, -1 for the Other entry, otherwise
        /// the member's PersonId.
        /// </summary>
        private long CustomerId = 0;
        /// <summary>
        /// Site spec picked by the last accepted swipe. It is written into issueSpec.Id on save.
        /// </summary>
        private long siteSpecId = 0;
        /// <summary>
        /// True while the Other customer entry is selected. In that case a typed name is required
        /// instead of CustomerId.
        /// </summary>
        private bool sCompany = false;
        /// <summary>
        /// Row properties, set on the SpecView instances that LoadSiteSpecMenu builds as list rows.
        /// </summary>
        public string SpecName { get; set; }
        public string Status { get; set; }
        public long sSiteSpecID { get; set; }
        /// <summary>
        /// Bytes of the PDF from the last accepted row tap, kept so OnRequestPermissionsResult can
        /// save them after the permission prompt returns.
        /// </summary>
        private byte[] pdfDataCommon;
        private int position = 0;
        /// <summary>
        /// Directory used to save and look up PDFs. DownloadPDF resets it before each save, so the
        /// value from OnCreate only matters until the first download.
        /// </summary>
        public string fileStorePath;
        private SpecViewAdapter itemAdapterSiteSpec;
        private SpecViewAdapter itemAdapterJotSpec;
        /// <summary>
        /// Passed to each adapter's constructor. LoadAdapterData leaves it true after creating the
        /// jot adapter.
        /// </summary>
        public bool isJotSpec;
        /// <summary>
        /// Gate for row taps: a tap handler only acts when this is true and then sets it to false,
        /// so each true value allows one download. It starts as null, and taps are ignored in that
        /// state.
        /// </summary>
        public bool? hasClicked = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            siteSpecController = new SiteSpecController(this);
            SetContentView(Resource.Layout.specview);
            // SdkInt above 29 means Android 11 or later, which uses the public Downloads folder;
            // older versions use the app's own external files directory. An unavailable directory
            // leaves an empty path.
            if ((int)Android.OS.Build.VERSION.SdkInt > 29)
            {
                fileStorePath = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads)?.ToString() ?? "";
            }
            else
            {
                fileStorePath = GetExternalFilesDir(null)?.ToString() ?? "";
            }
            // The order matters. The views are looked up before LoadSiteSpecMenu reads
            // specListView, and the row lists are filled before the adapters are built. The swipe
            // helper is attached last because it takes itemAdapterSiteSpec, which is null until
            // LoadAdapterData runs.
            FindAllViewOfSS();
            LoadSiteSpecMenu();
            LoadAdapterData();
            SwipeListViewInitialize();
        }
        /// <summary>
        /// Rebuilds both row lists from the controller's menu for the current project. Each menu
        /// item adds one site spec row, so specData positions match siteSpecMenu indexes, which
        /// onSwipeButtonClick relies on. A jot row is added only when the item has a jot spec name,
        /// so jot positions can differ.
        /// </summary>
        private void LoadSiteSpecMenu()
        {
            specData.Clear();
            jotSpecData.Clear();
            siteSpecMenu = siteSpecController.GetSiteSpecMenuDetails(DataFlowClass.ProjectId);
            foreach (var itemMenu in siteSpecMenu)
            {
                // Specs issued from the device are shown as Pending Issuance. Because that is not
                // Customer Review, such rows get no ISSUE swipe button and onSwipeButtonClick
                // ignores them. The status is changed on the menu item itself.
                if (itemMenu.IssuedByMobile)
                {
                    itemMenu.ReviewStatus = "Pending Issuance";
                }
                specData.Add(new SpecView() { SpecName = itemMenu.SiteSpecFullName, Status = itemMenu.ReviewStatus, sSiteSpecID = itemMenu.SiteSpecId });
                if (!string.IsNullOrEmpty(itemMenu.JotSpecFullName))
                {
                    // Jot spec rows always show the issued status text, whatever the menu item's
                    // review status is.
                    jotSpecData.Add(new SpecView() { SpecName = itemMenu.JotSpecFullName, Status = GetString(Resource.String.issued_status), sSiteSpecID = itemMenu.SiteSpecId });
                }

            }
            // specListView must already be found here, since setListViewHeight calls GetAdapter on
            // it.
            setListViewHeight(specListView);
            InitializeToolBar(GetString(Resource.String.sitespec), null, false);
            SiteSpecSwipeListViewInitialize();
        }
        /// <summary>
        /// Adds the left swipe to the site spec list only; jot rows have no swipe action. The
        /// activity is passed both as context and as the button listener, so taps on ISSUE reach
        /// onSwipeButtonClick.
        /// </summary>
        private void SwipeListViewInitialize()
        {
           SwipeHelperSpecChild sc = new SwipeHelperSpecChild(0, ItemTouchHelper.Left, this, itemAdapterSiteSpec,specListView, this, specData);
            sc.attachToRecyclerView(specListView);
        }
        /// <summary>
        /// The first call adds the dividers and builds both adapters. Later calls, such as after a
        /// successful issue, reuse the existing adapters, point them at the row lists and refresh
        /// them.
        /// </summary>
        private void LoadAdapterData()
        {
            if (itemAdapterSiteSpec == null)
            {
                specListView?.AddItemDecoration(new DividerItemDecoration(specListView.Context, DividerItemDecoration.Vertical));
                jotspecListView?.AddItemDecoration(new DividerItemDecoration(jotspecListView.Context, DividerItemDecoration.Vertical));
                // isJotSpec is switched before each adapter is created, so the site adapter gets
                // false and the jot adapter gets true.
                isJotSpec = false;
                itemAdapterSiteSpec = new SpecViewAdapter(specData, this, specListView, this, isJotSpec);
                itemAdapterSiteSpec.NotifyDataSetChanged();
                specListView?.SetAdapter(itemAdapterSiteSpec);
                isJotSpec = true;
                itemAdapterJotSpec = new SpecViewAdapter(jotSpecData, this, jotspecListView, this, isJotSpec);
                itemAdapterJotSpec.NotifyDataSetChanged();
                jotspecListView?.SetAdapter(itemAdapterJotSpec);
            }
            else
            {
                // This branch expects both RecyclerViews to already hold a SpecViewAdapter from
                // the first call.
                var adapSpec = (specListView.GetAdapter() as SpecViewAdapter);
                adapSpec.dataListItem = specData;
                adapSpec.NotifyDataSetChanged();

                var adapJot = (jotspecListView.GetAdapter() as SpecViewAdapter);
                adapJot.dataListItem = jotSpecData;
                adapJot.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Handles a tap on a site spec row. It looks up the spec id at that position, fetches its
        /// PDF bytes and file name from the controller, and stops with an error dialog when there
        /// are no bytes.
        /// </summary>
        public void onRecyclerviewSpecItemClick(View view, int position)
        {
            if (hasClicked == true)
            {
                hasClicked = false;
                var sSpecID = specData[position].sSiteSpecID;
                // The bytes are also kept in pdfDataCommon for OnRequestPermissionsResult, in case
                // a permission prompt interrupts the download.
                pdfDataCommon = null;
                var pdfData = siteSpecController.GetSiteSpecPDFBySystemID(sSpecID);
                pdfDataCommon = pdfData;
                var specFileName = siteSpecController.GetSiteSpecPDFFileName(sSpecID);
                if (pdfData == null)
                {
                    var viewDialog = new DialogViews(this);
                    viewDialog.ShowPdfDownloadError(Utility.GetLocalizedString(this, "NoFileDownload"));
                    return;
                }
                // An empty array is handled the same way as null.
                if (pdfData.Length == 0)
                {
                    var viewDialog = new DialogViews(this);
                    viewDialog.ShowPdfDownloadError(Utility.GetLocalizedString(this, "NoFileDownload"));
                    return;
                }
                // The suffix is only the millisecond part of the current UTC time, 0 to 999. For
                // example, a spec file named Plan saved at 10:15:02.042 becomes Plan_42.pdf.
                fileName = $"{specFileName}_{DateTime.UtcNow.Millisecond.ToString()}.pdf";
                CheckStoragePermission(pdfData);
            }
        }

        /// <summary>
        /// Same flow as onRecyclerviewSpecItemClick, but the position indexes jotSpecData and the
        /// bytes and file name come from the jot spec controller calls.
        /// </summary>
        public void onRecyclerviewJotItemClick(View view, int position)
        {
            if (hasClicked == true)
            {
                hasClicked = false;
                var sSpecID = jotSpecData[position].sSiteSpecID;
                pdfDataCommon = null;
                var pdfData = siteSpecController.GetJotSiteSpecPDFBySystemID(sSpecID);
                pdfDataCommon = pdfData;
                var specFileName = siteSpecController.GetJotSpecPDFFileName(sSpecID);
                if (pdfData == null)
                {
                    var viewDialog = new DialogViews(this);
                    viewDialog.ShowPdfDownloadError(Utility.GetLocalizedString(this, "NoFileDownload"));
                    return;
                }
                if (pdfData.Length == 0)
                {
                    var viewDialog = new DialogViews(this);
                    viewDialog.ShowPdfDownloadError(Utility.GetLocalizedString(this, "NoFileDownload"));
                    return;
                }
                fileName = $"{specFileName}_{DateTime.UtcNow.Millisecond.ToString()}.pdf";
                CheckStoragePermission(pdfData);
            }
        }
        /// <summary>
        /// On API 23 and later, it downloads at once if WRITE_EXTERNAL_STORAGE is granted.
        /// Otherwise it asks for the permission with request code 512 and leaves the save to
        /// OnRequestPermissionsResult. Older versions grant the permission at install, so the file
        /// is saved directly.
        /// </summary>
        private void CheckStoragePermission(byte[] bytesPDF)
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                if (ContextCompat.CheckSelfPermission(this, "android.permission.WRITE_EXTERNAL_STORAGE").Equals(Android.Content.PM.Permission.Granted))
                {
                    DownloadPDF(bytesPDF);
                }
                else
                {
                    RequestPermissions(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, 512);
                }
            }
            else
            {
                DownloadPDF(bytesPDF);
            }
        }
        /// <summary>
        /// Continues a download only for the storage permission request with code 512. It uses the
        /// bytes kept in pdfDataCommon because the original tap handler has already returned.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (permissions.Count() > 0 && permissions[0] == "android.permission.WRITE_EXTERNAL_STORAGE")
            {
                if (requestCode == 512)
                {
                    DownloadPDF(pdfDataCommon);
                }
            }
        }
        /// <summary>
        /// Saves the bytes and opens them. The file is first written to the user profile folder
        /// under fileName and read back, then the viewer type is taken from the controller by the
        /// file's extension, and then a target directory is chosen.
        /// </summary>
        public void DownloadPDF(byte[] bytesPDF)
        {
            string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), fileName);
            System.IO.File.WriteAllBytes(folder, bytesPDF);
            byte[] bytesFiles = System.IO.File.ReadAllBytes(folder);
            var extState = Environment.ExternalStorageState;
            string externalPath;
            string applicationName = string.Empty;
            string strAbsoluteUrl = Path.GetExtension(folder);
            // This value is used as the intent's data type when the file is opened.
            applicationName = siteSpecController.GetFileExtension(strAbsoluteUrl);
            try
            {
                // Above Android 10 the file goes in a Media subfolder of the app's external files
                // directory, created if missing; otherwise it goes in that directory itself.
                // Either way fileStorePath is overwritten, and IsFileExists then scans it.
                if (Build.VERSION.SdkInt > BuildVersionCodes.Q)
                {
                    Java.IO.File mediaStorageDir = new Java.IO.File(Application.Context.GetExternalFilesDir(null)?.ToString() + "/Media");
                    if (!mediaStorageDir.Exists())
                    {
                        mediaStorageDir.Mkdir();
                    }
                    fileStorePath = mediaStorageDir.Path;
                }
                else
                {
                    fileStorePath = GetExternalFilesDir(null)?.ToString() ?? "";
                }
                externalPath = Path.Combine(fileStorePath, fileName);
                // If a file with the same bytes is already in the folder, IsFileExists opens that
                // one and nothing new is written. So opening the same PDF twice does not create a
                // second copy, despite the different millisecond suffix.
                bool data = IsFileExists(bytesFiles, applicationName, externalPath);
                if (!data)
                {
                    System.IO.File.WriteAllBytes(externalPath, bytesFiles);
                    ReadSelectedPDFFile(externalPath, applicationName);
                }
            }
            catch (Exception e)
            {
                // Any failure while choosing the folder, writing or opening is reported to the
                // user as a storage permission problem.
                Console.WriteLine("pp" + e.Message);
                var viewDialog = new DialogViews(this);
                viewDialog.ShowError(Utility.GetLocalizedString(this, "StoragePermission"), false);
            }
        }
        /// <summary>
        /// Scans every file in fileStorePath, reading each fully into memory and comparing its
        /// contents with the PDF bytes. On the first match it opens that file and returns true; a
        /// missing folder or no match returns false.
        /// </summary>
        private bool IsFileExists(byte[] bytesPDF, string application, string externalPath)
        {
            string FileStorePath = fileStorePath;
            if (Directory.Exists(FileStorePath))
            {
                string[] fileEntries = Directory.GetFiles(FileStorePath);
                foreach (string file in fileEntries)
                {
                    string fileNames = Path.GetFileName(file);
                    string desPath = Path.Combine(fileStorePath, fileNames);
                    byte[] bytesFiles = System.IO.File.ReadAllBytes(desPath);
                    if (bytesFiles.SequenceEqual(bytesPDF))
                    {
                        ReadSelectedPDFFile(desPath, application);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Opens the saved file in whatever app handles the given type. A failed StartActivity, for
        /// example when no app handles it, shows an error dialog; other failures are only logged.
        /// </summary>
        private void ReadSelectedPDFFile(string externalPath, string application)
        {
            try
            {
                Java.IO.File filePdf = new Java.IO.File(externalPath);
                filePdf.SetReadable(true);
                Context mContext = Application.Context;
                Intent intent = null;
                Android.Net.Uri path;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // From Android 7 a content URI from the FileProvider is needed, together
                    // with the read grant flag. The authority string must match the provider
                    // declared for the app.
                    path = FileProvider.GetUriForFile(this, mContext.PackageName + ".my.package.name.provider", filePdf);
                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(path, application);
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission);
                    try
                    {
                        StartActivity(intent);
                    }
                    catch (Exception)
                    {
                        var viewDialog = new DialogViews(this);
                        viewDialog.ShowError(Utility.GetLocalizedString(this, "SomethingWrong"), false);
                    }
                }
                else
                {
                    // Before Android 7 a plain file URI is allowed. The intent is started from the
                    // application context, which needs NewTask because that context is not an
                    // activity.
                    path = Android.Net.Uri.FromFile(filePdf);
                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(path, application);
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);
                    try
                    {
                        mContext.StartActivity(intent);
                    }
                    catch (Exception)
                    {
                        var viewDialog = new DialogViews(this);
                        viewDialog.ShowError(Utility.GetLocalizedString(this, "SomethingWrong"), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message ?? "");
            }
        }
        private void FindAllViewOfSS()
        {
            specListView = FindViewById<RecyclerView>(Resource.Id.spec_list_view);
            jotspecListView = FindViewById<RecyclerView>(Resource.Id.jot_spec_list_view);
        }
        /// <summary>
        /// Fills the dialog's two spinner sources. Customers are the project members with a
        /// non-empty name, plus a select placeholder at index 0 and an Other entry with CompanyId
        /// 999999 at the end, so 3 members give 5 entries with Other at index 4. Approvals are the
        /// issued reference codes with a select placeholder at index 0.
        /// </summary>
        private void SetDropDownvalues()
        {
            sCompanylist = siteSpecController.GetSiteSpecProjectMembersDetails(DataFlowClass.ProjectId).Where(x => !string.IsNullOrEmpty(x.Name)).ToList();
            sCompanylist.Insert(0, new SMMobProjectMembersBO() { Name = GetString(Resource.String.select_company), CompanyId = 0 });
            sCompanylist.Insert(sCompanylist.Count, new SMMobProjectMembersBO() { Name = GetString(Resource.String.other), CompanyId = 999999 });
            companyDetails = siteSpecController.GetSiteSpecCompanyDetails(DataFlowClass.ProjectId);
            sAppdRecvList = siteSpecController.GetSiteSpecIssuedReferenceCode();
            sAppdRecvList.Insert(0, new SM_SYS_ReferenceCodes() { Value = GetString(Resource.String.select) });
        }
        private void SiteSpecSwipeListViewInitialize()
        {
        }
        /// <summary>
        /// Builds and shows the issue dialog: it loads the spinner data, binds the spinners and
        /// time controls, and hooks the cancel and issue buttons. The listeners write into
        /// referenceCodeId, CustomerId, sCompany and the time fields, which the issue button reads
        /// back.
        /// </summary>
        private void IssueSiteSpec()
        {
            SetDropDownvalues();
            View promptsView = LayoutInflater.From(this).Inflate(Resource.Layout.dialog_issue_sitespec, null);
            AlertDialog.Builder builderdialog = new AlertDialog.Builder(this);
            builderdialog.SetView(promptsView);

            // Create the alert dialog
            var alert = builderdialog.Create();
            alert.Window.SetBackgroundDrawableResource(Resource.Color.gray);
            hoursandmins = new HourAndMinutes();
            defaultStartTime = new DefaultStartTime();

            Button btnIssueSiteSpec = promptsView.FindViewById<Button>(Resource.Id.btnSelect);
            Button btnCancel = promptsView.FindViewById<Button>(Resource.Id.btnCancel);
            edtotherFreeText = promptsView.FindViewById<EditText>(Resource.Id.edit_others);
            TextView lblSiteSpec = promptsView.FindViewById<TextView>(Resource.Id.lblSiteSpec);
            checkboxSignatureFlag = promptsView.FindViewById<CheckBox>(Resource.Id.checkboxSignatureFlag);
            spinnerSiteSpec = promptsView.FindViewById<Spinner>(Resource.Id.spinnerSiteSpec);
            spinnerCustomerName = promptsView.FindViewById<Spinner>(Resource.Id.spinnerCustomerName);
            layoutOtherCustomerName = promptsView.FindViewById<LinearLayout>(Resource.Id.layoutOtherCustomerName);
            var companyName = siteSpecController.GetBuyingCompany(DataFlowClass.ProjectId);
            lblSiteSpec.Text = $"{GetString(Resource.String.issue_site_spec)} {companyName} {"at"}";
            SpinnerAdaptor approveRecvdAdapter = new SpinnerAdaptor(sAppdRecvList, this);
            spinnerSiteSpec.Adapter = approveRecvdAdapter;
            SpinnerSiteSpecListener();

            //Spinner Customer
            var adapter = new CompanyAdapter(this.sCompanylist);
            spinnerCustomerName.Adapter = adapter;
            SpinnerCustomerNameListener(edtotherFreeText);
            SetSiteSpecIssueTime(promptsView);

            //Button btn Cancel to Close
            btnCancel.Click += delegate
            {
                DismissAlert(alert);
            };

            IssueBTNClickListener(btnIssueSiteSpec, alert);

            alert.Show();
        }
        private void DismissAlert(AlertDialog alert)
        {
            if (alert != null && alert.IsShowing)
            {
                alert.Dismiss();
            }
        }
        /// <summary>
        /// Checks in this order and stops at the first failure: an approval is chosen, a customer
        /// is chosen unless Other is selected, and a name is typed when Other is selected. It then
        /// builds the issue time and rejects a future time before saving.
        /// </summary>
        private void IssueBTNClickListener(Button btnIssueSiteSpec, AlertDialog alert)
        {
            btnIssueSiteSpec.Click += delegate
            {
                View promptsView = LayoutInflater.Inflate(Resource.Layout.dialog_issue_sitespec, null);
                DialogViews viewDialog = new DialogViews(this);
                if (referenceCodeId == 0)
                {
                    viewDialog.ShowError(GetString(Resource.String.other_approver), false);
                    return;
                }
                if (!(sCompany == true) && CustomerId == 0)
                {
                    viewDialog.ShowError(GetString(Resource.String.Select_Customer_Name), false);
                    return;
                }
                if (string.IsNullOrEmpty(edtotherFreeText.Text.ToString()) && sCompany == true)
                {
                    viewDialog.ShowError(GetString(Resource.String.Other_Enter_Customer_name), false);
                    return;
                }
                // Blank hour or minute fields are written back as 00 before parsing, so a blank
                // field counts as zero.
                edtHours.Text = string.IsNullOrEmpty(edtHours.Text) ? "00" : edtHours.Text;
                edtMinutes.Text = string.IsNullOrEmpty(edtMinutes.Text) ? "00" : edtMinutes.Text;
                var time = new TimeSpan(int.Parse(edtHours.Text), int.Parse(edtMinutes.Text), 0);
                // The date text and the time span are joined and parsed with the current culture.
                // For hours 9 and minutes 5 the time part is 09:05:00, so the date text must be in
                // a format Convert.ToDateTime accepts.
                DateTime IsuedDateTime = Convert.ToDateTime($"{txtDateTime.Text} {time.ToString()}");
                if (IsuedDateTime > DateTime.Now)
                {
                    viewDialog.ShowError(GetString(Resource.String.Issue_SiteSpec_Datevalidation), false);
                    return;
                }
                SiteSpecBOMethod(IsuedDateTime);
                // On success the dialog closes and both lists are rebuilt from the controller; on
                // failure the dialog stays open with an error.
                if (siteSpecController.SaveIssueSiteSpec(issueSpec))
                {
                    DismissAlert(alert);
                    LoadSiteSpecMenu();
                    LoadAdapterData();
                }
                else
                {
                    viewDialog.ShowError(GetString(Resource.String.issue_sitespecerror), false);
                }
            };
        }
        /// <summary>
        /// Copies the dialog state into the shared issueSpec. issueDate comes from the date text
        /// alone, while issueTime holds the combined date and time. For the Other customer,
        /// CustomerRepName is -1 and the typed name goes in CustomerRepNameFreeText.
        /// </summary>
        private void SiteSpecBOMethod(DateTime IsuedDateTime)
        {
            issueSpec.Id = siteSpecId;
            issueSpec.issueDate = Convert.ToDateTime(txtDateTime.Text);
            issueSpec.issueTime = Convert.ToDateTime(IsuedDateTime);
            issueSpec.ClientCurrentDateTimeUTC = DateTime.UtcNow;
            issueSpec.IssuedByMobile = true;
            issueSpec.CustomerRepName = CustomerId;
            issueSpec.CustomerApproval = referenceCodeId;
            issueSpec.CustomerRepNameFreeText = edtotherFreeText.Text;
            issueSpec.AbsoluteUrl = string.Empty;
            // SignatureFlag follows the checkbox on every issue.
            issueSpec.SignatureFlag = checkboxSignatureFlag.Checked;
        }

        /// <summary>
        /// Keeps CustomerId, sCompany and the Other name box in step with the customer spinner.
        /// Other shows the free-text box and sets CustomerId to -1. An entry whose PersonId is 0
        /// resets to no selection, and any other member sets CustomerId from its PersonId. Leaving
        /// Other hides the box and clears the typed name.
        /// </summary>
        private void SpinnerCustomerNameListener(EditText edtOtherFreeText)
        {
            spinnerCustomerName.ItemSelected += (sender, e) =>
            {
                if (sCompanylist[e.Position].CompanyId == 999999)
                {
                    CustomerId = -1;
                    layoutOtherCustomerName.Visibility = ViewStates.Visible;
                    sCompany = true;
                }
                else
                {
                    if (sCompanylist[e.Position].PersonId == 0)
                    {
                        sCompany = false;
                        CustomerId = 0;
                        layoutOtherCustomerName.Visibility = ViewStates.Gone;
                        edtOtherFreeText.Text = string.Empty;
                        return;
                    }
                    else
                    {
                        sCompany = false;
                        // PersonId goes through Convert.ToInt32, so it must fit in an int.
                        CustomerId = Convert.ToInt32(sCompanylist[e.Position].PersonId);
                        layoutOtherCustomerName.Visibility = ViewStates.Gone;
                        edtOtherFreeText.Text = string.Empty;
                    }
                }

            };
        }
        /// <summary>
        /// The placeholder is recognised by its text matching the select string; any other entry
        /// supplies its ReferenceCodeId.
        /// </summary>
        private void SpinnerSiteSpecListener()
        {
            spinnerSiteSpec.ItemSelected += (sender, e) =>
            {
                if (sAppdRecvList[e.Position].Value == GetString(Resource.String.select))
                {
                    referenceCodeId = 0;
                }
                else
                {
                    referenceCodeId = sAppdRecvList[e.Position].ReferenceCodeId;
                }
            };
        }

        /// <summary>
        /// Binds the dialog's date and time controls, sets their defaults and then hooks the
        /// handlers. The defaults are set before TextChanged is hooked, so filling them does not
        /// run ChangesDetected.
        /// </summary>
        private void SetSiteSpecIssueTime(View dialogView)
        {
            Button btnOpenCalandar = dialogView.FindViewById<Button>(Resource.Id.btnOpenCalandar);
            Button btnTimeMinAdd = dialogView.FindViewById<Button>(Resource.Id.btnTimeMinAdd);
            Button btnTimeHourMinus = dialogView.FindViewById<Button>(Resource.Id.btnTimeHourMinus);
            Button btnTimeHoursAdd = dialogView.FindViewById<Button>(Resource.Id.btnTimeHoursAdd);
            Button btnTimeMinutesMinus = dialogView.FindViewById<Button>(Resource.Id.btnTimeMinutesMinus);
            edtHours = dialogView.FindViewById<EditText>(Resource.Id.edit_hours);
            edtMinutes = dialogView.FindViewById<EditText>(Resource.Id.edit_minutes);
            txtDateTime = dialogView.FindViewById<TextView>(Resource.Id.txt_date);
            SetDefaultStartTime();
            btnOpenCalandar.Click += OpenCalandar;
            // The buttons with ids btnTimeMinAdd and btnTimeHourMinus go to btnDurationTime_Click,
            // which changes the hour field. btnTimeHoursAdd and btnTimeMinutesMinus go to
            // BtnTimeMinutes_Click, which changes hours and minutes together.
            btnTimeMinAdd.Click += btnDurationTime_Click;
            btnTimeHourMinus.Click += btnDurationTime_Click;
            btnTimeHoursAdd.Click += BtnTimeMinutes_Click;
            btnTimeMinutesMinus.Click += BtnTimeMinutes_Click;
            edtHours.TextChanged += EditHoursChanged;
            edtMinutes.TextChanged += EditMinutesChanged;
        }
        /// <summary>
        /// Both text handlers set a placeholder hint when their field is emptied, then re-check
        /// both fields.
        /// </summary>
        private void EditMinutesChanged(object sender, TextChangedEventArgs e)
        {
            if (edtMinutes.Text.Length > 0)
            {
                ChangesDetected();
            }
            else
            {
                edtMinutes.Hint = "MM";
                ChangesDetected();
            }
        }
        private void EditHoursChanged(object sender, TextChangedEventArgs e)
        {
            if (edtHours.Text.Length > 0)
            {
                ChangesDetected();
            }
            else
            {
                edtHours.Hint = "HH";
                ChangesDetected();
            }
        }
        /// <summary>
        /// Keeps both fields in range on each edit; hoursData holds the minutes text and minsData
        /// the hours text. Minutes outside 0 to 59 or hours outside 0 to 23 are replaced by 00. An
        /// in-range value longer than two characters is cut to its first two, so 007 in the hours
        /// field becomes 00. Each replacement raises TextChanged again, which runs this method on
        /// the new in-range text and then stops.
        /// </summary>
        private void ChangesDetected()
        {
            var hoursData = edtMinutes.Text.ToString().Trim();
            var minsData = edtHours.Text.ToString().Trim();
            int min = 0;
            int hours = 0;

            if (hoursData != string.Empty)
            {
                // int.Parse throws if the field holds text that is not an integer.
                min = int.Parse(hoursData);
            }

            if (minsData != string.Empty)
            {
                hours = int.Parse(minsData);
            }

            if (min > 59 || min < 0)
            {
                min = 0;
                edtMinutes.Text = "00";
            }
            if (hours > 23 || hours < 0)
            {
                hours = 0;
                edtHours.Text = "00";
            }

            if (edtHours.Text.Length > 2)
            {
                edtHours.Text = minsData.ToString().Substring(0, 2);
            }

            if (edtMinutes.Text.Length > 2)
            {
                edtMinutes.Text = hoursData.ToString().Substring(0, 2);
            }

            var time = new TimeSpan(hours, min, 0);
        }
        /// <summary>
        /// Opens a date picker that starts at the date in the text field and is limited to today or
        /// earlier. The picked date is written back in ResourceConstants.DateFormat.
        /// </summary>
        private void OpenCalandar(object sender, EventArgs e)
        {
            var dialogFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                // This code runs when the fragment result callback happens - the below text is set
                txtDateTime.Text = time.ToString(ResourceConstants.DateFormat);
            });

            // This preserves our selection if the device is rotated or the app goes to background and then foreground
            dialogFragment.UpdateSelectedDate(Convert.ToDateTime(txtDateTime.Text));
            // We can also set a maximum date
            dialogFragment.SetMaximumDate(System.DateTime.Now);
            dialogFragment.Show(FragmentManager, "date");
        }
        /// <summary>
        /// Starts the dialog at today's date. Hours and minutes come from elements 0 and 1 of
        /// DefaultHoursandMins.
        /// </summary>
        private void SetDefaultStartTime()
        {
            txtDateTime.Text = DateTime.Now.ToString(ResourceConstants.DateFormat);
            var objHoursAndMins = defaultStartTime.DefaultHoursandMins();
            edtHours.Text = objHoursAndMins[0];
            edtMinutes.Text = objHoursAndMins[1];
        }
        /// <summary>
        /// Replaces the hour field with HourAndMinutes.TimeHourChange of its trimmed text, passing
        /// true for btnTimeMinAdd and false for btnTimeHourMinus.
        /// </summary>
        private void btnDurationTime_Click(object sender, EventArgs e)
        {
            var o = (Button)sender;
            var time = edtHours.Text.ToString().Trim();
            if (o.Id == Resource.Id.btnTimeMinAdd)
            {
                edtHours.Text = hoursandmins.TimeHourChange(time, true);

            }
            if (o.Id == Resource.Id.btnTimeHourMinus)
            {
                edtHours.Text = hoursandmins.TimeHourChange(time, false);

            }
        }

        /// <summary>
        /// Passes the current hours and minutes to ChangeTime, with true for btnTimeHoursAdd, false
        /// for btnTimeMinutesMinus and 15 in both cases. Element 0 is written back as hours and
        /// element 1 as minutes. Minutes are written first, so their TextChanged check runs while
        /// the hour field still holds the old value.
        /// </summary>
        private void BtnTimeMinutes_Click(object sender, EventArgs e)
        {
            var o = (View)(sender as Button);
            string[] HoursAndMinutes;
            var latestMinutes = edtMinutes.Text.ToString().Trim();
            var latestHours = edtHours.Text.ToString().Trim();
            if (o.Id == Resource.Id.btnTimeHoursAdd)
            {
                HoursAndMinutes = hoursandmins.ChangeTime(latestHours, latestMinutes, true, 15);
                edtMinutes.Text = HoursAndMinutes[1];
                edtHours.Text = HoursAndMinutes[0];

            }
            if (o.Id == Resource.Id.btnTimeMinutesMinus)
            {
                HoursAndMinutes = hoursandmins.ChangeTime(latestHours, latestMinutes, false, 15);
                edtMinutes.Text = HoursAndMinutes[1];
                edtHours.Text = HoursAndMinutes[0];

            }
        }
        public static void setListViewHeight(RecyclerView listview)
        {
            var adapterHolder = (listview.GetAdapter() as SpecViewAdapter);
        }

        public override void OnBackPress()
        {
            base.OnBackPress();
            Finish();
        }

        public void SetItemPosition(int position)
        {
            this.position = position;
        }
        protected override void OnResume()
        {
            base.OnResume();
            InitializeReminderCount();
        }

        /// <summary>
        /// Called for the ISSUE swipe button; index is used directly as a position in siteSpecMenu,
        /// which lines up with specData rows. Only a spec still in Customer Review continues. If
        /// ValidateIssueSiteSpecTSDateDetails returns true for the spec's project an error is
        /// shown; otherwise the issue dialog opens.
        /// </summary>
        public void onSwipeButtonClick(int index, int listPos)
        {
            if (listPos >= 0)
            {
                if (siteSpecMenu[index].ReviewStatus == "Customer Review")
                {
                    siteSpecId = siteSpecMenu[index].SiteSpecId;
                    var data = siteSpecController.ValidateIssueSiteSpecTSDateDetails(siteSpecMenu[index].ProjectId);
                    if (data)
                    {
                        var viewDialog = new DialogViews(this);
                        viewDialog.ShowError(Utility.GetLocalizedString(this, "Issue_SiteSpec_TSStart"), false);
                    }
                    else
                    {
                        IssueSiteSpec();
                    }
                }
            }
        }
        /// <summary>
        /// Swipe helper for the site spec list that decides, row by row, which underlay buttons
        /// appear. It holds the same specData list as the activity, so refreshed statuses are seen
        /// without recreating it.
        /// </summary>
        public class SwipeHelperSpecChild : SwipeHelper
        {
            private SpecViewAdapter itemAdapter;
            private UnderlayButtonClickListener underlayButtonClickListener;
            List<SpecView> specdata;
            public SwipeHelperSpecChild(int dragDirs, int swipeDirs,Context context, SpecViewAdapter itemAdapter, RecyclerView itemsContainerRV, UnderlayButtonClickListener underlayButtonClickListener, List<SpecView> specdata):
                base (dragDirs, swipeDirs, context)
            {
                this.itemAdapter = itemAdapter;
                this.underlayButtonClickListener = underlayButtonClickListener;
                this.specdata = specdata;
            }

            public override void instantiateUnderlayButton(RecyclerView.ViewHolder viewHolder, List<UnderlayButton> underlayButtons, int pos)
            {
                // Only rows whose status is Customer Review get the ISSUE button. Other rows,
                // including Pending Issuance ones, get none and so have nothing to tap.
                if (specdata[pos].Status.Trim() == "Customer Review".Trim())
                {
                    underlayButtons.Add(new UnderlayButton("ISSUE", Resource.Drawable.ic_delete_icon, (int)GC.White, ContextCompat.GetColor(Application.Context, Resource.Color.alvotec_pink), underlayButtonClickListener,0, true));
                }
            }
        }
        /// <summary>
        /// Row tap callbacks. This activity implements them and is passed to both adapters as the
        /// listener.
        /// </summary>
        public interface ItemClickListenerSiteSpec
        {
            void onRecyclerviewSpecItemClick(View view, int position);
            void onRecyclerviewJotItemClick(View view, int position);
        }
    }
}
