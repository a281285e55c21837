using System;

namespace Telvibex.Common.App.Dto
{
    /// <summary>
    /// The web service's answer to an update question: the newest release of a software.
    /// </summary>
    public class UpdateInfo
    {
        public string ReleaseVersion { get; set; }

        public DateTime? ReleaseDate { get; set; }

        /// <summary>
        /// Only an answer that names a release version and its date can be offered as an update.
        /// </summary>
        public bool ValidForUpdate() => Version.TryParse(ReleaseVersion, out _) && ReleaseDate != null;
    }
}
