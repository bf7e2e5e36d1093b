using LansaNix.Server.Game.Ownership;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LansaNix.Server.Game
{
    public sealed partial class CharacterService
    {
        // One item action: how to compute the effect value and whether the client's "Use" supplies a param.
        private sealed record ItemAction(Func<ItemActionUse, Task<int>> Handler, bool TakesParam,
            Func<GameSession, ReservationKey[]> Keys);

        /// <summary>
        /// Resumable Expedition job-mastery catch-up grant state for one in-flight labor settlement.
        /// </summary>
        public sealed class JobExpCatchUpState
        {
            public long Granted { get; set; }
            public long Remaining { get; set; }
            public int Rank { get; set; }
        }

        /// <summary>
        /// Disposing releases the semaphore once and then disposes the optional scope. Dispose it
        /// exactly once per successful wait, because a second Dispose releases the gate again.
        /// </summary>
        private sealed class Releaser : IDisposable
        {
            private readonly SemaphoreSlim _gate;
            private readonly IDisposable? _scope;

            /// <summary>
            /// A null scope is allowed, and then only the gate is released.
            /// </summary>
            public Releaser(SemaphoreSlim gate, IDisposable? scope = null)
            {
                _gate = gate;
                _scope = scope;
            }

            public void Dispose()
            {
                // The gate is released before the scope is disposed, so another waiter may enter
                // while the scope is still open.
                _gate.Release();
                _scope?.Dispose();
            }
        }
    }
}
