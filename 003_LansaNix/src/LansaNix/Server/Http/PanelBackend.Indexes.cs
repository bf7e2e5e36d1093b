using LansaNix.Panel;
using LansaNix.Server.Data.Config;

namespace LansaNix.Server.Http;

public sealed partial class PanelBackend : IPanelBackend
{
    #region Private Classes
    private sealed partial record SkillIndex
    {
        /// <summary>
        /// Set from the positional parameter of the same name, which this declaration replaces.
        /// </summary>
        public Dictionary<long, long> Owner { get; init; } = Owner;
    }

    /// <summary>
    /// Neighbours is keyed by string while Kafra holds long ids.
    /// </summary>
    private sealed record MapLinkIndex(IReadOnlyDictionary<string, long[]> Neighbours, IReadOnlySet<long> Kafra);
    #endregion
}
