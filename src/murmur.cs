/*
 * Computes seeded 32-bit and 64-bit hashes of byte arrays by mixing fixed-size blocks with
 * multiply-and-rotate steps, folding in leftover tail bytes and the length, then scrambling the
 * result in a final avalanche step. MurmurHash3 holds no fields, and its Hash and Hash64 read only
 * the first length bytes of key. MurmurProvider keeps one shared instance and a fixed seed. Its
 * string overloads UTF-8 encode the text before hashing, so equal strings give equal hashes on
 * every call.
 */
using System;
using System.Linq;
using System.Text;

public class MurmurHash3
{
    public MurmurHash3()
    {
    }

    /// <summary>
    /// Circular left rotation by r bits: bits shifted out on the left come back in on the right.
    /// </summary>
    private uint Rotate(uint x, short r)
    {
        return ((x << r) | (x >> (32 - r)));
    }

    /// <summary>
    /// 64-bit counterpart. Hash64 keeps its state in two uint lanes, so its calls resolve to the
    /// uint overloads.
    /// </summary>
    private ulong Rotate(ulong x, short r)
    {
        return (x << r) | (x >> (64 - r));
    }

    /// <summary>
    /// Alternating xor-shift and multiply rounds spread each input bit across the whole output.
    /// This runs once, after all blocks and the length are mixed in.
    /// </summary>
    private uint Finalize(uint hash)
    {
        hash ^= hash >> 16;
        hash *= 0x85ebca6b;
        hash ^= hash >> 13;
        hash *= 0xc2b2ae35;
        hash ^= hash >> 16;

        return hash;
    }

    private ulong Finalize(ulong hash)
    {
        hash ^= hash >> 33;
        hash *= 0xff51afd7ed558ccd;
        hash ^= hash >> 33;
        hash *= 0xc4ceb9fe1a85ec53;
        hash ^= hash >> 33;

        return hash;
    }

    /// <summary>
    /// length must not exceed key.Length. Whole 4-byte blocks are mixed into hash one at a time;
    /// for example, length 7 runs the loop once for bytes 0-3, leaves i at 4 and passes bytes 4-6
    /// to the tail.
    /// </summary>
    public uint Hash(byte[] key, int length, uint seed)
    {
        uint hash = seed;

        uint c1 = 0xcc9e2d51;
        uint c2 = 0x1b873593;
        uint c3 = 0xe6546b69;
        uint temp;

        int i;
        for (i = 0; (length - i) >= 4; i += 4)
        {
            // BitConverter reads in machine byte order, whereas the tail below assembles its bytes
            // low byte first by hand.
            temp = BitConverter.ToUInt32(key, i);

            temp *= c1;
            temp = Rotate(temp, 15);
            temp *= c2;

            hash ^= temp;
            hash = Rotate(hash, 13);
            hash *= c3;
        }

        temp = 0;
        int mod = (length % 4);
        // Tail bytes are mixed like a block, but hash itself skips the rotate and multiply that
        // follow each full block.
        if (mod > 0)
        {
            switch (mod)
            {
                case 3:
                    temp ^= (UInt32)key[i + 2] << 16;
                    temp ^= (UInt32)key[i + 1] << 8;
                    temp ^= key[i + 0];
                    break;
                case 2:
                    temp ^= (UInt32)key[i + 1] << 8;
                    temp ^= key[i + 0];
                    break;
                case 1:
                    temp ^= key[i + 0];
                    break;
            }

            temp *= c1;
            temp = Rotate(temp, 15);
            temp *= c2;
            hash ^= temp;
        }

        // Mixing in the length separates inputs that differ only by trailing zero bytes, since
        // zero tail bytes leave temp at 0.
        hash ^= (uint)length;
        hash = Finalize(hash);

        return hash;
    }

