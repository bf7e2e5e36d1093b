namespace LansaNix.Server.Voice
{
    /// <summary>
    /// Results carried by the join-result down-message.
    /// </summary>
    public static class VoiceJoinCode
    {
        /// <summary>
        /// Zero means success. Every nonzero value is a refusal.
        /// </summary>
        public const byte Ok = 0;

        public const byte NotMember = 1;

        public const byte UnsupportedRoom = 2;

        public const byte Full = 3;

        public const byte NotAuthed = 4;
    }
}
