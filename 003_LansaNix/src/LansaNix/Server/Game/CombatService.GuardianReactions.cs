/*
 * Runs the reactions of a player's non-primary guardian pets to skill casts, to hits on monsters
 * and players, and to kills, and also handles guardian-driven movement, skill-area geometry and
 * timed guardian windows. GuardianReactionsAsync picks a path for each passive guardian by its
 * Reactive kind: heal, area effect, self buff, the hope-core path, or the support path, which in
 * turn falls through to the protection path. Hit reactions build a small synthetic effect row and
 * pass it to RollHostileBuff. Before awaiting, most paths capture the session's role, scene
 * generation, world scene and attachment, then recheck them or a Current closure after each await,
 * so effects stop once the session has moved on. Cooldowns and windows are kept per session and
 * reset or pruned when they are read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using MessagePack;
using Romsg;
using LansaNix.Server.Accounts;
using LansaNix.Server.Data;
using LansaNix.Server.Game.Ownership;
using LansaNix.Server.Maps;
namespace LansaNix.Server.Game;
public sealed partial class CombatService:IGameTicker{
    /// <summary>
    /// The loop runs over an array copy taken before any await. Primary guardians are excluded
    /// here, as they are in every reaction path in this file.
    /// </summary>
    async Task GuardianReactionsAsync(GameSession s,GuardianPetRules.Skill cast,ActiveSkillCast action){
        foreach(var passive in _pets.Guardians(s).Where(g=>!g.IsPrimary).ToArray()){
            // Passed down to the heal and support paths so they can recheck liveness after their
            // own awaits. It checks the guardian is still equipped, not only that the session is
            // alive.
            bool Current()=>s.Role!=null&&!s.Dead&&!s.SceneLoading&&s.Attachment?.Cancelled!=true&&_pets.GuardianEquipped(s,passive);
            // A guardian reacts only when its passive skill row exists and its reaction kind is
            // triggered by the effect of the skill just cast.
            if(!Current()||passive.Passive==null||!GuardianPetRules.ReactionTriggered(passive.Reactive,cast.Effect))continue;
            var stats=_character.Stats(s);
            switch(passive.Reactive){
                case GuardianPetRules.Reaction.Heal:
                case GuardianPetRules.Reaction.DispelHeal:
                    // Percentage of stat 101, floored and clamped at zero. Example: stat 101 =
                    // 5000 and description 0 = 3 gives 150.
                    long amount=(long)Math.Max(0,Math.Floor(stats[101]*GuardianPetRules.Description(passive,0)/100));
                    // The passive row's _iID identifies the heal skill. The cast's own id is
                    // reused as the action id.
                    await GuardianHealAsync(s,s,(int)GameData.Int(passive.Passive.Value,"_iID"),action.Id,amount,Current); break;
                // A positive reactive buff row selects the buff branch. A zero or negative row
                // sends the guardian to the support dispatcher instead.
                default:var buff=GuardianPetRules.ReactiveBuff(_data,passive);
                    if(buff>0){
                        // These three reactions spread their buff over an area instead of applying
                        // it to the caster.
                        if(passive.Reactive is GuardianPetRules.Reaction.NightmareDebuff or GuardianPetRules.Reaction.IsisReduction or GuardianPetRules.Reaction.DaedreDebuff){
                            await GuardianAreaReactionAsync(s,passive,action,buff);
                            break;
                        }
                        bool damage=passive.Reactive==GuardianPetRules.Reaction.Defence;
                        // Defence grants its buff only while stat 2000 is below the given
                        // percentage of stat 101. Example: stat 101 = 10000 and description 0 = 30
                        // gives a threshold of 3000, so stat 2000 = 3500 skips the buff.
                        if(damage&&stats[2000]>=stats[101]*GuardianPetRules.Description(passive,0)/100)break;
                        int kind=damage?2:passive.Reactive==GuardianPetRules.Reaction.CastSpeed?0:1;
                        int milliseconds=(int)(GuardianPetRules.Description(passive,kind)*1000);
                        if(passive.Reactive==GuardianPetRules.Reaction.DefenceBuff&&passive.Core!=null){await GuardianHopeCoreAsync(s,passive,action,buff,milliseconds,Current);break;}
                        await _buffs.AddGuardianAsync(s,buff,milliseconds,action.OwnerId,0,false);
                    }else await GuardianSupportReactionAsync(s,passive,action,Current);
                    break;
            }
        }
    }
    /// <summary>
    /// Only guardian skills (system type 41) that dealt positive damage are considered. A killing
    /// blow from an offensive or control row triggers kill healing and then returns at the next
    /// check, because the target is no longer alive.
    /// </summary>
    async Task GuardianDamageReactionAsync(GameSession s,MonsterUnit target,JsonElement row,long damage){
        if(damage<=0||s.Role==null||s.Dead||s.SceneLoading||GameData.Int(row,"_iSystemType")!=41)return;
        if(target.Hp<=0&&GuardianPetRules.OffensiveOrControl(row))await GuardianKillHealingAsync(s,row);
        if(target.Dead||target.Hp<=0||!GuardianPetRules.OffensiveOrControl(row))return;
        // Identity snapshot. It is compared after each await so that no debuff lands after a
        // respawn, a scene change or a detach.
        long role=s.Role.Id;long generation=s.SceneGeneration;long worldScene=s.WorldScene;var attachment=s.Attachment;
        foreach(var passive in _pets.Guardians(s).Where(p=>!p.IsPrimary&&GuardianHitReactionMatches(p.Reactive,row)).ToArray()){
            // Stops the whole loop rather than skipping one guardian, because once the session
            // changes no later guardian should act either.
            if(s.Role?.Id!=role||s.Dead||s.SceneLoading||s.SceneGeneration!=generation||s.WorldScene!=worldScene||!ReferenceEquals(s.Attachment,attachment)||(attachment?.Cancelled??false))break;
            // Stun always uses this fixed buff row. Other reactions look up their buff by guardian
            // and star.
            int buffRow=passive.Reactive==GuardianPetRules.Reaction.Stun?901601:GuardianPetRules.ReactiveBuff(_data,passive);
            if(!_pets.GuardianEquipped(s,passive)||buffRow<=0)continue;
            // Stun's proc chance comes from description 0 multiplied by 100, so 15 gives 1500.
            // Every other reaction passes 10000.
            int chanceScale=passive.Reactive==GuardianPetRules.Reaction.Stun?(int)(GuardianPetRules.Description(passive,0)*100):10000;
            // Marionette keeps its duration in description 2. The others keep it in description 1.
            int descriptionIndex=passive.Reactive==GuardianPetRules.Reaction.MarionetteDebuff?2:1;
            var synthetic=JsonSerializer.SerializeToElement(new[]{buffRow,chanceScale,(int)(GuardianPetRules.Description(passive,descriptionIndex)*1000)});
            // Normal effect linking: row, chance scale, duration.
            if(RollHostileBuff(synthetic,s,null,null,target,out int appliedBuff,out int milliseconds)){
                await _buffs.AddGuardianAsync(target,appliedBuff,milliseconds,role);
                // After the await, Slow rechecks the full snapshot before also slowing the
                // monster. The slow percentage is description 0 multiplied by 100, and it lasts
                // exactly as long as this role's applied buff still has left.
                if(passive.Reactive==GuardianPetRules.Reaction.Slow&&s.Role?.Id==role&&s.SceneGeneration==generation&&s.WorldScene==worldScene&&!s.Dead&&!s.SceneLoading&&ReferenceEquals(s.Attachment,attachment)&&attachment?.Cancelled!=true&&_pets.GuardianEquipped(s,passive))await _monsters.ApplySlowAsync(target,(int)(GuardianPetRules.Description(passive,0)*100),_buffs.UnitBuffRemainingMs(target,appliedBuff,role));
            }
        }
    }
    /// <summary>
    /// Heals the killer once for each equipped KillHeal guardian. Current compares Role by
    /// reference, so a swapped role object stops it even if the id is the same.
    /// </summary>
    async Task GuardianKillHealingAsync(GameSession s,JsonElement row){
        var owner=s.Role;long generation=s.SceneGeneration;var attachment=s.Attachment;
        foreach(var passive in _pets.Guardians(s).Where(p=>!p.IsPrimary&&p.Reactive==GuardianPetRules.Reaction.KillHeal).ToArray()){
            bool Current()=>ReferenceEquals(s.Role,owner)&&!s.Dead&&!s.SceneLoading&&s.SceneGeneration==generation&&ReferenceEquals(s.Attachment,attachment)&&attachment?.Cancelled!=true&&_pets.GuardianEquipped(s,passive);
            if(!Current())continue;
            if(passive.Passive is not {} hint)continue;
            var stats=_character.Stats(s);
            // Floored percentage of the larger of stats 103 and 104. Example: 8000 and 6000 with
            // description 0 = 5 gives 400.
            long amount=(long)Math.Floor(Math.Max(stats[103],stats[104])*GuardianPetRules.Description(passive,0)/100);
            // Each heal takes a fresh action id from the incremented counter instead of reusing a
            // cast id.
            await GuardianHealAsync(s,s,(int)GameData.Int(hint,"_iID"),++_sessionIds,amount,Current);
        }
    }
    /// <summary>
    /// Player-versus-player counterpart of the monster hit reaction. The caller's current closure
    /// stands in for the snapshot checks.
    /// </summary>
    async Task GuardianPlayerDamageReactionAsync(GameSession source,GameSession target,JsonElement row,long damage,Func<bool> current){
        if(damage<=0||GameData.Int(row,"_iSystemType")!=41)return;
        // A target whose stat 2000 is zero or below counts as killed. It only triggers kill
        // healing and never receives the hit debuffs.
        if(_character.Stats(target)[2000]<=0){
            if(GuardianPetRules.OffensiveOrControl(row)&&current())await GuardianKillHealingAsync(source,row);
            return;
        }
        if(!GuardianPetRules.OffensiveOrControl(row))return;
        foreach(var passive in _pets.Guardians(source).Where(p=>!p.IsPrimary&&GuardianHitReactionMatches(p.Reactive,row)).ToArray()){
            int buffRow=passive.Reactive==GuardianPetRules.Reaction.Stun?901601:GuardianPetRules.ReactiveBuff(_data,passive);
            // Liveness and equipment are rechecked for each guardian, because earlier iterations
            // may have awaited.
            if(current()&&_pets.GuardianEquipped(source,passive)&&buffRow>0){
                int chanceScale=passive.Reactive==GuardianPetRules.Reaction.Stun?(int)(GuardianPetRules.Description(passive,0)*100):10000;
                int descriptionIndex=passive.Reactive==GuardianPetRules.Reaction.MarionetteDebuff?2:1;
                var synthetic=JsonSerializer.SerializeToElement(new[]{buffRow,chanceScale,(int)(GuardianPetRules.Description(passive,descriptionIndex)*1000)});
                if(RollHostileBuff(synthetic,source,null,target,null,out var appliedBuff,out var milliseconds))await _buffs.AddGuardianAsync(target,appliedBuff,milliseconds,source.Role!.Id,0L,false);
            }
        }
    }
    /// <summary>
    /// Only Slow, Stun and Marionette react to hits. Slow and Stun require a row in category 3010;
    /// Marionette accepts any offensive or control row.
    /// </summary>
    static bool GuardianHitReactionMatches(GuardianPetRules.Reaction reaction,JsonElement row)=>reaction switch{
        GuardianPetRules.Reaction.Slow or GuardianPetRules.Reaction.Stun=>GuardianPetRules.Category(row,3010),
        GuardianPetRules.Reaction.MarionetteDebuff=>GuardianPetRules.OffensiveOrControl(row),
        _=>false};
    Task EndGuardianStealthAsync(GameSession source)=>_buffs.ConsumeGuardianGroupAsync(source,23022);
    /// <summary>
    /// Moves the caster along its facing for one specific script. The distance is logic value 1
    /// divided by 100, so 500 gives 5.0.
    /// </summary>
    async Task GuardianShinobiMoveAsync(GameSession source,GuardianPetRules.Skill pet,ActiveSkillCast action){
        if(GuardianPetRules.Script(pet.Effect)!="renfamizong"||!CurrentCastMap(source,action))return;
        double distance=Numbers(pet.Active,"_kLogicData").ElementAtOrDefault(1)/100.0;
        // Face is in degrees. The X offset uses sine and the Z offset cosine, so a face of 90
        // moves along +X.
        double angle=action.Request.Face*Math.PI/180;
        var start=source.Position.Clone();
        // Unlike client displacement, the server proves destination passability.
        var end=WalkableEnd(source.SceneEntry,start,(float)(Math.Sin(angle)*distance),(float)(Math.Cos(angle)*distance));
        var (appearance,time)=MovementEffect(GameData.Int(pet.Active,"_iScriptShow"));
        // An appearance of zero skips the notify, but the move still happens. The move time is at
        // least 1 ms.
        if(appearance!=0)await ToPlayerAndViewersAsync(source,SkillMove,new SkillStartMoveNotify{EntityID=(ulong)action.OwnerId,StartPos=start,EndPos=end,SkillConfigId=pet.Id,EffectId=appearance,StartTimestampMs=Now,MoveType=1,Face=action.Request.Face,MoveTimeMs=Math.Max(1,time)});
        // Rechecked after the broadcast await so that the position is not committed on a map the
        // caster has already left.
        if(!CurrentCastMap(source,action))return;
        source.PreviousPosition=start;source.Position=end;
        await _world.MoveAsync(source,new WalkReq{Pos=end,Dir=source.Face,Face=source.Face,BStop=true});
    }
    /// <summary>
    /// Reactions with no buff row are routed here. Kinds without their own case, including the ones
    /// listed explicitly, fall through to the protection handler.
    /// </summary>
    async Task GuardianSupportReactionAsync(GameSession s,GuardianPetRules.Skill passive,ActiveSkillCast action,Func<bool> current){
        if(!current()||passive.Passive==null)return;
        switch(passive.Reactive){
            case GuardianPetRules.Reaction.AliotHealingWindow:case GuardianPetRules.Reaction.DullahanWindow:case GuardianPetRules.Reaction.LolaWindow:
                GuardianReactiveWindow(s,passive,action);break;
            case GuardianPetRules.Reaction.ElenaBurst:
                if(GuardianAuxiliary(passive,"Pet_Bolkoba_23296") is not {} burst)break;
                await ApplyEffectsAsync(s,GuardianProcAction(s,passive,action,burst),s.Position);break;
            case GuardianPetRules.Reaction.WanderSlash:
                await GuardianWanderReactionAsync(s,passive,action);break;
            case GuardianPetRules.Reaction.ControlShield:case GuardianPetRules.Reaction.FairyShield:
                await GuardianReactiveShieldAsync(s,passive,action);break;
            case GuardianPetRules.Reaction.SuccubusSilence:case GuardianPetRules.Reaction.ChimeraDebuff:case GuardianPetRules.Reaction.WildcatShield:
            case GuardianPetRules.Reaction.SoheeReduction:case GuardianPetRules.Reaction.IncubusAura:
                await GuardianAdditionalReactionAsync(s,passive,action);break;
            case GuardianPetRules.Reaction.PeriodicHeal or GuardianPetRules.Reaction.Immunity or GuardianPetRules.Reaction.Endure or GuardianPetRules.Reaction.Stun
                or GuardianPetRules.Reaction.MarionetteDebuff or GuardianPetRules.Reaction.NightmareDebuff or GuardianPetRules.Reaction.IsisReduction or GuardianPetRules.Reaction.DaedreDebuff
                or GuardianPetRules.Reaction.PiametteTargets or GuardianPetRules.Reaction.ShinobiDispel:
            default:
                await GuardianProtectionReactionAsync(s,passive,action,current);break;
        }
    }
    /// <summary>
    /// Only Immunity, Endure and PeriodicHeal (with a passive row) do anything here. Every other
    /// kind that reaches this method is ignored.
    /// </summary>
    async Task GuardianProtectionReactionAsync(GameSession s,GuardianPetRules.Skill passive,ActiveSkillCast action,Func<bool> current){
        switch(passive.Reactive){
            case GuardianPetRules.Reaction.Immunity:
                await _buffs.AddGuardianAsync(s,ControlImmunity,(int)(GuardianPetRules.Description(passive,0)*1000),action.OwnerId,0,false);
                break;
            case GuardianPetRules.Reaction.Endure:{
                // The description values give the radius (0), the ally count (1) and the buff
                // duration in seconds (2).
                var allies=GuardianReactionAllies(s,(float)GuardianPetRules.Description(passive,0),(int)GuardianPetRules.Description(passive,1));
                // Each ally is checked again before its own await, including whether it is still
                // in the cast's world scene.
                foreach(var target in allies)if(current()&&!target.Dead&&!target.SceneLoading&&target.WorldScene==action.WorldScene)await _buffs.AddGuardianAsync(target,EndureBuff,(int)(GuardianPetRules.Description(passive,2)*1000),action.OwnerId,0,false);
                break;}
            case GuardianPetRules.Reaction.PeriodicHeal when passive.Passive is {} hint:
                // Reserves a cooldown of description 1 seconds. If the reservation succeeds, one
                // area heal is scheduled per whole second up to description 2, so 3 gives ticks at
                // 1, 2 and 3 seconds and 2.5 gives ticks at 1 and 2.
                if(ReserveGuardianReaction(s,(int)GameData.Int(hint,"_iID"),(int)(GuardianPetRules.Description(passive,1)*1000)))
                    for(int second=1;second<=GuardianPetRules.Description(passive,2);second++)ScheduleRuntime(action.WorldScene,TimeSpan.FromSeconds(second),()=>GuardianPrimeAreaAsync(s,passive,action,default,heal:true));
                break;
        }
    }
    /// <summary>
    /// Allies are players that neither side treats as hostile or can hit, in either direction, and
    /// that lie within the radius. The source sorts first at distance zero, then nearer players,
    /// with role id breaking ties. A negative maximum yields none.
    /// </summary>
    GameSession[] GuardianReactionAllies(GameSession source,float radius,int maximum)=>_world.PlayersIn(source.WorldScene)
        .Where(p=>p.Role!=null&&!p.Dead&&!p.SceneLoading&&!p.SceneRecoveryRequired&&PlayerHostile?.Invoke(source,p)!=true&&PlayerHostile?.Invoke(p,source)!=true&&!CanPlayerHit(source,p)&&!CanPlayerHit(p,source)&&Distance(source.Position,p.Position)<=radius)
        .OrderBy(p=>ReferenceEquals(p,source)?0:1).ThenBy(p=>Distance(source.Position,p.Position)).ThenBy(p=>p.Role!.Id).Take(int.Max(0,maximum)).ToArray();
    /// <summary>
    /// Per-session cooldowns, rebuilt when the session's role id changes. Example: Now = 1000 and
    /// 5000 ms stores 6000, so a call at 5999 is refused and one at 6000 succeeds and stores a new
    /// deadline.
    /// </summary>
    bool ReserveGuardianReaction(GameSession source,int skillId,int milliseconds){var role=source.Role?.Id??0;if(!_guardianReactionCds.TryGetValue(source,out var reactions)||reactions.RoleId!=role)_guardianReactionCds.AddOrUpdate(source,reactions=new RoleReactionCooldowns(role));if(reactions.Until.GetValueOrDefault(skillId)>Now)return false;reactions.Until[skillId]=Now+Math.Max(0,milliseconds);return true;}
    async Task GuardianReactiveShieldAsync(GameSession s,GuardianPetRules.Skill passive,ActiveSkillCast action){
        int id=passive.Id;
        // FairyShield takes the first buff row of group 23186 at the guardian's star. If there is
        // no row, the id becomes 0.
        if(passive.Reactive==GuardianPetRules.Reaction.FairyShield){var rows=GuardianTables.Of(_data).Buffs(23186,passive.Star);id=rows.Count==0?0:(int)GameData.Int(rows[0],"_iID");}
        if(_data.Row("BuffConfig",id) is not {} buff)return;
        var stats=_character.Stats(s);long amount=(long)Math.Floor(stats[101]*GuardianPetRules.Description(passive,0)/100);
        long prerequisite=PetCombatRules.AttributeAmount(buff,stats,stats);
        // Proceeds only when the buff's own attribute formula gives the same positive amount as
        // the percentage of stat 101.
        if(prerequisite<=0||prerequisite!=amount)return;
        bool core=passive.Reactive==GuardianPetRules.Reaction.FairyShield&&passive.Core!=null;
        // With a core present, FairyShield's amount is recomputed from core description 1. The
        // core flag is then passed on to the buff.
        if(core)amount=(long)Math.Floor(stats[101]*GuardianPetRules.CoreDescription(passive,1)/100);
        int descriptionIndex=passive.Reactive==GuardianPetRules.Reaction.FairyShield?2:1;
        await _buffs.AddGuardianAsync(s,id,(int)(GuardianPetRules.Description(passive,descriptionIndex)*1000),action.OwnerId,amount,core);
    }
    /// <summary>
    /// A row counts as a guardian effect either through system type 41 or by carrying the guardian
    /// proc marker property.
    /// </summary>
    static bool IsGuardianEffect(JsonElement row)=>GameData.Int(row,"_iSystemType")==41||row.TryGetProperty("_ro3GuardianProc",out _);
    /// <summary>
    /// Coordinates are in units multiplied by 100, so they are divided by 100. Most tests allow a
    /// 0.1 tolerance.
    /// </summary>
    internal static bool SkillAreaContains(JsonElement row,Vec3 origin,Vec3 requested,float face,Vec3 point){
        // Release types 1, 7 and 8 center on the requested point. All other types center on the
        // cast origin.
        var center=GameData.Int(row,"_iRelease") is 1 or 7 or 8?requested:origin;
        float height=GameData.Int(row,"_iAreaHeightRange")/100f;
        if(height>0&&MathF.Abs(point.Y-center.Y)>height)return false;var values=Numbers(row,"_kRange");
        // The range defaults to 300, that is 3.0. Offsets are measured along the face direction
        // (forward) and across it (side).
        double range=values.FirstOrDefault(300)/100.0;var (forward,side)=FacingOffset(point.X-center.X,point.Z-center.Z,face);
        // The forward rectangle has a width equal to the range and a length of value 1. It starts
        // at the center and only extends forward.
        if(row.TryGetProperty("_ro3GuardianForwardRectangle",out _))return Math.Abs(side)<=range/2&&forward>=0&&forward<=values.ElementAtOrDefault(1)/100.0;
        if(GameData.Int(row,"_iRelease") is 3 or >=5 and<= 7){
            double width=values.Length>1&&values[1]>0?values[1]/100:3,length=range;
            if(Math.Abs(side)>width/2+.1)return false;
            // Types 5 and 6 extend forward from -0.5 to length + 0.1. Types 3 and 7 are centered
            // on value 4 along the forward axis, with a half-length of range/2.
            return GameData.Int(row,"_iRelease") is 5 or 6?forward>=-.5&&forward<=length+.1:Math.Abs(forward-values.ElementAtOrDefault(4)/100)<=range/2+.1;
        }
        // Type 2 with a positive value 3 is a circle shifted forward by that amount.
        if(GameData.Int(row,"_iRelease")==2&&values.ElementAtOrDefault(3)>0)return Math.Sqrt(Math.Pow(forward-values[3]/100,2)+side*side)<=range+.1;
        if(Distance(center,point)>range+.1)return false;
        // Type 4 is a sector whose full angle is value 1 in degrees, 90 by default. For example,
        // 120 allows 60 degrees on either side of forward.
        return GameData.Int(row,"_iRelease")!=4||Math.Atan2(Math.Abs(side),forward)<=(values.Length>1?values[1]:90)*Math.PI/360;
    }
    /// <summary>
    /// Scans every session. Scene filtering depends only on what CanPlayerHit checks.
    /// </summary>
    GameSession[] GuardianPlayerTargets(GameSession source,ActiveSkillCast cast,Vec3 center)=>_sessions.All()
        .Where(p=>CanPlayerHit(source,p)&&SkillAreaContains(cast.Row,cast.Origin,center,cast.Request.Face,p.Position)).ToArray();
    long GuardianOwlTarget(GameSession source,GuardianPetRules.Skill pet,ActiveSkillCast cast){
        var desc=Numbers(pet.Active,"_kDescData");if(desc.Length<4)return 0;
        // The area is centered on the first of these that resolves: the targeted monster, the
        // event target, the requested position, or the cast origin.
        var requested=FindMonster(source.WorldScene,cast.Request.TargetId)?.Pos??EventTarget(source,cast.Request.TargetId)?.Position??cast.Request.TargetPos??cast.Origin;
        return GuardianRandomEnemy(source,pet,cast,requested,desc[3]);
    }
    long GuardianRandomEnemy(GameSession source,GuardianPetRules.Skill pet,ActiveSkillCast cast,Vec3 center,double radius){
        // Reuses the pet effect as a circle at the requested point with no target cap. The radius
        // is multiplied by 100 because SkillAreaContains divides by 100.
        var area=GuardianPetRules.CopyObject(pet.Effect);area["_iRangeType"]=2;area["_iRelease"]=8;area["_iTargetMax"]=int.MaxValue;area["_kRange"]=new System.Text.Json.Nodes.JsonArray((System.Text.Json.Nodes.JsonNode)(radius*100));
        var fired=GuardianProcAction(source,pet,cast,JsonSerializer.SerializeToElement(area));
        // Monster uids and player role ids are merged and sorted, so the random index picks from a
        // stable order. An empty set returns 0.
        var candidates=SelectEnemies(source,fired,center).Select(m=>m.Uid).Concat(GuardianPlayerTargets(source,fired,center).Select(p=>p.Role!.Id)).Order().ToArray();
        return candidates.Length==0?0:candidates[Rolls.Proc(candidates.Length)];
    }
    void RegisterGuardianWindow(GameSession source,GuardianWindow window){
        var windows=_guardianWindows.GetOrCreateValue(source);
        var previous=windows.FirstOrDefault(w=>w.Pet.PetId==window.Pet.PetId&&w.Kind==window.Kind);
        // At most one window is kept per pet and kind. The replacement inherits the old window's
        // Next value.
        if(previous!=null){window.Next=previous.Next;windows.Remove(previous);}
        windows.Add(window);
    }
    GuardianWindow[] LiveGuardianWindows(GameSession source){
        var windows=_guardianWindows.GetOrCreateValue(source);
        // Expired windows, windows with no uses left, windows off the cast's map and windows of
        // unequipped pets are pruned before the list is returned.
        windows.RemoveAll(w=>w.Expires<=Now||w.Remaining<=0||!CurrentCastMap(source,w.Cast)||!_pets.GuardianEquipped(source,w.Pet));
        return windows.ToArray();
    }
    void GuardianPrimaryWindows(GameSession source,GuardianPetRules.Skill pet,ActiveSkillCast cast){
        var desc=Numbers(pet.Active,"_kDescData");string script=GuardianPetRules.Script(pet.Effect);
        // A defence-on-hit window is registered only when it carries a buff.
        if((GuardianOwnerWindow(script,desc,pet,OpenWindow)??GuardianHitWindow(script,desc,pet,OpenWindow))is{} window&&(window.Kind!=GuardianWindowKind.DefenceOnHit||window.BuffId>0))RegisterGuardianWindow(source,window);
        // Expiry is now plus the duration in seconds converted to milliseconds. The caller fills
        // in the kind-specific fields.
        GuardianWindow? OpenWindow(GuardianWindowKind kind,double duration,Action<GuardianWindow> configure){
            var window=new GuardianWindow{Cast=cast,Pet=pet,Kind=kind,Expires=Now+(int)(duration*1000)};
            configure(window);
            return window;
        }
    }
    /// <summary>
    /// Each script requires a minimum number of description values before it opens a window. For
    /// example, the low-HP heal lasts description 0 seconds, triggers below description 2, scales
    /// by description 3 and has one use.
    /// </summary>
    GuardianWindow? GuardianOwnerWindow(string script,double[] desc,GuardianPetRules.Skill pet,GuardianWindowOpener open)=>script switch{
        "BaXiLiSiKe_HuZhu" when desc.Length>=5=>open(GuardianWindowKind.DefenceOnHit,desc[0],w=>{w.BuffId=GuardianPetRules.BuffAtStar(_data,23412,pet.Star);w.BuffDuration=(int)(desc[3]*1000);}),
        "Pet_AncientMummy_23122" when desc.Length>=6=>open(GuardianWindowKind.CurseOnKill,desc[4],w=>{w.Effect=GuardianSkillAtStar(23126,pet.Star);w.Remaining=(int)desc[5];}),
        "renfamizong" when desc.Length>=5=>open(GuardianWindowKind.Stealth,desc[2],w=>{w.Remaining=(int)desc[4];}),
        "tutujianglin" when desc.Length>=4=>open(GuardianWindowKind.HealLowHp,desc[0],w=>{w.HpThreshold=desc[2];w.Coefficient=desc[3];w.Remaining=1;}),
        _=>null};
}
