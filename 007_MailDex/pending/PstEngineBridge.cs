/*
 * TEMPORARY, until the PST/OST engine and the MSG reader join the build (issue 3): the few names of
 * those files that the rest of the reading library refers to, so that it compiles without them.
 * The PST/OST and MSG readers named here refuse to read. This folder leaves the build (and the
 * repository) when the engine's own files come in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;

namespace Catalog
{
    internal enum ItemState
    {
        Unset,
        Set,
        Locked
    }

    internal enum ObjectKind
    {
        Primary = 0x39FF,
        Secondary = 0x0FFF,
        Tertiary = 0x67F2,
        Quaternary = 0x67F3,
        Quinary = 0x0E20,
        Senary = 0x3704
    }

    internal class NodeEntry
    {
    }

    internal static class d
    {
        internal static string A(byte[] entryIdBytes, Interop.AttachDataObject key)
        {
            return null;
        }
    }
}

namespace Interop
{
    internal class AttachDataObject
    {
    }

    internal static class U
    {
        internal const ushort A = 14;
        internal const ushort a = 15;
        internal const ushort b = 23;
        internal const ushort C = 36;
    }

    internal abstract class PendingPstReader : BaseReader
    {
        protected PendingPstReader(Stream stream) : base(stream)
        {
            throw new NotSupportedException();
        }

        public override Folder RootFolder => throw new NotSupportedException();
        public override Message GetAttachmentMessage(MailDex.Lib.Messaging.Attachment att) => throw new NotSupportedException();
        public override IEnumerable<Message> ReadMessages(Folder folder, bool includeSubfolders = false) => throw new NotSupportedException();
        public override void ReadMessage(Message msg) => throw new NotSupportedException();
        public override void WriteAttachment(MailDex.Lib.Messaging.Attachment att, Stream outStream) => throw new NotSupportedException();
        public override IEnumerable<Message> ReadMessages(string folderEntryID) => throw new NotSupportedException();
        public override Message ReadMessage(string EntryID) => throw new NotSupportedException();
        public override void SaveMessage(Message msg, string path) => throw new NotSupportedException();
        public override void SaveMessage(Message msg, Stream stream) => throw new NotSupportedException();
    }

    internal class AnsiPstReader : PendingPstReader
    {
        internal AnsiPstReader(Stream stream) : base(stream) { }
    }

    internal class c : PendingPstReader
    {
        internal c(Stream stream) : base(stream) { }
    }

    internal class D : PendingPstReader
    {
        internal D(Stream stream) : base(stream) { }
    }
}

namespace MailDex.Formats
{
    internal class j : Interop.PendingPstReader
    {
        internal j(Stream stream) : base(stream) { }
    }
}

namespace MailDex.Lib.PST.NDB.Structs
{
    internal struct HeaderANSI
    {
    }
}

namespace MailDex.Lib.PST.Messaging
{
    internal class EmbeddedMessage : Message
    {
    }
}

namespace PropertyMapping
{
    internal class NamedPropertyEntry : MailDex.Lib.PST.LTP.BaseProperty
    {
        internal override object GetValue() => null;

        internal string GetName() => null;
    }
}

namespace MailDex.Lib.Messaging
{
    internal static class CompressionHelper
    {
        internal static byte[] DecompressRTF(byte[] data) => throw new NotSupportedException();
    }
}
