/*
 * Defines the exception type for the export, carrying a message string and an integer code read
 * back through GetErrorMessage and GetErrorCode. One constructor takes free text and leaves the
 * code at zero; the other maps an error kind to a text from ErrorText and a fixed code.
 */
using System;

namespace ExportExceptions
{
    class ExportException : Exception
    {
        private string errorMessage;
        private int errorCode;
        public string GetErrorMessage() => errorMessage;
        public int GetErrorCode() => errorCode;

        internal ExportException(string o)
        {
            errorMessage = null;
            errorCode = 0;
            errorMessage = o;
        }

        internal ExportException(MmLu4JdINkuZ0Bwy6e.ExportErrorKind o)
        {
            errorMessage = null;
            errorCode = 0;
            // A kind with no case here leaves the message null and the code zero, which is the
            // same code the free-text constructor gives.
            switch (o)
            {
                case MmLu4JdINkuZ0Bwy6e.ExportErrorKind.PstSessionNull:
                    errorMessage = ErrorMessages.ErrorText.PstSessionNullError;
                    errorCode = 1;
                    break;
                case MmLu4JdINkuZ0Bwy6e.ExportErrorKind.LotusNotesDatabaseNull:
                    errorMessage = ErrorMessages.ErrorText.LotusNotesDatabaseNullError;
                    errorCode = 2;
                    break;
                case MmLu4JdINkuZ0Bwy6e.ExportErrorKind.PathNullOrEmpty:
                    errorMessage = ErrorMessages.ErrorText.PathNullOrEmptyError;
                    errorCode = 5;
                    break;
                case MmLu4JdINkuZ0Bwy6e.ExportErrorKind.ObjectNull:
                    errorMessage = ErrorMessages.ErrorText.ObjectNullError;
                    errorCode = 6;
                    break;
            }
        }
    }
}
