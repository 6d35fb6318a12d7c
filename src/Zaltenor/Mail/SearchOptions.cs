/*
 * Zaltenor.Mail.SearchOptions: how a search pattern is matched (held by SearchPatterns).
 */
using System;

namespace Zaltenor.Mail
{
    [Flags]
    public enum SearchOptions
    {
        None = 0,
    }
}
