/*
 * Builds protobuf messages for a role: a base-info record, a map from appearance slot to
 * appearance id, and a wardrobe. The map comes either from the role's hair alone or from a saved
 * wardrobe. From a save it keeps only appearances that are lit up and not expired, and adds hair
 * to slot 7 when the save has nothing there. Wardrobe builds a fresh default wardrobe from the
 * hair-only map. WardrobeBytes serializes only the current-use map.
 */
using Google.Protobuf;
using Romsg;
using LansaNix.Server.Accounts;

namespace LansaNix.Server.Game;

public static class RoleProto
{
    public const int HairSlot = 7;

    public static RoleBaseInfo BaseInfo(Role role, string? account = null) => new()
    {
        Id = role.Id,
        Name = role.Name,
        Sex = role.Sex,
        Career = role.Career,
        Level = role.Level,
        JobLevel = 1,
        CreateTime = role.CreateTime,
        LastLoginTime = role.LastLoginTime,
        LastLoginSceneLineNum = 1,
        Account = account ?? role.Account,
        BornArea = role.Area,
    };

    public static Dictionary<int, int> Appearances(Role role)
    {
        // A hair value of 0 means no hair pick, so the map is empty.
        if (role.Hair == 0) return [];
        return new Dictionary<int, int> { [HairSlot] = role.Hair };
    }

    // keep the saved held looks that are still lit at login, then overlay the
    // role's own hair pick
    public static Dictionary<int, int> Appearances(Role role, byte[]? saved)
    {
        if (saved == null) return Appearances(role);
        var wardrobe = DBWardRobeInfo.Parser.ParseFrom(saved);
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // A held look stays only if its id is among the lit-up appearances and OverdueTimeMs is
        // either 0 (no expiry) or later than now in Unix milliseconds.
        var look = wardrobe.CurUseAppearances
            .Where(p => wardrobe.AllLightUpAppearances.TryGetValue(p.Value, out var a)
                && (a.OverdueTimeMs == 0 || a.OverdueTimeMs > now))
            .ToDictionary(p => p.Key, p => p.Value);
        // A saved hair look wins over the role's own pick.
        if (!look.ContainsKey(HairSlot) && role.Hair != 0) look[HairSlot] = role.Hair;
        return look;
    }

    public static DBWardRobeInfo Wardrobe(Role role)
    {
        var wardrobe = new DBWardRobeInfo { IsInit = true };
        var look = Appearances(role);
        // Plan index 0 mirrors the current looks and is stored as plan 0 below.
        var plan = new DBAppearancePlan { Index = 0, IsUnlock = true, Name = "Default" };
        foreach (var (slot, appearance) in look)
        {
            wardrobe.CurUseAppearances[slot] = appearance;
            wardrobe.AllLightUpAppearances[appearance] = new DBAppearanceInfo
            {
                AppearanceId = appearance,
                OverdueTimeMs = 0, // forever
            };
            plan.Appearances[slot] = appearance;
        }
        wardrobe.AppearancePlans[0] = plan;
        return wardrobe;
    }

    // keep the saved held looks, then overlay the role's own hair pick
    public static byte[] WardrobeBytes(Role role, byte[]? saved = null)
    {
        // Only CurUseAppearances is filled, so the lit-up list and plans are left empty.
        var wardrobe = new DBWardRobeInfo();
        wardrobe.CurUseAppearances.Add(Appearances(role, saved));
        return wardrobe.ToByteArray();
    }
}
