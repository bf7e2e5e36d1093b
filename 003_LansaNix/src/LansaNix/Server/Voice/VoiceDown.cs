using System.Net.Sockets;
using System.Threading.Channels;

namespace LansaNix.Server.Voice
{
    /// <summary>
    /// VoiceSrv down-message opcodes. Kept disjoint from every up opcode.
    /// </summary>
    public static class VoiceDown
    {
        /// <summary>
        /// Down opcodes start at 129, so their high bit is set. Up opcodes stay at 8 or below,
        /// which keeps the two sets disjoint.
        /// </summary>
        public const byte AuthOk = 129;
        public const byte JoinResult = 130;
        public const byte MemberChange = 131;
        public const byte Audio = 132;
        public const byte MicState = 133;
        public const byte Vad = 134;
        public const byte Pong = 135;

        /// <summary>
        /// A Kicked message carries one VoiceKickCode reason.
        /// </summary>
        public const byte Kicked = 136;
    }
}