    /// <summary>
    /// Runs two 32-bit lanes: each 8-byte block feeds its first four bytes through h1 and its last
    /// four through h2, and h2 also adds the seed every round.
    /// </summary>
    public ulong Hash64(byte[] key, int length, uint seed)
    {
        uint h1 = seed;
        uint h2 = seed;

        uint c1 = 0x239b961b;
        uint c2 = 0xab0e9789;
        uint c3 = 0x38b34ae5;
        uint c4 = 0x561ccd20;
        uint c5 = 0x0bcaa74c;

        int i;
        for (i = 0; (length - i) >= 8; i += 8)
        {
            uint k1 = BitConverter.ToUInt32(key, i);
            uint k2 = BitConverter.ToUInt32(key, i + 4);

            k1 *= c1;
            k1 = Rotate(k1, 15);
            k1 *= c2;

            h1 ^= k1;
            h1 = Rotate(h1, 19);
            h1 += h2;
            h1 *= c4;

            k2 *= c2;
            k2 = Rotate(k2, 16);
            k2 *= c3;

            h2 ^= k2;
            h2 = Rotate(h2, 17);
            h2 += seed;
            h2 *= c5;
        }

        int mod = (length % 8);
        if (mod > 0)
        {
            uint k1 = 0x00000000;
            uint k2 = 0x00000000;

            // With 5 to 7 leftover bytes, the bytes from i+4 on are mixed into h2 at once. Bytes i
            // to i+3 (as many as exist) form k1, which is mixed into h1 after the switch.
            switch (mod)
            {
                case 7:
                    k2 ^= (uint)key[i + 6] << 16;
                    k2 ^= (uint)key[i + 5] << 8;
                    k2 ^= key[i + 4];
                    k2 *= c2;
                    k2 = Rotate(k2, 16);
                    k2 *= c3;
                    h2 ^= k2;
                    k1 ^= (uint)key[i + 3] << 24;
                    k1 ^= (uint)key[i + 2] << 16;
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 6:
                    k2 ^= (uint)key[i + 5] << 8;
                    k2 ^= key[i + 4];
                    k2 *= c2;
                    k2 = Rotate(k2, 16);
                    k2 *= c3;
                    h2 ^= k2;
                    k1 ^= (uint)key[i + 3] << 24;
                    k1 ^= (uint)key[i + 2] << 16;
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 5:
                    k2 ^= key[i + 4];
                    k2 *= c2;
                    k2 = Rotate(k2, 16);
                    k2 *= c3;
                    h2 ^= k2;
                    k1 ^= (uint)key[i + 3] << 24;
                    k1 ^= (uint)key[i + 2] << 16;
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 4:
                    k1 ^= (uint)key[i + 3] << 24;
                    k1 ^= (uint)key[i + 2] << 16;
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 3:
                    k1 ^= (uint)key[i + 2] << 16;
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 2:
                    k1 ^= (uint)key[i + 1] << 8;
                    k1 ^= key[i];
                    break;
                case 1:
                    k1 ^= key[i];
                    break;
            }

            k1 *= c1;
            k1 = Rotate(k1, 15);
            k1 *= c2;
            h1 ^= k1;
        }

        h1 ^= (uint)length;
        h2 ^= (uint)length;

        // Cross-adding both before and after finalizing makes each half depend on both lanes.
        h1 += h2;
        h2 += h1;

        h1 = Finalize(h1);
        h2 = Finalize(h2);

        h1 += h2;
        h2 += h1;

        // On a little-endian machine, h1 fills the low 32 bits and h2 the high 32 bits.
        ulong hash = BitConverter.ToUInt64(BitConverter.GetBytes(h1).Concat(BitConverter.GetBytes(h2)).ToArray(), 0);

        return hash;
    }
}

public static class MurmurProvider
{
    /// <summary>
    /// One instance shared by all calls and built once by the static constructor; since it has no
    /// fields, calls do not affect each other.
    /// </summary>
    private static MurmurHash3 hasher;

    static MurmurProvider()
    {
        hasher = new MurmurHash3();
    }

    public static uint Murmolade(byte[] bytes)
    {
        // The same fixed seed is used by Murmolade64, so results repeat across runs.
        return hasher.Hash(bytes, bytes.Length, 3314489979);
    }

    public static ulong Murmolade64(byte[] bytes)
    {
        return hasher.Hash64(bytes, bytes.Length, 3314489979);
    }

    public static uint Murmur(string value)
    {
        // Hashing UTF-8 bytes makes the result depend on the text's UTF-8 encoding rather than on
        // .NET's UTF-16 string layout.
        return Murmolade(Encoding.UTF8.GetBytes(value));
    }

    public static ulong Murmur64(string value)
    {
        return Murmolade64(Encoding.UTF8.GetBytes(value));
    }
}
