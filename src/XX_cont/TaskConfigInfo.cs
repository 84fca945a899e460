/*
 * Holds one record of an id, three 256-byte strings and two trailing integers, and fills it from a
 * binary buffer. The byte-array load validates the input, wraps it in a TdrReadBuf, calls the
 * TdrReadBuf load and reports the bytes used. The TdrReadBuf load clamps the requested version,
 * then reads ID, Name, Desc, Award, JumpPage and ActivePoint in that order, stopping at the first
 * read that fails. construct just returns success.
 */
using System;

using XXBDT;

namespace XX_cont
{
    public class TaskConfigInfo : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_Name = 256;
        public static readonly UInt32 LENGTH_Desc = 256;
        public static readonly UInt32 LENGTH_Award = 256;
        public Int32 ID;
        public byte[] Name;
        public byte[] Desc;
        public byte[] Award;
        public Int32 JumpPage;
        public Int32 ActivePoint;
        /// <summary>
        /// All three string arrays begin at 256 bytes, the count load passes for each of them.
        /// </summary>
        public TaskConfigInfo ()
        {
            Name = new byte[256];
            Desc = new byte[256];
            Award = new byte[256];
        }
        
        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // A null or empty array, or a size past the array's end, returns an error before
            // anything is read and without setting usedSize.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Set from the read buffer regardless of whether the inner load succeeded.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A request of 0, or above CURRVERSION, is read as CURRVERSION, so a request of 4
            // becomes 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // Any failed read returns immediately, so fields later in the order are not read in
            // that call.
            iRet = srcBuf.readInt32(ref ID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nNameCount = 256;
            // A shorter array put in Name is replaced by a new LENGTH_Name array so that it is at
            // least as long as the 256 bytes requested; a longer array is kept.
            if (Name.GetLength(0) < nNameCount)
            {
                Name = new byte[LENGTH_Name];
            }
            
            iRet = srcBuf.readCString(ref Name, nNameCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nDescCount = 256;
            if (Desc.GetLength(0) < nDescCount)
            {
                Desc = new byte[LENGTH_Desc];
            }
            
            iRet = srcBuf.readCString(ref Desc, nDescCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nAwardCount = 256;
            if (Award.GetLength(0) < nAwardCount)
            {
                Award = new byte[LENGTH_Award];
            }
            
            iRet = srcBuf.readCString(ref Award, nAwardCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // JumpPage and ActivePoint are read only after all three strings, so they depend on
            // the strings having read without error.
            iRet = srcBuf.readInt32(ref JumpPage);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref ActivePoint);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
