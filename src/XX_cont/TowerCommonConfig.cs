/*
 * Holds one tower-mode settings record: five int32 values read in order, HomeHp, CommonMonsDamage,
 * BossDamage, CommonMonsScore and BossScore. Because it has no string buffers, the constructor
 * allocates nothing. It uses the same buffer checks and version rule as the other config records.
 */
using XXBDT;
namespace XX_cont
{
public class TowerCommonConfig : tsf4g_csharp_interface
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public int HomeHp;
	public int CommonMonsDamage;
	public int BossDamage;
	public int CommonMonsScore;
	public int BossScore;
	public TowerCommonConfig ()
	{
	}

	public BDTError.ErrorType construct ()
	{
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		return error;
	}

	public BDTError.ErrorType load (ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
		// A null or empty buffer, or a size larger than the buffer, fails before any read.
		if (buffer == null || buffer.GetLength (0) == 0 || size > buffer.GetLength (0))
			return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		TdrReadBuf srcBuf = new TdrReadBuf (ref buffer, size);
		BDTError.ErrorType error = load (ref srcBuf, cutVer);
		usedSize = srcBuf.getUsedSize ();
		return error;
	}

	public BDTError.ErrorType load (ref TdrReadBuf srcBuf, uint cutVer)
	{
		srcBuf.disableEndian ();
		BDTError.ErrorType error = BDTError.ErrorType.TDR_NO_ERROR;
		// For example, a cutVer of 0 or 3 is read as version 1.
		if (cutVer == 0 || (CURRVERSION < cutVer))
			cutVer = CURRVERSION;
		if (BASEVERSION > cutVer)
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
 		// The fields must stay in this order, since each read takes the next four bytes.
 		error = srcBuf.readInt32 (ref HomeHp);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref CommonMonsDamage);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref BossDamage);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref CommonMonsScore);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
 		error = srcBuf.readInt32 (ref BossScore);
		if (error != BDTError.ErrorType.TDR_NO_ERROR)
			return error;
		return error;
	}

}



}
