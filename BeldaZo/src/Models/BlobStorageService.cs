/*
 * Uploads a byte array to an Azure blob container under a new GUID name in the "biblioteca"
 * folder. It sets a content type from the file extension and returns the blob's absolute URI. The
 * account, client and container are built once in static fields that every call shares.
 */
using BeldaZo.Entities;
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Auth;
using Microsoft.Azure.Storage.Blob;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BeldaZo.Models
{
    public class BlobStorageService
    {
        /// <summary>
        /// These static fields are built when the class is first used, so a malformed connection
        /// string makes that first use throw.
        /// </summary>
        private static readonly CloudStorageAccount cloudStorageAccount = CloudStorageAccount.Parse(Settings.StorageConnection);
        private static readonly CloudBlobClient blobClient = cloudStorageAccount.CreateCloudBlobClient();
        private static readonly CloudBlobContainer blobContainer = blobClient.GetContainerReference(Settings.StorageContainer);

        public static async Task<string> UploadBlob(byte[] file, string filename)
        {
            MemoryStream ms = new MemoryStream(file);
            if (blobContainer != null)
            {
                // Lowercasing lets "Foto.JPG" match the ".jpg" case below. A name with no
                // extension yields an empty string, so the blob is named by the GUID alone.
                string extension = Path.GetExtension(filename).ToLower();
                // For example, "Foto.JPG" becomes "biblioteca/<new guid>.jpg", so two uploads with
                // the same file name go to different blobs.
                string fileName = string.Format("biblioteca/{0}{1}", Guid.NewGuid(), extension);
                CloudBlockBlob blob = blobContainer.GetBlockBlobReference(fileName);
                switch (extension)
                {
                    case ".xml":
                        blob.Properties.ContentType = "application/xml";
                        break;
                    case ".pdf":
                        blob.Properties.ContentType = "application/pdf";
                        break;
                    case ".png":
                        blob.Properties.ContentType = "image/png";
                        break;
                    case ".svg":
                        blob.Properties.ContentType = "image/svg+xml";
                        break;
                    case ".jpg":
                        blob.Properties.ContentType = "image/jpg";
                        break;
                    case ".jpeg":
                        blob.Properties.ContentType = "image/jpeg";
                        break;
                    case ".mp3":
                        blob.Properties.ContentType = "audio/mpeg";
                        break;
                    case ".mp4":
                        blob.Properties.ContentType = "video/mp4";
                        break;
                    // Any other extension leaves the content type unset.
                    default:
                        break;
                }
                await blob.UploadFromStreamAsync(ms);
                return blob.Uri.AbsoluteUri;
            }
            // An empty string tells the caller that nothing was uploaded.
            return string.Empty;
        }       
    }
}
