using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace Sitemaster.Utility
{
    /// <summary>
    /// Media and document files in the blob storage named by the setting SITEMASTER_AZURE_STORAGE
    /// (a storage connection string; the local storage emulator when unset).
    /// </summary>
    public static class ImageManager
    {
        public const string StorageSetting = "SITEMASTER_AZURE_STORAGE";

        /// <summary>
        /// The container the device uploads its ship part images to.
        /// </summary>
        public const string MediaContainer = "shippartimages";

        private static CloudStorageAccount GetStorageAccount()
        {
            return CloudStorageAccount.Parse(Environment.GetEnvironmentVariable(StorageSetting) ?? "UseDevelopmentStorage=true");
        }

        private static CloudBlockBlob GetBlob(string path)
        {
            Uri uri = new Uri(path);
            // An address that carries its own access signature needs no account key.
            return string.IsNullOrEmpty(uri.Query) ? new CloudBlockBlob(uri, GetStorageAccount().Credentials) : new CloudBlockBlob(uri);
        }

        /// <summary>
        /// The content of the document at the given blob address.
        /// </summary>
        public static async Task<byte[]> GetDocumentsData(string path)
        {
            return await GetImageData(path);
        }

        /// <summary>
        /// The content of the file at the given blob address.
        /// </summary>
        public static async Task<byte[]> GetImageData(string path)
        {
            CloudBlockBlob blob = GetBlob(path);
            await blob.FetchAttributesAsync();
            byte[] data = new byte[blob.Properties.Length];
            await blob.DownloadToByteArrayAsync(data, 0);
            return data;
        }

        /// <summary>
        /// Stores the file under the given name and returns its blob address.
        /// </summary>
        public static async Task<string> UploadImageData(string container, string blobName, byte[] data)
        {
            CloudBlobContainer blobContainer = GetStorageAccount().CreateCloudBlobClient().GetContainerReference(container);
            await blobContainer.CreateIfNotExistsAsync();
            CloudBlockBlob blob = blobContainer.GetBlockBlobReference(blobName);
            await blob.UploadFromByteArrayAsync(data, 0, data.Length);
            return blob.Uri.ToString();
        }
    }
}
