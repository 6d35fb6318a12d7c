/*
 * The list of items of a single-file export, in export order: the mail item (in
 * AccumulatorFilesInfo.Mail.cs) and, once it has been written, the file that holds its part of the
 * document. The accumulators read the files in this order.
 */
using System.Collections.Generic;

namespace Zaltenor.SmartFormats
{
    public partial class AccumulatorTempFileInfo
    {
        public string FilePath { get; set; }
    }

    public class AccumulatorFilesInfo
    {
        public LinkedList<AccumulatorTempFileInfo> filesList = new LinkedList<AccumulatorTempFileInfo>();
    }
}
