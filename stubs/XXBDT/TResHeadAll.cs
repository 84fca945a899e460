// Stand-in for the XXBDT table runtime's file header (outside code Unity compiled with the game).
// The layout is this project's own, kept to what src/EVBEZA/BinData.cs reads: three 32-bit
// values, a magic, a version and the row count, in the buffer's current byte order.
namespace XXBDT
{
	public class TResHead
	{
		public const int MAGIC = 0x54445231;
		public int iMagic;
		public int iVersion;
		public int iCount;
	}

	public class TResHeadAll
	{
		public TResHead mHead = new TResHead();

		public BDTError.ErrorType load(ref TdrReadBuf buf)
		{
			TResHead h = new TResHead();
			BDTError.ErrorType e = buf.readInt32(ref h.iMagic);
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				e = buf.readInt32(ref h.iVersion);
			}
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				e = buf.readInt32(ref h.iCount);
			}
			if (e == BDTError.ErrorType.TDR_NO_ERROR && h.iMagic != TResHead.MAGIC)
			{
				e = BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			if (e == BDTError.ErrorType.TDR_NO_ERROR)
			{
				mHead = h;
			}
			return e;
		}
	}
}
