/*
 * Keeps the match's runtime registries keyed by id: spawned player objects (robots also listed
 * separately), replay components, robot info and pickup item objects. It applies incoming
 * notifications to these registries. Each notification handler looks up the id, ignores ids it
 * does not hold, and pushes the change into that player's components (PlayerAttribute, PlayerCtrl,
 * StatusBar, TipsOfDamage, BuffManager) and, when a UIFight instance exists, into its minimap
 * control. AddPlayer must register an id before notifications for that id have any effect.
 * ClearMap only empties the dictionaries and destroys no objects.
 */
namespace EVBEZA
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using JALTEVIO.Framework;
    using XX_cont;

    public class DuowanjiaDataCenter
    {
        /// <summary>
        /// Parent for spawned pickup items; the first OnBattleItemBuildNotify call that finds it
        /// null creates it, and later calls reuse it.
        /// </summary>
        public Transform itemContainer;
        /// <summary>
        /// Every player spawned by AddPlayer, robots included. OnChijiPlayerDieNotify removes
        /// entries, while OnPlayerDieNotify keeps them so that OnPlayerRebornNotify can reuse the
        /// object.
        /// </summary>
        public Dictionary<ulong, GameObject> m_mapPlayer = new Dictionary<ulong, GameObject>();
        public Dictionary<ulong, Replay> m_mapReplay = new Dictionary<ulong, Replay>();
        /// <summary>
        /// Holds only items spawned by the OnBattleItemBuildNotify overload that takes an id.
        /// </summary>
        public Dictionary<int, GameObject> m_mapItem = new Dictionary<int, GameObject>();
        /// <summary>
        /// Subset of m_mapPlayer holding robots; OnPlayerDieNotify checks membership here to decide
        /// whether to run robot death handling.
        /// </summary>
        public Dictionary<ulong, GameObject> m_mapRobot = new Dictionary<ulong, GameObject>();
        public Dictionary<ulong, RobotInfo> m_mapRobotInfo = new Dictionary<ulong, RobotInfo>();

        /// <summary>
        /// Starts with ActionOfEmpty&lt;GameObject&gt;.Empty attached instead of null. AddPlayer
        /// raises it after the object is registered and its camp is set, but before the robot tag
        /// and range child are added, so handlers see a robot that is still untagged.
        /// </summary>
        public event Action<GameObject> On_PlayerInRoom = ActionOfEmpty<GameObject>.Empty;

        public DuowanjiaDataCenter()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        /// <summary>
        /// Spawns and registers a player. It logs an error and returns null when the id is already
        /// registered, so callers must check the result. The prefab comes from the role config's
        /// model path for mInfo.roleType, is loaded through Resources, and is placed at
        /// mInfo.position with no rotation. A campid of 0 keeps the camp already set on the
        /// prefab's PlayerCtrl.
        /// </summary>
        public GameObject AddPlayer(PlayerBaseInfo_Client mInfo, bool isRobot = false, int campid = 0)
        {
            if (m_mapPlayer.ContainsKey(mInfo.id))
            {
                Debug.LogError("SAME Key In mapPlayer");
                return null;
            }

            var roleCfg = GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(mInfo.roleType);
            GameObject prefab = Resources.Load(StringUtility.UTF8BytesToString(ref roleCfg.ModelResourcePath)) as GameObject;
            GameObject player = UnityEngine.Object.Instantiate(prefab, mInfo.position, Quaternion.identity) as GameObject;
            // The player is registered before the event fires, so handlers can already find it by
            // id.
            m_mapPlayer.Add(mInfo.id, player);

            if (campid != 0)
            {
                player.GetComponent<PlayerCtrl>().campId = campid;
            }

            if (On_PlayerInRoom != null)
            {
                On_PlayerInRoom(player);
            }

            // Robots get a child trigger capsule of radius 5 on the FightRange layer. With local
            // scale one and zero offset, the capsule is centred on the player and scales with the
            // player's transform. The kinematic Rigidbody lets the trigger report contacts without
            // physics moving it.
            if (isRobot)
            {
                player.tag = "RobotPlayer";
                GameObject rangeObj = new GameObject("RangeAc");
                rangeObj.AddComponent<CapsuleCollider>().isTrigger = true;
                rangeObj.GetComponent<CapsuleCollider>().radius = 5f;
                rangeObj.AddComponent<FightRange>();
                rangeObj.layer = LayerMask.NameToLayer("FightRange");
                rangeObj.transform.SetParent(player.transform);
                rangeObj.transform.localScale = Vector3.one;
                rangeObj.transform.localPosition = Vector3.zero;
                rangeObj.AddComponent<Rigidbody>().isKinematic = true;
                m_mapRobot.Add(mInfo.id, player);
            }

            return player;
        }

        /// <summary>
        /// Builds a copy of a pooled player prefab and adds nothing to any map. The role config's
        /// model path picks the pool type: Player1 maps to PLAYER_GIRL, Player2 to PLAYER_MAN,
        /// Player3 to PLAYER_76, and any other path also maps to PLAYER_GIRL.
        /// </summary>
        public GameObject GetPlayerFromPool(PlayerBaseInfo_Client mInfo, bool isRobot = false)
        {
            GameObject prefab = null;
            var roleCfg = GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(mInfo.roleType);
            string path = StringUtility.UTF8BytesToString(ref roleCfg.ModelResourcePath);
            switch (path)
            {
                case "Prefabs/Fight/Player1":
                    prefab = EffectPool.instance.getPrefabGoByType(ENMEFFECTTYPE.PLAYER_GIRL);
                    break;
                case "Prefabs/Fight/Player2":
                    prefab = EffectPool.instance.getPrefabGoByType(ENMEFFECTTYPE.PLAYER_MAN);
                    break;
                case "Prefabs/Fight/Player3":
                    prefab = EffectPool.instance.getPrefabGoByType(ENMEFFECTTYPE.PLAYER_76);
                    break;
                default:
                    prefab = EffectPool.instance.getPrefabGoByType(ENMEFFECTTYPE.PLAYER_GIRL);
                    break;
            }
            GameObject player = UnityEngine.Object.Instantiate(prefab, mInfo.position, Quaternion.identity) as GameObject;
            return player;
        }

        /// <summary>
        /// Keeps the first replay registered for an id; a duplicate is only logged and then
        /// ignored.
        /// </summary>
        public void AddReplay(ulong id, Replay m_replay)
        {
            if (m_mapReplay.ContainsKey(id))
            {
                Debug.LogError("SAME Key In mapPlayer");
                return;
            }
            m_mapReplay.Add(id, m_replay);
        }

        /// <summary>
        /// Follows the same first-wins rule as AddReplay, applied to robot info.
        /// </summary>
        public void AddRobotInfo(ulong uid, RobotInfo robotInfo)
        {
            if (m_mapRobotInfo.ContainsKey(uid))
            {
                Debug.LogError("SAME Key In mapPlayer");
                return;
            }
            m_mapRobotInfo.Add(uid, robotInfo);
        }

        /// <summary>
        /// Drops every registry entry without destroying the GameObjects or replay objects, which
        /// stay in the scene unless destroyed elsewhere.
        /// </summary>
        public void ClearMap()
        {
            m_mapPlayer.Clear();
            m_mapReplay.Clear();
            m_mapItem.Clear();
            m_mapRobot.Clear();
            m_mapRobotInfo.Clear();
        }

        /// <summary>
        /// Spawns a pickup for an item id. A uid already in m_mapItem is logged and ignored. The
        /// current game state chooses the prefab, which must already be in ResourceSystem's cache;
        /// if the lookup returns null, an error is logged and nothing spawns.
        /// </summary>
        public void OnBattleItemBuildNotify(int uid, Vector3 Pos)
        {
            GameObject existing;
            if (m_mapItem.TryGetValue(uid, out existing))
            {
                Debug.LogError("重复道具，id:" + uid);
                return;
            }

            string path = string.Empty;
            switch (GameKernel.Get<IGameState>().GetCurGameState())
            {
                // Both listed states use the same box prefab.
                case EnmGameState.GS_BATTLE_GONGCHANG:
                    path = "Prefabs/Fight/baoxiang";
                    break;
                case EnmGameState.GS_BATTLE_SENLIN:
                    path = "Prefabs/Fight/baoxiang";
                    break;
            }

            GameObject prefab = ResourceSystem.Instance.GetCachedGo(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("Null Prefab");
                return;
            }

            // The box lies with X at -90 and a random yaw between 0 and 180; for example, a roll
            // of 90 gives Euler(-90, 90, 0).
            GameObject item = UnityEngine.Object.Instantiate(prefab, Pos, Quaternion.Euler(new Vector3(-90f, UnityEngine.Random.Range(0f, 180f), 0f))) as GameObject;
            // Stores the uid on the PickedBox, so the pickup component carries the same id used as
            // this map key.
            item.GetComponent<PickedBox>().pickId = uid;
            if (itemContainer == null)
            {
                itemContainer = new GameObject("ItemContainer").GetComponent<Transform>();
            }
            item.transform.SetParent(itemContainer);
            m_mapItem.Add(uid, item);
        }

        /// <summary>
        /// Spawns a box that is not tracked: pickId is 0 and nothing is added to m_mapItem, so
        /// OnBattleItemDisAppearNotify cannot find it. The prefab path is fixed and does not depend
        /// on game state.
        /// </summary>
        public void OnBattleItemBuildNotify(Vector3 Pos)
        {
            string path = "Prefabs/Fight/baoxiang";
            GameObject prefab = ResourceSystem.Instance.GetCachedGo(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("Null Prefab");
                return;
            }

            GameObject item = UnityEngine.Object.Instantiate(prefab, Pos, Quaternion.Euler(new Vector3(-90f, UnityEngine.Random.Range(0f, 180f), 0f))) as GameObject;
            item.GetComponent<PickedBox>().pickId = 0;
            if (itemContainer == null)
            {
                itemContainer = new GameObject("ItemContainer").GetComponent<Transform>();
            }
            item.transform.SetParent(itemContainer);
        }

        /// <summary>
        /// Destroys the tracked item for uid; an unknown id does nothing.
        /// </summary>
        public void OnBattleItemDisAppearNotify(int uid)
        {
            GameObject item;
            if (m_mapItem.TryGetValue(uid, out item))
            {
                UnityEngine.Object.Destroy(item);
            }
        }

        /// <summary>
        /// Removes a player permanently. The replay object is destroyed first. The player then
        /// plays the death state, loses its status bar, damage tips and minimap point, is dropped
        /// from the player, robot and robot-info maps, and is destroyed. Unity defers Destroy to
        /// the end of the frame, so the component calls before it still act on a live object.
        /// </summary>
        public void OnChijiPlayerDieNotify(ulong uid)
        {
            Replay replay;
            if (m_mapReplay.TryGetValue(uid, out replay))
            {
                UnityEngine.Object.Destroy(replay.gameObject);
                m_mapReplay.Remove(uid);
            }

            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                PlayerAttribute attr = player.GetComponent<PlayerAttribute>();
                if (attr != null)
                {
                    attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, 0);
                }
                PlayerCtrl ctrl = player.GetComponent<PlayerCtrl>();
                // Runs the same death steps as OnPlayerDieNotify: DieStete set to 1,
                // OnDieParamChange(1) called, and DC disabled.
                ctrl.m_animator.SetInteger("DieStete", 1);
                ctrl.OnDieParamChange(1);
                ctrl.DC.enabled = false;
                player.GetComponent<StatusBar>().SetActive(false);
                player.GetComponent<TipsOfDamage>().ClearAllTips();
                if (UIComponent<UIFight>.HasInstance)
                {
                    // The minimap point is hidden first and then removed entirely.
                    UIComponent<UIFight>.Instance.m_mapctrl.OnPointActiveChange(player, false);
                    UIComponent<UIFight>.Instance.m_mapctrl.RemovePlayer(player);
                }
                m_mapPlayer.Remove(uid);
                m_mapRobot.Remove(uid);
                m_mapRobotInfo.Remove(uid);
                UnityEngine.Object.Destroy(player.gameObject);
            }
        }

        /// <summary>
        /// Applies a death that keeps the object and reports whether anything changed. It returns
        /// false for an unknown id, or when PlayerCtrl already reports death, so a repeated
        /// notification does nothing. It returns true after the death sequence runs. The object
        /// stays registered so OnPlayerRebornNotify can revive it.
        /// </summary>
        public bool OnPlayerDieNotify(ulong uid)
        {
            GameObject player;
            if (!m_mapPlayer.TryGetValue(uid, out player))
            {
                return false;
            }

            PlayerCtrl ctrl = player.GetComponent<PlayerCtrl>();
            if (ctrl.CheckIfPersonDie())
            {
                return false;
            }

            PlayerAttribute attr = player.GetComponent<PlayerAttribute>();
            if (attr != null)
            {
                attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, 0);
            }
            ctrl.m_animator.SetInteger("DieStete", 1);
            ctrl.OnDieParamChange(1);
            ctrl.DC.enabled = false;
            player.GetComponent<StatusBar>().SetActive(false);
            player.GetComponent<TipsOfDamage>().ClearAllTips();
            // Robots additionally get their scale reset to one and their AIBase notified of the
            // death.
            if (m_mapRobot.ContainsKey(uid))
            {
                player.transform.localScale = Vector3.one;
                player.GetComponent<AIBase>().OnPersonDie();
            }
            // The minimap point is only hidden here; OnPlayerRebornNotify shows it again.
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.m_mapctrl.OnPointActiveChange(player, false);
            }
            return true;
        }

        /// <summary>
        /// Routes an operation record to the Replay registered for its user_id; records for ids
        /// without a replay are dropped.
        /// </summary>
        public void OnPlayerOperNotify(CSRecordData _data)
        {
            Replay replay;
            if (m_mapReplay.TryGetValue(_data.user_id, out replay))
            {
                replay.GetOperFromServer(_data);
            }
        }

        /// <summary>
        /// Applies one damage event. The target's HP is set to the absolute curHp value, not
        /// reduced by the damage amount. Floating damage numbers appear only when the local player
        /// is the caster or the target. Any of the five status flags adds the damage as a buff,
        /// creating a BuffManager first if it is missing. The caster's bullet count is then synced
        /// even if the target id is unknown.
        /// </summary>
        public void OnPlayerDamageNotify(ulong uid, ulong casterId, DamageInfo damage, int curHp, int casterBullet)
        {
            // The local player's id decides whether damage tips show, whether the GS_CHIJI hook
            // runs, and whether the caster's bullet count is synced.
            ulong myUid = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                PlayerAttribute attr = player.GetComponent<PlayerAttribute>();
                if (attr != null)
                {
                    attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, curHp);
                }

                if (casterId == myUid || uid == myUid)
                {
                    if (player.GetComponent<TipsOfDamage>() == null)
                    {
                        player.AddComponent<TipsOfDamage>();
                    }
                    // For example, isCrit true with DamageHp 120 shows "120" as a CRIT tip.
                    TipsType tipsType = damage.isCrit ? TipsType.CRIT : TipsType.NORMAL;
                    player.GetComponent<TipsOfDamage>().CreateDamageTip(damage.DamageHp.ToString(), tipsType);
                }

                // The caster id goes to the battle system only when the local player is hit during
                // GS_CHIJI.
                if (uid == myUid && GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_CHIJI)
                {
                    GameKernel.Get<IBattlesys>().dealWithChijiDamage(casterId, false);
                }

                if (damage.isBlind || damage.isBurn || damage.isConfuse || damage.isIce || damage.isStun)
                {
                    BuffManager buffManager = player.GetComponent<BuffManager>();
                    if (buffManager == null)
                    {
                        buffManager = player.AddComponent<BuffManager>();
                    }
                    buffManager.AddBuff(damage);
                }
            }

            // When the caster is the local player, its bullet count is not overwritten by
            // casterBullet.
            if (casterId != myUid)
            {
                GameObject caster;
                if (m_mapPlayer.TryGetValue(casterId, out caster))
                {
                    PlayerAttribute casterAttr = caster.GetComponent<PlayerAttribute>();
                    if (casterAttr != null)
                    {
                        casterAttr.SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT, casterBullet);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the PlayerAttribute name, or an empty string when the id is unknown or the
        /// object has no PlayerAttribute.
        /// </summary>
        public string GetPlayerName(ulong uid)
        {
            string name = string.Empty;
            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player) && player.GetComponent<PlayerAttribute>() != null)
            {
                name = player.GetComponent<PlayerAttribute>().Name;
            }
            return name;
        }

        /// <summary>
        /// Revives a registered player at Pos. HP returns to final max HP, DieStete and Die reset
        /// to 0, PlayerCtrl.OnReborn is called, and the minimap point is shown again. Unknown ids
        /// are ignored.
        /// </summary>
        public void OnPlayerRebornNotify(ulong uid, Vector3 Pos)
        {
            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                PlayerAttribute attr = player.GetComponent<PlayerAttribute>();
                if (attr != null)
                {
                    attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, attr.GetFinalMaxHp());
                }
                PlayerCtrl ctrl = player.GetComponent<PlayerCtrl>();
                ctrl.m_animator.SetInteger("DieStete", 0);
                ctrl.Die = 0;
                ctrl.OnReborn();
                player.transform.position = Pos;
                if (player.GetComponent<PlayerAttribute>() != null)
                {
                    int maxHp = player.GetComponent<PlayerAttribute>().GetFinalMaxHp();
                    player.GetComponent<PlayerAttribute>().SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, maxHp);
                }
                if (UIComponent<UIFight>.HasInstance)
                {
                    UIComponent<UIFight>.Instance.m_mapctrl.OnPointActiveChange(player, true);
                }
            }
        }

        /// <summary>
        /// Adds a configured buff to another player; the local player's own id is skipped. The id
        /// and level are cast to uint for the config lookup, so a negative value such as -1 becomes
        /// 4294967295. A BuffManager is attached first if it is missing.
        /// </summary>
        public void OnPlayerAddBuffNotify(ulong uid, int buffId, int buffLevel)
        {
            if (uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                return;
            }

            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                if (player.GetComponent<BuffManager>() == null)
                {
                    player.AddComponent<BuffManager>();
                }
                XX_cont.BuffInfo buffInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo((uint)buffId, (uint)buffLevel);
                player.GetComponent<BuffManager>().AddBuff(buffInfo);
            }
        }

        /// <summary>
        /// Sets one attribute, using m_info.name as the numeric ROLE_ATTR_TYPE value. Unlike the
        /// other handlers, this one requires a PlayerAttribute on the object.
        /// </summary>
        public void OnPlayerAttrChange(ulong uid, AttrInfo m_info)
        {
            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                PlayerAttribute attr = player.GetComponent<PlayerAttribute>();
                attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_info.name, m_info.AttrValue);
            }
        }

        /// <summary>
        /// Adds the skill through SkillManager, which must be present, and adds a level label only
        /// when a StatusBar exists.
        /// </summary>
        public void OnSkillChange(ulong uid, int SkillId)
        {
            GameObject player;
            if (m_mapPlayer.TryGetValue(uid, out player))
            {
                player.GetComponent<SkillManager>().AddSkill(SkillId);
                if (player.GetComponent<StatusBar>() != null)
                {
                    player.GetComponent<StatusBar>().AddLevelLabel();
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, so any change a caller makes alters this registry.
        /// </summary>
        public Dictionary<ulong, GameObject> GetPlayerMap()
        {
            return m_mapPlayer;
        }
    }
}
