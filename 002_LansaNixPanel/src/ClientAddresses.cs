using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Http;

namespace LansaNix.Panel;

/// Reads the client address, and the scheme the client used, from a request.
///
/// Forwarded headers are honoured only when the connection itself comes from
/// a configured proxy. Trust is decided by the peer address, never by the
/// headers, which the client sends and so could forge.
public sealed class ClientAddresses
{
	private readonly IPAddress[] _proxies;

	public ClientAddresses(IEnumerable<string> trustedProxies)
	{
		// Proxies are normalised once here so a mapped IPv4 peer compares equal to a plain IPv4
		// entry; an unparsable entry throws at construction.
		_proxies = trustedProxies.Select(IPAddress.Parse).Select(Normalize).ToArray();
	}

	/// Resolves the caller's address the same way on every transport, and
	/// records whether the request carried forwarding headers.
	public RequestClient Of(HttpContext context)
	{
		bool forwarded = IsForwarded(context.Request);
		IPAddress peer = context.Connection.RemoteIpAddress;
		if (peer == null)
		{
			return new RequestClient(Address: null, forwarded);
		}

		peer = Normalize(peer);
		// A direct connection keeps its own address, whatever forwarding headers it sent.
		if (!_proxies.Contains(peer))
		{
			return new RequestClient(peer, forwarded);
		}

		// Empty and blank hops are dropped, so a trailing comma cannot make the last hop empty.
		string[] hops = context.Request.Headers["X-Forwarded-For"].ToString()
			.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

		// The proxy appends what it received, so the last hop is the only one
		// it could not have been handed by the client
		string last = hops.LastOrDefault() ?? "";
		// When the last hop does not parse, the proxy's own address is used rather than any
		// earlier hop.
		return new RequestClient(IPAddress.TryParse(last, out IPAddress arrived) ? Normalize(arrived) : peer, forwarded);
	}

	/// Whether the scheme the client used was HTTPS, including when TLS was
	/// ended at a trusted proxy. Headers from anywhere else are ignored the
	/// same way the address is.
	public bool Https(HttpContext context)
	{
		if (context.Request.IsHttps)
		{
			return true;
		}

		IPAddress peer = context.Connection.RemoteIpAddress;
		if (peer == null || !_proxies.Contains(Normalize(peer)))
		{
			return false;
		}

		// Entries are not trimmed away when empty, so the array always has at least one element
		// and the index below cannot fail.
		string[] hops = context.Request.Headers["X-Forwarded-Proto"].ToString()
			.Split(',', StringSplitOptions.TrimEntries);
		// Only the last entry counts, for the same reason as the last address hop.
		return string.Equals(hops[^1], "https", StringComparison.OrdinalIgnoreCase);
	}

	/// Whether the request carries a forwarding header at all.
	public static bool IsForwarded(HttpRequest request)
	{
		// Any of the three headers counts, whether or not the peer is a trusted proxy.
		return request.Headers.ContainsKey("X-Forwarded-For") ||
			request.Headers.ContainsKey("Forwarded") ||
			request.Headers.ContainsKey("X-Real-IP");
	}

	public bool FromTrustedProxy(HttpContext context)
	{
		IPAddress peer = context.Connection.RemoteIpAddress;
		return peer != null && _proxies.Contains(Normalize(peer));
	}

	public static bool LoopbackHost(HttpRequest request)
	{
		string host = request.Host.Host;
		// Compares the Host the request named, not the connection, so it says nothing about where
		// the caller is.
		return host is "127.0.0.1" or "[::1]" or "::1" ||
			string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase);
	}

	/// The network an address belongs to, for limiting: an IPv6 connection is
	/// treated as its /64, since a client can have nearly any address in it.
	public static IPAddress Network(IPAddress address)
	{
		if (address.IsIPv4MappedToIPv6)
		{
			return address.MapToIPv4();
		}

		if (address.AddressFamily != AddressFamily.InterNetworkV6)
		{
			return address;
		}

		byte[] bytes = address.GetAddressBytes();
		// Zeroes the interface half: 2001:db8:1:2:aaaa:bbbb:cccc:dddd becomes 2001:db8:1:2::.
		Array.Clear(bytes, 8, 8);
		return new IPAddress(bytes);
	}

	internal static IPAddress Normalize(IPAddress address)
	{
		return address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address;
	}
}
