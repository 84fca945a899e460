/*
 * Holds one fashion record read from a fixed binary layout with the TDR read buffer. The byte[]
 * overload of load checks the buffer, wraps it and hands it to the TdrReadBuf overload, then
 * reports how many bytes were consumed. Fields are read in order: ID and Type as int32, then Name,
 * Desc and AttrDesc as C strings of at most 256 bytes, five int32 prices and attributes, and
 * ResouresePath of at most 64 bytes. The first failing read returns its error, and every later
 * field keeps its old value. Both version constants are 1, so every accepted version reads this
 * same layout.
 */
using System;
using XXBDT;
namespace XX_cont
{
public class FashionConfig : tsf4g_csharp_interface
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public static readonly uint LENGTH_Name = 256;
	public static readonly uint LENGTH_Desc = 256;
	public static readonly uint LENGTH_AttrDesc = 256;
	public static readonly uint LENGTH_ResouresePath = 64;
	public int ID;
	public int Type;
	public byte[] Name;
	public byte[] Desc;
	public byte[] AttrDesc;
	public int price_7;
	public int price_30;
	public int price_forever;
	public int attrType;
	public int attrValue;
	public byte[] ResouresePath;
	/// <summary>
	/// Allocates each string buffer at its LENGTH_ size so that load can reuse it.
	/// </summary>
	public FashionConfig ()
	{
		Name = new byte[256];
		Desc = new byte[256];
		AttrDesc = new byte[256];
		ResouresePath = new byte[64];
	}

	/// <summary>
	/// Does no setup and always returns TDR_NO_ERROR.
	/// </summary>
	public BDTError.ErrorType construct ()
	{
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		return error;
	}

	public BDTError.ErrorType load (ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
		// Rejects a null or empty buffer, or a size larger than the buffer; for example, a
		// 100-byte buffer with size 120 fails here and usedSize is left unchanged.
		if (buffer == null || buffer.GetLength (0) == 0 || size > buffer.GetLength (0))
			return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		TdrReadBuf srcBuf = new TdrReadBuf (ref buffer, size);
		BDTError.ErrorType error = load (ref srcBuf, cutVer);
		// Set even when load fails, so it gives the bytes read up to the failing field.
		usedSize = srcBuf.getUsedSize ();
		return error;
	}

	public BDTError.ErrorType load (ref TdrReadBuf srcBuf, uint cutVer)
	{
		srcBuf.disableEndian ();
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		// A cutVer of 0 or above CURRVERSION is replaced by CURRVERSION; for example, 0 becomes 1
		// and 7 becomes 1.
		if (cutVer == 0 || (CURRVERSION < cutVer))
			cutVer = CURRVERSION;
		if (BASEVERSION > cutVer)
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
 		error = srcBuf.readInt32 (ref ID);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref Type);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		int Name_len = 256;
		// The array is replaced only if it is shorter than 256 bytes, as after a caller assigned a
		// smaller one; a longer array is kept.
		if (Name.GetLength (0) < Name_len)
			Name = new byte[LENGTH_Name];
		error = srcBuf.readCString (ref Name, Name_len);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		int Desc_len = 256;
		if (Desc.GetLength (0) < Desc_len)
			Desc = new byte[LENGTH_Desc];
		error = srcBuf.readCString (ref Desc, Desc_len);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		int AttrDesc_len = 256;
		if (AttrDesc.GetLength (0) < AttrDesc_len)
			AttrDesc = new byte[LENGTH_AttrDesc];
		error = srcBuf.readCString (ref AttrDesc, AttrDesc_len);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref price_7);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref price_30);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref price_forever);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref attrType);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref attrValue);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		// The path has a 64-byte limit, unlike the 256-byte text fields.
 		int ResouresePath_len = 64;
		if (ResouresePath.GetLength (0) < ResouresePath_len)
			ResouresePath = new byte[LENGTH_ResouresePath];
		error = srcBuf.readCString (ref ResouresePath, ResouresePath_len);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
		return error;
	}

}



}
