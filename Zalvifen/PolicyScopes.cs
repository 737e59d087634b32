namespace Zalvifen
{
    /// <summary>
    /// Useful for constant comparison.
    /// </summary>
    public class PolicyScopes
    {
        /// <summary>
        /// Compared as plain strings, so the stored values must match these exactly.
        /// </summary>
        public const string ScopeNone = "none";
        public const string ScopeSystem = "system";
        public const string ScopeUser = "user";
    }
}
