namespace Telvibex.Constants
{
    /// <summary>
    /// Provides application-wide constants used throughout Telvibex.
    /// Intended to be used statically via <see cref="Telvibex.Constants.Constants"/>.
    /// </summary>
    public abstract class Constants
    {
        #region Physical constants

        /// <summary>Standard gravitational acceleration in m/s².</summary>
        public const double Erdbeschleunigung = 9.81;

        /// <summary>Universal gas constant in J/(mol·K).</summary>
        public const double UniverselleGaskonstante = 8.31446;

        #endregion

        #region Installation keys

        /// <summary>Installation info key for the OS serial number.</summary>
        public const string InstallInfoKey_OsSerialNumber = "OsSerial";

        /// <summary>Installation info key for the volume serial number.</summary>
        public const string InstallInfoKey_VolumeSerial = "VolumeSerial";

        #endregion

        #region Software names

        /// <summary>Software name constant for PolCycleTime.</summary>
        public const string SoftwareNamePolCycleTime = "PolCycleTime";

        /// <summary>Software name constant for PolPlastics.</summary>
        public const string SoftwareNamePolPlastics = "PolPlastics";

        /// <summary>Software name constant for PolMould.</summary>
        public const string SoftwareNamePolMould = "PolMould";

        /// <summary>Software name constant for PolPartDesign.</summary>
        public const string SoftwareNamePolPartDesign = "PolPartDesign";

        /// <summary>Software name constant for PolSelec.</summary>
        public const string SoftwareNamePolSelec = "PolSelec";

        /// <summary>Software name constant for PolTolerances.</summary>
        public const string SoftwareNamePolTolerances = "PolTolerances";

        /// <summary>Software name constant for PolTolerances-AC.</summary>
        public const string SoftwareNamePolTolerancesAC = "PolTolerances-AC";

        #endregion

        #region Placeholder strings

        /// <summary>An empty HTML document placeholder.</summary>
        public const string EmptyHtmlString =
            "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><meta charset=\"utf-8\"/></head><body></body></html> ";

        /// <summary>An empty RTF document placeholder.</summary>
        public const string EmptyRtfString =
            @"{\rtf1\ansi\ansicpg1252\deff0\nouicompat\deflang1031}";

        #endregion
    }
}
