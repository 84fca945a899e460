/*
 * Holds one head-icon record read from a fixed binary layout with the TDR read buffer, in the same
 * way as the other config records. The byte[] overload of load validates the buffer, hands it to
 * the TdrReadBuf overload and reports the bytes used. Fields are read as the int32 ID, Name and
 * Desc as C strings of at most 256 bytes, the int32 JumpPage and JumpParam, then PicResourese of
 * at most 64 bytes. Reading stops at the first error.
 */
using XXBDT;
namespace XX_cont
{
public class HeadIconConfig : tsf4g_csharp_interface
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public static readonly uint LENGTH_Name = 256;
	public static readonly uint LENGTH_Desc = 256;
	public static readonly uint LENGTH_PicResourese = 64;
	public int ID;
	public byte[] Name;
	public byte[] Desc;
	public int JumpPage;
	public int JumpParam;
	public byte[] PicResourese;
	/// <summary>
	/// The arrays start at their LENGTH_ sizes so that load can reuse them.
	/// </summary>
	public HeadIconConfig ()
	{
		Name = new byte[256];
		Desc = new byte[256];
		PicResourese = new byte[64];
	}

	public BDTError.ErrorType construct ()
	{
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		return error;
	}

	public BDTError.ErrorType load (ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
		// A size larger than the buffer, or a null or empty buffer, fails before any read.
		if (buffer == null || buffer.GetLength (0) == 0 || size > buffer.GetLength (0))
			return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		TdrReadBuf srcBuf = new TdrReadBuf (ref buffer, size);
		BDTError.ErrorType error = load (ref srcBuf, cutVer);
		// Reported even after a failed read.
		usedSize = srcBuf.getUsedSize ();
		return error;
	}

	public BDTError.ErrorType load (ref TdrReadBuf srcBuf, uint cutVer)
	{
		srcBuf.disableEndian ();
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		// For example, cutVer 0 or 5 is read as version 1.
		if (cutVer == 0 || (CURRVERSION < cutVer))
			cutVer = CURRVERSION;
		if (BASEVERSION > cutVer)
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
 		error = srcBuf.readInt32 (ref ID);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		int Name_len = 256;
		// Replaced only when shorter than the 256-byte limit.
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
 		error = srcBuf.readInt32 (ref JumpPage);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref JumpParam);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		int PicResourese_len = 64;
		// Kept if at least 64 bytes long.
		if (PicResourese.GetLength (0) < PicResourese_len)
			PicResourese = new byte[LENGTH_PicResourese];
		error = srcBuf.readCString (ref PicResourese, PicResourese_len);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
		return error;
	}

}



}
