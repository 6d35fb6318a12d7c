/*
 * The data that flows through the converters: either bytes held in memory or a file on disk.
 * Converters return their output in memory (Handled) unless it is large enough to live in a file
 * of their own (the zip store), which the data then owns and deletes on Dispose. Save writes the
 * data to a path in either case, also after Dispose.
 */
using System;
using System.IO;
using System.Text;

namespace Zaltenor.SmartFormats
{
    /// <summary>State of an IConvData. Flags: a result is ConvSuccess plus where its data lives.</summary>
    [Flags]
    public enum ConvDataState
    {
        None = 0,
        /// <summary>The data is held in memory and read through Stream.</summary>
        Handled = 1,
        /// <summary>The data is the file named by FileName.</summary>
        FileAssigned = 2,
        /// <summary>The data is the result of a successful conversion.</summary>
        ConvSuccess = 4,
    }

    /// <summary>The indexer's name for the ConvDataState flags.</summary>
    public static class ConvStatus
    {
        public const ConvDataState None = ConvDataState.None;
        public const ConvDataState Handled = ConvDataState.Handled;
        public const ConvDataState FileAssigned = ConvDataState.FileAssigned;
        public const ConvDataState ConvSuccess = ConvDataState.ConvSuccess;
    }

    public interface IConvData : IDisposable
    {
        ConvDataState Status { get; }
        /// <summary>The file holding the data when FileAssigned is set, else null.</summary>
        string FileName { get; }
        /// <summary>The name the data had at its source (an attachment's own name), if known.</summary>
        string SourceName { get; }
        /// <summary>True when the conversion stopped at its deadline.</summary>
        bool Timeout { get; }
        /// <summary>A new read stream over the data.</summary>
        Stream Stream { get; }
        byte[] GetBytes();
        void Save(string path);
    }

    public class ConvData : IConvData
    {
        private byte[] _bytes;
        private string _file;
        private bool _ownsFile;
        private Stream _lastStream;

        public ConvDataState Status { get; private set; }
        public string FileName => _file;
        public string SourceName { get; private set; }
        public bool Timeout { get; private set; }

        private ConvData() { }

        public static IConvData CreateFromFile(string path)
        {
            return CreateFromFile(path, null);
        }

        /// <summary>Data backed by an existing file; src is the name it had at its source.</summary>
        public static IConvData CreateFromFile(string path, string src)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("ConvData: file not found", path);
            return new ConvData { _file = path, SourceName = string.IsNullOrEmpty(src) ? Path.GetFileName(path) : src, Status = ConvDataState.FileAssigned };
        }

        /// <summary>Holds a file that a converter or exporter has written.</summary>
        public static IConvData HoldFile(string path)
        {
            return CreateFromFile(path, null);
        }

        public static IConvData CreateFromBytes(byte[] data)
        {
            return new ConvData { _bytes = data ?? new byte[0], Status = ConvDataState.Handled };
        }

        internal static ConvData Result(byte[] data)
        {
            return new ConvData { _bytes = data, Status = ConvDataState.Handled | ConvDataState.ConvSuccess };
        }

        internal static ConvData Result(string text)
        {
            return Result(new UTF8Encoding(false).GetBytes(text ?? string.Empty));
        }

        /// <summary>A result in a temporary file of the converter's own, deleted on Dispose.</summary>
        internal static ConvData OwnedFileResult(string path)
        {
            return new ConvData { _file = path, _ownsFile = true, SourceName = Path.GetFileName(path), Status = ConvDataState.FileAssigned | ConvDataState.ConvSuccess };
        }

        /// <summary>No data, as when there was nothing to convert.</summary>
        internal static ConvData Empty()
        {
            return new ConvData { Status = ConvDataState.None };
        }

        internal static ConvData TimedOut()
        {
            return new ConvData { Timeout = true, Status = ConvDataState.None };
        }

        public Stream Stream
        {
            get
            {
                if (_bytes != null)
                    return _lastStream = new MemoryStream(_bytes, false);
                if (_file != null)
                    return _lastStream = new FileStream(_file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return _lastStream = new MemoryStream(new byte[0], false);
            }
        }

        public byte[] GetBytes()
        {
            if (_bytes != null)
                return _bytes;
            if (_file != null)
                return File.ReadAllBytes(_file);
            return new byte[0];
        }

        /// <summary>The data as text: a byte order mark decides, else UTF-8.</summary>
        internal string GetText()
        {
            return ReadText(GetBytes());
        }

        internal static string ReadText(byte[] data)
        {
            using (var sr = new StreamReader(new MemoryStream(data), new UTF8Encoding(false), true))
                return sr.ReadToEnd();
        }

        public void Save(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            if (_bytes != null)
                File.WriteAllBytes(path, _bytes);
            else if (_file != null)
            {
                if (!string.Equals(Path.GetFullPath(_file), Path.GetFullPath(path), StringComparison.Ordinal))
                    File.Copy(_file, path, true);
            }
            else
                throw new InvalidOperationException("ConvData holds no data");
        }

        public void Dispose()
        {
            _lastStream?.Dispose();
            _lastStream = null;
            if (_ownsFile && _file != null)
            {
                try { File.Delete(_file); } catch { }
                _file = null;
                Status = ConvDataState.None;
            }
        }
    }
}
