namespace LansaNix.Server.Voice
{
    /// <summary>
    /// Reasons carried by the kicked down-message.
    /// </summary>
    public static class VoiceKickCode
    {
        /// <summary>
        /// Reason bytes start at 1. These values do not overlap with VoiceJoinCode's use of 0.
        /// </summary>
        public const byte ReplacedByNewAuth = 1;
        public const byte RemovedFromRoom = 2;
        public const byte IdleTimeout = 3;
        public const byte Flood = 4;

        /// <summary>Slow-peer disconnect.</summary>
        public const byte OutboundOverflow = 5;
    }
}
