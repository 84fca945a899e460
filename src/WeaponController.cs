/*
 * Drives a character's weapon muzzle effects and fires projectiles from them, and applies
 * weapon-related skills on attack and on damage. InitWeapon must run first: it resolves the parent
 * object, its PlayerCtrl, PlayerAttribute and damage-tip component, and allocates a four-slot
 * muzzle array. SetArmsType destroys the old muzzle objects, creates one per weapon count for the
 * chosen numeric type, then JusticeMulTexiaoRotation moves the extra muzzles and shows or hides
 * turret objects to match. MakeAttack reads the same armsType and ArmsNum to pull projectiles from
 * EffectPool at each muzzle and calls DoOnAttack per projectile; DoOnCalculateDamage edits a
 * damage record in place, and DoFenlie spawns split bullets.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;
using XX_cont;
using System;

//枚举 武器特效类型
public enum WeaponEffecttype
{
    /// <summary>
    /// While m_type is NONE, SetArmsType treats the weapon as having no muzzle objects and skips
    /// destroying any.
    /// </summary>
    WeaponEffecttype_NONE=0,
    WeaponEffecttype_Huoqiang,         //火枪标准类型
    WeaponEffecttype_Penzi,            //喷子
    WeaponEffecttype_Bullet,           //子弹标准类型
    WeaponEffecttype_MAX
}

public class WeaponController : MonoBehaviour
{
    /// <summary>
    /// Set by SetArmsType: 5 gives Bullet, 9 gives Huoqiang, 8 and 10 to 14 give Penzi; StopTexiao
    /// only acts on Huoqiang and Bullet.
    /// </summary>
    public WeaponEffecttype m_type;     //武器类型
    /// <summary>
    /// Number of muzzles, from 1 to 4 in practice: m_Particles has four slots and
    /// JusticeMulTexiaoRotation and MakeAttack only lay out counts 1 to 4.
    /// </summary>
    public int ArmsNum;               //选择武器数量
    /// <summary>
    /// Numeric weapon id read by SetArmsType, MakeAttack and DoFenlie; only 5 and 8 to 14 create
    /// muzzles or fire.
    /// </summary>
    public int armsType;

    public PlayerCtrl pc;
    /// <summary>
    /// Slot i is the particle effect of muzzle i; projectiles copy their start position and heading
    /// from it, so slots 0 to ArmsNum-1 must be filled before MakeAttack.
    /// </summary>
    ParticleSystem[] m_Particles;
    public GameObject playerGo;


    /// <summary>
    /// Three objects hidden or shown through their scale: index 0 for counts 2 and 4, indexes 1 and
    /// 2 for counts 3 and 4.
    /// </summary>
    public GameObject[] Jiqirens;                    //自动炮台
    /// <summary>
    /// Played in MakeAttack with the same index pattern used to show Jiqirens.
    /// </summary>
    public Animator[] JiqirenAnimators;

    /// <summary>
    /// True when the parent object is tagged "Player"; only then does the heal in
    /// DoOnCalculateDamage show a tip.
    /// </summary>
    bool isPlayer;
    /// <summary>
    /// Rolled once per fired projectile in DoOnAttack; duplicates are allowed and each entry rolls
    /// on its own.
    /// </summary>
    private List<SkillInfo> SkillOnAttack = new List<SkillInfo>();
    /// <summary>
    /// Walked in DoOnCalculateDamage for each damage calculation.
    /// </summary>
    private List<SkillInfo> SkillOnCalculateDamage = new List<SkillInfo>();
    private List<SkillInfo> SkillOnHit = new List<SkillInfo>();
    /// <summary>
    /// DoFenlie does nothing while this is null; its SkillPara2 goes into each split bullet's
    /// FenlieInfo.
    /// </summary>
    public SkillInfo fenlieSkillInfo;
    /// <summary>
    /// Optional; its SkillID picks which status flag DoOnCalculateDamage may set, with SkillPara1
    /// as the chance.
    /// </summary>
    public SkillInfo ArmsSkillInfo;
    PlayerAttribute m_attr;
    TipsOfDamage m_tipUI;
    /// <summary>
    /// Set only through the SetArmsType overload that takes an EquipInfo; types 11 to 14 read its
    /// RangeParam1 and RangeParam2 on every shot.
    /// </summary>
    private EquipInfo CurBulletInfo;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before any other method here; assumes this object has a parent that carries
    /// PlayerAttribute.
    /// </summary>
    public void InitWeapon()
    {
        // Resetting to NONE keeps the next SetArmsType from destroying muzzles that were never
        // created.
        m_type = WeaponEffecttype.WeaponEffecttype_NONE;
        ArmsNum = 1;

        playerGo = gameObject.transform.parent.gameObject;
        // Four slots, one per possible muzzle.
        m_Particles = new ParticleSystem[4];


        pc = this.GetComponentInParent<PlayerCtrl>();
        m_attr = playerGo.GetComponent<PlayerAttribute>();
        isPlayer = playerGo.CompareTag("Player");

        m_tipUI = playerGo.GetComponent<TipsOfDamage>();
        // Adds the tip component when missing, so m_tipUI is non-null after this runs.
        if (m_tipUI == null)
        {
            m_tipUI = playerGo.AddComponent<TipsOfDamage>();
        }
    }

    //设置 武器数量
    public void SetArmsNum(int num)
    {
        // The rebuild destroys the new ArmsNum minus one muzzles, which matches the old count only
        // when num is one above it; e.g. going from 2 to 3 destroys slots 0 and 1, then creates
        // three.
        ArmsNum = num;
        SetArmsType(armsType, true);
    }

    public void AddSkillOnAttack(SkillInfo info)
    {
        SkillOnAttack.Add(info);
    }
    public void AddSkillOnCalculateDamage(SkillInfo info)
    {
        SkillOnCalculateDamage.Add(info);
    }

    public void SetArmsSkillInfo(SkillInfo info)
    {
        ArmsSkillInfo = info;
    }

    /// <summary>
    /// Rebuilds all muzzles for weapon type Type using the current ArmsNum; ifLessOne lowers the
    /// destroy count by one for SetArmsNum.
    /// </summary>
    public void SetArmsType(int Type, bool ifLessOne = false)
    {

        //删除上次武器特性
        if (m_type != WeaponEffecttype.WeaponEffecttype_NONE)
        {
            int ii = 0;
            // With ifLessOne false this destroys slots 0 to ArmsNum-1, i.e. the muzzles created at
            // the same count.
            for (; ii < ArmsNum - (ifLessOne ? 1 : 0); ii++)
            {
                Destroy(m_Particles[ii].gameObject);
            }
        }
        // Stored before the switch so MakeAttack and DoFenlie dispatch on the new value.
        armsType = Type;
        switch (armsType)
        {
            // Each muzzle is instantiated from the cached prefab, parented to this weapon and
            // given the same local pose; JusticeMulTexiaoRotation later moves slots 1 to 3.
            case 5:
                //从内存中读取prefab
                GameObject go = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/nanqiang_gongji") as GameObject;
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject curentgo = Instantiate(go, gameObject.transform.position, Quaternion.identity) as GameObject;

                    // Parenting comes first so the scale, position and rotation set next are
                    // relative to this weapon.
                    curentgo.transform.SetParent(transform.transform);
                    curentgo.transform.localScale = Vector3.one;
                    curentgo.transform.localPosition = new Vector3(-0.07f, -1f, -0.77f);
                    curentgo.transform.localRotation = Quaternion.identity;
                    m_Particles[i] = curentgo.GetComponent<ParticleSystem>();
                }
                // Bullet family, so StopTexiao will stop these effects.
                m_type = WeaponEffecttype.WeaponEffecttype_Bullet;
                break;
            case 8:


                //从内存中读取prefab
                go = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/nanqiang_gongji_penzi") as GameObject;
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject curentgo = Instantiate(go, gameObject.transform.position, Quaternion.identity) as GameObject;
                    curentgo.transform.SetParent(transform.transform);
                    curentgo.transform.localScale = Vector3.one;
                    curentgo.transform.localPosition = new Vector3(-0.02f, -0.07f, -0.643f);
                    curentgo.transform.localRotation = Quaternion.identity;
                    m_Particles[i] = curentgo.GetComponent<ParticleSystem>();
                }
                // Penzi family: StopTexiao leaves these effects running.
                m_type = WeaponEffecttype.WeaponEffecttype_Penzi;
                break;
            // Flame muzzles sit at the weapon origin with no offset.
            case 9:
                //从内存中读取prefab
                go = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/penhuo") as GameObject;
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject curentgo = Instantiate(go, gameObject.transform.position, Quaternion.identity) as GameObject;
                    curentgo.transform.SetParent(transform.transform);
                    curentgo.transform.localScale = Vector3.one;
                    curentgo.transform.localPosition = Vector3.zero;
                    curentgo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    m_Particles[i] = curentgo.GetComponent<ParticleSystem>();
                }
                // Huoqiang family, stopped by StopTexiao along with Bullet.
                m_type = WeaponEffecttype.WeaponEffecttype_Huoqiang;
                break;

            // Same Penzi family and projectile as type 8 in MakeAttack, but with its own muzzle
            // prefab and offset.
            case 10:
                //从内存中读取prefab
                go = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/bullet_ice") as GameObject;
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject curentgo = Instantiate(go, gameObject.transform.position, Quaternion.identity) as GameObject;
                    curentgo.transform.SetParent(transform.transform);
                    curentgo.transform.localScale = Vector3.one;
                    curentgo.transform.localRotation = Quaternion.Euler(0.0f, 0, 0);

                    m_Particles[i] = curentgo.GetComponent<ParticleSystem>();

                    curentgo.transform.localPosition = new Vector3(-0.06f, -0.07f, 0.1f);

                }
                m_type = WeaponEffecttype.WeaponEffecttype_Penzi;
                break;
            // Types 11 to 14 share one muzzle prefab; the projectile kind for each is picked in
            // MakeAttack.
            case 11:
            case 12:
            case 13:
            case 14:
                //从内存中读取prefab
                go = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/texiao_kong") as GameObject;
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject curentgo = Instantiate(go, gameObject.transform.position, Quaternion.identity) as GameObject;
                    curentgo.transform.SetParent(transform.transform);
                    curentgo.transform.localScale = Vector3.one;
                    curentgo.transform.localRotation = Quaternion.Euler(0.0f, 0, 0);

                    m_Particles[i] = curentgo.GetComponent<ParticleSystem>();

                    curentgo.transform.localPosition = new Vector3(-0.06f, -0.07f, 0.1f);

                }
                m_type = WeaponEffecttype.WeaponEffecttype_Penzi;
                break;

        }

        // Runs last because it repositions slots 1 to 3, which must already exist.
        JusticeMulTexiaoRotation();

    }
    /// <summary>
    /// Stores the equip info before rebuilding so types 11 to 14 have range values when they fire;
    /// the rebuild uses the full destroy count.
    /// </summary>
    public void SetArmsType(int Type, EquipInfo equipInfo)
    {
        CurBulletInfo = equipInfo;
        SetArmsType(Type);
    }

    /// <summary>
    /// 射击状态中 给几子弹调整位置与旋转
    /// </summary>
    void JusticeMulTexiaoRotation()
    {


        // Slot 0 is never moved. Count 2 turns slot 1 to face backward at 180 degrees; count 3
        // turns slots 1 and 2 to the sides at +90 and -90; count 4 puts slots 1 and 3 on the sides
        // and slot 2 behind.
        switch (ArmsNum)
        {

            case 1:
                // Zero scale hides a turret while leaving it active.
                Jiqirens[0].transform.localScale = Vector3.zero;
                Jiqirens[1].transform.localScale = Vector3.zero;
                Jiqirens[2].transform.localScale = Vector3.zero;
                break;
            case 2:
                Jiqirens[0].transform.localScale = Vector3.one;
                Jiqirens[1].transform.localScale = Vector3.zero;
                Jiqirens[2].transform.localScale = Vector3.zero;

                m_Particles[1].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                m_Particles[1].transform.localPosition = new Vector3(-0.06f, -0.07f, -1.57f);
                break;
            case 3:
                Jiqirens[0].transform.localScale = Vector3.zero;
                Jiqirens[1].transform.localScale = Vector3.one;
                Jiqirens[2].transform.localScale = Vector3.one;

                m_Particles[1].transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                m_Particles[2].transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
                m_Particles[1].transform.localPosition = new Vector3(1.09f, -0.07f, -0.86f);
                m_Particles[2].transform.localPosition = new Vector3(-1.12f, -0.07f, -0.86f);

       
                break;
            case 4:
                Jiqirens[0].transform.localScale = Vector3.one;
                Jiqirens[1].transform.localScale = Vector3.one;
                Jiqirens[2].transform.localScale = Vector3.one;

                m_Particles[1].transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                m_Particles[3].transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
                m_Particles[1].transform.localPosition = new Vector3(1.09f, -0.07f, -0.86f);
                m_Particles[3].transform.localPosition = new Vector3(-1.12f, -0.07f, -0.86f);

                m_Particles[2].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                m_Particles[2].transform.localPosition = new Vector3(-0.06f, -0.07f, -1.57f);
                break;
            // Any other count leaves muzzles in the pose they were created with.
            default:
                break;


        }
    }

    /// <summary>
    /// Halts the muzzle effects, but only for the Huoqiang and Bullet families; Penzi effects keep
    /// playing.
    /// </summary>
    public void StopTexiao()
    {
        if (m_type == WeaponEffecttype.WeaponEffecttype_Huoqiang || m_type == WeaponEffecttype.WeaponEffecttype_Bullet)
        {
            for (int i = 0; i < ArmsNum; i++)
            {
                m_Particles[i].Stop();
            }
        }
    }

    /// <summary>
    /// Starts the attack animation, plays turret attacks for the current count, then fires one
    /// projectile per muzzle according to armsType.
    /// </summary>
    public void MakeAttack(Vector3 rotation)
    {

        pc.m_animator.SetInteger("Atk", 1);

        //判断攻击数量
        switch (ArmsNum)
        {
            // Same count-to-turret mapping as JusticeMulTexiaoRotation, so only visible turrets
            // animate.
            case 1:
                break;
            case 2:

                JiqirenAnimators[0].Play("Feixingqi_Atk");
                break;
            case 3:

                JiqirenAnimators[1].Play("Feixingqi_Atk");
                JiqirenAnimators[2].Play("Feixingqi_Atk");
                break;
            case 4:
                JiqirenAnimators[0].Play("Feixingqi_Atk");
                JiqirenAnimators[1].Play("Feixingqi_Atk");
                JiqirenAnimators[2].Play("Feixingqi_Atk");
                break;
            default:
                break;
        }

        switch (armsType)
        {
            // The slot 0 projectile starts at the weapon's own position and only slot 0 plays its
            // particle; other slots spawn at their muzzle.
            case 5:
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.BULLET);
                    // An empty pool skips both the projectile and its DoOnAttack roll for that
                    // muzzle.
                    if (go != null)
                    {
                        if (i == 0)
                        {
                            m_Particles[i].Play();
                            go.transform.position = this.transform.position; 
                        }
                        else
                        {
                            go.transform.position = new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z);
                        }
                        go.transform.rotation = m_Particles[i].transform.rotation;
                        go.GetComponent<Bullet>().Initbullet(go.transform.rotation.eulerAngles, playerGo, 1f, ENMEFFECTTYPE.BULLET);

                        DoOnAttack(i);
                    }
                }
                AudioSystem.Instance.Play("Audio/Gun", this.transform.position, 1f);
                break;
            case 8:

                for (int i = 0; i < ArmsNum; i++)
                {

                    // A playing effect is stopped and played again so each shot restarts the
                    // burst.
                    if (!m_Particles[i].isPlaying)
                    {
                        m_Particles[i].Play();
                    }
                    else
                    {
                        m_Particles[i].Stop();
                        m_Particles[i].Play();
                    }
                    GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.SANDAN);
                    if (go != null)
                    {
                        go.transform.position = new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z);
                        go.transform.rotation = m_Particles[i].transform.rotation;
                        go.GetComponent<Bullet>().Initbullet(go.transform.rotation.eulerAngles, playerGo, 0.2f, ENMEFFECTTYPE.SANDAN);

                        DoOnAttack(i);
                    }
                }
                AudioSystem.Instance.Play("Audio/sandan", this.transform.position, 1f);
                break;
            case 9:

                for (int i = 0; i < ArmsNum; i++)
                {

                    // Type 9 only starts the effect when idle, so a running flame is not
                    // restarted; this case plays no sound.
                    if (!m_Particles[i].isPlaying)
                    {
                        m_Particles[i].Play();
                    }
                    GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.PENHUO);
                    if (go != null)
                    {
                        go.transform.position = new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z);
                        go.transform.rotation = m_Particles[i].transform.rotation;
                        go.GetComponent<Bullet>().Initbullet(go.transform.rotation.eulerAngles, playerGo, 0.15f, ENMEFFECTTYPE.PENHUO);
                        DoOnAttack(i);
                    }
                }


                break;
            case 10:

                for (int i = 0; i < ArmsNum; i++)
                {

                    if (!m_Particles[i].isPlaying)
                    {
                        m_Particles[i].Play();
                    }
                    else
                    {
                        m_Particles[i].Stop();
                        m_Particles[i].Play();
                    }
                    GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.SANDAN);
                    if (go != null)
                    {
                        go.transform.position = new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z);
                        go.transform.rotation = m_Particles[i].transform.rotation;
                        go.GetComponent<Bullet>().Initbullet(go.transform.rotation.eulerAngles, playerGo, 0.2f, ENMEFFECTTYPE.SANDAN);
                        DoOnAttack(i);
                    }
                }
                AudioSystem.Instance.Play("Audio/sandan", this.transform.position, 1f);
                break;
            // Types 11 to 14 spawn at the muzzle through GetBulletInstial and take their range
            // values from CurBulletInfo; only type 12 passes true to InitSpeBullet.
            case 11:
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject go = EffectPool.instance.GetBulletInstial(ENMEFFECTTYPE.BLIND_BULLET, new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z));
                    if (go != null)
                    {
                        go.transform.rotation = m_Particles[i].transform.rotation;
                        // Only this type resets the projectile's scale.
                        go.transform.localScale = Vector3.one;

                        go.GetComponent<Bullet>().InitSpeBullet(go.transform.rotation.eulerAngles, playerGo, CurBulletInfo.RangeParam1, ENMEFFECTTYPE.BLIND_BULLET, CurBulletInfo.RangeParam2, false, null);

                        DoOnAttack(i);
                    }
                }
                AudioSystem.Instance.Play("Audio/blindball", this.transform.position, 0.8f);
                break;
            case 12:
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject go = EffectPool.instance.GetBulletInstial(ENMEFFECTTYPE.BURN_BULLET, new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z));
                    if (go != null)
                    {
                        go.transform.rotation = m_Particles[i].transform.rotation;

                        go.GetComponent<Bullet>().InitSpeBullet(go.transform.rotation.eulerAngles, playerGo, CurBulletInfo.RangeParam1, ENMEFFECTTYPE.BURN_BULLET, CurBulletInfo.RangeParam2, true, null);
                        DoOnAttack(i);
                    }
                }

                AudioSystem.Instance.Play("Audio/FireBall", this.transform.position, 1f);
                break;
            case 13:
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject go = EffectPool.instance.GetBulletInstial(ENMEFFECTTYPE.STUN_BULLET, new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z));
                    if (go != null)
                    {
                        go.transform.rotation = m_Particles[i].transform.rotation;

                        go.GetComponent<Bullet>().InitSpeBullet(go.transform.rotation.eulerAngles, playerGo, CurBulletInfo.RangeParam1,ENMEFFECTTYPE.STUN_BULLET, CurBulletInfo.RangeParam2, false, null);
                        DoOnAttack(i);
                    }
                }

                AudioSystem.Instance.Play("Audio/mabiball", this.transform.position, 1f);
                break;
            case 14:
                for (int i = 0; i < ArmsNum; i++)
                {
                    GameObject go = EffectPool.instance.GetBulletInstial(ENMEFFECTTYPE.HUNLUAN_BULLET, new Vector3(m_Particles[i].transform.position.x, m_Particles[i].transform.position.y, m_Particles[i].transform.position.z));
                    if (go != null)
                    {
                        go.transform.rotation = m_Particles[i].transform.rotation;

                        go.GetComponent<Bullet>().InitSpeBullet(go.transform.rotation.eulerAngles, playerGo, CurBulletInfo.RangeParam1,ENMEFFECTTYPE.HUNLUAN_BULLET, CurBulletInfo.RangeParam2, false, null);
                        DoOnAttack(i);
                    }
                }

                AudioSystem.Instance.Play("Audio/hunluandan", this.transform.position, 0.8f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rolls each on-attack skill once for the projectile fired from muzzle Index, releasing the
    /// matched skill through PlayerCtrl.
    /// </summary>
    public void DoOnAttack(int Index)
    {
        //不是玩家 不触发
        if (pc.gameObject.CompareTag("OtherPlayer")) return;

        switch (ArmsNum)
        {
            case 0:
                break;
            case 1:
                break;
            // With three muzzles the indexes 0, 1, 2 are passed on as 0, 2, 3, so 1 is never sent
            // for this count.
            case 3:
                if (Index == 1)
                    Index = 2;
                else if (Index == 2)
                    Index = 3;
                break;
            case 4:
                break;
        }

        // SkillPara1 is the chance in 0 to 1; ids 5, 17 and 18 release with last argument 3, 1 and
        // 2, other ids do nothing. The first vector carries Index and the list position i.
        for (int i = 0; i < SkillOnAttack.Count; i++)
        {
            switch (SkillOnAttack[i].SkillID)
            {
                case 5:
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < SkillOnAttack[i].SkillPara1)
                        {
                            pc.ReleaseSkill(new Vector3(Index, i, i), Vector3.one, 3);
                        }
                    }
                    break;
                case 17:
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < SkillOnAttack[i].SkillPara1)
                        {
                            pc.ReleaseSkill(new Vector3(Index, i, i), Vector3.one, 1);
                        }

                    }
                    break;
                case 18:
                    {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < SkillOnAttack[i].SkillPara1)
                        {
                            pc.ReleaseSkill(new Vector3(Index, i, i), Vector3.one, 2);
                        }

                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Runs skill effects on a damage record passed by ref, so its changes reach the caller; the
    /// OtherPlayer tag is checked on this object.
    /// </summary>
    public void DoOnCalculateDamage(ref EVBEZA.DamageInfo info)
    {
        if (this.CompareTag("OtherPlayer")) return;
        for (int i = 0; i < SkillOnCalculateDamage.Count; i++)
        {
            switch (SkillOnCalculateDamage[i].SkillID)
            {
                case 15:
                    // Heals a share of the damage, truncated: 200 damage with SkillPara1 0.1 heals
                    // 20, and 30 damage at 0.05 gives 1.5, which becomes 1.
                    int temp = (int)(info.DamageHp * SkillOnCalculateDamage[i].SkillPara1);
                    int hpCur = (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
                    // The new HP is current plus heal, with no cap applied here.
                    m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, temp + hpCur);
                    if (m_tipUI != null && isPlayer)
                    {
                        m_tipUI.CreateDamageTip(temp.ToString(), TipsType.HEAL);
                    }
                    break;
                default:
                    break;
            }
        }
        // At most one status flag can be set per call, picked by SkillID; flags are only set to
        // true, never cleared.
        if (ArmsSkillInfo != null)
        {
            switch (ArmsSkillInfo.SkillID)
            {
                case 19:
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < ArmsSkillInfo.SkillPara1)
                    { info.isBlind = true; }
                    break;
                case 20:
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < ArmsSkillInfo.SkillPara1)
                    { info.isBurn = true; }
                    break;
                case 22:
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < ArmsSkillInfo.SkillPara1)
                    { info.isConfuse = true; }
                    break;
                case 21:
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < ArmsSkillInfo.SkillPara1)
                    { info.isStun = true; }
                    break;
                case 3:
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < ArmsSkillInfo.SkillPara1)
                    { info.isIce = true; }
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// Spawns two extra bullets at pos for weapon type 5 only; any other type does nothing.
    /// </summary>
    public void DoFenlie(Vector3 pos, float EulerAngelsY, GameObject go = null)
    {
        if (fenlieSkillInfo == null)
        {
            return;
        }
        GameObject go0;
        int i;
        switch (armsType)
        {
            case 5:
                for (i = 1; i < 3; i++)
                {

                    go0 = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.BULLET);
                    if (go0 != null)
                    {
                        go0.transform.position = pos;
                        // i of 1 and 2 give yaw 120 plus EulerAngelsY and 240 plus EulerAngelsY;
                        // with EulerAngelsY 30 the bullets head at 150 and 270.
                        go0.transform.rotation = Quaternion.Euler(new Vector3(0, 120 * i + EulerAngelsY, 0));
                        // FenlieInfo carries SkillPara2 and the go argument into each split
                        // bullet.
                        go0.GetComponent<Bullet>().Initbullet(go0.transform.rotation.eulerAngles, playerGo, 1f, ENMEFFECTTYPE.BULLET,new FenlieInfo(fenlieSkillInfo.SkillPara2,go));
                    }
                }
                break;
            default:
                break;

        }
    }

}
