using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace Sitemaster.Utility
{
    /// <summary>
    /// Media and document files in the blob storage whose blob endpoint the setting
    /// SITEMASTER_AZURITE_BLOB names (the local storage emulator when unset), under the emulator's
    /// development account.
    /// </summary>
    public static class ImageManager
    {
        public const string EndpointSetting = "SITEMASTER_AZURITE_BLOB";

        // The storage emulator's published development account.
        private const string Account = "devstoreaccount1";
        private const string AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        private static CloudStorageAccount GetStorageAccount()
        {
            string endpoint = Environment.GetEnvironmentVariable(EndpointSetting);
            endpoint = string.IsNullOrEmpty(endpoint) ? "http://127.0.0.1:10000/" + Account : endpoint.TrimEnd('/');
            return CloudStorageAccount.Parse("DefaultEndpointsProtocol=http;AccountName=" + Account + ";AccountKey=" + AccountKey + ";BlobEndpoint=" + endpoint + ";");
        }

        /// <summary>
        /// The container of a region's media files.
        /// </summary>
        public static string MediaContainer(string region)
        {
            return "sitemaster-" + (string.IsNullOrEmpty(region) ? "eu" : region.ToLowerInvariant());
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
