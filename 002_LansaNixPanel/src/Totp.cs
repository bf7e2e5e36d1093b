using System.Buffers.Binary;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace LansaNix.Panel;

/// Time-based one-time passwords as in RFC 6238: HMAC-SHA1 over the step
/// count, six digits, a thirty-second step. This matches Google
/// Authenticator, Authy and 1Password.
public static class Totp
{
	/// <summary>
	/// 20 bytes is 160 bits, the HMAC-SHA1 output size, giving a 32-character base32 secret.
	/// </summary>
	public const int SecretBytes = 20;
	public const int Digits = 6;
	public const int StepSeconds = 30;

	/// One step either side, so a code read a moment before submitting still
	/// works when the device and the server differ by a few seconds.
	public const int Window = 1;

	private const string Base32Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

	public static byte[] NewSecret()
	{
		return RandomNumberGenerator.GetBytes(SecretBytes);
	}

	public static long TimeStep(DateTimeOffset time)
	{
		// Integer division floors, so 59 seconds and 30 seconds both fall in step 1.
		return time.ToUnixTimeSeconds() / StepSeconds;
	}

	/// The code for one step, as a zero-padded string.
	public static string Code(byte[] secret, long step)
	{
		Span<byte> counter = stackalloc byte[8];
		BinaryPrimitives.WriteInt64BigEndian(counter, step);

		using (IncrementalHash hmac = IncrementalHash.CreateHMAC(HashAlgorithmName.SHA1, secret))
		{
			hmac.AppendData(counter);
			// SHA1 output is 20 bytes, the same as SecretBytes, which is why that constant sizes
			// the buffer.
			Span<byte> code = stackalloc byte[SecretBytes];
			hmac.GetHashAndReset(code);

			// Dynamic truncation: four bytes at an offset taken from the
			// low nibble of the last one
			int offset = code[code.Length - 1] & 0x0f;
			// The top bit is masked so the value is a non-negative 31-bit number.
			int value = ((code[offset] & 0x7f) << 24) | (code[offset + 1] << 16) | (code[offset + 2] << 8) | code[offset + 3];
			// 1000000 is 10 to the power Digits; a value of 42 prints as 000042.
			return (value % 1000000).ToString("D" + Digits, CultureInfo.InvariantCulture);
		}
	}

	/// The step a submitted code belongs to, within the window and past the
	/// last one used, or <c>null</c> when none matches. Refusing a step that
	/// was already accepted is what keeps a captured code from being replayed
	/// while it is still in range.
	public static long? Match(byte[] secret, string code, DateTimeOffset now, long lastUsed)
	{
		code = Normalize(code);
		// Rejects non-digit input before any hashing, so only six ASCII digits are ever compared.
		if (code.Length != Digits || !code.All(char.IsAsciiDigit))
		{
			return null;
		}

		byte[] offered = Encoding.ASCII.GetBytes(code);
		long current = TimeStep(now);
		long? match = null;
		// With Window 1 and current step 1000, steps 999, 1000 and 1001 are tried.
		for (long step = current - Window; step <= current + Window; step++)
		{
			// Every step is computed and compared even after a match, so timing does not reveal
			// which step matched.
			bool accepted = CryptographicOperations.FixedTimeEquals(offered, Encoding.ASCII.GetBytes(Code(secret, step)));
			// Keeps the earliest accepted step above lastUsed; a caller must store it as the new
			// lastUsed to stop reuse.
			if (accepted && step > lastUsed && match == null)
			{
				match = step;
			}
		}
		return match;
	}

	/// Removes the spacing people copy out of an app by hand.
	public static string Normalize(string code)
	{
		return new string((code ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
	}

	public static string ToBase32(ReadOnlySpan<byte> data)
	{
		// Five bits per character rounded up: 20 bytes gives 32 characters, with no padding
		// appended.
		StringBuilder text = new StringBuilder((data.Length * 8 + 4) / 5);
		int buffer = 0;
		int bits = 0;
		foreach (byte value in data)
		{
			buffer = (buffer << 8) | value;
			bits += 8;
			while (bits >= 5)
			{
				text.Append(Base32Alphabet[(buffer >> (bits - 5)) & 31]);
				bits -= 5;
			}
		}
		if (bits > 0)
		{
			// Leftover bits are shifted left so the final character is zero-filled on the right.
			text.Append(Base32Alphabet[(buffer << (5 - bits)) & 31]);
		}
		return text.ToString();
	}

	public static byte[] FromBase32(string text)
	{
		// Separators and padding are skipped, and lower case is accepted through the upper-casing.
		List<byte> bytes = new List<byte>(text.Length * 5 / 8);
		int buffer = 0;
		int bits = 0;
		foreach (char raw in text.ToUpperInvariant())
		{
			switch (raw)
			{
			case ' ':
			case '-':
			case '=':
				continue;
			}

			int value = Base32Alphabet.IndexOf(raw);
			if (value < 0)
			{
				// Any other character makes the whole text invalid rather than being skipped.
				return null;
			}
			buffer = (buffer << 5) | value;
			bits += 5;
			if (bits >= 8)
			{
				// Only low bits of buffer are read; trailing bits under eight at the end are
				// dropped as padding.
				bytes.Add((byte)(buffer >> (bits - 8)));
				bits -= 8;
			}
		}
		return bytes.ToArray();
	}

	/// The otpauth address an authenticator app is handed.
	public static string Uri(string issuer, string account, byte[] secret)
	{
		// Issuer appears both as the label prefix and as a parameter so apps that read either show
		// it.
		return $"otpauth://totp/{System.Uri.EscapeDataString(issuer)}:{System.Uri.EscapeDataString(account)}" +
			$"?secret={ToBase32(secret)}&issuer={System.Uri.EscapeDataString(issuer)}" +
			$"&algorithm=SHA1&digits={Digits.ToString(CultureInfo.InvariantCulture)}" +
			$"&period={StepSeconds.ToString(CultureInfo.InvariantCulture)}";
	}
}
