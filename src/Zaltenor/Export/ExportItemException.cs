/*
 * Declares the export error types: ExportItemException carries a Prompt flag, while
 * ExportException is a plain exception.
 */
using System;

namespace Zaltenor.Export
{
    class ExportItemException : Exception
    {
        /// <summary>
        /// True for every constructor except the one given an explicit prompt value, so only that
        /// constructor can produce an exception with Prompt false.
        /// </summary>
        private bool prompt = true;

        public bool Prompt
        {
            get { return prompt; }
        }

        public ExportItemException()
            : base()
        {
        }

        public ExportItemException(string message)
            : base(message)
        {
        }

        public ExportItemException(string message, bool prompt)
            : base(message)
        {
            this.prompt = prompt;
        }

        public ExportItemException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    class ExportException : Exception
    {
        public ExportException()
            : base()
        {
        }

        public ExportException(string message)
            : base(message)
        {
        }

        public ExportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
