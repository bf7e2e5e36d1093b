namespace LansaNix.Server.Voice
{
    /// <summary>VoiceSrv up-message opcodes.</summary>
    public static class VoiceUp
    {
        /// <summary>
        /// Up opcodes skip 7, so no message uses that value.
        /// </summary>
        public const byte Auth = 1;
        public const byte Join = 2;
        public const byte Leave = 3;
        public const byte Mic = 4;
        public const byte Audio = 5;
        public const byte Ping = 6;
        public const byte Speaker = 8;

        /// <summary>
        /// AuthVersion shares the value 2 with Join but is a version number, not an opcode.
        /// </summary>
        public const byte AuthVersion = 2;

        /// <summary>Size of the auth up-message in bytes.</summary>
        public const int AuthSize = 41;
    }
}
