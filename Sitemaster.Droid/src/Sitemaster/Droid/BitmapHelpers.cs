/*
 * Static Android image helpers that decode JPEG files, turn them by their EXIF orientation,
 * rescale them and re-encode them, and make small thumbnails in a Thumbnails folder beside each
 * image. Camera photos go through saveScaledPhotoToFile, which overwrites the file in place and
 * then calls createthumbnails. Image bytes loaded through MediaDL are written under GUID names in
 * the app's external Media folder, thumbnailed, and their local path is saved back through
 * MediaDL. CompressImportImages copies or shrinks an imported picture into a target path. The
 * file-processing methods log failures through DBHelper.TraceErrorLog, retry by calling
 * themselves, and force GC.Collect in finally.
 */
using Android.Media;
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using System.IO;
using Android.Util;
using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models;
using Sitemaster.Utility;
using System.Linq;

namespace Sitemaster.Droid
{
    public static class BitmapHelpers
    {
        /// <summary>
        /// The whole bitmap scaled by the matrix, always as a new bitmap: CreateBitmap hands back
        /// the source itself when the matrix leaves it as it is, and the callers dispose the source.
        /// </summary>
        public static Bitmap CreateScaledCopy(Bitmap bitmap, Matrix matrix)
        {
            // Passing true asks for filtering when the matrix scales or rotates, which gives
            // smoother output than nearest-pixel sampling.
            var scaled = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            return ReferenceEquals(scaled, bitmap) ? bitmap.Copy(bitmap.GetConfig(), false) : scaled;
        }

        /// <summary>
        /// Extension that frees the pixel memory of the bitmap an ImageView shows. It expects the
        /// drawable to be a BitmapDrawable, because the cast throws for any other drawable type.
        /// The view still holds the recycled bitmap afterwards, so it needs a new image before it
        /// draws again.
        /// </summary>
        public static void RecycleBitmap(this ImageView imageView)
        {
            if (imageView == null)
                return;

            Drawable drawable = imageView.Drawable;
            if (drawable != null && !((BitmapDrawable)drawable).Bitmap.IsRecycled)
            {
                if (((BitmapDrawable)drawable).Bitmap != null)
                {
                    ((BitmapDrawable)drawable).Bitmap.Recycle();
                }
            }
        }
        /// <summary>
        /// Rewrites the photo at FilePath in place as a quality-25 JPEG, turned upright when the
        /// EXIF tag asks for it, and then makes its thumbnail. retrycount counts earlier attempts,
        /// so an exception leads to at most three attempts in total. A file that does not decode
        /// returns false straight away, with no retry.
        /// </summary>
        public static bool saveScaledPhotoToFile(string FilePath, int retrycount = 0)
        {
            MemoryStream _ms = new MemoryStream();
            try
            {
                // InPurgeable lets the decoded pixels be reclaimed under memory pressure on older
                // Android versions; newer versions ignore it.
                var options = new BitmapFactory.Options { InPurgeable = true };
                using (Bitmap originalBitmap = BitmapFactory.DecodeFile(FilePath, options))
                {
                    if (originalBitmap == null)
                    {
                        return false;
                    }
                    // Only a mutable bitmap can be reconfigured. RGB_565 stores 2 bytes per pixel
                    // instead of 4 and has no alpha.
                    if (originalBitmap.IsMutable)
                    {
                        originalBitmap.SetConfig(Bitmap.Config.Rgb565);
                    }

                    Bitmap rotatedBitmap = originalBitmap;
                    Matrix matrix = new Matrix();
                    // The EXIF tag must be read before the file is overwritten below. Only the
                    // value in ConstantOrientationValues.portrait causes a turn; any other value,
                    // or a missing tag, leaves the pixels as they were decoded.
                    var exif = new ExifInterface(FilePath);
                    var orientation = exif.GetAttribute(ExifInterface.TagOrientation);
                    if (orientation == ConstantOrientationValues.portrait)
                    {
                        matrix.PreRotate(90);
                        // The 90-degree turn swaps the dimensions, so a 4000x3000 decode becomes
                        // 3000x4000. The source bitmap is freed as soon as the turned copy exists.
                        rotatedBitmap = Bitmap.CreateBitmap(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height, matrix, false);
                        originalBitmap.Recycle();
                        originalBitmap.Dispose();
                        matrix.Dispose();
                        matrix = null;
                    }


                    if (rotatedBitmap != null)
                        rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 25, _ms);

                    rotatedBitmap.Recycle();
                    rotatedBitmap.Dispose();

                    File.WriteAllBytes(FilePath, _ms.ToArray());
                    // The thumbnail is built from the rewritten file, so it already shows the
                    // turn. Its success or failure does not change the result returned here.
                    createthumbnails(FilePath);
                    _ms.Dispose();
                    return true;
                }
            }

