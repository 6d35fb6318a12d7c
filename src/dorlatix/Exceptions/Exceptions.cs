/*
 * Declares the program's own exception types, one per failing area such as indexing, PST reading,
 * worker processes, storage, encryption, attachments and migration, so a catch block can tell
 * these areas apart by type alone. Each type derives directly from ApplicationException and adds
 * no members or constructors. An instance therefore carries no custom message or inner exception,
 * and its type is the only information it conveys.
 */
using System;
using DevExpress.LookAndFeel;

namespace dorlatix.Exceptions
{
    /// <summary>
    /// With no constructor written, C# supplies only a public parameterless one, and the same holds
    /// for every class below. Carrying a message or an inner exception needs constructors added
    /// that pass them to the base class.
    /// </summary>
    [Serializable]
    public class WorkThreadException : ApplicationException
    {
    }
    [Serializable]
    public class IndexerException : ApplicationException
    {
    }
    [Serializable]
    public class ImageNotLoadedException : ApplicationException
    {
    }
    [Serializable]
    public class AccountIndexerException : ApplicationException
    {
    }
    [Serializable]
    public class UpdateIndexerException : ApplicationException
    {
    }
    [Serializable]
    public class RebuildIndexerException : ApplicationException
    {
    }
    [Serializable]
    public class WorkerException : ApplicationException
    {
    }
    [Serializable]
    public class ShowMailboxException : ApplicationException
    {
    }
    [Serializable]
    public class PstReaderException : ApplicationException
    {
    }
    [Serializable]
    public class UnableToReadPSTException : ApplicationException
    {
    }
    [Serializable]
    public class WorkerApplicationNotFoundException : ApplicationException
    {
    }
    [Serializable]
    public class WorkerNotFoundException : ApplicationException
    {
    }
    [Serializable]
    public class UnexpectedErrorException : ApplicationException
    {
    }
    [Serializable]
    public class WorkerApplicationException : ApplicationException
    {
    }
    [Serializable]
    public class StorageManagerException : ApplicationException
    {
    }
    [Serializable]
    public class MailIndexMissingEmailAddressException : ApplicationException
    {
    }
    [Serializable]
    public class IndexerStopException : ApplicationException
    {
    }
    [Serializable]
    public class MigrationException : ApplicationException
    {
    }
    [Serializable]
    public class MircosoftOfficeException : ApplicationException
    {
    }
    [Serializable]
    public class MicrosoftExchangeException : ApplicationException
    {
    }
    [Serializable]
    public class EncryptionManagerException : ApplicationException
    {
    }
    [Serializable]
    public class AttachmentException : ApplicationException
    {
    }

    [Serializable]
    public class OpenPstException : ApplicationException
    {
    }
    [Serializable]
    public class DecodeStopAtKeyException : ApplicationException
    {
    }
    [Serializable]
    public class EncryptionManagerNoException : ApplicationException
    {
    }
    [Serializable]
    public class MIMEKitParseMimeWrongEntryException : ApplicationException
    {
    }
    /// <summary>
    /// This TimeoutException lives in dorlatix.Exceptions. A file that imports both this namespace
    /// and System must qualify the name, because an unqualified TimeoutException is then ambiguous
    /// and fails to compile.
    /// </summary>
    [Serializable]
    public class TimeoutException : ApplicationException
    {
    }
    [Serializable]
    public class InvalidPasswordException : ApplicationException
    {
    }
}
