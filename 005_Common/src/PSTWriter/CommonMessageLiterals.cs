namespace TORTEZA.PSTWriter
{
    public class CommonMessageLiterals
    {
        /// <summary>
        /// The largest PST file (50 GB, the Unicode PST limit), used until a writer is given its own limit.
        /// </summary>
        public const long PSTMaxFileSizeLimit = 53687091200;
    }
}
