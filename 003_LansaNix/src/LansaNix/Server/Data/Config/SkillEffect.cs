using System.Globalization;
using System.Text.Json;

namespace LansaNix.Server.Data.Config;

/// <summary>
/// A skill effect row: its movement point, damage, hit reaction and bullet data.
/// </summary>
public readonly record struct SkillEffectData(JsonElement Row)
{
    public static SkillEffectData? Find(IReadOnlyDictionary<string, JsonElement> effects, long id) =>
        effects.TryGetValue(id.ToString(CultureInfo.InvariantCulture), out var row)
            ? new SkillEffectData(row)
            : null;

    /// <summary>
    /// The effect the target answers a damage round with: scriptShow*1000+800 when it
    /// carries a hit reaction that does not flinch, else hitPoint unless its effect
    /// flinches, else an effect from the same scriptShow hundred block with a
    /// non-flinching hit reaction.
    /// </summary>
    public static long HealPoint(IReadOnlyDictionary<string, JsonElement> effects,
        long scriptShow, long hitPoint)
    {
        // For example, scriptShow 12 gives 12800.
        long preferred = scriptShow * 1000L + 800L;
        if (Find(effects, preferred) is { HasHitReaction: true, Flinches: false })
            return preferred;
        // This also returns hitPoint when that row is missing or has no hit reaction, since only a
        // row that flinches is rejected.
        if (Find(effects, hitPoint) is not { Flinches: true })
            return hitPoint;
        // This searches the hundred block of scriptShow, so 12 scans ids 1200 to 1299 in ascending
        // order, and the first non-flinching match wins.
        for (long id = scriptShow * 100L; id < scriptShow * 100L + 100L; id++)
            if (Find(effects, id) is { HasHitReaction: true, Flinches: false })
                return id;
        // Zero means no usable answering effect was found.
        return 0;
    }

    /// <summary>
    /// Whether a skill template carries client cast timing (m_kClientPoints).
    /// </summary>
    public static bool HasClientPoints(JsonElement template) =>
        template.TryGetProperty("m_kClientPoints", out _);

    /// <summary>m_kWarningRange.m_fDuration in seconds, 0 when missing; null without a warning range.</summary>
    public static double? WarningSeconds(JsonElement row) =>
        row.TryGetProperty("m_kPoint", out var point) &&
        point.ValueKind == JsonValueKind.Object &&
        point.TryGetProperty("m_kWarningRange", out var warning) &&
        warning.ValueKind == JsonValueKind.Object
            ? warning.TryGetProperty("m_fDuration", out var duration) &&
              duration.TryGetDouble(out var seconds)
                ? seconds
                : 0
            : null;

    /// <summary>
    /// Only a literal JSON true counts, so 1 or "true" does not mark a movement point.
    /// </summary>
    private JsonElement? MovementPoint =>
        Row.TryGetProperty("m_kPoint", out var point) &&
        point.ValueKind == JsonValueKind.Object &&
        point.TryGetProperty("m_bMovement", out var movement) &&
        movement.ValueKind == JsonValueKind.True
            ? point
            : null;

    public bool IsMovement => MovementPoint != null;

    /// <summary>m_iMovementTime of the movement point, 0 when there is none.</summary>
    public int MovementMs =>
        MovementPoint is { } p && p.TryGetProperty("m_iMovementTime", out var t) && t.TryGetInt32(out var ms)
            ? ms
            : 0;

    public float MovementHeight =>
        MovementPoint is { } p && p.TryGetProperty("m_fHeight", out var h) && h.TryGetSingle(out var height)
            ? height
            : 0f;

    /// <summary>
    /// Any m_kDamage value counts, including null or a non-object, so HasDamage can be true while
    /// Bullet and HitReaction are both absent.
    /// </summary>
    private JsonElement? Damage => Row.TryGetProperty("m_kDamage", out var damage) ? damage : null;

    private JsonElement? Bullet =>
        Damage is { ValueKind: JsonValueKind.Object } damage &&
        damage.TryGetProperty("m_kBulletData", out var bullet) &&
        bullet.ValueKind == JsonValueKind.Object
            ? bullet
            : null;

    public bool HasDamage => Damage != null;

    private JsonElement? HitReaction =>
        Damage is { ValueKind: JsonValueKind.Object } damage &&
        damage.TryGetProperty("m_kActionDamge", out var reaction) &&
        reaction.ValueKind == JsonValueKind.Object
            ? reaction
            : null;

    public bool HasHitReaction => HitReaction != null;

    /// <summary>Whether the hit reaction carries an animation (m_kAni).</summary>
    public bool Flinches => HitReaction is { } reaction && reaction.TryGetProperty("m_kAni", out _);

    /// <summary>Whether the hit reaction shows a visual: a named gfx or a fresnel effect.</summary>
    public bool HasHitVisual =>
        Damage is { ValueKind: JsonValueKind.Object } damage &&
        damage.TryGetProperty("m_kActionDamge", out var reaction) &&
        reaction.ValueKind == JsonValueKind.Object &&
        ((reaction.TryGetProperty("m_kGfxList", out var gfx) &&
          gfx.ValueKind == JsonValueKind.Array &&
          gfx.EnumerateArray().Any(g =>
              g.ValueKind == JsonValueKind.Object &&
              g.TryGetProperty("m_kGfxName", out var name) &&
              name.ValueKind == JsonValueKind.String &&
              name.GetString() is { Length: > 0 })) ||
         (reaction.TryGetProperty("m_kFresnelEffectData", out var fresnel) &&
          fresnel.ValueKind == JsonValueKind.Object &&
          fresnel.TryGetProperty("m_iFresnelEffectId", out var fresnelId) &&
          fresnelId.TryGetInt64(out var fresnelEffect) &&
          fresnelEffect > 0));

    public string? BulletName =>
        Bullet is { } bullet &&
        bullet.TryGetProperty("m_kBulletName", out var name) &&
        name.ValueKind == JsonValueKind.String &&
        name.GetString() is { Length: > 0 }
            ? name.GetString()
            : null;

    /// <summary>
    /// Seconds are cut to a whole number, so 2.9 gives 2 and 0.5 gives 0, the same as no lifetime.
    /// </summary>
    public int BulletLifeTime =>
        Bullet is { } bullet &&
        bullet.TryGetProperty("m_fBulletLifeTime", out var life) &&
        life.TryGetDouble(out var seconds) &&
        seconds > 0
            ? (int)seconds
            : 0;
}

