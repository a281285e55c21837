/*
 * Settable container for project metadata: text fields, a file path, a name and a nullable
 * DateTime that may stay unset.
 */
using System;

namespace Telvibex.Common.Wpf.Applications.DataExchange
{
    public class ProjectManagementBaseData
    {
        public string Bearbeiter { get; set; }
        public string Beschreibung { get; set; }
        public string DataVersion { get; set; }

        public string FilePath { get; set; }
        public DateTime? LetzteBearbeitung { get; set; }
        public string Name { get; set; }

    }
}
