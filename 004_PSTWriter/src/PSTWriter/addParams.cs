/*
 * Groups a message item, creation parameters, storage data and a folder in one object, each null
 * until assigned, together with a result flag that starts false.
 */
using System;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using Aspose.Email.Storage.Pst;

namespace PSTWriter
{
    internal class addParams
    {
        internal GenericMessageItem _object_messageitem = null;
        internal CreateParams _object_Params = null;
        internal ObjectData _object_data = null;
        internal TORTEZA.SysMessagingItems.Folder _object_folder = null;
        /// <summary>
        /// Set by called function
        /// </summary>
        internal Boolean ReturnResult = false;
    }
}
