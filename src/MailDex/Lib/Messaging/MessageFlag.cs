/*
 * The bits of PidTagMessageFlags.
 */
namespace MailDex.Lib.Messaging
{
    /// <summary>
    /// Each member is one distinct bit, so a flags value can carry several of them at once and is
    /// tested by masking.
    /// </summary>
    public enum MessageFlag
    {
        MSGFLAG_READ = 0x0001,
        MSGFLAG_UNMODIFIED = 0x0002,
        MSGFLAG_SUBMIT = 0x0004,
        MSGFLAG_UNSENT = 0x0008,
        MSGFLAG_HASATTACH = 0x0010,
        MSGFLAG_FROMME = 0x0020,
        MSGFLAG_ASSOCIATED = 0x0040
    }
}
