/*
 * Holds the state of one skill cast so its timeline steps can run later as callbacks. Each step
 * that is guarded by Live first checks that this cast is still current for the session, and
 * EndAsync releases the session's cast slot.
 */
using System.Text.Json;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Maps;
using Romsg;

namespace LansaNix.Server.Game;

public sealed partial class CombatService
{
    sealed class CastTimeline
    {
        public CombatService service;
        public GameSession s;
        public ActiveSkillCast action;
        public Romsg.CastSkillReq req;
        public Romsg.Vec3 origin;
        public float face;
        public long id;
        public JsonElement row;
        public SkillObject? actor;

        internal async Task ResolveAsync()
        {
            if (!Live(s, action)) return;
            action.Resolved = true;
            await service.ResolveCastAsync(s, action);
        }
        internal Task SendWolfIfLiveAsync() => Live(s, action) ? service.SendWolfAsync(s, req.SkillId, req.TargetId) : Task.CompletedTask;
        internal async Task SendTimelineIfLiveAsync()
        {
            if (!Live(s, action)) return;
            await SendTimelineAsync();
        }
        internal async Task SendTimelineAsync()
        {
            // The third argument is set for an effect level above 0 or either high variant, and
            // the fourth when an actor object exists or the request is an extra skill.
            await service.SendCastTimelineAsync(s, new()
            {
                SrcID = action.SourceId, SkillID = req.SkillId, TargetId = req.TargetId,
                TargetPos = req.TargetPos ?? origin, Face = face, SessionId = id,
                ChantMs = action.ChantMs, SkillMs = action.ActionMs, StartTime = action.StartMs, PlayAct = true
            }, GameData.Int(row, "_iSkillEffectLevel") > 0 || FalconHigh(row) || WargStrikeHigh(row),
            actor is not null || req.IsExtraSkill);
            // At most one follow-up is sent; the wolf is delayed 334 ms and goes through
            // SendWolfIfLiveAsync, so a cast that stops being live in between sends nothing.
            if (FalconHigh(row))
                await service.SendFalconAsync(s, row, req.SkillId, req.TargetId);
            else if (IsArrowStorm(row))
                await service.SendArrowStormAsync(s, req.SkillId, req.TargetId, req.TargetPos ?? origin);
            else if (WargStrikeHigh(row))
                service.ScheduleRuntime(action.WorldScene, TimeSpan.FromMilliseconds(334), SendWolfIfLiveAsync);
        }
        internal Task EndAsync()
        {
            // Clears the slot only while this cast is still the current one, so ending an old cast
            // cannot clear a newer cast.
            if (ReferenceEquals(s.SkillCast, action)) s.SkillCast = null;
            return Task.CompletedTask;
        }
    }
}
