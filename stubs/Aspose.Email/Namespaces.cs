// Stand-in for the Aspose.Email library, written from the callers in 004_PSTWriter/src/PSTWriter.
// The writer imports these namespaces but uses no type of them; a namespace exists only through a
// type, so each holds one empty internal class.
namespace Aspose.Email.Tools.Search
{
    internal static class SearchNamespace { }
}

namespace Aspose.Email.Clients.Imap
{
    internal static class ImapNamespace { }
}
