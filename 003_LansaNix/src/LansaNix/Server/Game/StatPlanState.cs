/*
 * Holds a role's stat plan parsed from protobuf bytes; null or empty bytes yield an empty
 * BaseAttrInfo.
 */
using Romsg;

namespace LansaNix.Server.Game;

/// Per-role stat-allocation plan bundle (BaseAttrInfo).
public sealed class StatPlanState
{
    public BaseAttrInfo Info { get; set; }

    public StatPlanState(byte[] bytes)
    {
        Info = (bytes is { Length: > 0 })
            ? BaseAttrInfo.Parser.ParseFrom(bytes)
            : new BaseAttrInfo();
    }
}
