using AbLog.Commons.Interfaces;
using FusionLogic.AsyncWorker;
using FusionLogic.File_Comparison;
using FusionLogic.Filter;
using FusionLogic.Hardlink_Reversion.Models;
using FusionLogic.Models;

namespace FusionLogic
{
    /*
     * Scanning for duplicate documents: an AsyncScanWorker limited to FilterList.DOCUMENTS
     */
    public class DuplicateScanWrapper
    {
        public AsyncScanWorker.ScanProgressEvent ProgressUpdateEvent;
        public AsyncScanWorker.ScanCancelEvent ProcessCancelEvent;
        public AsyncScanWorker.LongScanEvent NotifyLongDurationEvent;
        public AsyncScanWorker.ScanFinishedEvent DuplicateScanFinishedEvent;
        private IAbLog log;

        /*
         * The user's folder, MD5 confirmed byte by byte, files of at least one byte
         */
        public FusionConfiguration Configuration { get; set; }

        public DuplicateScanWrapper(IAbLog log)
        {
            this.log = log;
            Configuration = new FusionConfiguration(ScanLocation.UserFolder, null, ReversionType.NoReversion, ComparisonAlgorithm.MD5, false, 1, false, true, false);
        }

        /*
         * Runs the scan with the document filter and hands its events on
         */
        public void ScanForDuplicates()
        {
            Configuration.ExtensionFilter = FilterList.DOCUMENTS;
            AsyncScanWorker worker = new AsyncScanWorker(Configuration, new Analytics(), log);
            /* progress 0 only marks a folder walk starting: the comparing begins with the first report above 0 */
            worker.ProgressUpdateEvent = (progress, analytics) => { if (progress > 0) ProgressUpdateEvent?.Invoke(progress, analytics); };
            worker.ProcessCancelEvent = ProcessCancelEvent;
            worker.NotifyForLongScanEvent = NotifyLongDurationEvent;
            worker.DuplicateScanFinishedEvent = DuplicateScanFinishedEvent;
            worker.Execute();
        }
    }
}
