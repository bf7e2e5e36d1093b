using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using LansaNix.Server.Game;

namespace LansaNix.Server.Voice;

public readonly record struct VoiceJoinOutcome(
    byte Code, VoiceConnection[] ExistingMembers, VoiceConnection[] PreviousRoomOthers,
    bool MicOn = false, bool AlreadyIn = false);

public readonly record struct VoiceMicOutcome(
    VoiceConnection[] Members, bool StoppedSpeaking, bool On, bool Changed, bool Refused);

/// <summary>Who shares which voice room, and the TV mic's gate.</summary>
public sealed class VoiceRooms : IGameTicker
{
    /// <summary>How often membership is swept against the world.</summary>
    static readonly TimeSpan SweepInterval = TimeSpan.FromSeconds(1);

    /// <summary>
    /// How long a connection's microphone frames may stop before the
    /// transmit icon drops. A headset on mute stops sending audio rather
    /// than sending an off state, and so reverts the same way.
    /// </summary>
    static readonly TimeSpan VadSilence = TimeSpan.FromMilliseconds(300);

    IOptions<ServerOptions> options;
    TeamService teams;
    GuildVoiceService guildVoice;
    TavernService tavern;
    SessionRegistry sessions;
    ILogger<VoiceRooms> log;

    public VoiceRooms(IOptions<ServerOptions> options, TeamService teams, GuildVoiceService guildVoice,
        TavernService tavern, SessionRegistry sessions, ILogger<VoiceRooms> log)
    {
        this.options = options;
        this.teams = teams;
        this.guildVoice = guildVoice;
        this.tavern = tavern;
        this.sessions = sessions;
        this.log = log;
    }

    readonly object _sync = new();
    readonly Dictionary<string, VoiceConnection> _byAccount = new(StringComparer.Ordinal);
    readonly Dictionary<long, HashSet<VoiceConnection>> _rooms = [];
    TimeSpan _sinceSweep;

    /// <summary>The account's current connection, if its client is in voice.</summary>
    public VoiceConnection? ConnectionOf(string account)
    {
        lock (_sync)
            return _byAccount.GetValueOrDefault(account);
    }

    /// <summary>
    /// Signs the connection's role in, remembering it for the account. A
    /// stale earlier connection is handed back so the caller can close it.
    /// </summary>
    public VoiceConnection? Authenticate(string account, long roleId, VoiceConnection connection)
    {
        lock (_sync)
        {
            connection.Account = account;
            connection.RoleId = roleId;
            connection.Authed = true;
            VoiceConnection? previous = _byAccount.GetValueOrDefault(account);
            _byAccount[account] = connection;
            // Re-authenticating the same connection returns null, so the caller never closes the
            // live one.
            return ReferenceEquals(previous, connection) ? null : previous;
        }
    }

    /// <summary>
    /// Puts the connection into a room, leaving whichever it was in (a room
    /// change reconnects). The connection's microphone resumes on entry,
    /// unless chat is forbidden outright; mute stays a live hold either way.
    /// </summary>
    public VoiceJoinOutcome Join(VoiceConnection connection, long roomId, bool chatForbidden)
    {
        lock (_sync)
        {
            _rooms.TryGetValue(roomId, out HashSet<VoiceConnection>? current);
            // A repeat join to the same room changes nothing and reports the current mic state, so
            // a reconnect does not disturb the room.
            if (connection.RoomId == roomId && current is not null && current.Contains(connection))
                return new(0, [], [], connection.MicOn, AlreadyIn: true);
            int capacity = new VoiceRoomKey(roomId).IsTavern
                ? options.Value.Voice.MaxTavernRoomSize : options.Value.Voice.MaxRoomSize;
            // A full room refuses with code 3 before the old room is left, so a failed switch
            // keeps the connection where it was.
            if (current is not null && current.Count >= capacity)
                return new(3, [], [], false, false);
            // The old room's other members are captured before leaving, since LeaveLocked clears
            // RoomId and OthersLocked would then find nothing.
            VoiceConnection[] previousOthers = OthersLocked(connection);
            LeaveLocked(connection);
            if (current is null)
                _rooms[roomId] = current = [];
            // Existing members are copied before the newcomer is added, so the list excludes the
            // connection itself.
            VoiceConnection[] existing = [.. current];
            current.Add(connection);
            connection.RoomId = roomId;
            connection.ChatForbidden = chatForbidden;
            // MicWanted survives room changes; the mic only comes on if the new room's rule allows
            // it.
            connection.MicOn = connection.MicWanted && !chatForbidden;
            return new(0, existing, previousOthers, connection.MicOn);
        }
    }

