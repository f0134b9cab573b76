/*
 * Thin wrappers over BitConverter and Buffer.BlockCopy that turn int, short and float values to
 * and from bytes at a given offset.
 */
using System;

namespace NetworkLibrary
{
	/// <summary>
	/// 바이트 배열과 숫자 사이의 변환 (리틀 엔디언, 파일/패킷 버퍼용).
	/// </summary>
	public static class Util
	{
		public static int ByteArrToInt(byte[] buff, int idx)
		{
			return BitConverter.ToInt32(buff, idx);
		}

		public static short ByteArrToShort(byte[] buff, int idx)
		{
			return BitConverter.ToInt16(buff, idx);
		}

		public static float ByteArrToFloat(byte[] buff, int idx)
		{
			return BitConverter.ToSingle(buff, idx);
		}

		public static byte[] IntToByteArr(int value)
		{
			return BitConverter.GetBytes(value);
		}

		public static void IntToByteArr(int value, byte[] buff, int idx)
		{
			// Copies exactly four bytes starting at idx; buff must have room up to idx+4, or
			// BlockCopy throws ArgumentException.
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, buff, idx, 4);
		}

		public static byte[] ShortToByteArr(short value)
		{
			return BitConverter.GetBytes(value);
		}

		public static byte[] FloatToByteArr(float value)
		{
			return BitConverter.GetBytes(value);
		}
	}
}
