/*
 * Holds one record of a ranking type, a max level and two 128-byte description strings, and fills
 * it from a binary buffer. The byte-array load checks its input, wraps it in a TdrReadBuf,
 * delegates to the TdrReadBuf load and reports the bytes used. The TdrReadBuf load clamps the
 * requested version, then reads RankingType, MaxLevel, Desc and PicDesc in that order, returning
 * at the first error. construct does nothing beyond returning success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class RankingConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_Desc = 128;
        public static readonly UInt32 LENGTH_PicDesc = 128;
        public Int32 RankingType;
        public Int32 MaxLevel;
        public byte[] Desc;
        public byte[] PicDesc;
        /// <summary>
        /// Both description arrays start at 128 bytes, the length load expects, so a new object
        /// needs no reallocation there.
        /// </summary>
        public RankingConfig ()
        {
            Desc = new byte[128];
            PicDesc = new byte[128];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Null, empty, or a size past the end of the array ends the call with an error before
            // reading; usedSize is not set.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Reported even when the inner load returned an error.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // Requests of 0 or above CURRVERSION fall back to CURRVERSION; with both constants at
            // 1, a request of 2 is read as 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // Fields are read in this fixed order and any failed read returns at once, leaving the
            // later fields unread.
            iRet = srcBuf.readInt32(ref RankingType);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref MaxLevel);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nDescCount = 128;
            // A shorter array assigned to Desc is replaced with a fresh LENGTH_Desc array so
            // readCString gets at least 128 bytes; a longer array is kept.
            if (Desc.GetLength(0) < nDescCount)
            {
                Desc = new byte[LENGTH_Desc];
            }
            
            iRet = srcBuf.readCString(ref Desc, nDescCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nPicDescCount = 128;
            if (PicDesc.GetLength(0) < nPicDescCount)
            {
                PicDesc = new byte[LENGTH_PicDesc];
            }
            
            iRet = srcBuf.readCString(ref PicDesc, nPicDescCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
