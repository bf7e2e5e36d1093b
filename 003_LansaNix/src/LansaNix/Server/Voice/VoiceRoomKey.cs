using System.Buffers.Binary;
using System.Globalization;

namespace LansaNix.Server.Voice;

/// The island a room belongs to, decided by the value rather than by which map owns it. Team ids
/// count up from 1 and stay below TavernBase; tavern-hall streams sit at TavernBase and above;
/// guild channels are negative. Group id 0 never enters a room.
public readonly record struct VoiceRoomKey(long Value)
{
    public const int MaxGuildChannels = 64;
    public const long TavernBase = 1L << 40;

    public bool IsTeam => Value > 0 && Value < TavernBase;
    public bool IsTavern => Value >= TavernBase;
    public bool IsGuild => Value < 0;
    /// <summary>
    /// Example: key -130 gives guild (130 − 1) / 64 = 2 and channel 129 % 64 = 1, the inverse of
    /// Guild(2, 1).
    /// </summary>
    public long GuildId => IsGuild ? (-Value - 1) / MaxGuildChannels : 0;
    public int ChannelIndex => IsGuild ? (int)((-Value - 1) % MaxGuildChannels) : 0;
    /// <summary>
    /// Offset by one so guild 0 channel 0 would not map to key 0; every guild key is at most -1.
    /// </summary>
    public static VoiceRoomKey Guild(long guildId, int index) => new(-(guildId * MaxGuildChannels + index + 1));

    /// Parses a selector or openConnection2 identifier: the decimal room number, or the shipped
    /// GROUP_ path "2_<guildId>_<ChannelNo>". A guildId whose key would overflow is refused at
    /// the gate.
    public static bool TryParse(string channel, out VoiceRoomKey key)
    {
        key = default;
        if (string.IsNullOrEmpty(channel)) return false;
        // NumberStyles.None rejects signs and spaces, so a decimal room number here is never
        // negative.
        if (long.TryParse(channel, NumberStyles.None, CultureInfo.InvariantCulture, out var value))
        {
            // Zero is left to the same "key is unknown" answer the join path gives.
            if (value <= 0) return false;
            key = new(value);
            return true;
        }
        var parts = channel.Split('_');
        if (parts.Length != 3 || parts[0] != "2") return false;
        if (!long.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out var guildId) || guildId <= 0
            || guildId > long.MaxValue / MaxGuildChannels - 1) return false;
        // The index parse also rejects a sign, so channels run 0 to 63.
        if (!int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out var index) || index >= MaxGuildChannels) return false;
        key = Guild(guildId, index);
        return true;
    }
}
