/*
 * Opens PDF documents bundled as app assets in an external viewer app. Each Open method reads an
 * asset fully into memory and passes the bytes to OpenPDF or OpenPrivacyPDF. These choose a folder
 * under the app's external files directory and store it in fileStorePath. They then either find an
 * existing file with identical bytes or write a new one, and launch an ACTION_VIEW intent for it.
 * fileStorePath must be set before IsFileExists runs, because the scan reads that field. Only
 * OpenPDF first checks storage permission.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Java.IO;
using Sitemaster.Constants;
using Sitemaster.Droid.UI.Views;
using FileProvider = AndroidX.Core.Content.FileProvider;
using Uri = Android.Net.Uri;

namespace Sitemaster.Droid.Utils
{
    public class PDFViewer
    {
        private Activity _mActivity;
        /// <summary>
        /// Holds the last value from GetMime, so an unrecognised type returns whatever the previous
        /// call produced, or null on the first call.
        /// </summary>
        private string MimeData;
        public string fileStorePath = null;
        public PDFViewer(Activity _Activity)
        {
            _mActivity = _Activity;
        }

        public void OpenSelfHelp()
        {
            var assets = _mActivity.Assets;
            byte[] bytes = null;
            // The StreamReader is only used for its BaseStream, so the bytes are copied raw and
            // never decoded as text.
            using (StreamReader sr = new StreamReader(assets.Open("SelfHelp.pdf")))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    sr.BaseStream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }
            }
            OpenPDF(bytes, "Self Help.pdf");
        }

        public void OpenTermsConditions()
        {
            var assets = _mActivity.Assets;
            byte[] bytes = null;
            using (StreamReader sr = new StreamReader(assets.Open("TermConditions.PDF")))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    sr.BaseStream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }
            }
            OpenPDF(bytes, "Terms and Conditions.pdf");
        }
        public void OpenPrivacyStatement(bool isForTencent)
        {
            var assets = _mActivity.Assets;
            byte[] bytes = null;
            // Whichever language is chosen, the bytes are saved below under the same name used by
            // OpenTermsConditions.
            string file = isForTencent ? "TCChinese.pdf" : "(ENG)ValdalorPrivacyStatement.pdf";
            using (StreamReader sr = new StreamReader(assets.Open(file)))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    sr.BaseStream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }
            }

            var fileName = "Terms and Conditions.pdf";
            OpenPrivacyPDF(bytes, fileName);
        }
        /// <summary>
        /// Maps a lowercase extension without its dot to a MIME type; for example, "pdf" gives
        /// "application/pdf". Matching is case-sensitive, so "PDF" matches no case.
        /// </summary>
        public string GetMime(string FileType)
        {
            switch (FileType)
            {
                case "txt": MimeData = "text/plain"; break;
                case "png": MimeData = "image/png/"; break;
                case "jpeg": MimeData = "image/jpeg/"; break;
                case "jpg": MimeData = "image/jpg/"; break;
                case "doc": MimeData = "application/msword"; break;
                case "pdf": MimeData = "application/pdf"; break;
                case "docx": MimeData = "application/vnd.openxmlformats-officedocument.wordprocessingml.document"; break;
                case "xlsx": MimeData = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; break;
                case "cs": MimeData = "text/plain"; break;
                case "ppt": MimeData = "application/vnd.ms-powerpoint"; break;

            }
            return MimeData;
        }


        public void OpenPDF(byte[] bytes, string fileName)
        {
            // When permission is missing, a request is shown and nothing opens; the caller must
            // call again after the user grants it.
            if (CheckStoragePermission())
            {
                var mimetype = string.Empty;

                try
                {
                    // Above API 29 files go to a "Media" folder created under the app-specific
                    // external directory. Otherwise they go to that directory itself, or an empty
                    // path if it is unavailable.
                    if ((int)Build.VERSION.SdkInt > 29)
                    {
                        Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null) + "/Media");
                        if (!mediaStorageDir.Exists())
                            mediaStorageDir.Mkdir();
                        fileStorePath = mediaStorageDir.Path;
                    }
                    else
                    {
                        fileStorePath = _mActivity.GetExternalFilesDir(null)?.ToString()??"";
                    }
                   
                    // For "Self Help.pdf", GetExtension gives ".pdf", so the type is "pdf".
                    string fileType = Path.GetExtension(fileName).Replace(".", "");
                    mimetype = GetMime(fileType);

                    string externalPath = Path.Combine(fileStorePath, fileName);
                    // IsFileExists already opens a matching file, so writing and opening here
                    // happen only when no stored file has the same bytes. A file with the same
                    // name but different bytes is overwritten.
                    if (!IsFileExists(bytes,mimetype,externalPath))
                    {
                        {
                            System.IO.File.WriteAllBytes(externalPath, bytes);
                        }
                        ReadSelectedPDFFile(externalPath, mimetype);
                    }
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine("pp" + ex.Message);
                    var dView = new DialogViews(_mActivity);
                    // Any failure while choosing the path, writing or opening is reported as the
                    // localized storage-permission error.
                    dView.ShowError(Utility.GetLocalizedString(_mActivity, "StoragePermission"), false);

                }
            }
        }

        /// <summary>
        /// Same flow as OpenPDF without the permission check.
        /// </summary>
        public void OpenPrivacyPDF(byte[] bytes,string fileName)
        {
            var mimetype = string.Empty;

            try
            {


                if ((int)Build.VERSION.SdkInt > 29)
                {
                    Java.IO.File mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null) + "/Media");
                    if (!mediaStorageDir.Exists())
                        mediaStorageDir.Mkdir();
                    fileStorePath = mediaStorageDir.Path;
                }
                else
                {
                    fileStorePath = _mActivity.GetExternalFilesDir(null)?.ToString() ?? "";
                }
                string fileType = Path.GetExtension(fileName).Replace(".", "");
                mimetype = GetMime(fileType);

                string externalPath = Path.Combine(fileStorePath, fileName);
                if (!IsFileExists(bytes, mimetype, externalPath))
                {
                    {
                        System.IO.File.WriteAllBytes(externalPath, bytes);
                    }
                    ReadSelectedPDFFile(externalPath, mimetype);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("pp" + ex.Message);
                var dView = new DialogViews(_mActivity);
                dView.ShowError(Utility.GetLocalizedString(_mActivity, "StoragePermission"), false);

            }
        }
        /// <summary>
        /// From API 33 it returns true without checking. From API 23 to 32, it checks
        /// WriteExternalStorage at runtime; if that is denied, it requests write and read access
        /// with request code 12 and returns false. Below 23, permissions are granted at install, so
        /// it returns true.
        /// </summary>
        private bool CheckStoragePermission()
        {
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                return true;
            }

            if ((int)Build.VERSION.SdkInt >= 23)
            {
                if (_mActivity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    _mActivity.RequestPermissions(new String[]{Android.Manifest.Permission.WriteExternalStorage,
                        Android.Manifest.Permission.ReadExternalStorage}, 12);
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Picks a "no app to view" message by extension; Word-style and text types share one
        /// message, and anything unlisted gets the generic one.
        /// </summary>
        public string GetErrorMessage(string fileType)
        {

            if (string.Equals(fileType, "doc") || string.Equals(fileType, "docx") || string.Equals(fileType, "txt") || string.Equals(fileType, "cs"))
            {
                return ResourceConstants.No_msword_To_View;
            }
            else if (string.Equals(fileType, "pdf"))
            {
                return ResourceConstants.No_PDF_To_View;
            }
            else if (string.Equals(fileType, "xlsx"))
            {
                return ResourceConstants.No_msexcel_To_View;
            }
            else if (string.Equals(fileType, "ppt"))
            {
                return ResourceConstants.No_msPowerPoint_To_View;
            }
            return ResourceConstants.No_RequiredApp_To_View;
        }

        /// <summary>
        /// Reads every file in fileStorePath and compares its bytes with bytesPDF. The first
        /// identical file is opened, even if its name differs from externalPath, and the method
        /// returns true. A missing directory or no match returns false.
        /// </summary>
        private bool IsFileExists(byte[] bytesPDF, string application, string externalPath)
        {
            string directoryPath = fileStorePath;
            if (System.IO.Directory.Exists(directoryPath))
            {
                string[] files = System.IO.Directory.GetFiles(directoryPath);
                foreach (string file in files)
                {
                    string fileName = System.IO.Path.GetFileName(file);
                    string filePath = System.IO.Path.Combine(fileStorePath, fileName);
                    if (System.IO.File.ReadAllBytes(filePath).SequenceEqual(bytesPDF))
                    {
                        ReadSelectedPDFFile(filePath, application);
                        return true;
                    }
                }
            }
            return false;
        }

        private void ReadSelectedPDFFile(string externalPath, string application)
        {
            try
            {
                // The file is made readable before being handed to another app.
                var jFile = new Java.IO.File(externalPath);
                jFile.SetReadable(true);
                var context = Android.App.Application.Context;
                Intent intent = null;
                // API 24 and above share the file through a FileProvider content URI with read
                // access granted. The authority must match the provider declared in the manifest.
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    // GrantReadUriPermission lets the viewer read this content URI without storage
                    // permission of its own.
                    var pdfURI = FileProvider.GetUriForFile(_mActivity, context.PackageName + ".my.package.name.provider", jFile);
                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(pdfURI, application);
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission);
                    try
                    {

                        _mActivity.StartActivity(intent);
                    }
                    catch (System.Exception ex)
                    {
                        var dView = new DialogViews(_mActivity);
                        dView.ShowError(Utility.GetLocalizedString(_mActivity, "SomethingWrong"), false);

                    }
                }

                else
                {

                    // Below API 24 a raw file URI is used and started from the application
                    // context, which is why NewTask is needed.
                    var pdfURI = Uri.FromFile(jFile);
                    intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(pdfURI, application);
                    intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                    try
                    {

                        context.StartActivity(intent);
                    }
                    catch (System.Exception ex)
                    {
                        var dView = new DialogViews(_mActivity);
                        dView.ShowError(Utility.GetLocalizedString(_mActivity, "SomethingWrong"), false);

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures outside the two start attempts are only logged, so the user sees no
                // message for them.
                System.Console.WriteLine(ex.Message ?? "");
            }

        }
    }
}
