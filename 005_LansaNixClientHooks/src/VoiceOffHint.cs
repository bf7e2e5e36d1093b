namespace LansaNix.ClientHooks
{
    // Decides when to tell the player that voice is off on this server.
    //
    // The relay answers a ticket request with a port of zero when voice is
    // switched off, and nothing else would tell the player why the call stays
    // silent. The hint follows turning the microphone on.
    internal sealed class VoiceOffHint
    {
        private bool _relayOff;

        // A ticket arrived; relayOff is true when it says voice is off.
        public void OnTicket(bool relayOff)
        {
            _relayOff = relayOff;
        }

        // The game connection closed, so the last ticket no longer holds.
        public void Reset()
        {
            _relayOff = false;
        }

        // The microphone was switched. Only turning it on shows the hint.
        public bool ShowOnMicChange(bool mute)
        {
            // Muting, or any switch while voice is on, never shows it.
            return _relayOff && !mute;
        }
    }
}
