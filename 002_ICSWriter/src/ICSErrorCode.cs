namespace ICSWriter
{
    /// <summary>
    /// The known failures of the ICS writer, turned into a message by ICSWriterException.
    /// </summary>
    internal enum ICSErrorCode
    {
        PathNull,
        ObjectNull,
        FileNotSaved
    }
}
