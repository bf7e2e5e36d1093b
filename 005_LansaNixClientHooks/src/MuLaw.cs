/*
 * Converts between 16-bit PCM and 8-bit G.711 μ-law. Encode computes each byte through an exponent
 * lookup, and Decode reads a 256-entry table built from the same bias. For example, 1000 encodes
 * to 0xCE, which decodes to 988.
 */
namespace LansaNix.ClientHooks
{
    public static class MuLaw
    {
        private const int Bias = 132;
        private const int Clip = 32635;
        private static readonly short[] DecodeTable = BuildDecode();
        private static readonly byte[] ExponentTable = BuildExponent();

        public static byte Encode(short pcm)
        {
            int sample = pcm;
            // The arithmetic shift makes bit 7 set only for negative samples.
            int sign = (sample >> 8) & 0x80;
            if (sign != 0) sample = -sample;
            if (sample > Clip) sample = Clip;
            sample += Bias;
            // ExponentTable holds floor(log2(i)), so for 1000 + 132 = 1132, 1132 >> 7 = 8 gives
            // exponent 3.
            int exponent = ExponentTable[(sample >> 7) & 0xff];
            int mantissa = (sample >> (exponent + 3)) & 0x0f;
            // The bits are inverted as μ-law stores them; 0x31 becomes 0xCE.
            return (byte)~(sign | (exponent << 4) | mantissa);
        }

        public static short Decode(byte ulaw) => DecodeTable[ulaw];

        public static void Encode(short[] pcm, int count, byte[] output, int offset)
        {
            for (int i = 0; i < count; i++) output[offset + i] = Encode(pcm[i]);
        }

        public static short[] Decode(byte[] input, int offset, int count)
        {
            var output = new short[count];
            for (int i = 0; i < count; i++) output[i] = DecodeTable[input[offset + i]];
            return output;
        }

        private static short[] BuildDecode()
        {
            var table = new short[256];
            for (int value = 0; value < 256; value++)
            {
                int v = ~value & 0xff;
                int exponent = (v >> 4) & 7;
                // For 0xCE, v = 0x31, exponent 3, mantissa 1: ((8 + 132) << 3) - 132 = 988.
                int sample = ((((v & 0x0f) << 3) + Bias) << exponent) - Bias;
                table[value] = (short)((v & 0x80) != 0 ? -sample : sample);
            }
            return table;
        }

        private static byte[] BuildExponent()
        {
            var table = new byte[256];
            for (int i = 2; i < 256; i++) table[i] = (byte)(table[i >> 1] + 1);
            return table;
        }
    }
}
