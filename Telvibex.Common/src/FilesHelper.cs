using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Telvibex.LoggingService;

namespace Telvibex.Common
{
    /// <summary>
    /// Simple Api to access files.
    /// </summary>
    public abstract class FilesHelper
    {
        /// <summary>
        /// Creates an empty file if not exists with file access for 'BuiltinUsersSid'
        /// and 'BuiltinAdministratorsSid'
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        /// <param name="filePathCalculations">The file path calculations.</param>
        public static void CreateEmptyFileIfNotExists_ForBuiltinUsersAndBuiltinAdministrators(ILoggingService loggingService, string filePathCalculations)
        {
            try
            {
                if (File.Exists(filePathCalculations))
                {
                    return;
                }

                File.Create(filePathCalculations).Close();

                FileSecurity fileSecurity = new FileInfo(filePathCalculations).GetAccessControl();
                fileSecurity.AddAccessRule(new FileSystemAccessRule(
                                               new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                                               FileSystemRights.FullControl,
                                               AccessControlType.Allow));

                fileSecurity.AddAccessRule(new FileSystemAccessRule(
                                           new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                                           FileSystemRights.FullControl,
                                           AccessControlType.Allow));

                new FileInfo(filePathCalculations).SetAccessControl(fileSecurity);
            }
            catch (Exception exception)
            {
                loggingService?.ErrorFormat(typeof(FilesHelper), MethodBase.GetCurrentMethod()?.Name + ": " + exception.Message);
            }
        }

        /// <summary>
        /// Creates the empty file if not exists_ for everyone and builtin administrators.
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        /// <param name="filePathCalculations">The file path calculations.</param>
        public static void CreateEmptyFileIfNotExists_ForEveryoneAndBuiltinAdministrators(
            ILoggingService loggingService, string filePathCalculations)
        {
            try
            {
                if (File.Exists(filePathCalculations))
                {
                    return;
                }

                File.Create(filePathCalculations).Close();

                FileSecurity fileSecurity = new FileInfo(filePathCalculations).GetAccessControl();
                fileSecurity.AddAccessRule(
                    new FileSystemAccessRule(
                        new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                        FileSystemRights.FullControl,
                        AccessControlType.Allow));

                fileSecurity.AddAccessRule( 
                    new FileSystemAccessRule(
                        new SecurityIdentifier(WellKnownSidType.WorldSid, null), 
                        FileSystemRights.FullControl,
                        AccessControlType.Allow));

                new FileInfo(filePathCalculations).SetAccessControl(fileSecurity);
            }
            catch (Exception exception)
            {
                loggingService?.ErrorFormat(typeof(FilesHelper), MethodBase.GetCurrentMethod()?.Name + ": " + exception.Message);
            }
        }