    /// <summary>Whether the connection is currently in that room. For the acceptor's re-check.</summary>
    public bool IsIn(VoiceConnection connection, long roomId)
    {
        lock (_sync)
            return connection.RoomId == roomId &&
                   _rooms.TryGetValue(roomId, out HashSet<VoiceConnection>? room) && room.Contains(connection);
    }

    /// <summary>Takes the connection out of its room, returning who stays behind.</summary>
    public VoiceConnection[] Leave(VoiceConnection connection)
    {
        lock (_sync)
        {
            VoiceConnection[] others = OthersLocked(connection);
            LeaveLocked(connection);
            return others;
        }
    }

    /// <summary>
    /// Must be called under _sync; returns an empty array when the connection is in no room.
    /// </summary>
    VoiceConnection[] OthersLocked(VoiceConnection connection)
        => connection.RoomId != 0 && _rooms.TryGetValue(connection.RoomId, out HashSet<VoiceConnection>? room)
            ? [.. room.Where(c => !ReferenceEquals(c, connection))]
            : [];

    void LeaveLocked(VoiceConnection connection)
    {
        if (connection.RoomId == 0)
            return;
        if (_rooms.TryGetValue(connection.RoomId, out HashSet<VoiceConnection>? room))
        {
            room.Remove(connection);
            // Empty rooms are dropped so _rooms holds only occupied rooms and the capacity check
            // sees a fresh set next time.
            if (room.Count == 0)
                _rooms.Remove(connection.RoomId);
        }
        // RoomId 0 means "in no room"; every lookup treats it that way.
        connection.RoomId = 0;
        connection.Speaking = false;
    }

    /// <summary>
    /// The connection closed (or was displaced). Returns who was in its room,
    /// without implying any of them must act.
    /// </summary>
    public VoiceConnection[] Disconnect(VoiceConnection connection)
    {
        lock (_sync)
        {
            // Only remove the account entry if it still points at this connection; a displaced
            // connection must not unregister its replacement.
            if (connection.Account is { } account && _byAccount.TryGetValue(account, out VoiceConnection? current) &&
                ReferenceEquals(current, connection))
                _byAccount.Remove(account);
            VoiceConnection[] others = OthersLocked(connection);
            LeaveLocked(connection);
            return others;
        }
    }

    /// <summary>
    /// The TV mic. Turning on needs any password already supplied and its own
    /// permission (the caller checks); the mute is checked against the cached
    /// rule, which already refuses it while chat is forbidden.
    /// </summary>
    public VoiceMicOutcome SetMic(VoiceConnection connection, bool on)
    {
        lock (_sync)
        {
            connection.MicWanted = on;
            return ApplyMicLocked(connection, refuseOn: on);
        }
    }

    /// <summary>
    /// Works out what the mic should now be — the asker's wish and the
    /// cached rule together — records it if it changed, and returns who
    /// needs to hear. <paramref name="refuseOn"/> marks a client that just
    /// asked to turn on and was turned away, so it can be told no.
    /// </summary>
    VoiceMicOutcome ApplyMicLocked(VoiceConnection connection, bool refuseOn)
    {
        bool desired = connection.MicWanted && !connection.ChatForbidden;
        // No change means no broadcast, but a refused on-request still reports Refused so the
        // asker can be answered.
        if (desired == connection.MicOn)
            return new([], false, desired, false, refuseOn && !desired);
        connection.MicOn = desired;
        // Speaking is only cleared when the mic goes off, and wasSpeaking lets listeners drop the
        // transmit icon in the same update.
        bool wasSpeaking = !desired && connection.Speaking;
        if (!desired)
            connection.Speaking = false;
        VoiceConnection[] members = connection.RoomId != 0 && _rooms.TryGetValue(connection.RoomId, out HashSet<VoiceConnection>? room)
            ? [.. room] : [];
        return new(members, wasSpeaking, desired, Changed: true, refuseOn && !desired);
    }

