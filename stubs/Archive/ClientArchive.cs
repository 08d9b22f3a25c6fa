// Stand-in for the archive server's client: keeps what it is given in the folder named by the
// app setting ArchiveFolder.
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AlneDex.Archive.Client
{
    public class ClientArchive
    {
        private static string ArchiveFolder
        {
            get { return Directory.CreateDirectory(ConfigurationManager.AppSettings["ArchiveFolder"]).FullName; }
        }

        /// <summary>Keeps the bytes under a new id and returns the id.</summary>
        public string StoreFileFromByteArr(string fileName, byte[] content)
        {
            string fileId = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(ArchiveFolder, fileId), content);
            return fileId;
        }

        public string StorePublicFileFromByteArr(string fileName, byte[] content)
        {
            return StoreFileFromByteArr(fileName, content);
        }

        /// <summary>Takes the assembly left in the MagicBucket under the MD5 of its name.</summary>
        public void StoreAssembly(string assemblyName)
        {
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(assemblyName))).Replace("-", "");
            File.Copy(ConfigurationManager.AppSettings["MagicBucket"] + md5, Path.Combine(ArchiveFolder, assemblyName), true);
        }
    }
}
