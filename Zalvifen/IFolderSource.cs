namespace Zalvifen {
    /// <summary>
    /// Marks the typed wrappers over stored records (HtmlPage, RuleSet, BookmarkItem, ...).
    /// </summary>
    public interface IFolderSource {
    }
}