    /// <summary>
    /// Tells a room the sender's mic state — on, and that it stopped talking
    /// if it did — and a sender refused a mic-on that does not change
    /// anything itself (its lever is already off) still gets the state
    /// back, so its client does not wait on a confirmation that would
    /// otherwise never come.
    /// </summary>
    public static void BroadcastMic(VoiceConnection connection, VoiceMicOutcome outcome)
    {
        if (outcome.Changed)
            foreach (VoiceConnection other in outcome.Members)
            {
                other.SendMicState(connection.RoleId, outcome.On);
                if (outcome.StoppedSpeaking)
                    other.SendVad(connection.RoleId, false);
            }
        // A refused sender already in Members heard the off state from the loop above; otherwise
        // it is told directly so its client is not left waiting.
        if (outcome.Refused && (!outcome.Changed || !outcome.Members.Contains(connection)))
            connection.SendMicState(connection.RoleId, false);
    }

    public void SetSpeaker(VoiceConnection connection, bool on)
    {
        lock (_sync)
            connection.SpeakerOn = on;
    }

    /// <summary>Who receives the connection's audio: its room, minus those who muted the speaker.</summary>
    public VoiceConnection[] ListenersFor(VoiceConnection sender)
    {
        lock (_sync)
            return sender.RoomId != 0 && _rooms.TryGetValue(sender.RoomId, out HashSet<VoiceConnection>? room)
                ? [.. room.Where(c => !ReferenceEquals(c, sender) && c.SpeakerOn)]
                : [];
    }

    public VoiceConnection[] MembersOf(long roomId)
    {
        lock (_sync)
            return _rooms.TryGetValue(roomId, out HashSet<VoiceConnection>? room) ? [.. room] : [];
    }

    /// <summary>
    /// A frame of voice arrived from the connection. The caller broadcasts
    /// the speaking state once per utterance: this returns true only when it
    /// changes, and silence reverts to off on its own.
    /// </summary>
    public bool MarkSpeaking(VoiceConnection connection)
    {
        lock (_sync)
        {
            // The timestamp is refreshed on every frame, but true is returned only on the
            // off-to-on edge.
            connection.LastAudioAtMs = Environment.TickCount64;
            if (connection.Speaking)
                return false;
            connection.Speaking = true;
            return true;
        }
    }

    public void Tick(GameTime time)
    {
        // Mic holds and speaking timeouts are checked every tick; membership only once per
        // SweepInterval.
        SweepMuteAndVad();
        _sinceSweep += time.Delta;
        if (_sinceSweep < SweepInterval)
            return;
        // Reset to zero rather than subtracting the interval, so a long tick does not cause
        // back-to-back sweeps.
        _sinceSweep = TimeSpan.Zero;
        SweepMembership();
    }

