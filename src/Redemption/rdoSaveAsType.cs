/*
 * Output formats for a message's SaveAs, passed through its Type variant.
 */
namespace Redemption
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("CA23DA0B-87D1-4FEC-AA2D-A3B634E515E9")]
    public enum rdoSaveAsType
    {
        olDoc = 4,
        olFTS = 0x40a,
        olHTML = 5,
        olHTMLEmbeddedImages = 0x409,
        olICal = 8,
        olMHTML = 10,
        /// <summary>
        /// _olMHTML (0x403) and olMHTML (10) are different values despite their similar names.
        /// </summary>
        _olMHTML = 0x403,
        olMHTMLNoHeaders = 0x404,
        olMHTMLWithAddresses = 0x408,
        olMSG = 3,
        olMsgWithSummary = 0x40b,
        olMSGUnicode = 9,
        /// <summary>
        /// From 0x400 up runs a second block of values beside the small numbers 0 to 10.
        /// </summary>
        olRFC822 = 0x400,
        olRFC822_Outlook = 0x406,
        olRFC822_Redemption = 0x407,
        olRFC822_Tnef = 0x40c,
        olRTF = 1,
        olRTFNoHeaders = 0x402,
        olTemplate = 2,
        olTNEF = 0x401,
        olTXT = 0,
        olVCal = 7,
        olVCard = 6,
        olVToDo = 0x405
    }
}
