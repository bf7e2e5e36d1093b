using System.Net;

namespace LansaNix.Panel;

/// The point a request came from, and whether it carried forwarding headers.
/// <param name="Address">The arriving client, or <c>null</c> when nothing could be made of it.</param>
public readonly record struct RequestClient(IPAddress Address, bool Forwarded);
