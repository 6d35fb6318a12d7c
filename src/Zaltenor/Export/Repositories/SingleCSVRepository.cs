/*
 * Passes the profile and manager unchanged to SingleDataDocumentRepository and adds no members, so
 * all its behaviour comes from that base.
 */
using Zaltenor.SmartFormats;

namespace Zaltenor.Export.Repositories
{
    internal class SingleCSVRepository : SingleDataDocumentRepository
    {
        #region Constructors
        public SingleCSVRepository(
            ExportProfile   profile,
            ExportManager   exportManager)
            : base(profile, exportManager)
        { }

        #endregion
    }
}