    /// <summary>
    /// Each connection checked against the source of its own room's rule —
    /// the only one it can ever sit in — then anything whose rule or audio
    /// state moved on its own is told: a held mic dropping when the tavern
    /// closes or a guild program ends, and speaking reverting after a quiet
    /// 300ms.
    /// </summary>
    void SweepMuteAndVad()
    {
        List<(VoiceConnection Connection, VoiceMicOutcome Outcome)>? changed = null;
        List<(VoiceConnection Connection, long Room)>? quieted = null;
        long now = Environment.TickCount64;
        (VoiceConnection Connection, long Room)[] connections;
        lock (_sync)
            connections = [.. _rooms.SelectMany(r => r.Value.Select(c => (c, r.Key)))];
        Dictionary<VoiceConnection, bool> held = new(connections.Length);
        foreach ((VoiceConnection connection, long room) in connections)
            held[connection] = MicHeldOff(connection.RoleId, room);
        lock (_sync)
        {
            // The rule lookups run outside the lock, so connections that joined in between have no
            // entry here and keep their previous ChatForbidden value until the next tick.
            foreach (KeyValuePair<long, HashSet<VoiceConnection>> entry in _rooms)
                foreach (VoiceConnection connection in entry.Value)
                {
                    if (held.TryGetValue(connection, out bool forbidden))
                        connection.ChatForbidden = forbidden;
                    // refuseOn is false because nobody asked for anything; only a rule change can
                    // flip the mic here, and MicWanted is kept so the mic returns once the hold
                    // lifts.
                    VoiceMicOutcome outcome = ApplyMicLocked(connection, refuseOn: false);
                    if (outcome.Changed)
                        (changed ??= []).Add((connection, outcome));
                    // TickCount64 is milliseconds, so a speaker last heard 300ms or more ago is
                    // reverted; each further frame restarts the window through MarkSpeaking.
                    if (connection.Speaking && now - connection.LastAudioAtMs >= VadSilence.TotalMilliseconds)
                    {
                        connection.Speaking = false;
                        (quieted ??= []).Add((connection, entry.Key));
                    }
                }
        }
        // Broadcasting happens after the lock is released, so sends never run while other threads
        // wait on _sync.
        if (changed is not null)
            foreach ((VoiceConnection connection, VoiceMicOutcome outcome) in changed)
                BroadcastMic(connection, outcome);
        if (quieted is not null)
            foreach ((VoiceConnection connection, long room) in quieted)
                foreach (VoiceConnection other in MembersOf(room))
                    other.SendVad(connection.RoleId, false);
    }

    /// <summary>
    /// Whether the room is one the role belongs in: its team's team room
    /// itself, a guild channel it holds a seat in, or its guild's tavern.
    /// </summary>
    public bool Belongs(long role, VoiceRoomKey key) =>
        key.IsGuild ? guildVoice.IsSeated(role, key.GuildId, key.ChannelIndex)
        : key.IsTavern ? tavern.IsMember(role, key.Value)
        : key.IsTeam && teams.TeamOf(role).TeamId == key.Value;

    /// <summary>
    /// Whether the mic should be off, whatever the TV button says: the chat
    /// ban for a team room, formal tavern membership for a tavern, any seat
    /// in the guild for a guild channel.
    /// </summary>
    public bool MicHeldOff(long role, long room)
    {
        // Negative room ids are guild channels, which follow the guild's speak rule rather than a
        // per-room one.
        if (room < 0)
            return !guildVoice.MaySpeak(role);
        return new VoiceRoomKey(room).IsTavern ? !tavern.MaySpeak(role, room) : teams.IsForbiddenChat(role);
    }

    void SweepMembership()
    {
        VoiceConnection[] connections;
        lock (_sync)
            connections = [.. _rooms.Values.SelectMany(s => s)];
        foreach (VoiceConnection connection in connections)
        {
            long room = connection.RoomId;
            if (room == 0)
                continue;
            // Roles with no live session, or no longer entitled to the room, are removed.
            bool online = sessions.All().Any(s => s.Role?.Id == connection.RoleId);
            if (online && Belongs(connection.RoleId, new(room)))
                continue;
            // Leave takes the lock for each connection separately, so the membership snapshot can
            // be stale by now; a connection that already left gets an empty list back.
            VoiceConnection[] others = Leave(connection);
            // The connection is kicked before the others are told, so it does not keep sending
            // audio to the room while they are updated.
            connection.Kick(2);
            foreach (VoiceConnection other in others)
                other.SendMemberChange(connection.RoleId, false);
            log.LogInformation("Voice: role {RoleId} dropped from room {Room} (sweep)", connection.RoleId, room);
        }
    }
}
