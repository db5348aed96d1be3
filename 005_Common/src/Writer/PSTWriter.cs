/*
 * Defines what every writer plug-in must provide: adding a folder, adding items to a folder in
 * batches or one at a time, giving its id and releasing itself. Each item's outcome is reported
 * through OnExportSuccess or OnExportFailure with an ItemInfo, and there is a separate drive-full
 * signal.
 */
using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace PSTWriter
{
    /// <summary>
    /// The base of every writer plug-in: what the writer manager calls, and the events through
    /// which a writer reports each item.
    /// </summary>
    public abstract class PSTWriter
    {
        public event Action<ItemInfo> OnExportSuccess;
        public event Action<ItemInfo> OnExportFailure;
        public event Action OnExportDriveFull;

        public abstract bool AddFolder(Folder p_objFolder);
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        public abstract Guid GetWriterID();
        public abstract void Release();

        /// <summary>
        /// Subclasses raise the events through these helpers because a C# event can only be invoked
        /// inside the class that declares it; ?. skips the call when no handler is subscribed.
        /// </summary>
        protected void RaiseOnExportSuccess(ItemInfo p_objItemInfo)
        {
            OnExportSuccess?.Invoke(p_objItemInfo);
        }

        protected void RaiseOnExportFailure(ItemInfo p_objItemInfo)
        {
            OnExportFailure?.Invoke(p_objItemInfo);
        }

        protected void RaiseOnExportDriveFull()
        {
            OnExportDriveFull?.Invoke();
        }
    }
}
