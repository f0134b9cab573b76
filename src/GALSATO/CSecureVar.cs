/*
 * Keeps a value of a convertible primitive type as raw bytes held by CSecureVarBase, converting to
 * and from those bytes on every Set and Get. Set widens the value into a byte buffer and hands it
 * to SetValue. Get pulls 8 bytes back through GetValue and picks a BitConverter reader from
 * m_nTypeSize and T. Both constructors call Initialize before any Set.
 */
using System;
using System.Text;

namespace GALSATO
{
	public class CSecureVar<T> : CSecureVarBase where T: IConvertible
	{
		public CSecureVar() 
		{
			Initialize(typeof(T));
		}

		public CSecureVar(T value) 
		{
			Initialize(typeof(T));
			Set(value);
		}

		public bool Set(T value)
		{
			// A size above 8 returns false without calling SetValue.
			if (m_nTypeSize > 8)
				return false;

			byte[] acBuff;

			if (typeof(T).Equals(typeof(float)))
			{
				float buff = Convert.ToSingle(value);
				acBuff = BitConverter.GetBytes(buff);
			}
			else if (typeof(T).Equals(typeof(double)))
			{
				double buff = Convert.ToDouble(value);
				acBuff = BitConverter.GetBytes(buff);
			}
			else
			{
				// Every other type, bool and char included, is widened to Int64, so the buffer is
				// 8 bytes. On a little-endian machine the low bytes come first, so a narrower
				// reader at offset 0 in Get recovers the value: short -2 is stored as FE FF FF FF
				// FF FF FF FF and reads back as -2.
				long buff = Convert.ToInt64(value);
				acBuff = BitConverter.GetBytes(buff);
			}

			return SetValue(acBuff, acBuff.Length);
		}

		public T Get()
		{
			// Always 8 bytes, so every reader below, up to ToInt64, stays inside the buffer.
			byte[] acBuff = new byte[8];
			GetValue(acBuff, acBuff.Length);

			switch (m_nTypeSize)
			{
				case 1:
					if (typeof(T).Equals(typeof(bool)))
						return ConvertBool(acBuff);
					else
						return ConvertInt16(acBuff);

				case 2:
					// ushort and char are read as Int32, so a value such as 40000 comes back
					// positive before ChangeType narrows it.
					if (typeof(T).Equals(typeof(ushort)) || typeof(T).Equals(typeof(char)))
						return ConvertInt32(acBuff);
					else
						return ConvertInt16(acBuff);

				// uint goes through Int64 for the same reason, which keeps 3000000000 positive.
				case 4:
				{
					if (typeof(T).Equals(typeof(float)))
						return ConvertFloat(acBuff);
					else if (typeof(T).Equals(typeof(uint)))
						return ConvertInt64(acBuff);
					else
						return ConvertInt32(acBuff);
				}

				case 8:
				{
					if (typeof(T).Equals(typeof(double)))
						return ConvertDouble(acBuff);
					else
						return ConvertInt64(acBuff);
				}
			}

			// Sizes not matched above fall back to an 8-byte integer read.
			return ConvertInt64(acBuff);
		}

		protected T ConvertBool(byte[] acBuff)
		{
			bool Value = BitConverter.ToBoolean(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}

		protected T ConvertInt16(byte[] acBuff)
		{
			Int16 Value = BitConverter.ToInt16(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}

		protected T ConvertInt32(byte[] acBuff)
		{
			Int32 Value = BitConverter.ToInt32(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}

		protected T ConvertInt64(byte[] acBuff)
		{
			Int64 Value = BitConverter.ToInt64(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}

		protected T ConvertFloat(byte[] acBuff)
		{
			float Value = BitConverter.ToSingle(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}

		protected T ConvertDouble(byte[] acBuff)
		{
			double Value = BitConverter.ToDouble(acBuff, 0);
			return (T)Convert.ChangeType(Value, typeof(T));
		}
	}
}
