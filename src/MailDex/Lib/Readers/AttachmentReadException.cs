/*
 * An exception for a single attachment that could not be read, carrying the wrapped cause and the
 * attachment's file name.
 */
using System;

namespace MailDex.Lib.Readers
{
    public class AttachmentReadException : Exception
    {
        private string attachmentFileName;

        /// <summary>
        /// Set after construction; MimeMessageConverter fills it with the raw name, which may be
        /// null.
        /// </summary>
        public string AttachmentFileName
        {
            get => attachmentFileName;
            set => attachmentFileName = value;
        }

        public AttachmentReadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
