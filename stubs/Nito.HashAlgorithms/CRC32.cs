// Small working replacement for Nito.HashAlgorithms.CRC32 (the library is not served).
// The reflected CRC-32 with polynomial 0x04C11DB7 and initializer 0xFFFFFFFF is handed on to
// System.IO.Hashing.Crc32; the definition's final XOR is applied to its un-XORed register. The hash
// bytes hold the 32-bit result in the machine's byte order (BitConverter).
using System.Security.Cryptography;

namespace Nito.HashAlgorithms;

public sealed class CRC32 : HashAlgorithm
{
    public sealed class Definition
    {
        public uint TruncatedPolynomial { get; set; }
        public uint Initializer { get; set; }
        public uint FinalXorValue { get; set; }
        public bool ReverseDataBytes { get; set; }
        public bool ReverseResultBeforeFinalXor { get; set; }
    }

    private readonly Definition _definition;
    private readonly System.IO.Hashing.Crc32 _crc = new();

    public CRC32(Definition definition)
    {
        if (definition.TruncatedPolynomial != 0x04C11DB7 || definition.Initializer != 0xFFFFFFFF
            || !definition.ReverseDataBytes || !definition.ReverseResultBeforeFinalXor)
        {
            throw new NotSupportedException("Only the reflected CRC-32 (polynomial 0x04C11DB7, initializer 0xFFFFFFFF) is supported.");
        }

        _definition = definition;
        HashSizeValue = 32;
    }

    public override void Initialize() => _crc.Reset();

    protected override void HashCore(byte[] array, int ibStart, int cbSize) => _crc.Append(array.AsSpan(ibStart, cbSize));

    protected override byte[] HashFinal()
    {
        // Crc32 XORs its register with 0xFFFFFFFF at the end; undo that, then apply the definition's XOR.
        var result = _crc.GetCurrentHashAsUInt32() ^ 0xFFFFFFFF ^ _definition.FinalXorValue;
        return BitConverter.GetBytes(result);
    }
}
