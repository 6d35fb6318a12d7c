/*
 * Reuses the single-document repository unchanged, passing profile and manager straight to the
 * base constructor.
 */
namespace Zaltenor.Export.Repositories
{
    public class SingleXmlRepository : SingleDataDocumentRepository
    {
        public SingleXmlRepository(ExportProfile profile, ExportManager exportManager)
            : base(profile, exportManager)
        { }

        
    }
    
}
