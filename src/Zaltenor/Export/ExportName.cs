/*
 * Holds how exported files are named: the pick string, and what to do when a name comes out empty
 * (fill with a predefined index or ask). For output written to a single file, it also holds
 * whether the name is predefined or asked for, the name itself, whether an existing file is
 * overwritten or given a unique index, and whether to ask first. ExportHelper converts it to and
 * from stored properties.
 */
namespace Zaltenor.Export
{
    public class ExportName
    {
        private ExportNameEmptySelection _exportnameempty;
        private string _foremptydefinedindex;
        /// <summary>
        /// AskFolderFalsePredefined and Naming are not part of that conversion, so they keep their
        /// defaults when an ExportName is read from properties.
        /// </summary>
        private bool _askfolderfalsepredefined;
        private ExportNameEmptySelection _singlefileexporttype;
        private string _singlefilename;
        private ActionForExistedFiles _singlefileaction;
        private bool _singlefileaskoverwrite;
        private string _pickstring;
        private FileNaming _naming;

        public ExportNameEmptySelection ExportNameEmptySelection
        {
            get { return _exportnameempty; }
            set { _exportnameempty = value; }
        }
        public bool AskFolderFalsePredefined
        {
            get { return _askfolderfalsepredefined; }
            set { _askfolderfalsepredefined = value; }
        }
        public string ForEmptyDefinedIndex
        {
            get { return _foremptydefinedindex; }
            set { _foremptydefinedindex = value; }
        }
        public ExportNameEmptySelection SingleFileExportType
        {
            get { return _singlefileexporttype; }
            set { _singlefileexporttype = value; }
        }
        public string SingleFileName
        {
            get { return _singlefilename; }
            set { _singlefilename = value; }
        }
        public ActionForExistedFiles SingleFileAction
        {
            get { return _singlefileaction; }
            set { _singlefileaction = value; }
        }
        public bool SingleFileAskOverWrite
        {
            get { return _singlefileaskoverwrite; }
            set { _singlefileaskoverwrite = value; }
        }

        public string PickString
        {
            get { return _pickstring; }
            set { _pickstring = value; }
        }
        public FileNaming Naming
        {
            get { return _naming; }
            set { _naming = value; }
        }
    }
}
