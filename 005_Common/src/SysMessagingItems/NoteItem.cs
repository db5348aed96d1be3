using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A sticky note.
    /// </summary>
    public class NoteItem : GenericMessageItem
    {
        public DateTime CreationTime;
        public int Height;
        public int Width;
        /// <summary>0 blue, 1 green, 2 pink, 3 yellow, 4 white.</summary>
        public int Color;
    }
}
