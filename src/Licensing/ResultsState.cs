namespace Licensing
{
    /// <summary>
    /// What the mail list of the main window stands for when it shows no search results: not
    /// searched yet, nothing, a search without results, an empty project, a project being indexed.
    /// </summary>
    internal enum ResultsState
    {
        Initial,
        None,
        NoSearchResults,
        ProjectEmpty,
        Indexing
    }
}
