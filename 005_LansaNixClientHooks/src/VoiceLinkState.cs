namespace LansaNix.ClientHooks
{
    // The state of one voice link, decided under a single lock.
    //
    // The main thread, the reader and the writer can all want the link closed
    // at once. The first decision wins and every later one is told it lost;
    // the socket is closed by the party that won, and only once.
    internal sealed class VoiceLinkState
    {
        private enum End { Open, Requested, Failed }

        private readonly object _sync = new object();
        /// <summary>
        /// Starts as Open.
        /// </summary>
        private End _end;
        private string _reason = "";
        private bool _noticeTaken;

        public bool Closed { get { lock (_sync) { return _end != End.Open; } } }

        public bool HasFailed { get { lock (_sync) { return _end == End.Failed; } } }

        public string Reason { get { lock (_sync) { return _reason; } } }

        // The main thread decided to go away. Returns true only for the first
        // caller, which is the one that closes the socket.
        public bool RequestClose()
        {
            lock (_sync)
            {
                if (_end != End.Open) { return false; }
                _end = End.Requested;
                return true;
            }
        }

        // The link died. Returns true only for the first caller, which is
        // the one that closes the socket.
        public bool Fail(string reason)
        {
            lock (_sync)
            {
                if (_end != End.Open) { return false; }
                _end = End.Failed;
                // A null reason becomes "", so Reason never returns null.
                _reason = reason ?? "";
                return true;
            }
        }

        // The game is told once, and only if the link died on its own. A call
        // the game hung up already has nobody to tell.
        public bool TakeFailureNotice()
        {
            lock (_sync)
            {
                // A link closed by the main thread never reaches this point, and a failure is
                // announced once.
                if (_end != End.Failed || _noticeTaken) { return false; }
                _noticeTaken = true;
                return true;
            }
        }
    }
}
