/*
 * Defines the exception the writer raises, carrying a text message and a numeric code set either
 * from a free string or from an ICSErrorCode value.
 */
using System;

namespace ICSWriter
{
    #region Class ICSWriterException

    internal class ICSWriterException : Exception 
    {
        private string f_Message = null;
        private int f_ErrorCode = 0;

        public string WriterMessage    
        {
            get   
            {
                return this.f_Message;
            }
        }

        public int ErrorCode    
        {
            get   
            {
                return this.f_ErrorCode;
            }
        }

        /// <summary>
        /// The text is kept only in WriterMessage, since the base Exception is built without it;
        /// ErrorCode stays 0.
        /// </summary>
        internal ICSWriterException(string p_Message) 
        {     
            this.f_Message = p_Message;
        } 

        /// <summary>
        /// This constructor expect the ICSErrorCode enum
        /// </summary>
        internal ICSWriterException(ICSErrorCode p_objErrorCode)
        {
            // Maps each known code to a fixed message and number, e.g. FileNotSaved gives 3; any
            // other value leaves WriterMessage null and ErrorCode 0.
            switch ( p_objErrorCode )
            {
                case ICSErrorCode.PathNull :
                    f_Message = "Path is Null";
                    f_ErrorCode = 1;
                    break;
                case ICSErrorCode.ObjectNull :
                    f_Message = "Object is Null";
                    f_ErrorCode = 2;
                    break;
                case ICSErrorCode.FileNotSaved :
                    f_Message = "File Not Saved";
                    f_ErrorCode = 3;
                    break;
            }
        }
    }

    #endregion
}
