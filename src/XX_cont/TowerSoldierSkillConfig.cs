/*
 * Holds one record of a skill id, three 256-byte strings, two float parameters, a one-byte field
 * and a coin count, and fills it from a binary buffer. The byte-array load validates the input,
 * wraps it in a TdrReadBuf, calls the TdrReadBuf load and reports the bytes used. The TdrReadBuf
 * load clamps the requested version, then reads each field in declaration order, with the strings
 * and floats interleaved, returning at the first read that fails. construct does no work and
 * returns success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TowerSoldierSkillConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_SkillName = 256;
        public static readonly UInt32 LENGTH_SkillDesc = 256;
        public static readonly UInt32 LENGTH_PicResourcePath = 256;
        public Int32 SkillID;
        public byte[] SkillName;
        public byte[] SkillDesc;
        public float SkillPara1;
        public byte[] PicResourcePath;
        public float SkillPara2;
        public byte IfZhuanshu;
        public Int32 NeedCoin;
        /// <summary>
        /// The three string arrays begin at 256 bytes, matching the counts load uses, so a fresh
        /// object needs no reallocation.
        /// </summary>
        public TowerSoldierSkillConfig ()
        {
            SkillName = new byte[256];
            SkillDesc = new byte[256];
            PicResourcePath = new byte[256];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Null, empty, or a size larger than the array fails before reading, and usedSize is
            // left as the caller gave it.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Set from the read buffer even when the inner load failed.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            // This acts on the caller's buffer before any read, so a TdrReadBuf shared across
            // several records keeps the setting afterwards.
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A request of 0 or above CURRVERSION is read as CURRVERSION, so a request of 2
            // becomes 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // Reads follow the declaration order exactly, and the first failed read returns its
            // error with the remaining fields unread.
            iRet = srcBuf.readInt32(ref SkillID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nSkillNameCount = 256;
            // A shorter array assigned to SkillName is replaced by a new LENGTH_SkillName array so
            // it is at least 256 bytes; a longer one is kept.
            if (SkillName.GetLength(0) < nSkillNameCount)
            {
                SkillName = new byte[LENGTH_SkillName];
            }
            
            iRet = srcBuf.readCString(ref SkillName, nSkillNameCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nSkillDescCount = 256;
            if (SkillDesc.GetLength(0) < nSkillDescCount)
            {
                SkillDesc = new byte[LENGTH_SkillDesc];
            }
            
            iRet = srcBuf.readCString(ref SkillDesc, nSkillDescCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // SkillPara1 sits between SkillDesc and PicResourcePath, so it is read before the
            // third string.
            iRet = srcBuf.readFloat(ref SkillPara1);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nPicResourcePathCount = 256;
            if (PicResourcePath.GetLength(0) < nPicResourcePathCount)
            {
                PicResourcePath = new byte[LENGTH_PicResourcePath];
            }
            
            iRet = srcBuf.readCString(ref PicResourcePath, nPicResourcePathCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref SkillPara2);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // IfZhuanshu takes a single byte through readUInt8, unlike the four-byte reads on
            // either side of it.
            iRet = srcBuf.readUInt8(ref IfZhuanshu);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // NeedCoin is read last, after the one-byte field.
            iRet = srcBuf.readInt32(ref NeedCoin);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
