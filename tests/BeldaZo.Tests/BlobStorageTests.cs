/*
 * Checks the app's blob upload against a local Azurite blob emulator. The test walks up from its
 * output folder to find the emulator's package and starts it in memory on a free port. It points
 * the app's storage connection at it and creates the container. It then uploads the same image
 * bytes twice, plus one payload without an extension, and reads the blobs back through the storage
 * client.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BeldaZo.Entities;
using BeldaZo.Models;
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Blob;
using Xunit;

namespace BeldaZo.Tests
{
    public class BlobStorageTests
    {
        // Azurite's documented development account.
        const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        [Fact]
        public async System.Threading.Tasks.Task UploadBlobStoresTheFileUnderANewNameWithItsContentType()
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs parent folders until one holds stubs/storage, where the emulator's node
            // package is installed.
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs", "storage")))
                root = root.Parent;
            var port = AppHarness.FreePort();
            var azurite = Process.Start(new ProcessStartInfo(Path.Combine(root.FullName, "stubs", "storage", "node_modules", ".bin", "azurite-blob"),
                $"--blobHost 127.0.0.1 --blobPort {port} --inMemoryPersistence --disableTelemetry") { RedirectStandardOutput = true });
            // The harness is used here only for its test settings and API server; no device is
            // launched.
            using (var app = new AppHarness())
            {
                try
                {
                    // Waits for the emulator to listen; the harness constructor already waited for
                    // the API server.
                    AppHarness.WaitForPort(port);
                    Settings.StorageConnection = $"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey={Key};BlobEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
                    var container = CloudStorageAccount.Parse(Settings.StorageConnection).CreateCloudBlobClient().GetContainerReference(Settings.StorageContainer);
                    // The in-memory emulator starts empty, so the container named by
                    // Settings.StorageContainer is created before uploading.
                    await container.CreateIfNotExistsAsync();

                    var foto = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 7 };
                    var uri = await BlobStorageService.UploadBlob(foto, "Casa.PNG");
                    // The same bytes and name again must give a different URI, so blob names are
                    // not derived from content or file name alone.
                    var again = await BlobStorageService.UploadBlob(foto, "Casa.PNG");
                    var sinTipo = await BlobStorageService.UploadBlob(new byte[] { 1 }, "notas");

                    Assert.StartsWith($"http://127.0.0.1:{port}/devstoreaccount1/fotos/biblioteca/", uri);
                    Assert.EndsWith(".png", uri);
                    Assert.NotEqual(uri, again);
                    // The blob name is the part of the URI from biblioteca/ on, after the account
                    // and the fotos container.
                    var blob = container.GetBlockBlobReference(uri.Substring(uri.IndexOf("biblioteca/", StringComparison.Ordinal)));
                    await blob.FetchAttributesAsync();
                    Assert.Equal("image/png", blob.Properties.ContentType);
                    var stored = new MemoryStream();
                    await blob.DownloadToStreamAsync(stored);
                    Assert.Equal(foto, stored.ToArray());
                    var plain = container.GetBlockBlobReference(sinTipo.Substring(sinTipo.IndexOf("biblioteca/", StringComparison.Ordinal)));
                    await plain.FetchAttributesAsync();
                    // The extensionless upload must not get the image type.
                    Assert.NotEqual("image/png", plain.Properties.ContentType);
                }
                finally
                {
                    // Kills the emulator's process tree even when an assertion fails; leaving the
                    // using block then disposes the harness and its server.
                    azurite.Kill(true);
                }
            }
        }
    }
}
