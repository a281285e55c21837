/*
 * Reads a per-application license file from a folder under the common application data directory,
 * decrypts it with the shared AES string encryptor, verifies a checksum and deserializes it into
 * AppUserSettings. LicenseFilePreCheck is the main path: it finds the file, reads and decrypts it,
 * compares the stored hardware string with the current machine's, and reports one outcome through
 * OnCheckTheLicense. CheckAgainstTheSourceFileData and CheckAgainstTheStreamData judge license
 * content, either against activation data or on its own. CopyIt installs a source file as the
 * local license. The resolved folder is cached in _softwareSpecificFolder, and most failures are
 * logged and turned into null or false rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using Telvibex.Common.Cryptography;
using Telvibex.Datamodel.Common;
using Telvibex.Datamodel.CustomerRelation;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Newtonsoft.Json;

namespace Telvibex.Common.App.Interaction.Provider;

public class LicenseProvider
{
    #region fields

    /// <summary>
    /// Every use goes through the null-conditional operator, so logging is skipped when no service
    /// was resolved.
    /// </summary>
    private readonly ILoggingService _loggingService;

    /// <summary>
    /// The hardware string supplied by the caller. LicenseFilePreCheck compares it with
    /// CreateHardwareInfoString, and a null or empty value counts as different hardware.
    /// </summary>
    private readonly string _settingsFileHardwareInfo;

    /// <summary>
    /// Names both the subfolder and the license file (name + ".lic"), and must equal the
    /// Application.Name stored inside a license for that license to pass either check.
    /// </summary>
    private readonly string _softwareName;
    /// <summary>
    /// Null until LicenseFilePreCheck sets it or until a method fills it through ??=. If
    /// CreateFolderIfNotExists returned null, the next ??= tries again.
    /// </summary>
    private string _softwareSpecificFolder;

    #endregion fields

    #region constructor

    /// <summary>
    /// Tells the OnCheckTheLicense receiver at which stage LicenseFilePreCheck stopped.
    /// </summary>
    public enum ETypeOfLicenseCheckContext
    {
        NoFile = 20,
        HardwareDifferent = 10,
        NoError_LicensefileRead = 100,
        UndefError = -1
    }

    public LicenseProvider(string softwareName, string settingsFileHardwareInfo)
    {
        _softwareName = softwareName;
        _settingsFileHardwareInfo = settingsFileHardwareInfo;

        _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
    }

    #endregion constructor

    #region actions

    /// <summary>
    /// Gets the settings only with NoError_LicensefileRead and null otherwise. The string is an
    /// error text, or the encrypted file content on success. It is invoked at most once per
    /// LicenseFilePreCheck.
    /// </summary>
    public Action<AppUserSettings, ETypeOfLicenseCheckContext, string> OnCheckTheLicense { get; set; }

    #endregion actions

    #region methods

    /// <summary>
    ///     vergleicht das LicenseActivation-Objekt mit der sourceLicenseFile
    /// </summary>
    /// <param name="activation">LicenseActivation-Objekt</param>
    public bool CheckAgainstTheSourceFileData(Dto.LicenseActivation activation, string sourceLicenseFile,
        out string encryptedDataLicFile)
    {
        // Assigned up front so the out parameter is set even when the catch path returns.
        encryptedDataLicFile = null;
        try
        {
            // The raw encrypted text comes back through the out parameter so the caller can keep
            // it, even when the comparison below fails.
            var sourceSettings =
                ReadAndDecryptSettings(sourceLicenseFile, out var errorInfo, out encryptedDataLicFile);

            if (sourceSettings == null)
            {
                _loggingService?.WarnFormat(GetType(),
                    MethodBase.GetCurrentMethod()?.Name + ": ReadAndDecryptSettings returned NULL (" + errorInfo + ")");
                return false;
            }

            // Every condition must hold: matching application name and password; case-insensitive
            // user name and invoice-recipient e-mail; same customer number; one of four user
            // types; online or offline usage; not expired now; and InstallInfos equal to
            // Lizenznehmer. A null reached later in the chain, such as Kunde or UserName, throws
            // and ends in false.
            if (sourceSettings.SoftwareNutzung?.Registrierung?.Application != null
                && sourceSettings.SoftwareNutzung.Registrierung.Application.Name == _softwareName
                && sourceSettings.SoftwareNutzung.Registrierung.Password == activation.Password
                && sourceSettings.SoftwareNutzung.Registrierung.UserName.ToLower() ==
                activation.UserName.ToLower()
                && sourceSettings.SoftwareNutzung.Registrierung.Kunde.KundenNummer == activation.KundenNummer
                && sourceSettings.SoftwareNutzung.Registrierung.Kunde
                    .GetEMailByKontaktinfoKontext(KontaktInfo.ETypKontext.ERechnungsempfaenger)
                    .ToLower() == activation.EMail.ToLower()
                && (sourceSettings.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.EndUserCurrentVersion
                    || sourceSettings.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.EndUserUpToDate
                    || sourceSettings.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.Support
                    || sourceSettings.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.TemporärerTestnutzer)
                && (sourceSettings.SoftwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.OnlineLizenz
                    || sourceSettings.SoftwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.OfflineLizenz)
                && !sourceSettings.SoftwareNutzung.IstAbgelaufen(DateTime.Now) &&
                sourceSettings.InstallInfos.Value == activation.Lizenznehmer) return true;
            return false;
        }
        catch (Exception e)
        {
            // An exception gives the same false as a mismatch, so callers can't tell the two
            // apart.
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return false;
        }
    }

    /// <summary>
    ///     prüft die verschlüsselten Lizenzdaten auf Gültigkeit
    /// </summary>
    /// <param name="encryptStringOfFile">verschlüsselter Inhalt der Lizenzdatei</param>
    public bool? CheckAgainstTheStreamData(string encryptStringOfFile,
        out string failedInfo)
    {
        // Three outcomes: true for valid content, false for a checksum or content failure, and
        // null when an exception occurred, with its message in failedInfo.
        failedInfo = null;

        try
        {
            // Unlike DecryptAppSettings there is no blank check here, so bad input fails inside
            // the decryptor and leads to the null result.
            var decryptedSettings = StringEncryptor.Instance.DecryptStringFromString_Aes(encryptStringOfFile);

            var easyCheckSumOk = StringEncryptor.CheckEasyCheckSum(decryptedSettings);
            if (!easyCheckSumOk)
            {
                failedInfo = "fehler der Checksumme";
                return false;
            }

            // Drops the last two characters before deserializing, the same trimming
            // DecryptAppSettings applies. A string shorter than two characters makes Substring
            // throw.
            var settingsFromFile =
                JsonConvert.DeserializeObject<AppUserSettings>(
                    decryptedSettings.Substring(0, decryptedSettings.Length - 2));

            // Uses the same user-type, usage and expiry rules as CheckAgainstTheSourceFileData,
            // but only requires the identity fields to be non-blank instead of comparing them with
            // activation data.
            if (settingsFromFile?.SoftwareNutzung?.Registrierung?.Application != null
                && settingsFromFile.SoftwareNutzung.Registrierung.Application.Name == _softwareName
                && !string.IsNullOrWhiteSpace(settingsFromFile.SoftwareNutzung.Registrierung.Password)
                && !string.IsNullOrWhiteSpace(settingsFromFile.SoftwareNutzung.Registrierung.UserName)
                && !string.IsNullOrWhiteSpace(settingsFromFile.SoftwareNutzung.Registrierung.Kunde.KundenNummer)
                && !string.IsNullOrWhiteSpace(settingsFromFile.SoftwareNutzung.Registrierung.Kunde
                    .GetEMailByKontaktinfoKontext(KontaktInfo.ETypKontext.ERechnungsempfaenger))
                && (settingsFromFile.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.EndUserCurrentVersion
                    || settingsFromFile.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.EndUserUpToDate
                    || settingsFromFile.SoftwareNutzung.TypeOfUser == SoftwareNutzung.ETypeOfUser.Support
                    || settingsFromFile.SoftwareNutzung.TypeOfUser ==
                    SoftwareNutzung.ETypeOfUser.TemporärerTestnutzer)
                && (settingsFromFile.SoftwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.OnlineLizenz
                    || settingsFromFile.SoftwareNutzung.TypeOfUsing == SoftwareNutzung.ETypeOfUsing.OfflineLizenz)
                && !settingsFromFile.SoftwareNutzung.IstAbgelaufen(DateTime.Now)
                && !string.IsNullOrWhiteSpace(settingsFromFile.InstallInfos.Value)) return true;
            return false;
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            failedInfo = e.Message;
            return null;
        }
    }

    /// <summary>
    /// Any failure, such as a missing source or a denied write, is only logged. The caller gets no
    /// result.
    /// </summary>
    public void CopyIt(string sourceLicenseFile)
    {
        try
        {
            var softwareSpecificFolder = CreateFolderIfNotExists();
            var licFilePath = GetLicenseFilePath(softwareSpecificFolder);

            if (File.Exists(licFilePath)) File.Delete(licFilePath);

            File.Copy(sourceLicenseFile, licFilePath, true);
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
        }
    }

    /// <summary>
    /// Joins the OS product ID and disk serial with a slash. The stored hardware string must equal
    /// this text exactly, and the null returned on error never equals a non-empty stored value.
    /// </summary>
    public string CreateHardwareInfoString()
    {
        try
        {
            var osId = SystemAndHardware.OperationSystemProductId();
            var harddiskId = SystemAndHardware.HardDriveSerialNumber();
            return osId + "/" + harddiskId;
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    /// <summary>
    /// Decrypts, verifies the checksum and strips the last two characters. Blank input returns null
    /// with failedInfo left null.
    /// </summary>
    public string DecryptAppSettings(string encryptStringLicFile, out string failedInfo)
    {
        failedInfo = null;
        try
        {
            if (string.IsNullOrWhiteSpace(encryptStringLicFile)) return null;
            var decryptedSettings = StringEncryptor.Instance.DecryptStringFromString_Aes(encryptStringLicFile);

            var checkSumOk = StringEncryptor.CheckEasyCheckSum(decryptedSettings);
            // A checksum failure is rejected only when the decrypted text is non-blank. A null
            // decryption result falls through and returns null.
            if (!string.IsNullOrWhiteSpace(decryptedSettings) && !checkSumOk)
            {
                failedInfo = "fehler der Checksumme";
                return null;
            }

            return decryptedSettings?.Substring(0, decryptedSettings.Length - 2);
        }
        catch (Exception e)
        {
            failedInfo = e.Message;
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    public void DeleteTheLicenseFile()
    {
        try
        {
            // Caches the folder so later calls skip the directory checks.
            var filePath = GetFilePathIfLicensefileExists(_softwareSpecificFolder ??= CreateFolderIfNotExists());
            if (!string.IsNullOrWhiteSpace(filePath)) File.Delete(filePath);
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
        }
    }

    /// <summary>
    /// The result is true or false. The shown callees catch their own errors, so the null of bool?
    /// does not occur here.
    /// </summary>
    public bool? IsLicenseFileExists()
    {
        return GetFilePathIfLicensefileExists(_softwareSpecificFolder ??= CreateFolderIfNotExists()) != null;
    }

    /// <summary>
    /// Checks run in a fixed order: file present, then decryptable, then same hardware. Each
    /// failure reports once and returns, so a missing file is reported as NoFile even when the
    /// hardware also differs.
    /// </summary>
    public void LicenseFilePreCheck()
    {
        try
        {
            // Always refreshes the cache, unlike the ??= in the other methods.
            _softwareSpecificFolder = CreateFolderIfNotExists();
            var filePath = GetFilePathIfLicensefileExists(_softwareSpecificFolder);
            if (string.IsNullOrWhiteSpace(filePath))
            {
                OnCheckTheLicense?.Invoke(null, ETypeOfLicenseCheckContext.NoFile, "no license file");
                return;
            }

            // On failure errorInfo holds the text set by ReadAndDecryptSettings or
            // DecryptAppSettings, such as the missing-file or checksum message.
            var settingsInfo = ReadAndDecryptSettings(filePath, out var errorInfo, out var encLicenseFileString);
            if (settingsInfo == null)
            {
                OnCheckTheLicense?.Invoke(null, ETypeOfLicenseCheckContext.UndefError, errorInfo);
                return;
            }


            // Both false and null (an exception during comparison) lead to HardwareDifferent.
            var isTheSameHardware = HardwareInfoIsEqual(_settingsFileHardwareInfo);
            if (isTheSameHardware != true)
            {
                OnCheckTheLicense?.Invoke(null, ETypeOfLicenseCheckContext.HardwareDifferent,
                    "different hardware infos");
                return;
            }

            // On success the third argument carries the encrypted file content instead of a
            // message.
            OnCheckTheLicense?.Invoke(settingsInfo, ETypeOfLicenseCheckContext.NoError_LicensefileRead,
                encLicenseFileString);
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
        }
    }

    /// <summary>
    /// Returns null for a missing file, for failed decryption or checksum, or on exception. Passing
    /// a null decryption result to DeserializeObject throws, so that case also ends in the catch.
    /// </summary>
    public AppUserSettings ReadAndDecryptSettings(string licFilePath, out string failedInfo,
        out string encryptStringLicFile)
    {
        failedInfo = null;
        encryptStringLicFile = null;
        try
        {
            if (!File.Exists(licFilePath))
            {
                failedInfo = "file dosn't exists";
                return null;
            }

            encryptStringLicFile = File.ReadAllText(licFilePath);
            return JsonConvert.DeserializeObject<AppUserSettings>(
                DecryptAppSettings(encryptStringLicFile, out failedInfo));
        }
        catch (Exception e)
        {
            // The raw text is cleared whenever an exception is caught, so callers never get the
            // encrypted content without settings.
            encryptStringLicFile = null;
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    /// <summary>
    /// Builds CommonApplicationData\&lt;fixed vendor folder&gt;\&lt;softwareName&gt; and creates
    /// each missing level. It returns null when either step fails, for example without write
    /// access.
    /// </summary>
    private string CreateFolderIfNotExists()
    {
        try
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            folder = Path.Combine(folder, "Telvibex");
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

            folder = Path.Combine(folder, _softwareName);
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return folder;
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    private string GetLicenseFilePath(string softwareSpecificFolder)
    {
        // Strips a trailing backslash first. A folder "...\App\" with software name "App" gives
        // "...\App\App.lic". A null folder throws here, and that exception is caught by the
        // calling methods.
        return Path.Combine(softwareSpecificFolder.TrimEnd('\\'), _softwareName + ".lic");
    }

    private bool? HardwareInfoIsEqual(string settingsHardwareInfo)
    {
        try
        {
            // A missing stored value counts as a mismatch, not as an error.
            if (string.IsNullOrEmpty(settingsHardwareInfo)) return false;

            var computerHardwareInfo = CreateHardwareInfoString();

            return settingsHardwareInfo == computerHardwareInfo;
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    private string GetFilePathIfLicensefileExists(string softwareSpecificFolder)
    {
        try
        {
            var filePath = GetLicenseFilePath(softwareSpecificFolder);
            if (string.IsNullOrWhiteSpace(filePath)) return null;
            // Null means the file is absent, and it is also returned after any error.
            return File.Exists(filePath) ? filePath : null;
        }
        catch (Exception e)
        {
            _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, e.Message);
            return null;
        }
    }

    #endregion methods
}
