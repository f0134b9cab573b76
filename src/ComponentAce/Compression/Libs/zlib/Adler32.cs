/*
 * Computes the zlib Adler-32 checksum of a byte range, continuing from an earlier checksum. A
 * stream can be checked in pieces by passing each result back in as the next adler argument.
 */
namespace ComponentAce.Compression.Libs.zlib
{
	sealed class Adler32
	{
		private const int BASE = 65521;
		private const int NMAX = 5552;

		internal long adler32(long adler, byte[] buf, int index, int len)
		{
			if (buf == null)
			{
				// 1 is the Adler-32 starting value, so a null buffer yields the seed for a fresh
				// checksum.
				return 1L;
			}
			
			// The low half holds s1, the running byte sum. The high half holds s2, the sum of
			// every s1. Example: starting from 1 with buffer {1} gives s1=2 and s2=2, so the
			// result is (2<<16)|2 = 131074.
			long s1 = adler & 0xffff;
			long s2 = (adler >> 16) & 0xffff;

			while (len > 0)
			{
				// Bytes are summed in chunks of at most NMAX, and the modulo is taken once per
				// chunk instead of once per byte.
				int k = len < NMAX?len:NMAX;
				len -= k;
				while (k >= 16)
				{
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					s1 += (buf[index++] & 0xff); s2 += s1;
					k -= 16;
				}
				if (k != 0)
				{
					do 
					{
						s1 += (buf[index++] & 0xff); s2 += s1;
					}
					while (--k != 0);
				}
				
				s1 %= BASE;
				s2 %= BASE;
			}
            return (s2 << 16) | s1;
        }
	}
}
