/*
 * Holds the indexing state of one mail file in a project: its size and write time when it was
 * found, item counts, progress, timing, status and per-message errors. It also turns that state
 * into a localized status line. FromPath builds an instance from disk. After that, the indexing
 * code updates Status, IndexingItemNumber, TotalItems and the two times, and StatusStr and the
 * progress properties derive display values from them. Setting Status raises StatusChanged so
 * listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Zaltenor.Forms;
using MailDex.Lib;
using MailIndexer.ProjectManagement;

namespace MailIndexer.Indexing.Resources
{
    [Serializable]
    [DataContract(IsReference = true)]
    public class FileResource : Resource
    {
        /// <summary>
        /// Backing field for Status; in this class it is written only through the setter, so every
        /// change raises StatusChanged.
        /// </summary>
        private IndexingStatus _status;
        
        [DataMember]
        public string Extension { get; set; }

        [DataMember]
        public bool SingleMailFile { get; set; }

        [DataMember]
        public List<MailFolder> MailFolders { get; set; }

        [DataMember]
        public DateTime? IndexingEndTime { get; set; }

        [DataMember]
        public DateTime? IndexingStartTime { get; set; }

        /// <summary>
        /// Reads the disk on every call and is true when the file is missing or has zero length, so
        /// the answer can change between calls.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                FileInfo info = new FileInfo(this.Path);
                if (!info.Exists)                
                    return true;

                return info.Length <= 0;                    
            }
        }

        /// <summary>
        /// Zero before indexing starts, time elapsed on the local clock while no end time is set,
        /// and end minus start otherwise; for example, a start of 10:00:00 with no end, read at
        /// 10:02:30, gives 00:02:30.
        /// </summary>
        public TimeSpan IndexingDuration
        {
            get
            {
                if (IndexingStartTime == null)
                    return new TimeSpan(0);
                else if (IndexingEndTime == null)
                    return DateTime.Now - IndexingStartTime.Value;
                else
                    return IndexingEndTime.Value - IndexingStartTime.Value;
            }
        }
        /// <summary>
        /// Uses a custom hours:minutes:seconds pattern, so 1 h 5 min 7 s shows as 01:05:07.
        /// </summary>
        public string IndexingDurationStr
        {
            get
            {
                return this.IndexingDuration.ToString(@"hh\:mm\:ss");
            }
        }

        /// <summary>
        /// The divisor for IndexingProgress; while it is 0 the percentage stays 0.
        /// </summary>
        [DataMember]
        public long TotalItems { get; set; }

        /// <summary>
        /// True for a file with no extension whose lowercased path contains the substring
        /// "thunderbird". StatusStr treats such files like .mbox files, and GetFilesByExtensions
        /// picks them up even though they match no allowed extension.
        /// </summary>
        public bool IsExtensionlessThunderbirdMBOXFile { 
            get
            {
                return Path.ToLower().Contains("thunderbird") && string.IsNullOrEmpty(Extension);
            }
        }

        /// <summary>
        /// Chooses the text by Status. Indexed files show item count and duration, plus an error
        /// count when Errors is non-empty. In-progress files show the current item and duration,
        /// and also the total and percentage unless the file is .mbox-like.
        /// </summary>
        public override string StatusStr {
            get 
            {
                if (Status == IndexingStatus.Indexed && HasErrors)
                {
                    // The inner string.Format puts the error count into an anchor whose href is
                    // "errors". The result is appended to the Localizer.Emails___0_duration_1
                    // format, whose {0} and {1} the outer string.Format fills with TotalItems and
                    // IndexingDuration.
                    return string.Format($"{Localizer.Emails___0_duration_1}{string.Format($"; {Localizer.Errors}: <a href=\"errors\">{{0}}</a>", Errors?.Count)}", TotalItems, IndexingDuration);
                }   
                else if (Status == IndexingStatus.Indexed)
                {
                    return string.Format($"{Localizer.Emails___0_duration_1}", TotalItems, IndexingDuration);                                 
                }
                else if (Status == IndexingStatus.NotIndexed)
                {
                    return $"{Localizer.Not_indexed}";
                }
                else if (Status == IndexingStatus.IndexingInProgress)
                {
                    // .mbox-like files get a format with only the item number and duration, with
                    // no total or percentage.
                    if (Extension.ToLower() == ".mbox" || this.IsExtensionlessThunderbirdMBOXFile)
                    {
                        return string.Format($"{Localizer.Indexing_message__0___Duration___1_}",  IndexingItemNumber, IndexingDurationStr);                        
                    }
                    else
                    {
                        return string.Format($"{Localizer.Indexing__0__of__1____2______Duration___3_}", IndexingItemNumber, TotalItems, IndexingProgressString, IndexingDurationStr);                        
                    }
                }
                else if (Status == IndexingStatus.IndexingError)
                {                
                    return string.Format($"{Localizer.Error_indexing_resource__Error_message__0_}", ErrorMessage);                    
                }
                else if (Status == IndexingStatus.Queued)
                {             
                    return string.Format($"{Localizer.Queued}");
                }
                // Reached for any status not handled above, so callers must allow for null.
                return null;
            }
        }

        /// <summary>
        /// Stays null until the first AddError or AddErrors call creates it; HasErrors treats null
        /// and empty alike.
        /// </summary>
        [DataMember]
        public List<IndexingError> Errors { get; set; }

        public bool HasErrors { get
            {
                return Errors != null && Errors.Count > 0;

            } }

        /// <summary>
        /// Creates the list on first use, then appends; duplicate errors are kept.
        /// </summary>
        public void AddError(IndexingError error)
        {
            if (Errors == null)
                Errors = new List<IndexingError>();

            Errors.Add(error);
        }

        /// <summary>
        /// Creates the list on first use, like AddError; AddRange throws ArgumentNullException when
        /// errors is null.
        /// </summary>
        public void AddErrors(List<IndexingError> errors)
        {
            if (Errors == null)
                Errors = new List<IndexingError>();

            Errors.AddRange(errors);
        }

        /// <summary>
        /// The current item position during indexing; it carries no DataMember attribute, so
        /// data-contract serialization does not store it.
        /// </summary>
        public long IndexingItemNumber { get; set; }

        /// <summary>
        /// Percentage of items done, 0 while TotalItems is 0 so there is no division by zero; for
        /// example, item 30 of 200 gives 30*100/200 = 15.
        /// </summary>
        public float IndexingProgress { 
            get 
            {
                if (TotalItems != 0)
                    return (this.IndexingItemNumber * 100.0f / TotalItems);
                return 0;
            } 
        }

        /// <summary>
        /// Rounds to a whole percent; Math.Round rounds halves to the even neighbour by default, so
        /// 12.5 gives 12 and 13.5 gives 14.
        /// </summary>
        public string IndexingProgressString
        {
            get
            {
                return ((int)Math.Round(IndexingProgress, 0)).ToString();
            }
        }

        [DataMember]
        public IndexingStatus Status { 
            get
            {
                return _status;
            }
            // Raises StatusChanged synchronously on the calling thread on every assignment, even
            // when the value does not change.
            set
            {
                _status = value;
                if (StatusChanged != null)
                    StatusChanged(this, new EventArgs());
            }
        }
        
        public event EventHandler StatusChanged;

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// LRSize and LMDate hold the size and last write time read in FromPath; ResourceWatcher
        /// compares them with the file on disk to decide whether to raise FileChanged.
        /// </summary>
        [DataMember]
        public long LRSize { get; set; }

        [DataMember]
        public DateTime LMDate { get; set; }

        /// <summary>
        /// Throws ArgumentException when the file does not exist. Extension is stored in lowercase
        /// with its dot, and SingleMailFile marks .msg, .eml and .emlx files; for example,
        /// C:\m\a.EML gives Extension ".eml" and SingleMailFile true.
        /// </summary>
        public static FileResource FromPath(string path, Project project)
        {            
            // The \\?\ prefix lets Windows file APIs accept paths beyond the classic 260-character
            // limit; the prefixed form becomes the stored Path, so Equals compares resources by
            // that form.
            if (path.Length >= 260)
            {
                path = @"\\?\" + path;
            }

            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Exists)
                throw new ArgumentException($"{Localizer.File_doesn_t_exist_}: " + path);

            var fr = new FileResource() { IsDirectory = false, LMDate = fileInfo.LastWriteTime, LRSize = fileInfo.Length, Path = path, Name = System.IO.Path.GetFileName(path), Extension = System.IO.Path.GetExtension(path).ToLower(), Project = project };
            fr.SingleMailFile = fr.Extension == ".msg" || fr.Extension == ".eml" || fr.Extension == ".emlx";

            return fr;
        }       
    }
}
