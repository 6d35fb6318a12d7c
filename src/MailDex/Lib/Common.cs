/*
 * Constants shared with the program, and the namespaces that callers import before any type of
 * theirs is placed in them.
 */
namespace MailDex.Lib
{
    public static class Common
    {
        public const string END_OF_SENTENCE = ".";
    }
}

namespace MailDex.Lib.SendersEmails
{
}

namespace MailDex.Lib.PST.Util
{
}

namespace MailDex.Lib.PST.NDB.Structs
{
}
