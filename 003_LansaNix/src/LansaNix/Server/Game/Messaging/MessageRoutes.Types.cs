namespace LansaNix.Server.Game.Messaging
{
    /// <summary>
    /// Selects what admission a routed message needs before its handler runs.
    /// </summary>
    public enum AdmissionMode
    {
        /// <summary>Storage and upstream work. No map-root admission is entered.</summary>
        Economic,

        /// <summary>Role-owned gameplay or feature work bound to a ready attached map.</summary>
        Runtime,

        /// <summary>Control or connection-only work. It needs the attached account fence, not a map root.</summary>
        Session
    }

    /// <summary>
    /// The body is ReadOnlyMemory and not a Span, so handlers can keep it across an await.
    /// </summary>
    public delegate bool AdmissionTest(GameSession session, uint msgId, System.ReadOnlyMemory<byte> body);

    public delegate System.Threading.Tasks.Task MessageHandler(GameSession session, uint msgId, System.ReadOnlyMemory<byte> body);

    /// <summary>
    /// Unlike MessageHandler, an interceptor returns a bool result for the caller to act on.
    /// </summary>
    public delegate System.Threading.Tasks.Task<bool> MessageInterceptor(GameSession session, uint msgId, System.ReadOnlyMemory<byte> body);

    public interface IMessageModule
    {
        void Map(MessageRoutes routes);
    }
}
