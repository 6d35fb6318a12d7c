/*
 * Stands in for the Redemption COM library's coclass interfaces (RDOSession, RDOMail, RDOFolder, ...) and
 * the _MAPIProp base that the interface declarations of src/Redemption name. Redemption is
 * a host program here: these are plain interfaces with the members the code calls, implemented by the
 * stand-in objects of StandInObjects.cs.
 */
namespace Redemption
{
    public interface _MAPIProp
    {
    }

    public interface RDOSession : IRDOSession
    {
    }

    public interface RDOMail : IRDOMail
    {
    }

    public interface RDOFolder
    {
        RDOItems Items { get; }
    }

    public interface RDOItems : IRDOItems
    {
    }

    public interface RDOAccounts
    {
    }

    public interface RDOAttachments : IRDOAttachments
    {
    }

    public interface RDOAttachment
    {
        string DisplayName { get; }
    }

    public interface RDORecipients : IRDORecipients
    {
    }

    public interface RDORecipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; }
    }

    public interface RDOAddressEntry
    {
    }

    public interface RDOStore
    {
    }
}
