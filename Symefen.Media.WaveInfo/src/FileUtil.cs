/*
 * Converts between byte arrays and 16- or 32-bit integers in little- and big-endian order, and
 * cuts strings at their first NUL. The WAV code uses the little-endian forms for RIFF sizes and
 * fmt fields, and TrimZeros for INFO values.
 */
using System;

namespace Symefen.Media.WaveInfo
{
    public class FileUtil
    {
		#region "Static methods"
		/// <summary>
		/// Returns the text before the first NUL, so "ab\0c" gives "ab"; null, or a string without
		/// a NUL, comes back unchanged.
		/// </summary>
		public static string TrimZeros(string s)
		{
			if (s != null)
			{
				int zeroIndex = s.IndexOf('\0');

				if (zeroIndex < s.Length && zeroIndex >= 0)
					s = s.Substring(0, zeroIndex);
			}

			return s;
		}

		/// <summary>
		/// Example: bytes 10 27 00 00 give 0x2710 = 10000. A last byte of 0x80 or more lands in the
		/// sign bit and gives a negative value.
		/// </summary>
		public static int BytesLE_ToInt32(
			byte[] buff,
			int offset)
		{
			int b0, b1, b2, b3;

			b0 = buff[offset];	// LSB
			b1 = buff[offset + 1] << 8;	
			b2 = buff[offset + 2] << 16;
			b3 = buff[offset + 3] << 24; // MSB

			return b0 | b1 | b2 | b3;
		}

		public static short BytesLE_ToInt16(
			byte[] buff,
			int offset)
		{
			int b0, b1;

			b0 = buff[offset];	// LSB
			b1 = buff[offset + 1] << 8;	// MSB

			return (short)(b0 | b1);
		}

		public static int BytesBE_ToInt32(
			byte[] buff,
			int offset)
		{
			int b0, b1, b2, b3;

			b0 = buff[offset] << 24; //MSB
			b1 = buff[offset + 1] << 16;
			b2 = buff[offset + 2] << 8;
			b3 = buff[offset + 3];	//LSB

			return b0 | b1 | b2 | b3;
		}

		public static short BytesBE_ToInt16(
			byte[] buff,
			int offset)
		{
			int b0, b1;

			b0 = buff[offset] << 8;	// MSB
			b1 = buff[offset + 1]; //LSB

			return (short)(b0 | b1);
		}

		public static void Int32ToBytesBE(Int32 i, byte[] buff, int offset)
		{
			buff[offset] = (byte)((i & 0xFF000000) >> 24); // MSB
			buff[offset + 1] = (byte)((i & 0x00FF0000) >> 16);
			buff[offset + 2] = (byte)((i & 0x0000FF00) >> 8);
			buff[offset + 3] = (byte)(i & 0x000000FF); // LSB
		}

		public static void Int32ToBytesLE(Int32 i, byte[] buff, int offset)
		{
			buff[offset] = (byte)(i & 0x000000FF); // LSB
			buff[offset + 1] = (byte)((i & 0x0000FF00) >> 8); 
			buff[offset + 2] = (byte)((i & 0x00FF0000) >> 16); 
			buff[offset + 3] = (byte)((i & 0xFF000000) >> 24); // MSB
		}
		#endregion "Static methods"
	}
}
