/*
 * Builds the protobuf entity snapshot for a scene actor and declares plain data classes for
 * dungeon state: pass records, allowances, stored statistics and results, pending journey
 * victories, honors and first-pass keys. Entity() reads the actor's own fields, its optional
 * template and its buffs. State, Record and Allowance hold data only and have no behaviour.
 */
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Data.Config;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
using Google.Protobuf;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class DungeonService
{
    internal sealed partial class SceneActorUnit : WorldUnit
    {
        /// <summary>
        /// Builds a new EntityBase on every call, so changing the returned message does not touch
        /// the actor. Born time is reported as zero when EntityType is 2.
        /// </summary>
        public override EntityBase Entity()
        {
            var entity = new EntityBase
            {
                Uuid = (ulong)Uid,
                EntityTemplateID = (ulong)NpcId,
                EntityType = EntityType,
                Name = Name,
                EntityCamp = Camp,
                Face = Face,
                State = EntityState.Alive,
                BornTimeMs = EntityType == 2 ? 0L : BornMs,
                NotifyType = Romsg.EntityBase.Types.NotifyType.All,
                MovementInfo = new MovementInfo
                {
                    Pos = Pos, Face = Face,
                    ServerTime = MonsterService.NowMs,
                    MoveType = MovementType.MoveTypeNone,
                },
            };
            if (Template is { } template)
            {
                // Each template value is added with Data and BaseData equal. MaxHp and MaxSp are
                // each written under two different indices.
                foreach (var (idx, data) in (ReadOnlySpan<(long Idx, long Data)>)
                         [(101, template.MaxHp), (2000, template.MaxHp), (2002, (long)template.Level),
                          (113, (long)template.SpeedCm), (102, template.MaxSp), (2001, template.MaxSp)])
                    entity.Property.Add(new AoIProperty { Idx = idx, Data = data, BaseData = data });
            }
            // When CarrySpeed is positive, a second index 113 entry is added after the template's,
            // so the list can hold index 113 twice.
            if (CarrySpeed > 0)
                entity.Property.Add(new AoIProperty
                    { Idx = 113, Data = CarrySpeed, BaseData = CarrySpeed });
            // Protobuf Clone gives deep copies, so the message does not share BuffInfo instances
            // with Buffs. The buff block is left unset when there are no buffs.
            if (Buffs.Count > 0)
                entity.BuffData = new AoIBuffInfo
                {
                    AddBuffs = { Buffs.Select(b => b.Clone()) }
                };
            return entity;
        }

        public List<BuffInfo> Buffs { get; } = [];
    }

    public sealed class State
    {
        public int PlayBook { get; set; }
        public Dictionary<string, Record> Records { get; set; } = [];
        public Dictionary<string, Allowance> Allowances { get; set; } = [];
        public long SeasonStart { get; set; }
        public Dictionary<long, byte[]> Statistics { get; set; } = [];
        public Dictionary<string, byte[]> Results { get; set; } = [];
        public Dictionary<string, JourneyVictory> PendingJourney { get; set; } = [];
        public Dictionary<string, Dictionary<long, int>> Honors { get; set; } = [];
        public long JobPosition { get; set; }
        public Dictionary<long, long> BlessingsSeen { get; set; } = [];
        public bool FirstSetted { get; set; }
        public HashSet<string> FirstPassPaid { get; set; } = [];
    }

    public sealed class Record
    {
        public bool Passed { get; set; }
        public long FastestMs { get; set; }
    }

    public sealed class Allowance
    {
        public long Epoch { get; set; }
        public int Remaining { get; set; }
    }
}
