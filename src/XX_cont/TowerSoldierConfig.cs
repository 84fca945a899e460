/*
 * Holds one record of an id, a cost and two 64-byte string fields, and fills it from a binary
 * buffer. The byte-array load checks the input, wraps it in a TdrReadBuf, calls the TdrReadBuf
 * load and reports the bytes used. The TdrReadBuf load clamps the requested version, then reads
 * ID, CalledCost, SkillList1 and SkillList2 in that order, stopping at the first failed read.
 * construct only returns success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TowerSoldierConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_SkillList1 = 64;
        public static readonly UInt32 LENGTH_SkillList2 = 64;
        public Int32 ID;
        public Int32 CalledCost;
        public byte[] SkillList1;
        public byte[] SkillList2;
        /// <summary>
        /// Both skill arrays start at 64 bytes, the count load passes to readCString for each.
        /// </summary>
        public TowerSoldierConfig ()
        {
            SkillList1 = new byte[64];
            SkillList2 = new byte[64];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // A null or empty array, or a size past the end of it, returns an error before any
            // read and leaves usedSize as it was.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Filled in even when the inner load returned an error.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // Requests of 0 or above CURRVERSION fall back to CURRVERSION; a request of 0 is read
            // as 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // The two integers precede the strings in this fixed order; any failed read returns
            // immediately so later fields are not read.
            iRet = srcBuf.readInt32(ref ID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref CalledCost);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nSkillList1Count = 64;
            // If SkillList1 was set to a shorter array, a new LENGTH_SkillList1 array replaces it
            // so readCString gets at least 64 bytes; a longer array is kept.
            if (SkillList1.GetLength(0) < nSkillList1Count)
            {
                SkillList1 = new byte[LENGTH_SkillList1];
            }
            
            iRet = srcBuf.readCString(ref SkillList1, nSkillList1Count);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nSkillList2Count = 64;
            if (SkillList2.GetLength(0) < nSkillList2Count)
            {
                SkillList2 = new byte[LENGTH_SkillList2];
            }
            
            iRet = srcBuf.readCString(ref SkillList2, nSkillList2Count);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