            catch (Exception e)
            {
                DBHelper.TraceErrorLog(e);
                // retrycount goes 0, 1, 2. The third failure falls through to return false.
                if (retrycount < 2)
                {
                    retrycount++;
                    return saveScaledPhotoToFile(FilePath, retrycount);
                }
            }
            finally
            {

                // This runs on every exit, including the early false return and the exit of each
                // retry.
                GC.Collect();
            }

            return false;
        }

        /// <summary>
        /// The new height is the smaller of maxHeight and 55% of the original height, and the width
        /// follows the ratio. For example, height 1000, maxHeight 800 and ratio 0.75 give 550 high
        /// by 412 wide (412.5 truncated). The bitmap passed in is not freed; the caller owns both
        /// bitmaps.
        /// </summary>
        private static Bitmap scaleDeminsFromHeight(Bitmap bm, int maxHeight, int bmOriginalHeight, double originalWidthToHeightRatio)
        {
            // Change the Height
            int newHeight = (int)Math.Min(maxHeight, bmOriginalHeight * 0.55);

            // Calculate Width Ratio, and re-calc Width
            int newWidth = (int)(newHeight * originalWidthToHeightRatio);

            // Finally Create the new Bitmap based on the new Dimensions
            bm = Bitmap.CreateScaledBitmap(bm, newWidth, newHeight, true);
            return bm;
        }
        /// <summary>
        /// The new width is the smaller of maxWidth and 75% of the original width, and the height
        /// follows the ratio. For example, width 2000, maxWidth 1024 and ratio 0.75 give 1024 by
        /// 768. The input bitmap stays alive for the caller to free.
        /// </summary>
        private static Bitmap scaleDeminsFromWidth(Bitmap bm, int maxWidth, int bmOriginalWidth, double originalHeightToWidthRatio)
        {
            // Change the Width
            int newWidth = (int)Math.Min(maxWidth, bmOriginalWidth * 0.75);

            // Calculate Height Ratio, and re-calc Height
            int newHeight = (int)(newWidth * originalHeightToWidthRatio);

            // Finally Create the new Bitmap based on the new Dimensions
            bm = Bitmap.CreateScaledBitmap(bm, newWidth, newHeight, true);
            return bm;
        }

        /// <summary>
        /// Writes a quality-35 JPEG with the same file name into a Thumbnails subfolder of the
        /// image's directory. This method does not create that folder; if it is missing,
        /// WriteAllBytes throws, the error is logged, and false is returned.
        /// </summary>
        public static bool createthumbnails(string FilePath)
        {
            try
            {
                var options = new BitmapFactory.Options { InPurgeable = true };
                string name = System.IO.Path.GetFileName(FilePath);
                var ThumbImageFilePath = System.IO.Path.GetDirectoryName(FilePath) + "/Thumbnails/" + name;
                using (Bitmap originalBitmap = BitmapFactory.DecodeFile(FilePath, options))
                {
                    if (originalBitmap == null)
                    {
                        return false;
                    }
                    float MaxHeight = 400;
                    float MaxWidth = 400;
                    float width = originalBitmap.Width;
                    float height = originalBitmap.Height;
                    float outputHeight = 0;
                    float outputWidth = 0;

                    // The longer side becomes 400 and the other side keeps the proportion.
                    // 3000x4000 gives 300x400, 4000x3000 gives 400x300, and a square goes to the
                    // else branch and becomes 400x400. Smaller images are enlarged: 200x100
                    // becomes 400x200.
                    if (height > width)
                    {
                        outputHeight = MaxHeight;
                        float unknown = height / MaxHeight;
                        outputWidth = width / unknown;
                    }
                    else
                    {
                        outputWidth = MaxWidth;
                        float unknown = width / MaxWidth;
                        outputHeight = height / unknown;
                    }
                    // The int casts truncate, so a very thin image can get a zero side (4000x5
                    // gives a height of 0.5, cast to 0). CreateScaledBitmap then throws, and the
                    // catch block logs it and returns false.
                    Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(originalBitmap, (int)outputWidth, (int)outputHeight, true);

                    MemoryStream _ms = new MemoryStream();

                    if (scaledBitmap != null)
                        scaledBitmap.Compress(Bitmap.CompressFormat.Jpeg, 35, _ms);

                    scaledBitmap.Recycle();
                    scaledBitmap.Dispose();

                    File.WriteAllBytes(ThumbImageFilePath, _ms.ToArray());

                    // Success is reported only once the thumbnail file exists. The other branches
                    // write again or call this method again, and after such a call this call still
                    // returns false.
                    if (File.Exists(ThumbImageFilePath))
                    {
                        _ms.Dispose();
                        return true;
                    }
                    else if (_ms.Length > 0)
                    {
                        File.WriteAllBytes(ThumbImageFilePath, _ms.ToArray());
                        if (File.Exists(ThumbImageFilePath))
                        {
                            _ms.Dispose();
                            return true;
                        }
                        else
                        {
                            createthumbnails(FilePath);
                        }
                    }
                    else
                    {
                        createthumbnails(FilePath);
                    }
                }
            }
            catch (Exception ex)
            {

                DBHelper.TraceErrorLog(ex);

            }
            finally
            {
                GC.Collect();
            }
            return false;
        }


