/*
 * Reads a manifest resource from the given assembly as a whole string. Both methods behave the
 * same: they first write every resource name in the assembly to the console, then read the named
 * stream. A missing resource or a read error gives null.
 */
using System;
using System.IO;
using System.Reflection;

namespace Telvibex.Common.Wpf.Helper
{
    /// <summary>
    /// Collection of helper methods for File handling
    /// </summary>
    public abstract class ResourcesHelper
    {
        // Methode zum Laden eines HTML-Stylings aus einer Ressource
        public static string? LoadEmbeddedHtml(Assembly assembly, string resourceName)
        {
            foreach (var item in assembly.GetManifestResourceNames()) {
                Console.WriteLine(item);
            }

            try {
                // GetManifestResourceStream returns null for an unknown name; StreamReader then
                // throws ArgumentNullException, which the catch turns into a null result.
                using (Stream? stream = assembly.GetManifestResourceStream(resourceName))
                using (StreamReader reader = new StreamReader(stream!)) {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception) {
                // Fehlerbehandlung, falls Ressource nicht gefunden wird
                return default;
            }
        }

        /// <summary>
        /// Identical in behaviour to LoadEmbeddedHtml; the name only describes the expected
        /// content.
        /// </summary>
        public static string? LoadEmbeddedMarkdown(Assembly assembly, string resourceName)
        {
            foreach (var item in assembly.GetManifestResourceNames()) {
                Console.WriteLine(item);
            }

            try {
                using (Stream? stream = assembly.GetManifestResourceStream(resourceName))
                using (StreamReader reader = new StreamReader(stream!)) {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception) {
                // Fehlerbehandlung, falls Ressource nicht gefunden wird
                return default;
            }
        }
    }
}
