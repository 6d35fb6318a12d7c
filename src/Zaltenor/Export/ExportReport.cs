/*
 * The outcome of an export run: how many items were queued and how many failed (with a record of
 * each failure), where the output and the failed-items log went, and how long it took.
 */
using System;
using System.Collections.Generic;

namespace Zaltenor.Export
{
    public class ExportReport
    {
        private readonly List<ItemExportError> errors = new List<ItemExportError>();

        public int TotalCount { get; set; }

        public int FailedCount => errors.Count;

        public List<ItemExportError> Errors => errors;

        public string OutputDir { get; set; }

        public string LogFileLocation { get; set; }

        public TimeSpan ConversionTime { get; set; }

        public void AddError(ItemExportError error)
        {
            errors.Add(error);
        }
    }

    /// <summary>One item that failed to export.</summary>
    public class ItemExportError
    {
        public string ErrorMessage { get; set; }
        public string SourceFile { get; set; }
        public string InternalPath { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public DateTime SubmitTime { get; set; }
        public DateTime ReceivedTime { get; set; }
        public long Size { get; set; }
        public string FailedMailItemFile { get; set; }
    }
}
