// Stand-in for the server's media storage: the blob store is Azurite (setting SITEMASTER_AZURITE_BLOB, its
// blob endpoint, e.g. http://127.0.0.1:10000/devstoreaccount1). Each region has a container
// "sitemaster-<region>" with public read access; at start the files under data/blobs are put there.
// Media rows in data/ name their file as "blob:<path>", which is sent to the app as the blob's URL.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace Server
{
    public static class Blobs
    {
        public const string EndpointSetting = "SITEMASTER_AZURITE_BLOB";
        // Azurite's own development account (the emulator's published name and key).
        public const string Account = "devstoreaccount1";
        public const string AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        public static string Endpoint
        {
            get
            {
                string endpoint = Environment.GetEnvironmentVariable(EndpointSetting);
                return (string.IsNullOrEmpty(endpoint) ? "http://127.0.0.1:10000/" + Account : endpoint).TrimEnd('/');
            }
        }

        public static string Container(string region)
        {
            return "sitemaster-" + (region ?? "eu").ToLowerInvariant();
        }

        /// <summary>
        /// The URL the app fetches a media file from; paths that are not "blob:" ones are sent as they are.
        /// </summary>
        public static string Url(string path, string region)
        {
            return path != null && path.StartsWith("blob:") ? Endpoint + "/" + Container(region) + "/" + path.Substring(5) : path;
        }

        /// <summary>
        /// Puts the files under data/blobs into the region's container; Azurite may still be starting, so it tries for a while.
        /// </summary>
        public static async Task Seed(string folder, string region)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(EndpointSetting)) || !Directory.Exists(folder))
            {
                return;
            }
            var account = CloudStorageAccount.Parse("DefaultEndpointsProtocol=http;AccountName=" + Account + ";AccountKey=" + AccountKey + ";BlobEndpoint=" + Endpoint + ";");
            var container = account.CreateCloudBlobClient().GetContainerReference(Container(region));
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
                    foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        string name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                        await container.GetBlockBlobReference(name).UploadFromFileAsync(file);
                    }
                    Console.WriteLine("blobs: " + container.Uri + " ready");
                    return;
                }
                catch (StorageException ex) when (attempt < 20)
                {
                    Console.WriteLine("blobs: waiting for Azurite (" + ex.Message + ")");
                    await Task.Delay(500);
                }
            }
        }
    }
}
