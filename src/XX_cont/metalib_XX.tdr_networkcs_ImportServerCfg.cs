/*
 * Reads server configuration records (items, buffs, equipment, skills, levels, experience
 * settings, awards, map bounds, positions, spawn lists and pickups) from binary buffers into
 * public fields. Every class has the same two load methods. The byte-array overload checks the
 * buffer, wraps it in a TdrReadBuf and hands off to the reader overload. The reader overload
 * normalises the cut version, then reads the fields in a fixed order and stops at the first read
 * that does not return TDR_NO_ERROR. Byte-array text fields are filled by readCString up to a
 * per-field limit. MapPositionList is the one composite record: it reads a map id and then runs
 * the Position reader 150 times.
 */
using XXBDT;
using UnityEngine;
namespace XX_cont
{
/// <summary>
/// Record of an unsigned ID, a 256-byte name and four single-byte values. The order of the read
/// calls in load, not the order of the field declarations, decides the layout expected in the
/// buffer.
/// </summary>
public class BattleItemInfo:tsf4g_csharp_interface{
    public BattleItemInfo()
    {
		// Allocated here so load can write into it without a null check. load only replaces it
		// when a caller has swapped in an array shorter than 256 bytes.
		Name = new byte[256];
    }
	/// <summary>
	/// Both constants are 1, so load turns any cutVer into 1 and its too-small check cannot trigger
	/// while they stay equal.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public uint ID;
	/// <summary>
	/// Size used when load has to reallocate Name; the read limit passed to readCString is the
	/// matching literal 256.
	/// </summary>
	public static readonly uint LENGTH_Name = 256;
	public byte[] Name;
	public byte  ItemType;		//!< 实物，补给
	public byte  ItemOrder;
	public byte  ItemRelatedId;	//!< 关联ID，包括弹药数
	public byte  IfShow;			//!< 是否显示在附加装备和补给界面

	/// <summary>
	/// Does no initialisation and always returns TDR_NO_ERROR. Fields keep their constructor or
	/// default values.
	/// </summary>
	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    /// <summary>
    /// Entry point for a raw array. Reading covers only the first size bytes. usedSize is taken
    /// from the reader after the inner load returns, whether or not that load succeeded.
    /// </summary>
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    // Only the upper bound of size is checked against the array. For example, a 10-byte array
	    // passes with size 10 and is rejected with size 11; an empty array is always rejected.
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        // The inner load's error code is returned unchanged, and fields already read are not
        // rolled back on failure.
        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    /// <summary>
    /// Reads one record from the given reader, starting at its current position; MapPositionList
    /// calls the Position version of this method with its own reader.
    /// </summary>
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		// Called before the first field so that every read in this record uses the same reader
		// setting. Nested loads, such as the Position reads, call it again.
		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		// A cutVer of 0 means current, and anything above CURRVERSION is clamped to it. Worked
		// values: 0 becomes 1, 3 becomes 1, and 1 stays 1.
		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Only matters if BASEVERSION is raised above the value cutVer is clamped to; with both
		// constants at 1, cutVer is always 1 here.
		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// Every read below follows one pattern: the method returns on the first error code.
		// Earlier fields then hold new values and later fields keep their previous ones.
		iRet = inBuf.readUInt32(ref ID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int Name_nIndex = 256;
		// Puts back a 256-byte array if a caller replaced Name with a shorter one, so there is
		// room for the 256 limit. An array longer than 256 is kept as it is.
		if (Name.GetLength(0) < Name_nIndex)
		{
			Name = new byte[LENGTH_Name];
		}
		// 256 is the limit given to readCString for this field.
		iRet = inBuf.readCString(ref Name, Name_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// The four byte fields are read one after another with readUInt8, in the order type,
		// order, related id, show flag.
		iRet = inBuf.readUInt8(ref ItemType);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref ItemOrder);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref ItemRelatedId);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref IfShow);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		// Reaching this line means every read succeeded, so iRet is TDR_NO_ERROR.
		return iRet;
	}
}


