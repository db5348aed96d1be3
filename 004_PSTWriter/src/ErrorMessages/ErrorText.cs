/*
 * Holds the message texts that ExportException uses for its error kinds, together with other
 * shared values: a zero amount, a default template name and two labels.
 */
using System;

namespace ErrorMessages
{
    class ErrorText
    {
        internal static double ZeroAmount = 0;
        internal static string LotusNotesDatabaseNullError = "Lotus Notes Database Null";
        internal static string PstSessionNullError = "PST Session Null";
        internal static string PathNullOrEmptyError = "Path Null or Empty";
        internal static string ObjectNullError = "Object Null";
        internal static string DefaultMailTemplateName = "DefaultMailTemplate";
        internal static string NamesLabel = "Names"; //For Aliases
        internal static string JournalLabel = "JOURNAL";
    }
}
