/*
 * Declares the nested data shapes that CombatService uses: immutable records for fighters,
 * scheduled attacks, passive attributes and text areas, plus mutable classes for per-session
 * protocol state, role reaction cooldowns, guardian pulses and shadow spots. The mutable classes
 * expose public fields or settable properties, so callers update them in place.
 */
using System.Text.Json;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CombatService : IGameTicker
{
	/// <summary>One attacking character's stats, normalised across players and monsters.</summary>
	private sealed partial record Fighter;

	private sealed record EventAttack(GameSession Target, int SkillId, long NextSwing,
		float StartX, float StartZ);

	private sealed record PassiveAttrs(
		(long, double)[] Always, long[] MasteryWeapons, (long, double)[] Mastery, double? KatarCrit);

	public sealed class ProtocolState
	{
		public Dictionary<int, int> TemporarySlotRows { get; } = new();
		public string ParameterSignature { get; set; } = "";
		public bool TrainingPaused { get; set; }
		public Dictionary<int, int> GroupModes { get; } = new();
		/// <summary>
		/// The key combines id, local flag and row, so one id can hold separate entries for each
		/// flag and row.
		/// </summary>
		public Dictionary<(long Id, bool Local, int Row), bool> SkillSelection { get; } = new();
	}

	/// <summary>
	/// Shuffled defaults to false, so callers may leave it out.
	/// </summary>
	private readonly record struct TextArea(
		TextShape Shape, double Size, double Width, int Count, bool Shuffled = false);

	private sealed class RoleReactionCooldowns
	{
		public RoleReactionCooldowns(long roleId)
		{
			RoleId = roleId;
		}

		public long RoleId { get; }
		public Dictionary<int, long> Until { get; } = new();
	}

	/// <summary>An active GuardianPetRules.Skill pulse.</summary>
	private sealed class GuardianWindow
	{
		public required GuardianPetRules.Skill Pet { get; init; }
		public required ActiveSkillCast Cast { get; init; }
		public required GuardianWindowKind Kind { get; init; }
		public long Expires;
		public long Next;
		public int IntervalMs;
		/// <summary>
		/// Remaining starts at int.MaxValue, which leaves it practically unbounded until it is set,
		/// while Maximum and Hits start at one and Chance starts at 100.
		/// </summary>
		public int Remaining = int.MaxValue;
		public int Maximum = 1;
		public int Hits = 1;
		public double Chance = 100;
		public int BuffId;
		public int BuffDuration;
		public double Coefficient;
		public double HpThreshold;
		public double Radius;
		public double GuaranteedDistance;
		public bool NormalOnly;
		public JsonElement? Effect;
	}

	private sealed class ShadowSpot
	{
		public Vec3 At;
		public long Until;
		public bool Ending;
		/// <summary>
		/// JsonElement is a struct, so Row holds an undefined default element until it is assigned.
		/// </summary>
		public JsonElement Row;
	}
}