/// <summary>
/// Buff record. After ID, Name and Level it reads three type and parameter pairs in turn, then
/// LastTime, two 256-byte strings and a signed Price.
/// </summary>
public class BuffInfo:tsf4g_csharp_interface{
    public BuffInfo()
    {
		// All three text arrays start at 256 bytes, matching their LENGTH_ constants and the read
		// limits in load.
		Name = new byte[256];
		PicResourcePath = new byte[256];
		UpdateDesc = new byte[256];
    }
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public uint ID;
	public static readonly uint LENGTH_Name = 256;
	public byte[] Name;
	public uint Level;
	/// <summary>
	/// Each BuffTypeN byte is paired with the BuffParamN float after it, and load reads them in
	/// that pairing.
	/// </summary>
	public byte  BuffType1;
	public float BuffParam1;
	public byte  BuffType2;
	public float BuffParam2;
	public byte  BuffType3;
	public float BuffParam3;
	public float LastTime;
	public static readonly uint LENGTH_PicResourcePath = 256;
	public byte[] PicResourcePath;
	public static readonly uint LENGTH_UpdateDesc = 256;
	public byte[] UpdateDesc;
	public int Price;

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    /// <summary>
    /// Same buffer checks and hand-off as the other classes; usedSize is set even when reading
    /// fails.
    /// </summary>
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		// Same cut-version clamp: every input ends up as 1.
		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = inBuf.readUInt32(ref ID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int Name_nIndex = 256;
		if (Name.GetLength(0) < Name_nIndex)
		{
			Name = new byte[LENGTH_Name];
		}
		iRet = inBuf.readCString(ref Name, Name_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt32(ref Level);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Type and parameter reads alternate, so reordering any one of these blocks shifts the
		// meaning of every later field.
		iRet = inBuf.readUInt8(ref BuffType1);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref BuffParam1);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref BuffType2);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref BuffParam2);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref BuffType3);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref BuffParam3);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref LastTime);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// PicResourcePath and UpdateDesc use the same reallocate-then-readCString steps as Name,
		// each with a 256 limit.
		int PicResourcePath_nIndex = 256;
		if (PicResourcePath.GetLength(0) < PicResourcePath_nIndex)
		{
			PicResourcePath = new byte[LENGTH_PicResourcePath];
		}
		iRet = inBuf.readCString(ref PicResourcePath, PicResourcePath_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int UpdateDesc_nIndex = 256;
		if (UpdateDesc.GetLength(0) < UpdateDesc_nIndex)
		{
			UpdateDesc = new byte[LENGTH_UpdateDesc];
		}
		iRet = inBuf.readCString(ref UpdateDesc, UpdateDesc_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Price is read as a signed 32-bit value, while ID and Level are read unsigned.
		iRet = inBuf.readInt32(ref Price);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Largest record in this file. It reads numbers and five 256-byte strings mixed together, so a
/// failed read part-way leaves a mix of new and old values.
/// </summary>
public class EquipInfo:tsf4g_csharp_interface{
    public EquipInfo()
    {
		// Every text array starts at 256 bytes, the same value used as its read limit in load.
		Name = new byte[256];
		Description = new byte[256];
		ModelResourcePath = new byte[256];
		PicResourcePath = new byte[256];
		UpdateDesc = new byte[256];
    }
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public uint ID;
	public static readonly uint LENGTH_Name = 256;
	public byte[] Name;
	public uint Level;
	public float Hp;
	public uint Attack;
	public float AttackRate;
	public float MoveSpeed;
	public float Defence;
	public float ReloadTime;
	public float BulletAutoRefill;	//!< 自动回复子弹
	public uint BulletNum;
	public byte  IsPassWall;			//!< 是否穿墙
	public byte  IsHitBack;			//!< 是否排斥
	public static readonly uint LENGTH_Description = 256;
	public byte[] Description;	//!< 介绍
	public float LastTime;			//!< 持续时间(s)
	public byte  RangeType;
	public float RangeParam1;
	public float RangeParam2;
	public static readonly uint LENGTH_ModelResourcePath = 256;
	public byte[] ModelResourcePath;
	public static readonly uint LENGTH_PicResourcePath = 256;
	public byte[] PicResourcePath;
	public static readonly uint LENGTH_UpdateDesc = 256;
	public byte[] UpdateDesc;	//!< 装备升级特性显示
	public int Price;	//!< 购买价格

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// The sequence of reads from here defines the record layout. Strings sit between numeric
		// fields, so a change anywhere shifts everything after it.
		iRet = inBuf.readUInt32(ref ID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int Name_nIndex = 256;
		if (Name.GetLength(0) < Name_nIndex)
		{
			Name = new byte[LENGTH_Name];
		}
		iRet = inBuf.readCString(ref Name, Name_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt32(ref Level);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Each read matches its field's type: Hp is read as a float, Attack as an unsigned 32-bit
		// value.
		iRet = inBuf.readFloat(ref Hp);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt32(ref Attack);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref AttackRate);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref MoveSpeed);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref Defence);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref ReloadTime);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref BulletAutoRefill);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// BulletNum is unsigned and is read just before the two flag bytes.
		iRet = inBuf.readUInt32(ref BulletNum);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// IsPassWall and IsHitBack are stored as the raw bytes read, not converted to booleans.
		iRet = inBuf.readUInt8(ref IsPassWall);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readUInt8(ref IsHitBack);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Description sits between the flags and LastTime. If this read fails, LastTime and every
		// later field are left unchanged.
		int Description_nIndex = 256;
		if (Description.GetLength(0) < Description_nIndex)
		{
			Description = new byte[LENGTH_Description];
		}
		iRet = inBuf.readCString(ref Description, Description_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref LastTime);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// RangeType is one byte, followed by its two float parameters.
		iRet = inBuf.readUInt8(ref RangeType);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref RangeParam1);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref RangeParam2);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int ModelResourcePath_nIndex = 256;
		if (ModelResourcePath.GetLength(0) < ModelResourcePath_nIndex)
		{
			ModelResourcePath = new byte[LENGTH_ModelResourcePath];
		}
		iRet = inBuf.readCString(ref ModelResourcePath, ModelResourcePath_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int PicResourcePath_nIndex = 256;
		if (PicResourcePath.GetLength(0) < PicResourcePath_nIndex)
		{
			PicResourcePath = new byte[LENGTH_PicResourcePath];
		}
		iRet = inBuf.readCString(ref PicResourcePath, PicResourcePath_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int UpdateDesc_nIndex = 256;
		if (UpdateDesc.GetLength(0) < UpdateDesc_nIndex)
		{
			UpdateDesc = new byte[LENGTH_UpdateDesc];
		}
		iRet = inBuf.readCString(ref UpdateDesc, UpdateDesc_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Price is the final field, read as a signed 32-bit value.
		iRet = inBuf.readInt32(ref Price);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Skill record: a signed ID, three 256-byte texts, level values, two float parameters split by a
/// picture path, one flag byte and three upgrade requirements.
/// </summary>
public class SkillInfo:tsf4g_csharp_interface{
    public SkillInfo()
    {
		SkillName = new byte[256];
		SkillDesc = new byte[256];
		SkillBattleDesc = new byte[256];
		PicResourcePath = new byte[256];
    }
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	/// <summary>
	/// SkillID is signed and read with readInt32, unlike the unsigned IDs of the item, buff and
	/// equipment records.
	/// </summary>
	public int SkillID;
	public static readonly uint LENGTH_SkillName = 256;
	public byte[] SkillName;
	public static readonly uint LENGTH_SkillDesc = 256;
	public byte[] SkillDesc;	//!< 技能介绍
	public static readonly uint LENGTH_SkillBattleDesc = 256;
	public byte[] SkillBattleDesc;	//!< 战斗技能词条描述
	public int SkillLevel;
	public int SkillMaxLevel;
	public int OnlyID;	//!< 技能唯一id
	public float SkillPara1;	//!< 技能参数
	public static readonly uint LENGTH_PicResourcePath = 256;
	public byte[] PicResourcePath;	//!< 图片路径
	public float SkillPara2;	//!< 技能参数2
	public byte IfZhuanshu;	//!< 天赋技能是否专属技能
	public int NeedLevel;	//!< 升级技能所需等级
	public int NeedCoin;	//!< 升级技能所需金币
	public int NeedTalentPoint;	//!< 升级技能所需点数

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = inBuf.readInt32(ref SkillID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Three strings in a row. Each array is checked and reallocated on its own before it is
		// read.
		int SkillName_nIndex = 256;
		if (SkillName.GetLength(0) < SkillName_nIndex)
		{
			SkillName = new byte[LENGTH_SkillName];
		}
		iRet = inBuf.readCString(ref SkillName, SkillName_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int SkillDesc_nIndex = 256;
		if (SkillDesc.GetLength(0) < SkillDesc_nIndex)
		{
			SkillDesc = new byte[LENGTH_SkillDesc];
		}
		iRet = inBuf.readCString(ref SkillDesc, SkillDesc_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int SkillBattleDesc_nIndex = 256;
		if (SkillBattleDesc.GetLength(0) < SkillBattleDesc_nIndex)
		{
			SkillBattleDesc = new byte[LENGTH_SkillBattleDesc];
		}
		iRet = inBuf.readCString(ref SkillBattleDesc, SkillBattleDesc_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// SkillLevel, SkillMaxLevel and OnlyID are read as three signed 32-bit values, in that
		// order.
		iRet = inBuf.readInt32(ref SkillLevel);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref SkillMaxLevel);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref OnlyID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// SkillPara1 and SkillPara2 are not next to each other in the buffer: PicResourcePath is
		// read between them.
		iRet = inBuf.readFloat(ref SkillPara1);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int PicResourcePath_nIndex = 256;
		if (PicResourcePath.GetLength(0) < PicResourcePath_nIndex)
		{
			PicResourcePath = new byte[LENGTH_PicResourcePath];
		}
		iRet = inBuf.readCString(ref PicResourcePath, PicResourcePath_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref SkillPara2);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// IfZhuanshu is a single byte read with readUInt8.
		iRet = inBuf.readUInt8(ref IfZhuanshu);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref NeedLevel);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref NeedCoin);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Last field of the skill record; it is read only if all earlier reads succeeded.
		iRet = inBuf.readInt32(ref NeedTalentPoint);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Two signed integers, Level then ExpNeed. There are no arrays, so no constructor is needed and
/// both fields default to 0.
/// </summary>
public class LevelInfo:tsf4g_csharp_interface{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public int Level;
	public int ExpNeed;		//!< 升到此等级需要的exp

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// Level must come before ExpNeed in the buffer.
		iRet = inBuf.readInt32(ref Level);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref ExpNeed);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Four values read in the order float, float, int, float.
/// </summary>
public class SkillCommonConfig:tsf4g_csharp_interface{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public float ExpAddCd;	    //!< exp增加冷却时间
	public float ExpAdd;		//!< 增加exp值
	public int ExpNumOnDie;	//!< 死亡后会增加几个exp
	public float SubExpOnDie;	//!< 死亡后增减exp比例

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = inBuf.readFloat(ref ExpAddCd);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref ExpAdd);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// ExpNumOnDie is the only integer in this record and is read between the float reads.
		iRet = inBuf.readInt32(ref ExpNumOnDie);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref SubExpOnDie);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Award record: a signed ID followed by three text fields.
/// </summary>
public class AwardCfgInfo:tsf4g_csharp_interface{
    public AwardCfgInfo()
    {
		// Name is 64 bytes, not the 256 used by the other text fields in this file. load uses the
		// same 64 as its limit.
		Name = new byte[64];
		Desc = new byte[256];
		Icon = new byte[256];
    }
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public int ID;
	public static readonly uint LENGTH_Name = 64;
	public byte[] Name;
	public static readonly uint LENGTH_Desc = 256;
	public byte[] Desc;
	public static readonly uint LENGTH_Icon = 256;
	public byte[] Icon;

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = inBuf.readInt32(ref ID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Example: if a caller set Name to a 32-byte array, it is replaced by a new 64-byte array
		// before reading. A 100-byte array is kept, and readCString is still limited to 64.
		int Name_nIndex = 64;
		if (Name.GetLength(0) < Name_nIndex)
		{
			Name = new byte[LENGTH_Name];
		}
		iRet = inBuf.readCString(ref Name, Name_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int Desc_nIndex = 256;
		if (Desc.GetLength(0) < Desc_nIndex)
		{
			Desc = new byte[LENGTH_Desc];
		}
		iRet = inBuf.readCString(ref Desc, Desc_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		int Icon_nIndex = 256;
		if (Icon.GetLength(0) < Icon_nIndex)
		{
			Icon = new byte[LENGTH_Icon];
		}
		iRet = inBuf.readCString(ref Icon, Icon_nIndex);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Map bounds as six signed integers: ID, an x range, a single y value and a z range.
/// </summary>
public class MapInfo:tsf4g_csharp_interface{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public int ID;
	public int xMin;	//!< x轴范围
	public int xMax;
	public int y;		//!< y轴位?
	public int zMin;
	public int zMax;

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// The read order is ID, xMin, xMax, y, zMin, zMax. Values are stored as read, with no
		// comparison between the min and max fields.
		iRet = inBuf.readInt32(ref ID);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref xMin);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref xMax);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref y);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref zMin);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref zMax);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// Three floats, x, y and z. Also the element type of the MapPositionList array.
/// </summary>
public class Position:tsf4g_csharp_interface{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public float x;
	public float y;
	public float z;

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// Reads x, y and z in that order. A failure on y or z leaves the position partly updated.
		iRet = inBuf.readFloat(ref x);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref y);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref z);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}


/// <summary>
/// A map id followed by exactly 150 Position records. The buffer carries no count, so the length is
/// fixed by the code.
/// </summary>
public class MapPositionList:tsf4g_csharp_interface{
    public MapPositionList()
    {
		// All 150 elements are created up front because load calls posions[i].load directly and
		// needs every entry to be non-null.
		posions = new Position[150];
        for (int i = 0;  i < 150 ; i++) 
        {
			posions[i] = new Position();
        }
    }
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public int mapId;
	public Position[] posions;	//!< 出生点列?

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// mapId is read before any position, using the same error-return pattern.
		iRet = inBuf.readInt32(ref mapId);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Reads exactly 150 positions, which is 451 values counting mapId. If position i fails,
		// positions 0 to i-1 are updated, position i may be partly updated, and the rest keep
		// their old values.
		for (int i = 0;i < 150 ; i++)
		{
			// Passes the reader and the already-clamped cutVer, so each Position version check
			// receives 1.
			iRet = posions[i].load(ref inBuf, cutVer);
			if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}
		return iRet;
	}
}


/// <summary>
/// Pickup item settings read in the order int, float, int, float.
/// </summary>
public class PickItemConfig:tsf4g_csharp_interface{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;

	public int ItemId;
	public float BornCd;
	public int MaxNum;
	public float Param;		//!< 获得足球时的时间

	public BDTError.ErrorType construct()
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
    public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
	{
	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
	    if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
	    {
	        return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
	    }

        TdrReadBuf srcBuf= new TdrReadBuf(ref buffer, size);

        iRet = load(ref srcBuf, cutVer);

        usedSize = srcBuf.getUsedSize();

        return iRet;
    }
    public BDTError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrReadBuf	inBuf   = srcBuf;

		inBuf.disableEndian();

	    BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;


		if (cutVer == 0 || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// The read order is ItemId, BornCd, MaxNum, then Param.
		iRet = inBuf.readInt32(ref ItemId);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readFloat(ref BornCd);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = inBuf.readInt32(ref MaxNum);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		// Param is the final field. On success the method returns TDR_NO_ERROR, as every record
		// here does.
		iRet = inBuf.readFloat(ref Param);
		if (BDTError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		return iRet;
	}
}
}
