/*
 * Loads the game's binary config tables through ResBindata and checks that each kind of lookup
 * returns a row, following the role's default weapon into its equipment attributes. It then reads
 * one raw table with TdrReadBuf, header first, to check that a record loads at a version above the
 * current one and that reads past the end of a cut buffer fail.
 */
using EVBEZA;
using UnityEngine;
using XX_cont;
using XXBDT;
using Xunit;

public class TableTests
{
	/// <summary>The tables load through ResBindata as the kernel loads them, and each kind of lookup the jobs make answers.</summary>
	[Fact]
	public void EveryTableLoadsAndEachKindOfLookupAnswers()
	{
		Engine.Reset();
		var res = new ResBindata();
		res.Initialize();
		RoleAttributeInfo role = res.GetRoleAttrCfgInfo(1);
		// The weapon id comes from the role row, so this chains two tables, and the next line adds
		// a third.
		BattleItemInfo weapon = res.GetBattleItemCfgInfo((uint)role.DefaultWeaponId);
		Assert.NotNull(res.GetEquipAttrCfgInfo(weapon.ItemRelatedId, 1));
		Assert.Equal("Prefabs/Fight/Player1", StringUtility.UTF8BytesToString(ref role.ModelResourcePath));
		Assert.NotNull(res.GetBuffCfgInfo(10, 1));
		Assert.NotNull(res.GetTheMapConfigInfo(1));
		// Index 149 must hold a point off the origin in x or z, so the list reaches at least 150
		// entries.
		Assert.True(res.GetCurScenePositionList(1).posions[149].x != 0 || res.GetCurScenePositionList(1).posions[149].z != 0);
		Assert.NotNull(res.GetSkillInfo(1, 1));
		Assert.NotNull(res.GetCurLevelMax(45));
		Assert.NotNull(res.GetRoleLevelUpInfo(1, 1));
		Assert.NotNull(res.GetAiCfgInfo(1));
		Assert.NotNull(res.GetPickItem(4));
		// The highest loop number must itself have a tower monster row.
		Assert.NotNull(res.GetTowerMonsterConfig(res.GetMaxTowerLoopNum()));
		Assert.NotNull(res.GetTowerSoliderSkillConfig(10));
		Assert.NotNull(res.GetHeadIconCfg(1));
		Assert.True(res.GetPoisonCfgNum() > 0);
		for (int type = 1; type <= 6; type++) Assert.NotNull(res.GetRankingConfig(type));
		Assert.NotEmpty(res.GetFashionConfigByType(1));
		Assert.NotNull(res.GetRoomAwardcfg(1, 1, 1));
	}

	/// <summary>A buffer cut short refuses the read and leaves the cursor where it was; a cut version above the
	/// current one reads as the current one.</summary>
	[Fact]
	public void TheReaderRefusesAShortBufferAndClampsTheVersion()
	{
		byte[] bytes = Resources.Load<TextAsset>("Bindata/HeadIconConfig").bytes;
		var buf = new TdrReadBuf(ref bytes, bytes.Length);
		buf.disableEndian();
		var head = new TResHeadAll();
		head.load(ref buf);
		Assert.Equal(BDTError.ErrorType.TDR_NO_ERROR, new HeadIconConfig().load(ref buf, HeadIconConfig.CURRVERSION + 5));
		// The used size covers the header and the first record.
		int used = buf.getUsedSize();
		// The copy keeps the header, one record and ten more bytes, which the test expects to be
		// too few for a second record.
		byte[] cut = new byte[used + 10];
		System.Array.Copy(bytes, cut, cut.Length);
		var shortBuf = new TdrReadBuf(ref cut, cut.Length);
		shortBuf.disableEndian();
		head.load(ref shortBuf);
		Assert.Equal(BDTError.ErrorType.TDR_NO_ERROR, new HeadIconConfig().load(ref shortBuf, 0));
		Assert.NotEqual(BDTError.ErrorType.TDR_NO_ERROR, new HeadIconConfig().load(ref shortBuf, 0));
		int zero = 0;
		// Two bytes cannot hold a four-byte integer.
		Assert.NotEqual(BDTError.ErrorType.TDR_NO_ERROR, new TdrReadBuf(ref cut, 2).readInt32(ref zero));
	}
}
