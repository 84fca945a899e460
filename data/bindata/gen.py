#!/usr/bin/env python3
# Writes Resources/Bindata/<Table>.bytes from the readable rows in tables.txt (run: python3 data/bindata/gen.py).
# Each file is the header stubs/XXBDT/TResHeadAll.cs reads (magic, version, row count), then the rows
# in the field order of their record's load method in src/XX_cont: little-endian (the reader is put in
# that order by disableEndian), text as UTF-8 NUL-padded to its fixed width.
import itertools, os, re, shlex, struct

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', '..', 'Resources', 'Bindata')
MAGIC, VERSION = 0x54445231, 1
# Types: i int32, I uint32, B uint8, f float, sN text of N bytes, 15i fifteen int32 ("a|b|c", zero-filled),
# P 150 positions laid on a 10 x 15 grid over "xMin,xMax,y,zMin,zMax".
SCHEMA = {
	'ActiveBoxConfig': 'ID:i ActivePointNeed:i PicResource:s256 AwardDesc:s256',
	'AiConfig': 'AiID:i AIType:i ChaseRange:f AttAckRange:f ItemUseSpan:f MissRate:f ReactionTime:f',
	'AwardCfgInfo': 'ID:i Name:s64 Desc:s256 Icon:s256',
	'BattleItemInfo': 'ID:I Name:s256 ItemType:B ItemOrder:B ItemRelatedId:B IfShow:B',
	'BuffInfo': 'ID:I Name:s256 Level:I BuffType1:B BuffParam1:f BuffType2:B BuffParam2:f BuffType3:B BuffParam3:f'
		' LastTime:f PicResourcePath:s256 UpdateDesc:s256 Price:i',
	'EquipInfo': 'ID:I Name:s256 Level:I Hp:f Attack:I AttackRate:f MoveSpeed:f Defence:f ReloadTime:f BulletAutoRefill:f'
		' BulletNum:I IsPassWall:B IsHitBack:B Description:s256 LastTime:f RangeType:B RangeParam1:f RangeParam2:f'
		' ModelResourcePath:s256 PicResourcePath:s256 UpdateDesc:s256 Price:i',
	'FashionConfig': 'ID:i Type:i Name:s256 Desc:s256 AttrDesc:s256 price_7:i price_30:i price_forever:i attrType:i'
		' attrValue:i ResouresePath:s64',
	'HeadIconConfig': 'ID:i Name:s256 Desc:s256 JumpPage:i JumpParam:i PicResourese:s64',
	'LevelInfo': 'Level:i ExpNeed:i',
	'MapPositionList': 'mapId:i posions:P',
	'PickItemConfig': 'ItemId:i BornCd:f MaxNum:i Param:f',
	'PoisonRingConfig': 'PlanId:i Step1Pos:s128 Step1Radius:f Step1Time:f Step2Pos:s128 Step2Radius:f Step2Time:f'
		' Step3Pos:s128 Step3Radius:f Step3Time:f WaitTime1:f WaitTime0:f WaitTime2:f',
	'RandomNameInfo': 'RandomId:i PreName:s64 LastName:s64',
	'RankingConfig': 'RankingType:i MaxLevel:i Desc:s128 PicDesc:s128',
	'RoleAttributeInfo': 'ID:I Name:s256 Level:I Hp:I HpScale:f BodyScale:f AttackScale:f AttackRateScale:f CritScale:f'
		' Crit:f MoveSpeed:I MoveSpeedScale:f Defence:I WeaponReloadTimeScale:f DefaultWeaponId:I DefaultItemId1:I'
		' DefaultItemNum1:I DefaultItemId2:I DefaultItemNum2:I DefaultItemId3:I DefaultItemNum3:I RoleDescription:s256'
		' ModelResourcePath:s256 PicResourcePath:s256 Price:i IsRobotInfo:B ReleatedSkillID:s256 ExpAdd:i',
	'RoleLevelUpInfo': 'ID:i Level:i NeedCoin:i TalentPointGot:i',
	'RoomAwardConfig': 'GameType:i RoomId:i Ranking:i AwardInfo:s128',
	'RoomInfo': 'ID:i xMin:i xMax:i y:i zMin:i zMax:i',
	'SkillCommonConfig': 'ExpAddCd:f ExpAdd:f ExpNumOnDie:i SubExpOnDie:f',
	'SkillInfo': 'SkillID:i SkillName:s256 SkillDesc:s256 SkillBattleDesc:s256 SkillLevel:i SkillMaxLevel:i OnlyID:i'
		' SkillPara1:f PicResourcePath:s256 SkillPara2:f IfZhuanshu:B NeedLevel:i NeedCoin:i NeedTalentPoint:i',
	'TaskConfigInfo': 'ID:i Name:s256 Desc:s256 Award:s256 JumpPage:i ActivePoint:i',
	'TowerCommonConfig': 'HomeHp:i CommonMonsDamage:i BossDamage:i CommonMonsScore:i BossScore:i',
	'TowerMonsterConfig': 'ID:i MonsterList:15i MonsNum:i IfBoss:i',
	'TowerMonsterPathing': 'ID:i Posist:15i',
	'TowerMonsterPosition': 'ID:i x:f y:f z:f',
	'TowerSoldierConfig': 'ID:i CalledCost:i SkillList1:s64 SkillList2:s64',
	'TowerSoldierSkillConfig': 'SkillID:i SkillName:s256 SkillDesc:s256 SkillPara1:f PicResourcePath:s256 SkillPara2:f'
		' IfZhuanshu:B NeedCoin:i',
}


