/*
 * Holds the zip options for an export: one archive for all output or one per item, compression
 * level, an optional password, whether existing archives are overwritten or the user is asked, and
 * the archive name to use. ExportHelper fills it from a profile's property storage and writes it
 * back, so most properties map to one stored key.
 */
namespace Zaltenor.Export {
    public class CompressOutput {
        private CompressZipMethod _compressmethod;
        /// <summary>
        /// Medium is the starting level and also the value PropertiesToCompressOutput falls back to
        /// when the stored level is missing or is not a ZipCompressLevel name.
        /// </summary>
        private ZipCompressLevel _zipcompresslevel = ZipCompressLevel.Medium;
        private bool _isprotected;
        private bool _overwriteexistedfiles;
        private bool _ask_for_overwrite;
        private string _password;
        /// <summary>
        /// IfNameExists and PredeffindeIndexIfExists are neither read nor written by the property
        /// conversions in ExportHelper, so those conversions leave them at these starting values.
        /// </summary>
        private ExportNameEmptySelection _ifnameexists = ExportNameEmptySelection.FillPredeffinedWithIndex;
        private string _predeffinedeindex_ifexists;
        private string _predeffinedfilename;

        public CompressOutput() {
        }

        public bool OverwriteExistedFiles {
            get { return _overwriteexistedfiles; }
            set { _overwriteexistedfiles = value; }
        }

        public bool AskForOverwrite {
            get { return _ask_for_overwrite; }
            set { _ask_for_overwrite = value; }
        }

        public CompressZipMethod CompressMethod {
            get { return _compressmethod; }
            set { _compressmethod = value; }
        }

        public ZipCompressLevel Level {
            get { return _zipcompresslevel; }
            set { _zipcompresslevel = value; }
        }

        public string Password {
            get { return _password; }
            set { _password = value; }
        }

        public ExportNameEmptySelection IfNameExists {
            get { return _ifnameexists; }
            set { _ifnameexists = value; }
        }

        public bool IsProtected {
            get { return _isprotected; }
            set { _isprotected = value; }
        }

        public string PredeffindeIndexIfExists {
            get { return _predeffinedeindex_ifexists; }
            set { _predeffinedeindex_ifexists = value; }
        }

        public string PredefinedFileName {
            get { return _predeffinedfilename; }
            set { _predeffinedfilename = value; }
        }
    }
}
