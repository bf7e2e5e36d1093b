namespace LansaNix.Server.Data.Config;

/// <summary>Names the game table (config/&lt;Name&gt;.json) a row view reads.</summary>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
public sealed class ConfigTableAttribute(string name) : Attribute
{
    public string Name { get; } = name;
    /// <summary>Each key holds a list of rows rather than one row.</summary>
    public bool Grouped { get; set; }
    /// <summary>The game may ship without this table.</summary>
    public bool Optional { get; set; }
}

/// <summary>Names the column a row view's property reads.</summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class ConfigFieldAttribute(string name) : Attribute
{
    public string Name { get; } = name;
    /// <summary>Rows may leave this column out.</summary>
    public bool Optional { get; set; }
}
