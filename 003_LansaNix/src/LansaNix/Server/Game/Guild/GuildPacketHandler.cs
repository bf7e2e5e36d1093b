/*
 * Answers guild requests from one connection. Each handler parses the request body with a Romsg
 * parser and builds a Romsg response from the guild data it can reach. It then serializes that
 * response into the Body of a PacketEnvelope and writes it to ctx.Writer. The list handler reads
 * nothing from the request, and the info handler answers only about the caller's own guild.
 */
using LansaNix.Server.Common;
using Romsg;
using System.Diagnostics.CodeAnalysis;

namespace LansaNix.Server.Game.Guild;

public static partial class GuildPacketHandler
{
    public static void HandleGuildList(PacketContext ctx, PacketReader reader)
    {
        var guilds = GetAllGuilds();

        // Construir la lista completa de todas las guilds
        var response = new MGGuildListRes
        {
            Type = (int)BrotherType.Unknow,
            MemberCount = 0,
            Guilds = { guilds.Select(g => new GuildInfo
            {
                Guid = g.Guid,
                Name = g.Name,
                Level = g.Level,
                Announce = "..."
            }) }
        };

        // The serialized message becomes the envelope's Body; this handler sets no other envelope
        // member.
        PacketEnvelope response2 = new PacketEnvelope()
        {
            Body = response.ToByteArray(),
        };

        ctx.Writer.Write(response2);
    }

    [SuppressMessage("csharpsquid", "S6602:\"Find\" method should be used instead of the \"FirstOrDefault\" extension", Justification = "Not for MMO")]
    public static void HandleInfoGuilds(PacketContext ctx, PacketReader reader)
    {
        var req = MGGuildInfoReq.Parser.ParseFrom(reader.Body);
        var response = new MGGuildInfoRes();

        var player = GetCurrentPlayer(ctx);

        // An empty MGGuildInfoRes is still sent when the request carries no guid, the player has
        // no guild, the guid fails ValueSecurity.IsValidGuid, or it differs from the player's
        // guild. Only a match fills GuildInfo.
        if (req.HasGuildGuid && player.Guild is not null)
        {
            var validGuid = ValueSecurity.IsValidGuid(req.GuildGuid);
            bool playerHasGuild = validGuid && player.Guild.Guid == req.GuildGuid;

            if (playerHasGuild)
            {
                var guild = player.Guild;

                var guildinfo = new GuildDetailInfo()
                {
                    Guid = guild.Guid,
                    Name = guild.Name,
                    Level = guild.Level
                };

                response.GuildInfo = guildinfo;
            }
        }

        PacketEnvelope response2 = new PacketEnvelope()
        {
            Body = response.ToByteArray(),
        };

        ctx.Writer.Write(response2);
    }

    public static void HandleGenericReq(PacketContext ctx, PacketReader reader)
    {
        var req = MGGuildGenericReq.Parser.ParseFrom(reader.Body);
    }

    [SuppressMessage("csharpsquid", "S6602:\"Find\" method should be used instead of the \"FirstOrDefault\" extension", Justification = "Not for MMO")]
    [SuppressMessage("csharpsquid", "S1481:Unused local variables should be removed", Justification = "Placeholder")]
    public static void HandleTradeReq(PacketContext ctx, PacketReader reader)
    {
        // A body shorter than 6 bytes is logged to the console and dropped before any parsing, so
        // no response is written.
        if (reader.Body.Length < 6)
        {
            Console.WriteLine("Error: Paquete Trade demasiado corto");
            return;
        }
        // The body is parsed here only to read Action. The same bytes are then parsed again as the
        // type that action selects, and any other Action value falls through doing nothing.
        var preReq = MGGuildTradeReq.Parser.ParseFrom(reader.Body);
        var player = GetCurrentPlayer(ctx);

        switch (preReq.Action)
        {
            case Action.Create:
                var created = MGGuildTradeReqCreate.Parser.ParseFrom(reader.Body);
                break;

            case Action.Accept:
                var accept = MGGuildTradeReqAccept.Parser.ParseFrom(reader.Body);
                break;
        }
    }
}
