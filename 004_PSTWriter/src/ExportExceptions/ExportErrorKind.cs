namespace MmLu4JdINkuZ0Bwy6e
{
    /// <summary>
    /// The kinds of export error that ExportException turns into a message and a code.
    /// </summary>
    internal enum ExportErrorKind
    {
        PstSessionNull,
        LotusNotesDatabaseNull,
        PathNullOrEmpty,
        ObjectNull
    }
}
