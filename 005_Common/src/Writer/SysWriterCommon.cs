namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// CREATE starts a new output file; INJECT adds to an existing one.
    /// </summary>
    public enum Mode
    {
        CREATE,
        INJECT,
        Unicode
    }

    /// <summary>
    /// How the writer is to be made: the output path, create or inject, and the split size.
    /// </summary>
    public class CreateWriterParams
    {
        public string p_strPath;
        public Mode objMode;
        /// <summary>Split size in bytes; 0 or less does not split.</summary>
        public long SizeLimit;
        public bool _bool_applymultithreading;
    }
}
