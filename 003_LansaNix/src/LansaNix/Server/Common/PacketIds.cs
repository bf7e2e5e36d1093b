using System.Diagnostics.CodeAnalysis;

namespace LansaNix.Server.Common;

/// <summary>
/// Packet ids are ushort, so every id must stay within 0 to 65535 and be unique across this class.
/// </summary>
[SuppressMessage("Minor Code Smell", "S1104:Fields should not have public accessibility", Justification = "ID Class")]
public static class PacketIds
{
    /// <summary>
    /// Obtiene informacin de la guld en curso - Role 1
    /// </summary> 
    public const ushort PtGuildInfoReq = 47152;

    /// Empiezo a descifrar esto, el octavo byte es la accin del trade: 0x00 = Create, 0x01 = Accept
    public const ushort PtGuildTradeReq = 65420;

    /// <summary>
    /// Generico - Role 1
    /// 
    /// </summary>
    public const ushort PtGuildGenericReq = 47104; // >= Generico bienestar

    // Accin del trade
    public const byte TradeActionCreate = 0x00;
    public const byte TradeActionAccept = 0x01;

    /// <summary>
    /// MGGuildReq
    /// </summary>
    public const ushort PtGuildList = 47150;
}