internal static class SkillShow
{
    /// <summary>The m_kAtkPoints values of a skill show, 0 where a value is not numeric.</summary>
    public static double[] AttackPoints(JsonElement? show) =>
        show is { } row && row.TryGetProperty("m_kAtkPoints", out var points) &&
        points.ValueKind == JsonValueKind.Array
            ? points.EnumerateArray().Select(point => GameData.Number(point) ?? 0).ToArray()
            : Array.Empty<double>();

    /// <summary>
    /// The offset at which m_fInterruptTime falls: ChantMs plus its place on the
    /// m_kState.Time clock (entries 1 to 2) scaled onto the action's duration.
    /// </summary>
    public static int? InterruptOffset(JsonElement? show, int chantMs, int actionMs) =>
        TimelineOffset(show, "m_fInterruptTime", chantMs, actionMs);

    public static int? MoveInterruptOffset(JsonElement? show, int chantMs, int actionMs) =>
        TimelineOffset(show, "m_fInterruptTime_move", chantMs, actionMs);

    private static int? TimelineOffset(JsonElement? show, string field,
        int chantMs, int actionMs)
    {
        if (show is not { } row ||
            !row.TryGetProperty(field, out var timing) ||
            GameData.Number(timing) is not { } seconds || seconds <= 0 ||
            !row.TryGetProperty("m_kState", out var state) ||
            !state.TryGetProperty("Time", out var clock) ||
            clock.ValueKind != JsonValueKind.Array || clock.GetArrayLength() < 3)
            return null;

        // Missing or non-numeric clock entries count as 0. Entry 0 of the array is not used.
        double clockStart = GameData.Number(clock[1]) ?? 0;
        double clockEnd = GameData.Number(clock[2]) ?? 0;
        // The span has a floor of 1 ms so that an empty or reversed clock cannot divide by zero.
        // Times before clockStart are clamped to 0, while times past clockEnd can go above 1.
        double fraction = Math.Max(0, (seconds - clockStart) /
            Math.Max(0.001, clockEnd - clockStart));
        // For example, chant 500, clock 0.2 to 1.2, and interrupt at 0.7 give a fraction of 0.5,
        // so 500 + 0.5 × 2000 = 1500.
        return (int)Math.Min(int.MaxValue, Math.Round(chantMs + fraction * actionMs));
    }
}