        /// <summary>
        /// Loads the media records whose images must be stored locally, writes each record's bytes
        /// to a new file, makes a thumbnail, and saves the record with its new path. An exception
        /// is logged with the project id and rethrown, which stops the loop; records updated before
        /// that keep their new paths.
        /// </summary>
        public static void StoreWebImagestoLocalStorage()
        {
            try
            {
                var Medias = MediaDL.GetWebImagesForLocalStorage();
                Java.IO.File path;
                // From API 29 the Media folder is created if it is missing; Mkdir makes only that
                // last folder. Below API 29 the folder must already exist. Neither branch creates
                // Media/Thumbnails, and a failed thumbnail does not stop the record update.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    path = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null)?.ToString() + "/Media");
                    if (!path.Exists())
                    {
                        path.Mkdir();
                    }

                }
                else
                {
                    path = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null), "Media");
                }


                foreach (var Media in Medias)
                {
                    // A fresh GUID for each record means a second run writes new files rather than
                    // overwriting earlier ones.
                    var storagePath = new Java.IO.File(path, string.Format("WebImages_{0}.jpg", Guid.NewGuid()));
                    Media.ImageLocalPath = storagePath.Path;

                    File.WriteAllBytes(storagePath.Path, Media.ImageData);
                    createthumbnails(storagePath.Path);
                    // The record is updated only after the file write succeeds, because a failed
                    // write throws before this line.
                    MediaDL.UpdateImage(Media);
                }

            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, DataFlowClass.ProjectId);
                throw ex;

            }
        }

        /// <summary>
        /// Fetches the image bytes for this photo's ImageId (a null id becomes 0), writes them
        /// under a new GUID name in the Media folder, records the path through UpdateShipPartImage,
        /// and then makes the thumbnail. The database gets the path before the thumbnail exists.
        /// Errors are logged and rethrown.
        /// </summary>
        public static string StoreLostImagestoLocalStorage(MediaPhotosBO Media)
        {
            try
            {
                var file = new Java.IO.File(new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null), "Media"), string.Format("WebImages_{0}.jpg", Guid.NewGuid()));
                Media.ImageLocalPath = file.Path;

                Media.ImageData = MediaDL.GetShipPartImageData(Media.ImageId.GetValueOrDefault());

                File.WriteAllBytes(file.Path, Media.ImageData);

                MediaDL.UpdateShipPartImage(Media.ImageId.GetValueOrDefault(), Media.ImageLocalPath);
                createthumbnails(file.Path);
                return Media.ImageLocalPath;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, DataFlowClass.ProjectId);
                throw ex;
            }
        }

        /// <summary>
        /// Same steps as the MediaPhotosBO overload, for a ShipPartImageBO whose ImageId is not
        /// nullable.
        /// </summary>
        public static string StoreLostImagestoLocalStorage(ShipPartImageBO Media)
        {
            try
            {
                var file = new Java.IO.File(new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null), "Media"), string.Format("WebImages_{0}.jpg", Guid.NewGuid()));
                Media.ImageLocalPath = file.Path;

                Media.ImageData = MediaDL.GetShipPartImageData(Media.ImageId);

                File.WriteAllBytes(file.Path, Media.ImageData);

                MediaDL.UpdateShipPartImage(Media.ImageId, Media.ImageLocalPath);
                createthumbnails(file.Path);
                return Media.ImageLocalPath;
            }
            catch (Exception ex)
            {
                DBHelper.TraceErrorLog(ex, DataFlowClass.ProjectId);
                throw ex;
            }
        }

        /// <summary>
        /// Copies an imported picture into AlvotecMediaFilepath, shrinking it only when it is
        /// large.
        /// </summary>
        public static bool CompressImportImages(string AlvotecMediaFilepath, string SourceFileUri, int retrycount = 0)
        {
            // A file under 300 KiB is copied unchanged and keeps its EXIF data. The integer
            // division means 307,199 bytes (299) is copied, while 307,200 bytes (300) is decoded.
            // If the source is missing, FileInfo.Length throws and the catch block retries.
            MemoryStream finalImage = new MemoryStream();
            var final = new MemoryStream();
            try
            {
                if (new FileInfo(SourceFileUri).Length / 1024 < 300)
                {
                    File.WriteAllBytes(AlvotecMediaFilepath, File.ReadAllBytes(SourceFileUri));
                    return true;
                }
                float MaxHeight = 768;
                float MaxWidth = 1024;
                var options = new BitmapFactory.Options { InPurgeable = true };
                if (File.Exists(SourceFileUri))
                {
                    using (Bitmap originalBitmap = BitmapFactory.DecodeFile(SourceFileUri, options))
                    {
                        if (originalBitmap != null)
                        {
                            int height = originalBitmap.Height;
                            int width = originalBitmap.Width;
                            float outputheight = 0;
                            float outputwidth = 0;
                            // Resizing happens only when the height is over 768 or the width is
                            // over 1024. The longer side is set to its limit: 3000 wide by 4000
                            // high gives 576x768, and 4000x3000 gives 1024x768. A 1024x900 image
                            // keeps 900 as its height because its width is the longer side.
                            if (height > MaxHeight || width > MaxWidth)
                            {


                                int actwidth = width;
                                int actheight = height;

                                if (actheight > actwidth)
                                {
                                    outputheight = MaxHeight;
                                    float unknown = actheight / MaxHeight;
                                    outputwidth = actwidth / unknown;
                                }
                                else
                                {
                                    outputwidth = MaxWidth;
                                    float unknown = actwidth / MaxWidth;
                                    outputheight = actheight / unknown;
                                }
                                Matrix matrix = new Matrix();

                                var exif = new ExifInterface(SourceFileUri);
                                var orientation = exif.GetAttribute(ExifInterface.TagOrientation);

                                // The target size is swapped because the turned bitmap has swapped
                                // dimensions. A 4000x3000 decode tagged for turning is first sized
                                // as 1024x768, and the turned 3000x4000 bitmap is then scaled to
                                // 768 wide by 1024 high.
                                if (orientation == ConstantOrientationValues.portrait)
                                {
                                    matrix.PreRotate(90);
                                    using (Bitmap rotatedBitmap = Bitmap.CreateBitmap(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height, matrix, false))
                                    {
                                        originalBitmap.Recycle();
                                        // The rotation swaps the dimensions of the bitmap
                                        using (Bitmap bitmap = Bitmap.CreateScaledBitmap(rotatedBitmap, (int)outputheight, (int)outputwidth, true))
                                        {
                                            if (bitmap != null)
                                                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, final);
                                            bitmap.Recycle();
                                            bitmap.Dispose();
                                        }
                                        rotatedBitmap.Recycle();
                                        rotatedBitmap.Dispose();
                                    }
                                    matrix.Dispose();
                                    matrix = null;



                                }

                                else
                                {
                                    using (Bitmap bm = Bitmap.CreateScaledBitmap(originalBitmap, (int)outputwidth, (int)outputheight, true))
                                    {
                                        originalBitmap.Recycle();

                                        if (bm != null)
                                            bm.Compress(Bitmap.CompressFormat.Jpeg, 80, final);
                                        bm.Recycle();
                                        bm.Dispose();
                                    }
                                }

                                finalImage = final;

                                File.WriteAllBytes(AlvotecMediaFilepath, finalImage.ToArray());
                                finalImage.Dispose();
                                return true;

                            }

                            else
                            {
                                // A file over 300 KiB that is within 1024x768 is only re-encoded
                                // at quality 25. It is not turned, and its EXIF orientation tag is
                                // lost.
                                if (originalBitmap != null)
                                    originalBitmap.Compress(Bitmap.CompressFormat.Jpeg, 25, finalImage);

                                File.WriteAllBytes(AlvotecMediaFilepath, finalImage.ToArray());
                                finalImage.Dispose();
                                return true;

                            }
                        }

                        else
                        {
                            // A decode that returns null is retried up to twice, and then false is
                            // returned.
                            if (retrycount < 2)
                            {
                                retrycount++;
                                return CompressImportImages(AlvotecMediaFilepath, SourceFileUri, retrycount);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                DBHelper.TraceErrorLog(ex);
                // An exception shares the same limit: at most three attempts in total before
                // false.
                if (retrycount < 2)
                {
                    retrycount++;
                    return CompressImportImages(AlvotecMediaFilepath, SourceFileUri, retrycount);
                }
            }
            finally
            {
                GC.Collect();
            }
            return false;
        }

        /// <summary>
        /// The values are strings because ExifInterface.GetAttribute returns the tag as text. The
        /// comparison is plain string equality, so a missing tag (null) matches no value.
        /// </summary>
        private static class ConstantOrientationValues
        {
            public const string portrait = "6";
            public const string landscape = "1";

        }
    }
}
