// Stand-in for the XXBDT table runtime's read buffer (outside code Unity compiled with the game):
// a cursor over a byte array with the reads the record classes in src/XX_cont call. Values are
// big-endian (network order) until disableEndian, then little-endian; a read past the end fails
// and moves nothing.
using System;

namespace XXBDT
{
	public class TdrReadBuf
	{
		byte[] buf;
		int length;
		int pos;
		bool swap = true;

		public TdrReadBuf(ref byte[] buffer, int size)
		{
			buf = buffer ?? new byte[0];
			length = Math.Max(0, Math.Min(size, buf.Length));
		}

		public void disableEndian()
		{
			swap = false;
		}

		public int getUsedSize()
		{
			return pos;
		}

		BDTError.ErrorType Take(int n, out byte[] b)
		{
			b = null;
			if (n < 0 || length - pos < n)
			{
				return BDTError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			b = new byte[n];
			Array.Copy(buf, pos, b, 0, n);
			pos += n;
			if (swap && BitConverter.IsLittleEndian)
			{
				Array.Reverse(b);
			}
			return BDTError.ErrorType.TDR_NO_ERROR;
		}

		public BDTError.ErrorType readUInt8(ref byte dest)
		{
			byte[] b;
			BDTError.ErrorType e = Take(1, out b);
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				dest = b[0];
			}
			return e;
		}

		public BDTError.ErrorType readInt32(ref int dest)
		{
			byte[] b;
			BDTError.ErrorType e = Take(4, out b);
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				dest = BitConverter.ToInt32(b, 0);
			}
			return e;
		}

		public BDTError.ErrorType readUInt32(ref uint dest)
		{
			byte[] b;
			BDTError.ErrorType e = Take(4, out b);
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				dest = BitConverter.ToUInt32(b, 0);
			}
			return e;
		}

		public BDTError.ErrorType readFloat(ref float dest)
		{
			byte[] b;
			BDTError.ErrorType e = Take(4, out b);
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				dest = BitConverter.ToSingle(b, 0);
			}
			return e;
		}

		// Reads a fixed field of count bytes (a NUL-padded string) into dest.
		public BDTError.ErrorType readCString(ref byte[] dest, int count)
		{
			if (dest == null || count < 0 || dest.Length < count)
			{
				return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			if (length - pos < count)
			{
				return BDTError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			Array.Copy(buf, pos, dest, 0, count);
			pos += count;
			return BDTError.ErrorType.TDR_NO_ERROR;
		}
	}
}
