/*
 * Runs FusionLogic's scan, replace, trial and undo workers on a temporary folder built by the
 * constructor, turning each asynchronous worker into a blocking call by waiting on a
 * ManualResetEventSlim that its finish or cancel callback sets. Replace and undo tests first need
 * a Scan result, and undo tests load the backups that ReversionManager saved under app's data
 * folder, which Dispose removes. xUnit builds a new instance for each test, so each test gets its
 * own folder, its own app name and its own backups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AbCommons.Helper;
using AbCommons.Models;
using AbLog;
using AbMft.FileSystemScanner;
using FusionLogic.AsyncWorker;
using FusionLogic.File_Comparison;
using FusionLogic.Hardlink_Management;
using FusionLogic.Hardlink_Reversion;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;
using Xunit;

namespace FusionLogic.Tests
{
    /*
     * The jobs of FusionLogic on a temporary folder: sets a (3 files) and b (2 files) of 10000 bytes,
     * a unique file of that size and two equal files under the 4096 bytes threshold.
     */
    public class FusionLogicTests : IDisposable
    {
        /// <summary>
        /// The bound on every wait, so a worker that never raises its callback fails the assert
        /// instead of hanging the run.
        /// </summary>
        static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(30);
        static readonly AbLogger Log = new AbLogger(null);
        /// <summary>
        /// A new folder per instance keeps tests that run at the same time from seeing each other's
        /// files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fusion-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A random AppName gives each test its own data folder, so LoadBackups sees only this
        /// test's backups; Assert.Single in the replace test relies on that.
        /// </summary>
        readonly AppInformation app = new AppInformation { CompanyName = "FusionLogicTests", AppName = "Run" + Guid.NewGuid().ToString("N") };
        /// <summary>
        /// Used only to read link counts: a replaced file has two or more links, an independent
        /// copy has exactly one.
        /// </summary>
        readonly HardlinkWrapper links = new HardlinkWrapper(Log);

        public FusionLogicTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // The same seed always gives the same bytes, so files written from one array are
            // equal; small is 100 bytes, under the 4096 threshold Config passes, so small1 and
            // small2 must not be reported.
            byte[] a = Bytes(1, 10000), b = Bytes(2, 10000), small = Bytes(3, 100);
            Write(a, "a1.dat", "a2.dat", "sub/a3.dat");
            Write(b, "b1.dat", "sub/b2.dat");
            // Same size as the sets but its own seed, so a size match alone must not make it a
            // duplicate.
            Write(Bytes(4, 10000), "unique.dat");
            Write(small, "small1.dat", "small2.dat");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            string data = ApplicationPathHelper.GetApplicationDataPath(app);
            // Removes this test's app data folder, where the replace runs leave their backups.
            Directory.Delete(data, true);
            // The parent folder is named after the shared CompanyName and is removed only once it
            // is empty, because other instances may still have their own folders in it.
            if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(data)).Any()) Directory.Delete(Path.GetDirectoryName(data));
        }

        /// <summary>
        /// Seeded, so calling it again with the same seed, as the hidden-file test does, recreates
        /// identical content.
        /// </summary>
        static byte[] Bytes(int seed, int length)
        {
            byte[] bytes = new byte[length];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        void Write(byte[] content, params string[] names)
        {
            foreach (string name in names) File.WriteAllBytes(Path.Combine(dir, name), content);
        }

        string P(string name) => Path.Combine(dir, name);

        /// <summary>
        /// Every test scans only dir; the defaults are MD5, hidden files left out and safe scan on.
        /// </summary>
        FusionConfiguration Config(ComparisonAlgorithm algorithm = ComparisonAlgorithm.MD5, bool hidden = false, bool safeScan = true) =>
            new FusionConfiguration(ScanLocation.Folder, new[] { dir }, ReversionType.Conservative, algorithm, false, 4096, hidden, safeScan, false);

        /// <summary>
        /// Result and analytics are captured in the finish callback; the assert fails the test if
        /// that callback never comes within the timeout.
        /// </summary>
        static (Dictionary<FileEntry, List<FileEntry>> Result, Analytics Analytics) Scan(FusionConfiguration config)
        {
            var done = new ManualResetEventSlim();
            Dictionary<FileEntry, List<FileEntry>> result = null;
            Analytics analytics = null;
            var worker = new AsyncScanWorker(config, new Analytics(), Log);
            worker.DuplicateScanFinishedEvent = (r, a) => { result = r; analytics = a; done.Set(); };
            worker.Execute();
            Assert.True(done.Wait(TIMEOUT));
            return (result, analytics);
        }

        /* Each set as its sorted file names, sets sorted */
        static string[] Names(Dictionary<FileEntry, List<FileEntry>> result) =>
            result.Select(p => string.Join(",", p.Value.Prepend(p.Key).Select(f => Path.GetFileName(f.FullPath)).OrderBy(n => n))).OrderBy(s => s).ToArray();

        /// <summary>
        /// The update and cancel callbacks get empty handlers and only the finish callback is
        /// waited for, so this also returns for a run that fails; the worker's own Analytics is
        /// returned, not the object passed in.
        /// </summary>
        Analytics Replace(Dictionary<FileEntry, List<FileEntry>> result, Analytics analytics, bool trial)
        {
            var done = new ManualResetEventSlim();
            var worker = new AsyncReplaceWorker(result, analytics, Config(), app, Log) { IsTrial = trial };
            worker.ReplaceDuplicatesUpdateEvent = (p, a) => { };
            worker.CancelReplaceEvent = a => { };
            worker.ReplaceDuplicatesFinishedEvent = a => done.Set();
            worker.Execute();
            Assert.True(done.Wait(TIMEOUT));
            return worker.Analytics;
        }

        [Theory]
        [InlineData(ComparisonAlgorithm.MD5)]
        [InlineData(ComparisonAlgorithm.ByteToByte)]
        [InlineData(ComparisonAlgorithm.ByteRange)]
        public void ScanFindsTheSetsOfEqualFilesAboveTheThreshold(ComparisonAlgorithm algorithm)
        {
            // Safe scan is off so that ByteRange reports on its range comparison alone and must
            // still give the same two sets.
            var (result, analytics) = Scan(Config(algorithm, safeScan: false));

            Assert.Equal(new[] { "a1.dat,a2.dat,a3.dat", "b1.dat,b2.dat" }, Names(result));
            // Five counts every file in both sets, kept ones included; savings are the three extra
            // copies (2 in set a, 1 in set b) times 10000 bytes.
            Assert.Equal(5, analytics.TotalDuplicates);
            Assert.Equal(30000, analytics.PossibleSavings);
            // The unique file and the two small files appear in no set, which the equality on
            // Names above already checks.
            Assert.Equal(new[] { dir }, analytics.ScannedSources);
        }

        [Fact]
        public void CancelEndsTheScanWithoutResult()
        {
            var canceled = new ManualResetEventSlim();
            bool finished = false;
            var worker = new AsyncScanWorker(Config(), new Analytics(), Log);
            worker.DuplicateScanFinishedEvent = (r, a) => finished = true;
            worker.ProcessCancelEvent = a => canceled.Set();
            worker.Execute();
            // Cancel follows Execute at once, so the scan is stopped before it can report.
            worker.Cancel();

            Assert.True(canceled.Wait(TIMEOUT));
            // Checked only after the cancel callback has fired, so it shows the finish callback
            // was not raised by then.
            Assert.False(finished);
        }

        [Fact]
        public void ReplaceLinksEveryDuplicateToItsKeptFileAndSavesABackup()
        {
            var (result, scanned) = Scan(Config());
            Analytics analytics = Replace(result, scanned, false);

            foreach (var set in result)
            {
                byte[] content = File.ReadAllBytes(set.Key.FullPath);
                foreach (FileEntry duplicate in set.Value)
                {
                    // Both the link count and identical content are checked, so a plain copy or a
                    // broken link would fail.
                    Assert.True(links.GetFileInfo(duplicate.FullPath).NumberOfLinks >= 2);
                    Assert.Equal(content, File.ReadAllBytes(duplicate.FullPath));
                }
            }
            /* the kept file of a set counts too */
            Assert.Equal(5, analytics.Replacements);
            Assert.Equal(30000, analytics.ActualSavings);
            // ReplacedFiles maps each kept file's path to the paths of the duplicates linked to
            // it.
            Assert.Equal(result.ToDictionary(p => p.Key.FullPath, p => p.Value.Select(f => f.FullPath).ToList()), analytics.ReplacedFiles);
            Assert.True(analytics.IsUndoAvailable);
            ReversionBackup backup = Assert.Single(new ReversionManager(app, Log).LoadBackups());
            // Three references: the two duplicates of set a and the one of set b; the kept files
            // are not among them.
            Assert.Equal(3, backup.Entries.Sum(x => x.References.Count));
            Assert.Equal(30000, backup.Analytics.ActualSavings);
        }

        [Fact]
        public void TrialStopsAfterTheSetThatPassesAQuarterOfTheSavings()
        {
            // Both sets are replaced in the full run: possible savings are 30000, a quarter is
            // 7500, and the first set alone saves 10000 or 20000, so the trial ends after it.
            var (result, scanned) = Scan(Config());
            Analytics analytics = Replace(result, scanned, true);

            var first = result.First();
            var later = result.Last();
            Assert.All(first.Value, f => Assert.True(links.GetFileInfo(f.FullPath).NumberOfLinks > 1));
            // The key of the later set is checked as well, so nothing at all was done to it.
            Assert.All(later.Value.Prepend(later.Key), f => Assert.Equal(1, links.GetFileInfo(f.FullPath).NumberOfLinks));
            Assert.Equal(new[] { first.Key.FullPath }, analytics.ReplacedFiles.Keys);
            // Ending a trial early is not reported as a cancel.
            Assert.False(analytics.ReplacementCanceled);
        }

        [Fact]
        public void UndoTurnsEveryReplacedFileBackIntoAnIndependentCopy()
        {
            var (result, scanned) = Scan(Config());
            Replace(result, scanned, false);
            var manager = new ReversionManager(app, Log);
            ReversionBackup backup = manager.LoadBackups().First();

            var done = new ManualResetEventSlim();
            var complete = new ManualResetEventSlim();
            var worker = new AsyncReversionWorker(backup.Entries, Log);
            // Reports arrive on the thread pool, so the last one sent, 100 %, is waited for.
            worker.ReversionUpdateEvent = p => { if (p == 100) complete.Set(); };
            worker.ReversionCompletedEvent = () => done.Set();
            worker.Execute();
            // Completion alone is not enough: the final progress report may still be on its way,
            // so both waits are needed before checking the files.
            Assert.True(done.Wait(TIMEOUT));
            Assert.True(complete.Wait(TIMEOUT));

            foreach (var set in result)
            {
                byte[] content = File.ReadAllBytes(set.Key.FullPath);
                // After undo every file, kept or not, has exactly one link but still holds the
                // content it had before.
                Assert.All(set.Value.Prepend(set.Key), f => Assert.Equal(1, links.GetFileInfo(f.FullPath).NumberOfLinks));
                Assert.All(set.Value, f => Assert.Equal(content, File.ReadAllBytes(f.FullPath)));
            }
        }

        [Fact]
        public void AReplaceRunThatFailsIsReportedAsCanceled()
        {
            var (result, scanned) = Scan(Config());
            /* an analytics object of an earlier run that already holds the first kept file */
            scanned.ReplacedFiles.Add(result.First().Key.FullPath, new List<string>());

            // The run must still raise its finish callback, since Replace waits for it, and must
            // come back flagged as canceled.
            Assert.True(Replace(result, scanned, false).ReplacementCanceled);
        }

        [Fact]
        public void UndoWithoutTheKeptFileRestoresEachReferenceFromAnother()
        {
            var (result, scanned) = Scan(Config());
            Replace(result, scanned, false);
            // The set with two duplicates is set a; its kept file is deleted, while the duplicates
            // still hold the data through their links.
            var set = result.Single(p => p.Value.Count == 2);
            byte[] content = File.ReadAllBytes(set.Key.FullPath);
            File.Delete(set.Key.FullPath);

            var done = new ManualResetEventSlim();
            var worker = new AsyncReversionWorker(new ReversionManager(app, Log).LoadBackups().First().Entries, Log);
            worker.ReversionUpdateEvent = p => { };
            worker.ReversionCompletedEvent = () => done.Set();
            worker.Execute();
            Assert.True(done.Wait(TIMEOUT));

            // Each duplicate must be an independent copy with the old content even though the kept
            // file it was linked to is gone.
            Assert.All(set.Value, f => Assert.Equal(content, File.ReadAllBytes(f.FullPath)));
        }

        [Fact]
        public void CancelEndsTheUndoAsCanceled()
        {
            var (result, scanned) = Scan(Config());
            Replace(result, scanned, false);

            var done = new ManualResetEventSlim();
            var worker = new AsyncReversionWorker(new ReversionManager(app, Log).LoadBackups().First().Entries, Log);
            worker.ReversionUpdateEvent = p => { };
            worker.ReversionCompletedEvent = () => done.Set();
            worker.Execute();
            // Cancel follows Execute at once; the completed callback must still fire, and the
            // cancel must show on the worker.
            worker.Cancel();

            Assert.True(done.Wait(TIMEOUT));
            Assert.True(worker.IsCanceled);
        }

        [Fact]
        public void ScanWrapperFindsOnlyDocuments()
        {
            // 5000 bytes, above the threshold; the upper-case extension of c2.TXT must still
            // match.
            Write(Bytes(5, 5000), "c1.txt", "sub/c2.TXT");
            var done = new ManualResetEventSlim();
            Dictionary<FileEntry, List<FileEntry>> result = null;
            var wrapper = new DuplicateScanWrapper(Log);
            wrapper.Configuration.ScanLocation = ScanLocation.Folder;
            wrapper.Configuration.Sources = new[] { dir };
            wrapper.DuplicateScanFinishedEvent = (r, a) => { result = r; done.Set(); };
            wrapper.ScanForDuplicates();

            Assert.True(done.Wait(TIMEOUT));
            // The .dat sets of the fixture are equal and large enough but are not reported, so the
            // wrapper's default configuration filters by file type.
            Assert.Equal(new[] { "c1.txt,c2.TXT" }, Names(result));
        }

        [Theory]
        [InlineData(false, "a1.dat,a2.dat,a3.dat")]
        [InlineData(true, ".a4.dat,a1.dat,a2.dat,a3.dat")]
        public void HiddenFilesCountOnlyWhenIncluded(bool include, string setA)
        {
            // Seed 1 again, so .a4.dat equals set a; set b stays the same.
            Write(Bytes(1, 10000), ".a4.dat");
            File.SetAttributes(P(".a4.dat"), FileAttributes.Hidden);

            // Index 0 is set a because Names sorts the sets by their joined names, and both forms
            // of set a sort before "b1.dat,b2.dat".
            Assert.Equal(setA, Names(Scan(Config(hidden: include)).Result)[0]);
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void SafeScanRejectsARangeMatchThatDiffersOutsideTheRanges(bool safeScan, int sets)
        {
            // One MiB of zeros; big2 differs from big1 only at byte 5000, which the byte-range
            // comparison does not look at.
            byte[] big = new byte[1 << 20];
            Write(big, "big1.dat");
            big[5000] = 1;
            Write(big, "big2.dat");

            var result = Scan(Config(ComparisonAlgorithm.ByteRange, safeScan: safeScan)).Result;

            // Only the big files' set is counted: without safe scan the range match reports it,
            // and with safe scan the full check rejects it.
            Assert.Equal(sets, result.Count(p => p.Key.FullPath.Contains("big")));
        }
    }
}
