/*
 * Text pieces shared by the indexing screens. PROJECT_NAME_EXCEPTIONS separates the project name
 * rules in the error message, as NewProjectDialog does with a line break.
 */
using System;

namespace MailIndexer
{
    public static class MailIndexing
    {
        public static readonly string PROJECT_NAME_EXCEPTIONS = Environment.NewLine;
    }
}
