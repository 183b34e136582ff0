/*
 * Holds the sequence count, buffer sizes and storage and lock limits, with defaults set in the
 * constructor so that a new instance is usable at once. The four upper-case limits have internal
 * setters, so code outside this assembly can read them but not change them; both millisecond
 * limits default to 900000, which is 15 minutes.
 */
namespace Bridelor.DataRecord.Data.Common
{
    public class ProjectSequenceOverview
    {
        public ProjectSequenceOverview()
        {
            CountSequences = 10;
            BufferSize = 10;
            SizeRecordBufferSequence = 3000;

            STORAGE_WRITE_LIMIT_PERCENT = 60;
            STORAGE_WRITE_LIMIT_MS = 900000;
            STORE_TO_FILE_BUFFER_LIMIT = 5;
            LOCK_EXTERNAL_LIMIT_MS = 900000;
            SequenceInfos = new List<SequenceInfo>();
            ExportFolderPath = string.Empty;
            Version = new Version(0, 0, 0);
        }

        public Version Version { get; set; }
        public string ExportFolderPath { get; set; }
        public int CountSequences { get; set; }
        public int BufferSize { get; set; }
        public int SizeRecordBufferSequence { get; set; }
        public List<SequenceInfo> SequenceInfos { get; set; }
        public int STORAGE_WRITE_LIMIT_PERCENT { get; internal set; }
        public int STORAGE_WRITE_LIMIT_MS { get; internal set; }
        public int LOCK_EXTERNAL_LIMIT_MS { get; internal set; }
        public int STORE_TO_FILE_BUFFER_LIMIT { get; internal set; }
    }
}
