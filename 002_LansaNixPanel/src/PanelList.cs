using System.Collections.ObjectModel;

namespace LansaNix.Panel;

/// <summary>A read-only list of the rows a panel answer carries.</summary>
public sealed class PanelList<T>(IList<T> items) : ReadOnlyCollection<T>(items);
