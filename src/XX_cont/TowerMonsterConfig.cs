/*
 * Holds one record of an id, a fixed list of 15 integers and two more integers, and fills it from
 * a binary buffer. The byte-array load validates the input, wraps it in a TdrReadBuf, calls the
 * TdrReadBuf load and reports the bytes used. The TdrReadBuf load clamps the requested version,
 * then reads ID, the 15 list entries, MonsNum and IfBoss in that order, returning at the first
 * error. construct does nothing but return success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TowerMonsterConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public Int32 ID;
        public Int32[] MonsterList;
        public Int32 MonsNum;
        public Int32 IfBoss;
        /// <summary>
        /// MonsterList is created with the 15 slots that load fills.
        /// </summary>
        public TowerMonsterConfig ()
        {
            MonsterList = new Int32[15];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // A null or empty array, or a size past its end, fails before any read and leaves
            // usedSize unchanged.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Set even if the inner load failed.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A request of 0 or above CURRVERSION is read as CURRVERSION.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            iRet = srcBuf.readInt32(ref ID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // Always reads exactly 15 entries whatever MonsNum later holds; MonsterList must then
            // have at least 15 slots, since this loop does not reallocate it the way the byte
            // arrays elsewhere are.
            for (int i = 0; i < 15; i++)
            {
                iRet = srcBuf.readInt32(ref MonsterList[i]);
                if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            
            // MonsNum is read only after the whole list has loaded.
            iRet = srcBuf.readInt32(ref MonsNum);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref IfBoss);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
