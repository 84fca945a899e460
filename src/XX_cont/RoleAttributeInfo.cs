/*
 * Decodes one role attribute record from a binary buffer into this object's public fields. The
 * byte-array load validates its arguments, wraps them in a TdrReadBuf and delegates to the reader
 * overload. The reader overload reads the fields in exactly their declaration order, mixing
 * UInt32, Single, Int32 and single-byte values with five character fields read through
 * readCString. After every read the result is checked, and the first failure is returned at once.
 * Fields read before that point keep their new values, and the ones after it are left as they
 * were. The sequence of reads is the record layout, so the fields and the data must change
 * together.
 */
using System;
using XXBDT;
namespace XX_cont 
{
    public class RoleAttributeInfo : tsf4g_csharp_interface
    {
        public UInt32 ID;
        /// <summary>
        /// The field is public and can be replaced by a caller, so load checks its length before
        /// reading into it; LENGTH_Name holds the same 256.
        /// </summary>
        public Byte[] Name = new Byte[256];
        public static readonly uint LENGTH_Name = 256;
        public UInt32 Level;
        public UInt32 Hp;
        public Single HpScale;
        public Single BodyScale;
        public Single AttackScale;
        public Single AttackRateScale;
        public Single CritScale;
        public Single Crit;
        public UInt32 MoveSpeed;
        public Single MoveSpeedScale;
        public UInt32 Defence;
        public Single WeaponReloadTimeScale;
        public UInt32 DefaultWeaponId;
        public UInt32 DefaultItemId1;
        public UInt32 DefaultItemNum1;
        public UInt32 DefaultItemId2;
        public UInt32 DefaultItemNum2;
        public UInt32 DefaultItemId3;
        public UInt32 DefaultItemNum3;
        public Byte[] RoleDescription = new Byte[256];
        public static readonly uint LENGTH_RoleDescription = 256;
        public Byte[] ModelResourcePath = new Byte[256];
        public static readonly uint LENGTH_ModelResourcePath = 256;
        public Byte[] PicResourcePath = new Byte[256];
        public static readonly uint LENGTH_PicResourcePath = 256;
        public Int32 Price;
        /// <summary>
        /// Read with readUInt8 as a single byte, unlike the 32-bit numbers around it.
        /// </summary>
        public Byte IsRobotInfo;
        /// <summary>
        /// Read as a character field with readCString, in the same way as Name, not as a set of
        /// numbers.
        /// </summary>
        public Byte[] ReleatedSkillID = new Byte[256];
        public static readonly uint LENGTH_ReleatedSkillID = 256;
        public Int32 ExpAdd;
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;
        /// <summary>
        /// Always returns TDR_NO_ERROR and leaves every field, including the preallocated arrays,
        /// unchanged.
        /// </summary>
        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }

        /// <summary>
        /// Null, empty, or a size larger than the array returns TDR_ERR_INVALID_BUFFER_PARAMETER
        /// before any read; a smaller size is accepted. usedSize is taken from the reader whether
        /// or not the inner load succeeded.
        /// </summary>
        public BDTError.ErrorType load(ref Byte[] buffer, Int32 size, ref Int32 usedSize, UInt32 cutVer)
        {
            if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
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

            // Both versions are 1, so a cutVer of 0 or 7 becomes 1 and a cutVer of 1 stays 1; the
            // BASEVERSION check below therefore never returns with these constants.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // ID is read first; if this read fails, no field has changed yet.
            iRet = srcBuf.readUInt32(ref this.ID);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // The limit passed to readCString is this local 256, not LENGTH_Name, and both are 256
            // here. The array is only reallocated when it is shorter, so an array of 300 bytes set
            // by a caller is kept and still read with a limit of 256, while one of 10 bytes is
            // replaced by a new 256-byte array.
            UInt32 countName = 256;
            if (Name.GetLength(0) < countName)
            {
                Name = new Byte[LENGTH_Name];
            }
            // If this read fails, ID already holds its new value, and Level and every field after
            // it are untouched.
            iRet = srcBuf.readCString(ref this.Name, (Int32)countName);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.Level);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.Hp);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.HpScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.BodyScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.AttackScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.AttackRateScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.CritScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.Crit);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // MoveSpeed is a whole-number UInt32, while the MoveSpeedScale read next is a Single,
            // so their reads use different methods.
            iRet = srcBuf.readUInt32(ref this.MoveSpeed);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.MoveSpeedScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.Defence);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.WeaponReloadTimeScale);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultWeaponId);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // The three default item slots are read as id and count pairs, id first, each as
            // UInt32.
            iRet = srcBuf.readUInt32(ref this.DefaultItemId1);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultItemNum1);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultItemId2);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultItemNum2);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultItemId3);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt32(ref this.DefaultItemNum3);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // The same length check and fixed limit of 256 as for Name apply to each of the four
            // remaining character fields.
            UInt32 countRoleDescription = 256;
            if (RoleDescription.GetLength(0) < countRoleDescription)
            {
                RoleDescription = new Byte[LENGTH_RoleDescription];
            }
            iRet = srcBuf.readCString(ref this.RoleDescription, (Int32)countRoleDescription);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            UInt32 countModelResourcePath = 256;
            if (ModelResourcePath.GetLength(0) < countModelResourcePath)
            {
                ModelResourcePath = new Byte[LENGTH_ModelResourcePath];
            }
            iRet = srcBuf.readCString(ref this.ModelResourcePath, (Int32)countModelResourcePath);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            UInt32 countPicResourcePath = 256;
            if (PicResourcePath.GetLength(0) < countPicResourcePath)
            {
                PicResourcePath = new Byte[LENGTH_PicResourcePath];
            }
            iRet = srcBuf.readCString(ref this.PicResourcePath, (Int32)countPicResourcePath);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // Price is read as a signed Int32, unlike the unsigned ID, Level and Hp values read
            // earlier.
            iRet = srcBuf.readInt32(ref this.Price);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readUInt8(ref this.IsRobotInfo);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // A caller-supplied array shorter than 256 is swapped for a new one before reading, so
            // the old array object is no longer referenced by this field.
            UInt32 countReleatedSkillID = 256;
            if (ReleatedSkillID.GetLength(0) < countReleatedSkillID)
            {
                ReleatedSkillID = new Byte[LENGTH_ReleatedSkillID];
            }
            iRet = srcBuf.readCString(ref this.ReleatedSkillID, (Int32)countReleatedSkillID);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // ExpAdd is the last field read, so when this succeeds the whole record has been read.
            iRet = srcBuf.readInt32(ref this.ExpAdd);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // Reached only when every read returned TDR_NO_ERROR, so this always returns success.
            return iRet;
        }
    }
}