def pack(t, v):
	if t[0] == 's':
		b = b'' if v == '-' else v.encode('utf-8')
		assert len(b) < int(t[1:]), v
		return b + bytes(int(t[1:]) - len(b))
	if t == 'P':
		x0, x1, y, z0, z1 = map(float, v.split(','))
		return b''.join(struct.pack('<3f', x0 + (x1 - x0) * (k % 10 + .5) / 10, y, z0 + (z1 - z0) * (k // 10 + .5) / 15)
			for k in range(150))
	if t[0].isdigit():
		n, l = int(t[:-1]), [int(x) for x in v.split('|') if x]
		return struct.pack('<%di' % n, *(l + [0] * (n - len(l))))
	return struct.pack('<' + t, float(v) if t == 'f' else int(v))


def expand(cells):
	# An int cell "a..b" repeats the row once for each value from a to b.
	opts = [[str(n) for n in range(int(c.split('..')[0]), int(c.split('..')[1]) + 1)]
		if re.fullmatch(r'-?\d+\.\.-?\d+', c) else [c] for c in cells]
	return [list(p) for p in itertools.product(*opts)]


blocks = []
with open(os.path.join(HERE, 'tables.txt'), encoding='utf-8') as f:
	for line in f:
		if not line.strip() or line.lstrip().startswith('#'):
			continue
		if line.startswith('== '):
			blocks.append([line[3:].strip(), None, []])
		elif blocks[-1][1] is None:
			blocks[-1][1] = line.split()
		else:
			cells = shlex.split(line)
			assert len(cells) == len(blocks[-1][1]), line
			blocks[-1][2] += expand(cells)

os.makedirs(OUT, exist_ok=True)
for name, cols, rows in blocks:
	fields = [f.split(':') for f in SCHEMA[name].split()]
	assert set(cols) <= {f for f, _ in fields}, (name, set(cols) - {f for f, _ in fields})
	data = struct.pack('<3i', MAGIC, VERSION, len(rows))
	for r in rows:
		d = dict(zip(cols, r))
		data += b''.join(pack(t, d.get(f, '0' if t in 'iIBf' else '')) for f, t in fields)
	with open(os.path.join(OUT, name + '.bytes'), 'wb') as o:
		o.write(data)
	print('%-24s %3d rows' % (name, len(rows)))
