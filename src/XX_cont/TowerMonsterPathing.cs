/*
 * Holds one record of an id and a fixed list of 15 integers, and fills it from a binary buffer.
 * The byte-array load checks the input, wraps it in a TdrReadBuf, calls the TdrReadBuf load and
 * reports the bytes used. The TdrReadBuf load clamps the requested version, then reads ID and the
 * 15 entries of Posist, returning at the first read that fails. construct only reports success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TowerMonsterPathing : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public Int32 ID;
        public Int32[] Posist;
        /// <summary>
        /// Posist is created with the 15 slots load writes.
        /// </summary>
        public TowerMonsterPathing ()
        {
            Posist = new Int32[15];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Null, empty, or an oversize count returns an error before reading, leaving usedSize
            // unset.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                // A version of 0 or above CURRVERSION becomes CURRVERSION.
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
            
            // Reads a fixed 15 integers; Posist must hold at least 15 entries, as it is not
            // resized here.
            for (int i = 0; i < 15; i++)
            {
                iRet = srcBuf.readInt32(ref Posist[i]);
                if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            
            return iRet;
        }
    }
}
