/*
 * Bridges the game's voice-call hooks to a relay reached over TCP, with one Link per connection.
 * JoinChannel either sends a join on an authenticated link or asks the game server for a ticket;
 * the ticket's answer runs UseTicket, which starts a Link whose read thread authenticates, parses
 * relay frames and posts results back through the Main queue. OnJoinResult records the joined
 * channel and turns capture and playback on, and OnClosed restarts the call through ScheduleRejoin
 * with a doubling delay. Main-thread state is touched only by the game's calls and by Pump, which
 * must run every frame. The capture and read threads share only _audioLink, _selfId and the
 * Interlocked counters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using HappyEngine;
using HappyEngine.Base;
using Obf_R;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LansaNix.ClientHooks
{
    // The game's voice call, carried by the relay.
    //
    //   - the channel switches the game's Lua makes become frames to the relay,
    //     and the relay's member, microphone and speaking events are handed
    //     back to the VoiceCall_Util Lua module;
    //   - the microphone is captured, encoded as G.711 u-law and sent, and
    //     u-law audio from other members is decoded and queued for playback;
    //   - the ticket for the relay is asked for with the game's own message.
    //
    // Everything the game calls runs on the main thread; the link's threads
    // hand their events back through a queue that Pump drains.
    public static class VoiceClient
    {
        /// <summary>
        /// Used both as the wait for the TCP connect and as the socket's send timeout.
        /// </summary>
        private const int ConnectTimeoutMs = 5000;
        private const long PingEveryMs = 10000L;
        /// <summary>
        /// Pump runs at most this many queued actions per call; the rest wait for the next frame.
        /// </summary>
        private const int MaxPerFrame = 50;
        /// <summary>
        /// Post refuses actions once this many are waiting, and a Link whose event is refused
        /// closes itself as flooded.
        /// </summary>
        private const int MaxPending = 512;
        /// <summary>
        /// A read that gets nothing for 30 s throws and ends the link; the 10 s pings give the
        /// relay something to answer within that window.
        /// </summary>
        private const int ReceiveTimeoutMs = 30000;
        /// <summary>
        /// JoinChannel asks for no second ticket within 10 s of the last one. _ticketAskedAt starts
        /// at minus this value, so the first ask goes out even when the clock is still near 0.
        /// </summary>
        private const long TicketRetryMs = 10000L;
        /// <summary>
        /// The rejoin delay runs 2 s, 4 s, 8 s, 16 s, then stays at 30 s.
        /// </summary>
        private const int RejoinFirstMs = 2000;
        private const int RejoinMaxMs = 30000;
        private const long StatsEveryMs = 10000L;
        /// <summary>
        /// One u-law byte per sample, so each captured frame is expected to hold 320 samples.
        /// Incoming audio whose data is not exactly this long is ignored.
        /// </summary>
        private const int FrameBytes = 320;
        private const string OffHintText = "O chat de voz está desligado neste servidor.";

        /// <summary>
        /// Actions posted by the link threads, run on the main thread by Pump; _pending counts
        /// them.
        /// </summary>
        private static readonly ConcurrentQueue<Action> Main = new ConcurrentQueue<Action>();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly VoiceOffHint OffHint = new VoiceOffHint();
        /// <summary>
        /// Reused for every captured frame on the capture thread; AudioFrame copies it into a new
        /// payload before the next frame overwrites it.
        /// </summary>
        private static readonly byte[] Encoded = new byte[FrameBytes];

        private static int _pending;
        private static string _userId;
        /// <summary>
        /// The channel the game asked for; it is kept across reconnects so a rejoin knows where to
        /// go.
        /// </summary>
        private static string _wanted;
        /// <summary>
        /// Set only once the relay confirms the join, and cleared by Drop; capture and playback
        /// depend on it.
        /// </summary>
        private static string _joined;
        private static bool _micOn;
        private static bool _speakerOn;
        /// <summary>
        /// Clock time of the next rejoin attempt; 0 means none is scheduled.
        /// </summary>
        private static long _rejoinAt;
        private static int _rejoinDelay = RejoinFirstMs;
        private static long _ticketAskedAt = -TicketRetryMs;
        private static long _lastPing;
        /// <summary>
        /// Main-thread only. It is replaced on each connection, and events from an older Link are
        /// recognised by comparing against it.
        /// </summary>
        private static Link _link;
        /// <summary>
        /// The capture thread's copy of the link, set only while the microphone should be sending.
        /// </summary>
        private static volatile Link _audioLink;
        private static int _audioSeq;
        /// <summary>
        /// Read by the read thread through Interlocked.Read so the player's own audio coming back
        /// is skipped.
        /// </summary>
        private static long _selfId;
        private static long _lastStats;
        /// <summary>
        /// These four counters are written from other threads and zeroed by LogStats.
        /// </summary>
        private static int _captured;
        private static int _peak;
        private static int _linkDropped;
        private static int _heard;
        private static string _lastNote;

        public static void Init(string userId)
        {
            Guard("Init", () =>
            {
                _userId = userId;
                Note("init as " + userId);
            });
        }

        public static void JoinChannel(string channel)
        {
            Guard("JoinChannel", () =>
            {
                // Any other kind of channel never reaches the relay.
                if (!IsServedChannel(channel))
                {
                    Note("not a party or guild channel, ignored: " + channel);
                    return;
                }
                // Switching channels closes the whole link. For example, when in "12" and joining
                // "2_5_7", LeaveCurrent drops the link, so the code below requests a new ticket.
                if (_wanted != null && _wanted != channel) { LeaveCurrent(); }
                _wanted = channel;
                // An authenticated link only needs the join frame.
                if (_link != null && _link.Authed)
                {
                    _link.Send(VoiceProtocol.ChannelFrame(VoiceProtocol.Join, channel));
                    return;
                }
                // A link is still connecting; OnAuthed will send the join for _wanted.
                if (_link != null) { return; }
                if (Clock.ElapsedMilliseconds - _ticketAskedAt < TicketRetryMs) { return; }
                RequestTicket("join " + channel);
            });
        }

        private static void RequestTicket(string why)
        {
            _ticketAskedAt = Clock.ElapsedMilliseconds;
            // Asks the game server for a ticket through the network manager, with
            // TicketRequestMsgId and an empty body; the answer is expected back through OnTicket.
            SingletonMonoBehaviour<NW_CBBNetworkManager>.Instance.Obf_jBd(VoiceProtocol.TicketRequestMsgId, new byte[0], 0, null);
            Debug.Log("[LansaNix.Voice] " + why + ": ticket requested");
        }

        public static void LeaveChannel(string channel)
        {
            Guard("LeaveChannel", () =>
            {
                // A leave for any channel other than the wanted one is ignored.
                if (channel != null && channel == _wanted) { LeaveCurrent(); }
            });
        }

        public static void LeaveChannelAll()
        {
            Guard("LeaveChannelAll", () =>
            {
                if (_wanted != null) { LeaveCurrent(); }
            });
        }

        public static void SetMicrophoneMute(string channel, bool mute)
        {
            Guard("SetMicrophoneMute", () =>
            {
                // Switches for channels other than the wanted one are ignored.
                if (channel == null || channel != _wanted) { return; }
                // The hint is checked before the state changes, and it shows only when the last
                // ticket said voice is off and the microphone is being turned on.
                if (OffHint.ShowOnMicChange(mute)) { ShowTip(OffHintText); }
                _micOn = !mute;
                // Before the join is confirmed, the switch is only stored; OnJoinResult sends it.
                if (_joined != null && _link != null) { _link.Send(VoiceProtocol.SwitchFrame(VoiceProtocol.Mic, _micOn)); }
                UpdateCapture();
            });
        }

        public static void SetSpeakerMute(string channel, bool mute)
        {
            Guard("SetSpeakerMute", () =>
            {
                if (channel == null || channel != _wanted) { return; }
                _speakerOn = !mute;
                if (_joined != null && _link != null) { _link.Send(VoiceProtocol.SwitchFrame(VoiceProtocol.Speaker, _speakerOn)); }
                UpdatePlayback();
            });
        }

        public static void SetSpeakerVolume(string channel, int volume)
        {
            // For example, volume 150 gives 1.5, 250 is clamped to 2.0, and -5 gives 0.
            Guard("SetSpeakerVolume", () => { VoiceAudio.SpeakerGain = Gain(volume); });
        }

        public static void SetMicVolume(string channel, int volume)
        {
            Guard("SetMicVolume", () => { VoiceAudio.MicGain = Gain(volume); });
        }

        // The game connection closed.
        public static void Shutdown()
        {
            Guard("Shutdown", () =>
            {
                // The hint is reset even when there is nothing else to close.
                OffHint.Reset();
                if (_wanted == null && _link == null) { return; }
                Debug.Log("[LansaNix.Voice] game connection closed: voice off");
                // _wanted is cleared first so no rejoin follows; a requested close never posts
                // OnClosed anyway.
                _wanted = null;
                _rejoinAt = 0L;
                _rejoinDelay = RejoinFirstMs;
                Drop();
            });
        }

        public static void OnTicket(byte[] body)
        {
            // Parsing runs on the caller's thread. If the queue refuses the action, the ticket is
            // lost and the next ask waits out TicketRetryMs.
            Post(() => UseTicket(VoiceProtocol.ParseTicket(body)));
        }

        // Called once per frame on the main thread.
        public static void Pump()
        {
            int handled = 0;
            Action action;
            // The post-increment lets exactly MaxPerFrame actions run.
            while (handled++ < MaxPerFrame && Main.TryDequeue(out action))
            {
                // The count drops before the action runs, so an action may post again without
                // counting itself.
                Interlocked.Decrement(ref _pending);
                try { action(); }
                catch (Exception e) { Debug.LogError("[LansaNix.Voice] " + e); }
            }
            if (_rejoinAt > 0L && Clock.ElapsedMilliseconds >= _rejoinAt) { Rejoin(); }
            if (_joined != null) { VoiceSettings.Poll(Clock.ElapsedMilliseconds); }
            if (_joined != null && Clock.ElapsedMilliseconds - _lastStats >= StatsEveryMs) { LogStats(); }
            Link link = _link;
            // The first ping comes 10 s after authentication because OnAuthed sets _lastPing.
            if (link != null && link.Authed && Clock.ElapsedMilliseconds - _lastPing >= PingEveryMs)
            {
                _lastPing = Clock.ElapsedMilliseconds;
                link.Send(VoiceProtocol.Frame(VoiceProtocol.Ping, null));
            }
        }

        private static void UseTicket(VoiceProtocol.Ticket ticket)
        {
            // Any answer, even a malformed one, lifts the retry throttle so the next JoinChannel
            // can ask at once.
            _ticketAskedAt = -TicketRetryMs;
            if (ticket == null)
            {
                Debug.LogWarning("[LansaNix.Voice] malformed ticket");
                return;
            }
            OffHint.OnTicket(ticket.Port == 0);
            // A port of zero means voice is off. The scheduled rejoin is cancelled, so reconnect
            // attempts stop until the game asks again.
            if (ticket.Port == 0)
            {
                _rejoinAt = 0L;
                Note("voice is off on this server");
                return;
            }
            if (string.IsNullOrEmpty(ticket.Host))
            {
                Debug.LogWarning("[LansaNix.Voice] the ticket names no relay host");
                return;
            }
            // Ignored when the game no longer wants a channel, or when a link already exists, for
            // instance when tickets asked by both Rejoin and JoinChannel both arrive.
            if (_wanted == null || _link != null) { return; }
            // A mismatch is only logged; the ticket's role id is still used as the player's own
            // id.
            if (_userId != ticket.RoleId.ToString(CultureInfo.InvariantCulture))
            {
                Debug.LogWarning("[LansaNix.Voice] ticket for role " + ticket.RoleId + ", voice user " + _userId);
            }
            Interlocked.Exchange(ref _selfId, ticket.RoleId);
            // The Link connects on its own thread; the main thread learns of its progress only
            // through posted actions.
            _link = new Link(ticket);
            _link.Start();
            Debug.Log("[LansaNix.Voice] connecting to " + ticket.Host + ":" + ticket.Port);
        }

        private static void OnAuthed(Link link)
        {
            // Events from a Link that has since been dropped or replaced are ignored.
            if (link != _link) { return; }
            Debug.Log("[LansaNix.Voice] authenticated");
            // Puts the first ping a full interval after authentication.
            _lastPing = Clock.ElapsedMilliseconds;
            if (_wanted != null) { link.Send(VoiceProtocol.ChannelFrame(VoiceProtocol.Join, _wanted)); }
        }

        private static void OnJoinResult(Link link, int code, string channel)
        {
            if (link != _link) { return; }
            // A refusal is only logged. The link stays open, and neither a retry nor a rejoin is
            // scheduled.
            if (code != 0)
            {
                Debug.LogWarning("[LansaNix.Voice] join " + channel + " refused: " + JoinCode(code));
                return;
            }
            // The relay confirmed a channel the game has since moved away from, so it is left
            // again.
            if (channel != _wanted)
            {
                link.Send(VoiceProtocol.ChannelFrame(VoiceProtocol.Leave, channel));
                return;
            }
            _joined = channel;
            // A successful join resets the backoff, so a later drop waits 2 s again.
            _rejoinAt = 0L;
            _rejoinDelay = RejoinFirstMs;
            Debug.Log("[LansaNix.Voice] joined " + channel);
            // A fresh connection starts without the player's switches, so both are sent after
            // every join, including one that follows a reconnect.
            link.Send(VoiceProtocol.SwitchFrame(VoiceProtocol.Speaker, _speakerOn));
            link.Send(VoiceProtocol.SwitchFrame(VoiceProtocol.Mic, _micOn));
            UpdatePlayback();
            UpdateCapture();
        }

        private static void OnRoleEvent(Link link, byte type, long roleId, bool flag)
        {
            if (link != _link || _joined == null) { return; }
            // The Lua callbacks get the role as a string, both alone and in a one-element array.
            string id = roleId.ToString(CultureInfo.InvariantCulture);
            string[] ids = new[] { id };
            switch (type)
            {
                case VoiceProtocol.MemberChange:
                    // A member who left also has their playback state forgotten.
                    if (!flag) { VoiceAudio.Forget(roleId); }
                    CallLua("OnMemberChange", _joined, id, flag, 1, ids);
                    return;
                case VoiceProtocol.MicState:
                    // The relay's flag means the microphone is on, while Lua expects a mute flag,
                    // so it is inverted.
                    CallLua("OnMemberMicMute", _joined, id, !flag, 1, ids);
                    return;
                case VoiceProtocol.Vad:
                    CallLua("OnMemberVad", _joined, id, flag, 1, ids);
                    return;
            }
        }

        private static void OnClosed(Link link, string why)
        {
            if (link != _link) { return; }
            Debug.Log("[LansaNix.Voice] disconnected: " + why);
            // Drop switches the microphone and speaker off; they are restored so the rejoin's
            // OnJoinResult sends the player's earlier choice.
            bool micOn = _micOn;
            bool speakerOn = _speakerOn;
            Drop();
            _micOn = micOn;
            _speakerOn = speakerOn;
            if (_wanted == null) { return; }
            // This matches the reason Handle builds for a Kicked frame whose first byte is 1; the
            // call ends for good instead of rejoining.
            if (why.StartsWith("kicked (code 1)", StringComparison.Ordinal))
            {
                Note("another voice connection of this account took over");
                _wanted = null;
                return;
            }
            ScheduleRejoin();
        }

        private static void ScheduleRejoin()
        {
            // The current delay is used, then doubled for next time; from 2 s the attempts fall at
            // 2, 4, 8, 16 and 30 s.
            _rejoinAt = Clock.ElapsedMilliseconds + _rejoinDelay;
            Debug.Log("[LansaNix.Voice] reconnecting to " + _wanted + " in " + (_rejoinDelay / 1000) + " s");
            _rejoinDelay = Math.Min(_rejoinDelay * 2, RejoinMaxMs);
        }

        private static void Rejoin()
        {
            _rejoinAt = 0L;
            // A link already exists, or the game left, so there is nothing to rejoin and no
            // further attempt is scheduled.
            if (_wanted == null || _link != null) { return; }
            RequestTicket("rejoin " + _wanted);
            // The next attempt is scheduled at once, in case the ticket never comes or the new
            // link fails before joining.
            ScheduleRejoin();
        }

        private static void LeaveCurrent()
        {
            Link link = _link;
            // The leave frame goes out only on an authenticated link, since the relay would not
            // accept it earlier.
            if (link != null && link.Authed && _wanted != null)
            {
                link.Send(VoiceProtocol.ChannelFrame(VoiceProtocol.Leave, _wanted));
            }
            Debug.Log("[LansaNix.Voice] leave " + _wanted);
            _wanted = null;
            _rejoinAt = 0L;
            _rejoinDelay = RejoinFirstMs;
            Drop();
        }

        private static void Drop()
        {
            _joined = null;
            // Clearing the switches together with _joined makes both Update calls stop capture and
            // playback before the socket goes.
            _micOn = _speakerOn = false;
            UpdateCapture();
            UpdatePlayback();
            Link link = _link;
            // The field is cleared before Close so that anything the old link still posts fails
            // the link != _link check.
            _link = null;
            if (link == null) { return; }
            link.Close();
        }

        private static void UpdateCapture()
        {
            // Capture also needs a link, since its frames are sent straight from the capture
            // thread.
            bool capture = _joined != null && _micOn && _link != null;
            // Set before StartCapture so the first frame finds a link, and cleared on stop so a
            // late callback returns early.
            _audioLink = capture ? _link : null;
            if (capture)
            {
                VoiceAudio.StartCapture(SendFrame);
                return;
            }
            VoiceAudio.StopCapture();
        }

        private static void UpdatePlayback()
        {
            if (_joined != null && _speakerOn)
            {
                VoiceAudio.StartPlayback();
                return;
            }
            VoiceAudio.StopPlayback();
        }

        // Runs on the capture thread.
        private static void SendFrame(short[] pcm)
        {
            // The volatile field is read once, so one frame uses one link even if the main thread
            // changes it meanwhile.
            Link link = _audioLink;
            if (link == null) { return; }
            Interlocked.Increment(ref _captured);
            int peak = VoiceAudio.Agc.Process(pcm);
            // Keeps the highest peak since the last stats line.
            if (peak > _peak) { Interlocked.Exchange(ref _peak, peak); }
            MuLaw.Encode(pcm, pcm.Length, Encoded, 0);
            // The int counter is cast to ushort, so sequence numbers start at 1 and wrap from
            // 65535 to 0.
            link.SendAudio(VoiceProtocol.AudioFrame((ushort)Interlocked.Increment(ref _audioSeq), VoiceProtocol.CodecMuLaw, Encoded, Encoded.Length));
        }

        // Runs on the read thread.
        private static void OnAudio(byte[] payload)
        {
            long speaker;
            ushort seq;
            byte codec;
            int dataOffset;
            // Frames that fail to parse, and the player's own audio echoed back, are dropped.
            if (!VoiceProtocol.ParseAudio(payload, out speaker, out seq, out codec, out dataOffset)
                || speaker == Interlocked.Read(ref _selfId))
            {
                return;
            }
            if (codec != VoiceProtocol.CodecMuLaw)
            {
                // Note is posted because it works on main-thread state.
                Post(() => Note("unknown audio codec " + codec));
                return;
            }
            // dataOffset is 11, so only payloads of exactly 331 bytes are decoded.
            if (payload.Length - dataOffset != FrameBytes) { return; }
            Interlocked.Increment(ref _heard);
            // Decoding and queuing both run here on the read thread, without going through the
            // main queue.
            VoiceAudio.Push(speaker, MuLaw.Decode(payload, dataOffset, FrameBytes));
        }

        private static void LogStats()
        {
            _lastStats = Clock.ElapsedMilliseconds;
            // Each counter is read and zeroed in one step, so frames counted during logging go
            // into the next period.
            int captured = Interlocked.Exchange(ref _captured, 0);
            int peak = Interlocked.Exchange(ref _peak, 0);
            int dropped = Interlocked.Exchange(ref _linkDropped, 0);
            int heard = Interlocked.Exchange(ref _heard, 0);
            int underruns = Interlocked.Exchange(ref VoiceAudio.Underruns, 0);
            int overflows = Interlocked.Exchange(ref VoiceAudio.Overflows, 0);
            // Nothing is logged while the call is idle, but the counters are still reset.
            if (captured == 0 && heard == 0 && underruns == 0) { return; }
            Debug.Log("[LansaNix.Voice] stats 10s: mic " + captured + " frames (peak " + peak
                + ", auto gain x" + VoiceAudio.Agc.Gain.ToString("0.0", CultureInfo.InvariantCulture)
                + "), not sent " + dropped + ", heard " + heard
                + ", playback ran dry " + underruns + "x, overflow " + overflows
                + ", volume " + (int)(VoiceAudio.OutputScale * 100f) + "%");
        }

        // Hands an action to the main thread, unless too many are waiting.
        private static bool Post(Action action)
        {
            // The count is raised first and undone on refusal; with 512 waiting, the 513th post is
            // refused.
            if (Interlocked.Increment(ref _pending) > MaxPending)
            {
                Interlocked.Decrement(ref _pending);
                return false;
            }
            Main.Enqueue(action);
            return true;
        }

        private static void CallLua(string name, params object[] args)
        {
            LA_LuaManager lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            // Before the Lua manager exists, events are dropped without a log.
            if (lua == null) { return; }
            Obf_ff module = lua.Obf_jD()?.Obf_PTA()?.Obf_RuA<Obf_ff>("VoiceCall_Util");
            if (module == null)
            {
                // Note logs this once per distinct message, so a repeated missing-module warning
                // does not flood the log.
                Note("VoiceCall_Util not loaded; " + name + " dropped");
                return;
            }
            lua.Obf_OD(module, name, args);
        }

        internal static void ShowTip(string text)
        {
            LA_LuaManager lua = SingletonMonoBehaviour<LA_LuaManager>.Instance;
            if (lua == null) { return; }
            Obf_ff module = lua.Obf_jD()?.Obf_PTA()?.Obf_RuA<Obf_ff>("LC_TipHelper");
            if (module == null)
            {
                Note("LC_TipHelper not loaded; hint dropped");
                return;
            }
            lua.Obf_OD(module, "PopCommonTips", new object[] { text });
        }

        // Party channels are plain numbers, guild channels "2_<digits>_<digits>".
        private static bool IsServedChannel(string channel)
        {
            // For example, "1234" and "2_10_3" pass, while "3_10_3", "2__3" and null do not.
            if (IsDigits(channel)) { return true; }
            string[] parts = channel?.Split('_');
            return parts != null && parts.Length == 3 && parts[0] == "2" && IsDigits(parts[1]) && IsDigits(parts[2]);
        }

        private static bool IsDigits(string text)
        {
            if (string.IsNullOrEmpty(text)) { return false; }
            foreach (char c in text)
            {
                // Only ASCII digits count; other Unicode digits fail.
                if (c < '0' || c > '9') { return false; }
            }
            return true;
        }

        private static float Gain(int volume)
        {
            return Math.Max(0, Math.Min(200, volume)) / 100f;
        }

        private static string JoinCode(int code)
        {
            switch (code)
            {
                case 1: return "not a member";
                case 2: return "unsupported channel";
                case 3: return "channel full";
                case 4: return "not authenticated";
                default: return "code " + code;
            }
        }

        private static void Guard(string what, Action action)
        {
            // Errors are logged here, so no exception from a hook reaches the game's caller.
            try { action(); }
            catch (Exception e) { Debug.LogError("[LansaNix.Voice] " + what + ": " + e); }
        }

        // Logs a message unless it repeats the last one.
        private static void Note(string message)
        {
            // Only immediate repeats are skipped; alternating messages are all logged.
            if (message == _lastNote) { return; }
            _lastNote = message;
            Debug.Log("[LansaNix.Voice] " + message);
        }

        private sealed class Link
        {
            // Each queue is bounded on its own. With one shared queue a flood
            // of audio could evict a pong or a microphone switch, and losing a
            // pong is enough to get the link dropped for idling.
            private const int MaxControl = 64;
            /// <summary>
            /// When this is full, the oldest audio frame is dropped to make room for the newest.
            /// </summary>
            private const int MaxAudio = 8;
            /// <summary>
            /// How long Run waits for the writer before it disposes the cipher.
            /// </summary>
            private const int WriterJoinMs = 2000;
            private readonly VoiceProtocol.Ticket _ticket;
            private TcpClient _tcp;
            private NetworkStream _stream;
            private Thread _writer;
            /// <summary>
            /// Built from the ticket's secret; it seals outgoing payloads and opens incoming ones.
            /// </summary>
            private readonly VoiceCipher _cipher;

            // Set by the read thread once the relay accepts us; read on the
            // main thread.
            public volatile bool Authed;

            /// <summary>
            /// Guards both queues; the writer waits on it and senders pulse it.
            /// </summary>
            private readonly object _queue = new object();
            private readonly Queue<byte[]> _control = new Queue<byte[]>();
            private readonly Queue<byte[]> _audio = new Queue<byte[]>();
            private readonly VoiceLinkState _state = new VoiceLinkState();

            public Link(VoiceProtocol.Ticket ticket)
            {
                _ticket = ticket;
                _cipher = VoiceCipher.ForClient(ticket.Secret);
            }

            public void Start()
            {
                // Run connects and reads on this thread, then starts the writer thread once the
                // socket is up.
                new Thread(Run) { IsBackground = true, Name = "LansaNix voice" }.Start();
            }

            public void Send(byte[] frame)
            {
                lock (_queue)
                {
                    // After any close, frames are silently discarded.
                    if (_state.Closed) { return; }
                    // A full control queue fails the link instead of losing the frame. Fail runs
                    // while this lock is held, and Shut's lock on it re-enters the same lock,
                    // which Monitor allows.
                    if (_control.Count >= MaxControl) { Fail("the relay is not taking our frames"); return; }
                    _control.Enqueue(frame);
                    Monitor.Pulse(_queue);
                }
            }

            public void SendAudio(byte[] frame)
            {
                lock (_queue)
                {
                    if (_state.Closed) { return; }
                    if (_audio.Count >= MaxAudio)
                    {
                        // Drops the oldest frame and counts it as not sent.
                        _audio.Dequeue();
                        Interlocked.Increment(ref _linkDropped);
                    }
                    _audio.Enqueue(frame);
                    Monitor.Pulse(_queue);
                }
            }

            public void Close()
            {
                // A close asked for by the main thread shuts the socket once and never posts
                // OnClosed.
                if (_state.RequestClose()) { Shut(); }
            }

            // A dead link is reported once, on the main thread, even if both
            // the reader and the writer notice it.
            private void Fail(string why)
            {
                if (_state.Fail(why)) { Shut(); }
                if (!_state.TakeFailureNotice()) { return; }
                // The pending count is raised without Post's cap, so this notice is queued even
                // when the queue is full.
                Interlocked.Increment(ref _pending);
                Main.Enqueue(() => OnClosed(this, _state.Reason));
            }

            private void Shut()
            {
                // Wakes the writer so it sees the closed state; closing the socket then unblocks
                // the reader.
                lock (_queue) { Monitor.PulseAll(_queue); }
                try
                {
                    if (_tcp != null) { _tcp.Close(); }
                }
                catch (Exception) { }
            }

            private void Write()
            {
                try
                {
                    while (true)
                    {
                        byte[] frame;
                        lock (_queue)
                        {
                            // The writer sleeps until a frame is queued or the link closes.
                            while (!_state.Closed && _control.Count == 0 && _audio.Count == 0) { Monitor.Wait(_queue); }
                            // Frames still queued at close are never written.
                            if (_state.Closed) { break; }
                            // Control frames always go before audio.
                            frame = _control.Count > 0 ? _control.Dequeue() : _audio.Dequeue();
                        }
                        // The auth frame goes out as built; every other frame is sealed first,
                        // keyed on its type byte.
                        if (frame[2] != VoiceProtocol.Auth) { frame = Seal(frame); }
                        _stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception e) { Fail("send failed: " + e.GetType().Name + ": " + e.Message); }
            }

            private byte[] Seal(byte[] frame)
            {
                // Strips the header, seals the payload with the type, and frames it again. A
                // sealed payload over 65535 bytes makes Frame throw, which fails the link through
                // Write.
                byte[] payload = new byte[frame.Length - VoiceProtocol.HeaderSize];
                Buffer.BlockCopy(frame, VoiceProtocol.HeaderSize, payload, 0, payload.Length);
                return VoiceProtocol.Frame(frame[2], _cipher.Seal(frame[2], payload));
            }

            private void Run()
            {
                // Kept as the reason when the relay simply ends the stream.
                string why = "closed";
                try
                {
                    _tcp = new TcpClient { NoDelay = true, SendTimeout = ConnectTimeoutMs, ReceiveTimeout = ReceiveTimeoutMs };
                    // Brackets are trimmed so an IPv6 literal like "[::1]" connects as "::1".
                    IAsyncResult connecting = _tcp.BeginConnect(_ticket.Host.Trim('[', ']'), _ticket.Port, null, null);
                    if (!connecting.AsyncWaitHandle.WaitOne(ConnectTimeoutMs)) { throw new TimeoutException("connect timed out"); }
                    // EndConnect raises any connection error, which the catch below turns into the
                    // failure reason.
                    _tcp.EndConnect(connecting);
                    _stream = _tcp.GetStream();

                    // A close requested while connecting skips both the writer and the read loop.
                    if (!_state.Closed)
                    {
                        _writer = new Thread(Write) { IsBackground = true, Name = "LansaNix voice send" };
                        _writer.Start();
                        // The auth frame is queued right after the writer starts, before the relay
                        // has accepted anything.
                        Send(VoiceProtocol.AuthFrame(_ticket.RoleId, _ticket.Token, _ticket.Secret));

                        // One header buffer is reused for every frame.
                        byte[] header = new byte[VoiceProtocol.HeaderSize];
                        while (!_state.Closed)
                        {
                            if (!ReadFully(header)) { break; }
                            int length = VoiceProtocol.PayloadLength(header);
                            // The frame did not start with the magic bytes.
                            if (length < 0) { why = "bad frame"; break; }
                            byte[] sealedPayload = new byte[length];
                            if (!ReadFully(sealedPayload)) { break; }
                            // Anything that fails authentication is someone
                            // else's words, and stops the call.
                            byte[] payload = _cipher.Open(header[2], sealedPayload);
                            if (payload == null) { why = "a frame failed authentication"; break; }
                            if (!Handle(header[2], payload, ref why)) { break; }
                        }
                    }
                }
                catch (Exception e) { why = e.GetType().Name + ": " + e.Message; }
                Fail(why);
                // The writer may still be blocked in a write; then the cipher
                // is left to it rather than disposed under it.
                if (_writer == null || _writer.Join(WriterJoinMs)) { _cipher.Dispose(); }
            }

            private bool Handle(byte type, byte[] payload, ref string why)
            {
                switch (type)
                {
                    case VoiceProtocol.AuthOk:
                        Authed = true;
                        // Authed is set on the read thread before the main thread hears of it. A
                        // refused post ends the link as flooded.
                        return Post(() => OnAuthed(this)) || Flooded(ref why);
                    case VoiceProtocol.JoinResult:
                        int code; string channel;
                        // A join result that cannot be parsed is skipped and the link carries on.
                        return !VoiceProtocol.ParseJoinResult(payload, out code, out channel)
                            || Post(() => OnJoinResult(this, code, channel)) || Flooded(ref why);
                    case VoiceProtocol.MemberChange:
                    case VoiceProtocol.MicState:
                    case VoiceProtocol.Vad:
                        long role; bool flag;
                        // As with join results, an unparsable event is skipped without closing the
                        // link.
                        return !VoiceProtocol.ParseRoleFlag(payload, out role, out flag)
                            || Post(() => OnRoleEvent(this, type, role, flag)) || Flooded(ref why);
                    case VoiceProtocol.AudioDown:
                        // Audio stays on the read thread, so it never competes for the main queue.
                        OnAudio(payload);
                        return true;
                    case VoiceProtocol.Kicked:
                        // An empty payload reports code -1. Returning false ends the read loop
                        // with this reason, which OnClosed checks.
                        why = "kicked (code " + (payload.Length == 0 ? -1 : payload[0]) + ")";
                        return false;
                }
                // Other types, pongs included, are accepted and ignored.
                return true;
            }

            // A flooded queue means our main thread has stopped keeping up.
            // Dropping the event would lose switches the game has to act on,
            // so the call is closed and rejoined from a clean state instead.
            private static bool Flooded(ref string why)
            {
                why = "the relay sent more events than the game can take";
                return false;
            }

            private bool ReadFully(byte[] buffer)
            {
                int read = 0;
                while (read < buffer.Length)
                {
                    int got = _stream.Read(buffer, read, buffer.Length - read);
                    // Zero bytes means the relay closed the stream; a receive timeout throws
                    // instead and is caught in Run.
                    if (got <= 0) { return false; }
                    read += got;
                }
                return true;
            }
        }
    }
}
