using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the writer gets with each item: the item and the folder for its temporary files.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string TempStorageFolderPath;
        public string DestinationFolderPath { get; set; }
    }
}
