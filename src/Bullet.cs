/*
 * Moves a shot forward each frame, recycles it when its lifetime runs out and handles trigger
 * contacts: on walls some shot types split, and on fighters it applies knockback, splitting and
 * skill damage. Initbullet or InitSpeBullet must run first to set the caster, its weapon
 * controller, the speed and the lifetime. A FenlieInfo marks a split piece and fixes its life at
 * 0.3 s. HasDamageGoList limits each fighter collider to one hit per shot. DoRecycle destroys the
 * status-effect types and resets the rest before returning them to EffectPool.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;
using System.Collections.Generic;
using System.Linq;

public class Bullet : MonoBehaviour {

    public Vector3 Rotation = Vector3.zero;
    public GameObject Caster;
    float speed;
    float RemainTime;
    float ChixuTime;
    bool isEnquue;
    /// <summary>
    /// With isNeedBlink set, the trigger stays off for AttackCd seconds and then on for 0.1 s, in
    /// turn, so contacts are only detected during short windows.
    /// </summary>
    public float AttackCd = 0.1f;
    float CurAttacktime;
    float CurTriggerOntime;
    List<GameObject> HasDamageGoList;
    ENMEFFECTTYPE type;
    WeaponController m_wCtrl;
    public FenlieInfo m_fenlieInfo;
     bool ifFenlie;
    bool TriggerOn;
    bool isNeedBlink;
    BoxCollider trigger;
	void Start() {
    }
	
	// Update is called once per frame
	void Update () {
	    // A speed of 0 means the bullet is idle or recycled, so it neither moves nor ages.
	    if (speed != 0)
        {
            transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
            RemainTime -= Time.deltaTime;
            // Recycling sets speed to 0, so this branch stops after the first expiry.
            if (RemainTime < 0)
            {
                DoRecycle();
            }
        }
        if (isNeedBlink)
        {
            if (null == trigger)
            {
                trigger = GetComponent<BoxCollider>();
            }
            if (!TriggerOn)
            {
                // CurAttacktime starts at 0 on a fresh component, so the first trigger window
                // opens on the first frame.
                CurAttacktime -= Time.deltaTime;
                if (CurAttacktime <= 0)
                {
                    trigger.enabled = true;
                    CurTriggerOntime = 0.1f;
                    TriggerOn = true;
                }
            }
            else
            {
                CurTriggerOntime -= Time.deltaTime;
                if (CurTriggerOntime <= 0)
                {
                    trigger.enabled = false;
                    CurAttacktime = AttackCd;
                    TriggerOn = false;
                }
            }
        }
	}
    /// <summary>
    /// Sets up a standard shot at fixed speed 17. Cas must have a PlayerCtrl. The hit list is
    /// created once and reused across pool cycles.
    /// </summary>
    public void Initbullet(Vector3 Rotation, GameObject Cas, float KRemainTime, ENMEFFECTTYPE ktype, FenlieInfo fenliInfo = null)
    {
        if (null == HasDamageGoList)
        {
            HasDamageGoList = new List<GameObject>();
        }
        this.Rotation = Rotation.normalized;
        Caster = Cas;
        m_wCtrl = Cas.GetComponent<PlayerCtrl>().m_weaponCtrl;
        speed = 17f;
        RemainTime = KRemainTime;
        type = ktype;
        m_fenlieInfo = fenliInfo;
        if (fenliInfo != null)
        {
            // Split pieces always live 0.3 s, whatever KRemainTime was passed.
            RemainTime = 0.3f;
        }
    }
    public void InitSpeBullet(Vector3 Rotation, GameObject Cas, float KRemainTime, ENMEFFECTTYPE ktype,float kspeed, bool kisNeedBlink,FenlieInfo fenliInfo = null)
    {
        if (null == HasDamageGoList)
        {
            HasDamageGoList = new List<GameObject>();
        }
        this.Rotation = Rotation.normalized;
        Caster = Cas;
        m_wCtrl = Cas.GetComponent<PlayerCtrl>().m_weaponCtrl;
        speed =kspeed;
        RemainTime = KRemainTime;
        type = ktype;
        m_fenlieInfo = fenliInfo;
        if (fenliInfo != null)
        {
            RemainTime = 0.3f;
        }
        isNeedBlink = kisNeedBlink;
    }
    void OnTriggerEnter(Collider _aother)
    {
        if (null == Caster)
        {
            return;
        }
        // On a wall, only original BULLET and BLIND_BULLET shots split. BULLET also shows the hit
        // effect and recycles, while BLIND_BULLET keeps flying. Split pieces ignore walls.
        if (_aother.gameObject.layer == LayerMask.NameToLayer("Wall") || _aother.gameObject.layer == LayerMask.NameToLayer("BombWall"))
        {
            if (type == ENMEFFECTTYPE.BULLET || type == ENMEFFECTTYPE.BLIND_BULLET)
            {
                if (m_fenlieInfo == null)
                {
                    m_wCtrl.DoFenlie(transform.position, transform.localRotation.eulerAngles.y);
                    if (type == ENMEFFECTTYPE.BULLET)
                    {
                        EffectPool.instance.initMingzhong(transform.position);
                        DoRecycle();
                    }
                }
            }
        }
        else if (_aother.gameObject.layer == LayerMask.NameToLayer("DC") && Caster.transform != _aother.transform.parent)
        {
            // In Paiwei battles, hits on the caster's own camp are ignored.
            if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
            {
                if (Caster.GetComponent<PlayerCtrl>().campId == _aother.transform.parent.gameObject.GetComponent<PlayerCtrl>().campId)
                {
                    return;
                }
            }
            if (speed == 0)
            {
                return;
            }
            //分裂炸弹碰撞不伤害施法者，防止炸伤自己计算多次伤害
            if (m_fenlieInfo != null && m_fenlieInfo.FenlieCast == _aother.transform.parent.gameObject)
            {
                return;
            }
            //对碰到的物体只造成一次伤害
            if (HasDamageGoList.Contains(_aother.gameObject))
            {
                return;
            }
            HasDamageGoList.Add(_aother.gameObject);
            // Knockback strength depends on the shot type: 0.35 for SANDAN and STUN_BULLET, 0.2
            // for BULLET, and 0.1 for BLIND_BULLET and BURN_BULLET.
            if (type == ENMEFFECTTYPE.SANDAN || type == ENMEFFECTTYPE.STUN_BULLET)
            {
                _aother.transform.parent.GetComponent<PlayerCtrl>().OnHitBack(transform.position, 0.35f);
            }
            else if (type == ENMEFFECTTYPE.BULLET)
            {
                _aother.transform.parent.GetComponent<PlayerCtrl>().OnHitBack(transform.position, 0.2f);
                EffectPool.instance.initMingzhong(_aother.transform.position);
            }
            else if (type == ENMEFFECTTYPE.BLIND_BULLET || type == ENMEFFECTTYPE.BURN_BULLET)
            {
                _aother.transform.parent.GetComponent<PlayerCtrl>().OnHitBack(transform.position, 0.1f);
                EffectPool.instance.initMingzhong(_aother.transform.position);
            }
            // Original shots split at the hit point, passing the struck fighter to DoFenlie, and
            // deal normal skill damage. Split pieces deal damage scaled by FenlieInfo.Scale.
            if (m_fenlieInfo == null)
            {
                m_wCtrl.DoFenlie(transform.position, transform.localRotation.eulerAngles.y, _aother.transform.parent.gameObject);
                GameKernel.Get<ISkillsys>().OnSkillDamageCalculate(Caster, _aother.transform.parent.gameObject);
            }
            else
            {
                GameKernel.Get<ISkillsys>().OnSkillDamageCalculateFenlie(Caster, _aother.transform.parent.gameObject, m_fenlieInfo.Scale);

            }
            if (type == ENMEFFECTTYPE.BULLET)
            {

                DoRecycle();
            }

        }

    }
    /// <summary>
    /// Status-effect bullet types are destroyed rather than pooled. Other types are reset to zero
    /// speed, zero lifetime and zero scale, with an empty hit list, so the next Init call starts
    /// fresh.
    /// </summary>
    public void DoRecycle()
    {
        if (type == ENMEFFECTTYPE.BLIND_BULLET || type == ENMEFFECTTYPE.STUN_BULLET || type == ENMEFFECTTYPE.BURN_BULLET || type == ENMEFFECTTYPE.HUNLUAN_BULLET)
        {
            Destroy(this.gameObject); 
            return;
        }
        m_fenlieInfo = null;
        RemainTime = 0;
        speed = 0;
        transform.localScale = Vector3.zero;
        HasDamageGoList.Clear();
        EffectPool.instance.RecycleBullet(gameObject, type);
    }
}