        /// <summary>
        /// Splits a file into byte arrays
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="maxByteArraySize">Maximum size of the byte array.</param>
        /// <returns></returns>
        public static List<byte[]> SplitFileInByteArrays(string filePath, int maxByteArraySize)
        {
            try
            {
                byte[] allByetArray = CreateByteArrayFromFile(filePath);
                if (allByetArray == null)
                {
                    return null;
                }

                List<byte[]> byteArrays = new List<byte[]>();

                int allByteArraysLength = allByetArray.Length;
                int divisionResult = allByteArraysLength / maxByteArraySize;
                int byteArraysRest = allByteArraysLength % maxByteArraySize;

                // create a list of byte[] with the content of the allByetArray
                for (int i = 0; i < divisionResult; i++)
                {
                    byte[] copiedBytes = new byte[maxByteArraySize];
                    Array.Copy(allByetArray, i * maxByteArraySize, copiedBytes, 0, maxByteArraySize);

                    byteArrays.Add(copiedBytes);
                }

                // Copy the rest of allByetArray
                if (byteArraysRest > 0)
                {
                    byte[] copiedBytes = new byte[byteArraysRest];
                    Array.Copy(allByetArray, divisionResult * maxByteArraySize, copiedBytes, 0, byteArraysRest);

                    byteArrays.Add(copiedBytes);
                }

                return byteArrays;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string ShortenFilePath(string filePath, int maxLength)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return filePath;
            }

            if (filePath.Length <= maxLength)
            {
                return filePath;
            }

            try
            {
                string fileName = Path.GetFileName(filePath);
                string directory = Path.GetDirectoryName(filePath);

                // Wenn kein Verzeichnis vorhanden (nur Dateiname), bleibt der Pfad unverändert
                if (string.IsNullOrEmpty(directory))
                {
                    return filePath; // Kein Verzeichnis zum Kürzen
                }

                // Wenn nur der Dateiname bleibt, kürze ihn ebenfalls
                if (fileName.Length >= maxLength - 3)
                {
                    return "..." + fileName.Substring(fileName.Length - (maxLength - 3));
                }

                // Pfad-Stammteil bestimmen
                string pathRoot = Path.GetPathRoot(directory); // z.B. "C:\"

                // Restliche Länge für den gekürzten Ordnerpfad berechnen
                int maxFolderLength = maxLength - fileName.Length - pathRoot.Length - 4; // 4 für "...\\"

                if (maxFolderLength <= 0)
                {
                    // Wenn kein Platz für den Ordnerpfad bleibt
                    return pathRoot + "...\\" + fileName;
                }

                // Ordnerteile extrahieren
                string[] folders = directory.Substring(pathRoot.Length).Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

                // Wenn keine Ordner mehr übrig sind
                if (folders.Length == 0)
                {
                    return pathRoot + "...\\" + fileName;
                }

                // Übernimm Ordnerebenen schrittweise (von oben nach unten), solange Platz ist
                List<string> truncatedFolders = new List<string>();
                int currentLength = 0;

                foreach (string folder in folders)
                {
                    if (currentLength + folder.Length + 1 > maxFolderLength) // +1 für den Trennzeichen
                    {
                        break;
                    }

                    truncatedFolders.Add(folder);
                    currentLength += folder.Length + 1;
                }

                // Wenn alle Ordner passen, bleibt der Pfad unverändert
                if (truncatedFolders.Count == folders.Length)
                {
                    return filePath; // Pfad ist bereits kurz genug
                }

                // Kürzen der Pfadebenen zusammensetzen
                string result = pathRoot; // Beginne mit dem Stammteil

                if (truncatedFolders.Count > 0)
                {
                    result += string.Join(Path.DirectorySeparatorChar.ToString(), truncatedFolders) + Path.DirectorySeparatorChar;
                }

                // Kürze die Ordnerstruktur von unten
                result += "..." + Path.DirectorySeparatorChar + fileName;

                return result;
            }
            catch (Exception)
            {
                return filePath; // Bei Fehler den Originalpfad zurückgeben
            }
        }

        /// <summary>
        /// Encrypts the file.
        /// </summary>
        /// <param name="sInputFilename">
        /// The s input filename.
        /// </param>
        /// <param name="sOutputFilename">
        /// The s output filename.
        /// </param>
        /// <param name="sKey">
        /// The s key.
        /// </param>
        public static void EncryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            using (FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read))
            using (FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write))
            {
                DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
                dcsp.Key = Encoding.ASCII.GetBytes(sKey);
                dcsp.IV = Encoding.ASCII.GetBytes(sKey);

                ICryptoTransform desencrypt = dcsp.CreateEncryptor();
                CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);

                byte[] bytearrayinput = new byte[fsInput.Length];
                fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
                cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
                cryptostream.Close();
                fsInput.Close();
                fsEncrypted.Close();
            }
        }

        /// <summary>
        /// Decrypts the file.
        /// </summary>
        /// <param name="sInputFilename">
        /// The s input filename.
        /// </param>
        /// <param name="sOutputFilename">
        /// The s output filename.
        /// </param>
        /// <param name="sKey">
        /// The s key.
        /// </param>
        public static void DecryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
            dcsp.Key = Encoding.ASCII.GetBytes(sKey);
            dcsp.IV = Encoding.ASCII.GetBytes(sKey);

            using (FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read))
            {
                ICryptoTransform desdecrypt = dcsp.CreateDecryptor();
                using (CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read))
                using (FileStream fsDecrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write))
                {
                    cryptostreamDecr.CopyTo(fsDecrypted);
                    fsDecrypted.Flush();
                    fsDecrypted.Close();
                    cryptostreamDecr.Close();
                }
            }
        }

        /// <summary>
        /// Creates the byte array from file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>byte[]</returns>
        public static byte[] CreateByteArrayFromFile(string filePath)
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (BinaryReader binary = new BinaryReader(fs))
                {
                    return binary.ReadBytes((int)fs.Length);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
