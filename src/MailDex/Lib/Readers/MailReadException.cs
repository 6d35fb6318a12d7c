/*
 * Declares a plain exception type for mail reading, with only a parameterless constructor.
 */
using System;

namespace MailDex.Lib.Readers
{
    public class MailReadException : Exception
    {
        public MailReadException()
        {
        }
    }
}
