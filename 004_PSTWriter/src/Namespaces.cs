// Namespaces that the writer's files import but that hold nothing they use.
namespace SysMessagingItems { }
namespace IWriter { }
namespace MessagingHelper { }
namespace TORTEZA.SysWriterCommon { }
