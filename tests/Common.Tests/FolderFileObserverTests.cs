/*
 * Checks that FolderFileObserver, set to the log extension, reports the full list of matching
 * files after one is created and after one is deleted. Reports go into a BlockingCollection, and
 * each wait for one is capped at five seconds.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telvibex.Common;
using Xunit;

namespace Common.Tests
{
    public class FolderFileObserverTests
    {
        [Fact]
        public void ReportsTheFilesOfItsExtension_WhenOneIsCreatedOrDeleted()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            var reports = new BlockingCollection<List<string>>();
            try
            {
                File.WriteAllText(Path.Combine(folder, "alt.log"), "");
                using (var observer = new FolderFileObserver("log"))
                {
                    // Names are sorted, so the test does not depend on the order of the reported
                    // list.
                    observer.OnFolderContentChanged = files => reports.Add(files.Select(Path.GetFileName).OrderBy(f => f).ToList());
                    observer.SetFolder(folder);

                    // The .txt file is created first; the report that follows still lists only
                    // .log files.
                    File.WriteAllText(Path.Combine(folder, "andere.txt"), "");
                    File.WriteAllText(Path.Combine(folder, "neu.log"), "");
                    Assert.True(reports.TryTake(out List<string> afterCreate, 5000));
                    Assert.Equal(new[] { "alt.log", "neu.log" }, afterCreate);

                    File.Delete(Path.Combine(folder, "alt.log"));
                    Assert.True(reports.TryTake(out List<string> afterDelete, 5000));
                    Assert.Equal(new[] { "neu.log" }, afterDelete);
                }
            }
            finally
            {
                // A recursive delete removes the folder along with whatever files remain in it.
                Directory.Delete(folder, true);
            }
        }
    }
}
