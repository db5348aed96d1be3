/*
 * Pairs a personal storage object with a file name and an availability flag, starting as null,
 * null and false.
 */
using Aspose.Email.Storage.Pst;

namespace PSTWriter
{
    internal class ObjectData
    {
        internal PersonalStorage _object_Personalstorage = null;
        internal string string_filename = null;
        internal bool _bool_available = false;
    }
}
