/*
 * Keeps one queue of reusable GameObjects per ENMEFFECTTYPE (bullets, effects, pickups and player
 * models), so callers can reuse instances instead of instantiating each time. Creating the
 * singleton, through the instance getter or InitialEffectPool, calls InitBulletPool for each of
 * the 25 listed types. That call loads the prefab from Resources via GetResourcePathByType, makes
 * an empty queue, registers it in m_mapPool and, for seven types, pre-creates a few instances
 * hidden at zero scale. GetbulletFrompool dequeues an instance or, when the queue is empty,
 * creates one through Initialbullet and dequeues it at once; RecycleBullet parks it far off and
 * enqueues it again. getPrefabGoByType and getPoolByType map a type to its prefab field and its
 * queue field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源池，管理子弹等效果的对象
/// </summary>
public class EffectPool : MonoBehaviour {
    /// <summary>
    /// Singleton backing field, set only by the instance getter or by InitialEffectPool, both of
    /// which create a new GameObject named EffectPool to host the component.
    /// </summary>
    private static EffectPool _instance;
    /// <summary>
    /// One queue per effect type, each given a new empty queue in InitBulletPool; until that runs
    /// for a type, its field is null and getPoolByType returns null for it. Queued objects are idle
    /// instances: pre-created ones have zero scale, and recycled ones sit at (-999,-999,-999).
    /// </summary>
    public Queue<GameObject> BulletPool;
    public Queue<GameObject> BombPool;
    public Queue<GameObject> HuojianPool;
    public Queue<GameObject> GUAngshuPool;
    public Queue<GameObject> SandanPool;
    public Queue<GameObject> MingZhongPool;
    public Queue<GameObject> penhouPool;
    public Queue<GameObject> jingyanqiuPool;
    public Queue<GameObject> LongjuanPool;
    public Queue<GameObject> FenliedanPool;

    public Queue<GameObject> BlindBulletPool;
    public Queue<GameObject> BurnBulletPool;
    public Queue<GameObject> StunBulletPool;
    public Queue<GameObject> ConfuseBulletPool;

    public Queue<GameObject> ShengjiGuangshuPool;

    /// <summary>
    /// These five pools and the player pools below start empty and fill only through fetches and
    /// recycling. RecycleBullet deactivates AttrUp, Blood and Demon objects on return but not
    /// Yiliaobao or Dilei ones.
    /// </summary>
    public Queue<GameObject> YiliaobaoPool;
    public Queue<GameObject> DileiPool;
    public Queue<GameObject> AttrUpPool;
    public Queue<GameObject> BloodPool;
    public Queue<GameObject> DemonPool;

    /// <summary>
    /// Player model pools use the same fetch and recycle path as effects, and InitBulletPool
    /// pre-creates none of them.
    /// </summary>
    public Queue<GameObject> PLAYER_76_Pool;
    public Queue<GameObject> PLAYER_MAN_Pool;
    public Queue<GameObject> PLAYER_GIRL_Pool;

    public Queue<GameObject> FISH_HUOJIAN_POOL;
    public Queue<GameObject> ICE_BOMB_POOL;


    /// <summary>
    /// Prefab for each type, loaded by InitBulletPool from the path GetResourcePathByType gives. It
    /// stays null if Resources.Load finds nothing or the asset is not a GameObject, and then no
    /// instances are pre-created for that type.
    /// </summary>
    private GameObject PrefabBullet;
    private GameObject PrefabBomb;
    private GameObject PrefabHuojian;
    private GameObject PrefabGuangshu;
    private GameObject PrefabSandan;
    private GameObject PrefabMingzhong;
    private GameObject Prefabpenhuo;
    private GameObject PrefabJingyanqiu;
    private GameObject PrefabLongjuan;
    private GameObject PrefabFenliedan;

    /// <summary>
    /// Public prefab fields are also overwritten by InitBulletPool with its Resources.Load result,
    /// so a value assigned beforehand does not survive initialisation.
    /// </summary>
    public GameObject PrefabBlindBullet;
    public GameObject PrefabBurnBullet;
    public GameObject PrefabStunBullet;
    public GameObject PrefabConfuseBullet;

    public GameObject PrefabShengjiGuangshu;

    public GameObject PrefabYiliaobao;
    public GameObject PrefabDilei;
    public GameObject PrefabAttrUp;
    public GameObject PrefabBlood;
    public GameObject PrefabDemon;


    public GameObject PrefabPLAYER_76;
    public GameObject PrefabPLAYER_MAN;
    public GameObject PrefabPLAYER_GIRL;

    public GameObject PrefabFISH_HUOJIAN;
    public GameObject PrefabICE_BOMB;

    //父物体用来存放所有子弹
    Transform EffectParent;

    //定义存储效果的字典
    private Dictionary<ENMEFFECTTYPE, Queue<GameObject>> m_mapPool = new Dictionary<ENMEFFECTTYPE, Queue<GameObject>>();

    /// <summary>
    /// Lazily creates the pool on first access: a new GameObject gets an EffectPool component, and
    /// InitBulletPool runs for each type in turn. Later accesses return the cached component.
    /// InitBulletPool registers queues with Dictionary.Add, which throws on a repeated key, so each
    /// type may appear only once in this list.
    /// </summary>
    public static EffectPool instance {
        get {
            if (_instance == null) {
                //如果不存在则创建子弹资源池
                GameObject obj = new GameObject("EffectPool");
                _instance = obj.AddComponent<EffectPool>();
                // The first access pays for loading every prefab and instantiating the prewarmed
                // objects, which comes to 32 (10+3+3+3+3+5+5) when all seven prewarmed prefabs
                // load.
                _instance.InitBulletPool(ENMEFFECTTYPE.BULLET);
                _instance.InitBulletPool(ENMEFFECTTYPE.BOMB);
                _instance.InitBulletPool(ENMEFFECTTYPE.HUOJIAN);
                _instance.InitBulletPool(ENMEFFECTTYPE.GUANGSHU);
                _instance.InitBulletPool(ENMEFFECTTYPE.SANDAN);
                _instance.InitBulletPool(ENMEFFECTTYPE.MINGZHONG);
                _instance.InitBulletPool(ENMEFFECTTYPE.PENHUO);
                _instance.InitBulletPool(ENMEFFECTTYPE.JINGYANQIU);
                _instance.InitBulletPool(ENMEFFECTTYPE.LONGJUANFENG);
                _instance.InitBulletPool(ENMEFFECTTYPE.FENLIEDAN);

                _instance.InitBulletPool(ENMEFFECTTYPE.BLIND_BULLET);
                _instance.InitBulletPool(ENMEFFECTTYPE.BURN_BULLET);
                _instance.InitBulletPool(ENMEFFECTTYPE.STUN_BULLET);
                _instance.InitBulletPool(ENMEFFECTTYPE.HUNLUAN_BULLET);

                _instance.InitBulletPool(ENMEFFECTTYPE.SHENGJI_GUANGSHU);

                _instance.InitBulletPool(ENMEFFECTTYPE.YILIAOBAO);
                _instance.InitBulletPool(ENMEFFECTTYPE.DILEI);
                _instance.InitBulletPool(ENMEFFECTTYPE.ATTR_UP);
                _instance.InitBulletPool(ENMEFFECTTYPE.BLOOD);
                _instance.InitBulletPool(ENMEFFECTTYPE.DEMON);

                // The order of these calls does not matter: each one touches only its own type's
                // fields and queue, apart from creating the shared parent on the first call.
                _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_76);
                _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_GIRL);
                _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_MAN);

                _instance.InitBulletPool(ENMEFFECTTYPE.ICE_BOMB);
                _instance.InitBulletPool(ENMEFFECTTYPE.FISH_HUOJIAN);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs the same creation sequence as the instance getter but returns nothing, so calling it
    /// early moves the prefab loading and prewarming cost to a chosen moment. If the instance
    /// already exists, it does nothing.
    /// </summary>
    public static void InitialEffectPool() {
        if (_instance == null) {
            //如果不存在则创建子弹资源池
            GameObject obj = new GameObject("EffectPool");
            _instance = obj.AddComponent<EffectPool>();
            _instance.InitBulletPool(ENMEFFECTTYPE.BULLET);
            _instance.InitBulletPool(ENMEFFECTTYPE.BOMB);
            _instance.InitBulletPool(ENMEFFECTTYPE.HUOJIAN);
            _instance.InitBulletPool(ENMEFFECTTYPE.GUANGSHU);
            _instance.InitBulletPool(ENMEFFECTTYPE.SANDAN);
            _instance.InitBulletPool(ENMEFFECTTYPE.MINGZHONG);
            _instance.InitBulletPool(ENMEFFECTTYPE.PENHUO);
            _instance.InitBulletPool(ENMEFFECTTYPE.JINGYANQIU);
            _instance.InitBulletPool(ENMEFFECTTYPE.LONGJUANFENG);
            _instance.InitBulletPool(ENMEFFECTTYPE.FENLIEDAN);

            _instance.InitBulletPool(ENMEFFECTTYPE.BLIND_BULLET);
            _instance.InitBulletPool(ENMEFFECTTYPE.BURN_BULLET);
            _instance.InitBulletPool(ENMEFFECTTYPE.STUN_BULLET);
            _instance.InitBulletPool(ENMEFFECTTYPE.HUNLUAN_BULLET);

            _instance.InitBulletPool(ENMEFFECTTYPE.SHENGJI_GUANGSHU);

            _instance.InitBulletPool(ENMEFFECTTYPE.YILIAOBAO);
            _instance.InitBulletPool(ENMEFFECTTYPE.DILEI);
            _instance.InitBulletPool(ENMEFFECTTYPE.ATTR_UP);
            _instance.InitBulletPool(ENMEFFECTTYPE.BLOOD);
            _instance.InitBulletPool(ENMEFFECTTYPE.DEMON);

            _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_76);
            _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_GIRL);
            _instance.InitBulletPool(ENMEFFECTTYPE.PLAYER_MAN);

            _instance.InitBulletPool(ENMEFFECTTYPE.ICE_BOMB);
            _instance.InitBulletPool(ENMEFFECTTYPE.FISH_HUOJIAN);
        }
    }

    //初始化子弹数量
    void Initialbullet(ENMEFFECTTYPE Type) {
        // Creates one pooled instance at the prefab's own position and queues it, then parents it
        // under EffectParent and shrinks it to zero scale so it stays invisible while idle.
        // getPrefabGoByType must return a loaded prefab for the type, and InitBulletPool must
        // already have created the queue.
        GameObject g = null;
        g = Instantiate(getPrefabGoByType(Type)) as GameObject;//根据注认位置生成子弹
        getPoolByType(Type).Enqueue(g);
        g.transform.parent = EffectParent;
        g.transform.localScale = Vector3.zero;//将大小设置为0
    }


    /// <summary>
    /// Same as the overload above, but places the new instance at pos, so an object created by the
    /// positioned GetbulletFrompool starts where the caller asked.
    /// </summary>
    void Initialbullet(ENMEFFECTTYPE Type, Vector3 pos) {
        GameObject g = null;
        g = Instantiate(getPrefabGoByType(Type), pos, Quaternion.identity) as GameObject;//根据指定位置生成子弹
        getPoolByType(Type).Enqueue(g);
        g.transform.parent = EffectParent;
        g.transform.localScale = Vector3.zero;//将大小设置为0
    }

    /// <summary>
    /// 获取子弹
    /// </summary>
    /// <returns></returns>
    public GameObject GetbulletFrompool(ENMEFFECTTYPE Type) {
        // Either path ends with one object taken out of the queue: an idle one if any is waiting,
        // otherwise a new one created and dequeued straight away. An empty pool therefore grows by
        // one object per call rather than by a batch, and its count stays at zero after the
        // fallback path.
        GameObject bullet = null;

        //当有可用的对象时直接获取
        if (getPoolByType(Type).Count > 0) {
            // A dequeued object may still have zero scale from Initialbullet, or whatever scale it
            // had when it was recycled; the scale is reset to one below either way.
            bullet = getPoolByType(Type).Dequeue();
        }

        else {
            // The new instance is queued by Initialbullet and then dequeued below, so the queue
            // stays the single place objects are handed out from.
            Initialbullet(Type);
            //在获取一次
            if (getPoolByType(Type).Count > 0) {
                bullet = getPoolByType(Type).Dequeue();
            }
        }
        //恢复大小
        bullet.transform.localScale = Vector3.one;
        return bullet;
    }

    /// <summary>
    /// Positioned variant. pos is applied only when the queue is empty and a new instance is
    /// created. A reused object keeps its current position, which is (-999,-999,-999) if it came
    /// back through RecycleBullet, so callers set the position themselves when they need it.
    /// </summary>
    public GameObject GetbulletFrompool(ENMEFFECTTYPE Type, Vector3 pos) {
        GameObject bullet = null;

        //当有可用的对象时直接获取
        if (getPoolByType(Type).Count > 0) {
            bullet = getPoolByType(Type).Dequeue();
        }

        else {
            Initialbullet(Type, pos);
            //在获取一次
            if (getPoolByType(Type).Count > 0) {
                bullet = getPoolByType(Type).Dequeue();
            }
        }
        // Unit scale is set on both reused and new objects, since idle pre-created ones were
        // shrunk to zero.
        bullet.transform.localScale = Vector3.one;
        return bullet;
    }

    /// <summary>
    /// 初始化子弹
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public GameObject GetBulletInstial(ENMEFFECTTYPE Type, Vector3 pos) {
        // Creates an instance at pos outside the pool: nothing is queued, and the scale is left as
        // the prefab has it. Passing the result to RecycleBullet later adds it to that type's
        // queue, so the pool can also grow this way.
        GameObject g = null;
        g = Instantiate(getPrefabGoByType(Type), pos, Quaternion.identity) as GameObject;//根据指定位置生成子弹
        g.transform.parent = EffectParent;
        return g;
    }

    //回收子弹
    public void RecycleBullet(GameObject obj, ENMEFFECTTYPE Type) {
        // Only these five types are deactivated on return. Every other type stays active and is
        // hidden only by being moved far away, so its own components keep running while it is
        // parked. GetbulletFrompool does not call SetActive, so callers reusing one of these five
        // must reactivate it themselves.
        if (Type == ENMEFFECTTYPE.ATTR_UP || Type == ENMEFFECTTYPE.BLOOD
            || Type == ENMEFFECTTYPE.DEMON || Type == ENMEFFECTTYPE.SHENGJI_GUANGSHU || Type == ENMEFFECTTYPE.GUANGSHU) {
            obj.SetActive(false);
        }
        // Parks the object at (-999,-999,-999) and reparents it under EffectParent, undoing any
        // parenting done while it was in use. Scale is not changed here; GetbulletFrompool
        // restores it on the next fetch.
        obj.transform.position = new Vector3(-999, -999, -999);
        obj.transform.SetParent(EffectParent);
        // Type must match the object's prefab, or the object lands in another type's queue and is
        // later handed out as that type. Recycling the same object twice queues it twice.
        getPoolByType(Type).Enqueue(obj);
    }


    /// <summary>
    /// Shows a MINGZHONG effect at pos. It fetches an instance through the singleton, moves it,
    /// plays its particle system and calls EffectGensui.Init with 1, the type and null. The pooled
    /// prefab must therefore carry both a ParticleSystem and an EffectGensui component.
    /// </summary>
    public void initMingzhong(Vector3 pos) {
        GameObject g = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.MINGZHONG);
        if (g != null) {
            g.transform.position = pos;
            g.particleSystem.Play();
            // This scale is set after GetbulletFrompool applied unit scale. The pool does not keep
            // it, so the next fetch of this object resets it to one.
            g.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            g.GetComponent<EffectGensui>().Init(1, ENMEFFECTTYPE.MINGZHONG, null);
        }
    }

    #region 按类型获取数据
    /// <summary>
    /// Maps a type to its prefab field through a switch; a type without a case returns null. The
    /// value is also null until InitBulletPool has loaded that type, and Instantiate rejects a null
    /// original, so Initialbullet and GetBulletInstial need the type loaded first.
    /// </summary>
    public GameObject getPrefabGoByType(ENMEFFECTTYPE type) {
        GameObject useGo = null;
        switch (type) {
            case ENMEFFECTTYPE.BULLET:
                useGo = PrefabBullet;
                break;
            case ENMEFFECTTYPE.BOMB:
                useGo = PrefabBomb;
                break;
            case ENMEFFECTTYPE.HUOJIAN:
                useGo = PrefabHuojian;
                break;
            case ENMEFFECTTYPE.GUANGSHU:
                useGo = PrefabGuangshu;
                break;
            case ENMEFFECTTYPE.SANDAN:
                useGo = PrefabSandan;
                break;
            case ENMEFFECTTYPE.MINGZHONG:
                useGo = PrefabMingzhong;
                break;
            case ENMEFFECTTYPE.PENHUO:
                useGo = Prefabpenhuo;
                break;
            case ENMEFFECTTYPE.JINGYANQIU:
                useGo = PrefabJingyanqiu;
                break;
            case ENMEFFECTTYPE.LONGJUANFENG:
                useGo = PrefabLongjuan;
                break;
            case ENMEFFECTTYPE.FENLIEDAN:
                useGo = PrefabFenliedan;
                break;
            case ENMEFFECTTYPE.BLIND_BULLET:
                useGo = PrefabBlindBullet;
                break;
            case ENMEFFECTTYPE.BURN_BULLET:
                useGo = PrefabBurnBullet;
                break;
            case ENMEFFECTTYPE.STUN_BULLET:
                useGo = PrefabStunBullet;
                break;
            case ENMEFFECTTYPE.HUNLUAN_BULLET:
                useGo = PrefabConfuseBullet;
                break;

            case ENMEFFECTTYPE.SHENGJI_GUANGSHU:
                useGo = PrefabShengjiGuangshu;
                break;

            case ENMEFFECTTYPE.YILIAOBAO:
                useGo = PrefabYiliaobao;
                break;

            case ENMEFFECTTYPE.DILEI:
                useGo = PrefabDilei;
                break;

            case ENMEFFECTTYPE.ATTR_UP:
                useGo = PrefabAttrUp;
                break;

            case ENMEFFECTTYPE.BLOOD:
                useGo = PrefabBlood;
                break;

            case ENMEFFECTTYPE.DEMON:
                useGo = PrefabDemon;
                break;

            case ENMEFFECTTYPE.PLAYER_76:
                useGo = PrefabPLAYER_76;
                break;

            case ENMEFFECTTYPE.PLAYER_MAN:
                useGo = PrefabPLAYER_MAN;
                break;

            case ENMEFFECTTYPE.PLAYER_GIRL:
                useGo = PrefabPLAYER_GIRL;
                break;

            case ENMEFFECTTYPE.ICE_BOMB:
                useGo = PrefabICE_BOMB;
                break;

            case ENMEFFECTTYPE.FISH_HUOJIAN:
                useGo = PrefabFISH_HUOJIAN;
                break;

        }
        return useGo;
    }

    /// <summary>
    /// Maps a type to its queue field in the same way. Types without a case, or types not yet
    /// initialised, give null. GetbulletFrompool, Initialbullet and RecycleBullet all use the
    /// result directly, so InitBulletPool must run for a type before any fetch or recycle of it.
    /// </summary>
    public Queue<GameObject> getPoolByType(ENMEFFECTTYPE type) {
        Queue<GameObject> useBulletPool = null;
        switch (type) {
            case ENMEFFECTTYPE.BULLET:
                useBulletPool = BulletPool;
                break;
            case ENMEFFECTTYPE.BOMB:
                useBulletPool = BombPool;
                break;
            case ENMEFFECTTYPE.HUOJIAN:
                useBulletPool = HuojianPool;
                break;
            case ENMEFFECTTYPE.GUANGSHU:
                useBulletPool = GUAngshuPool;
                break;
            case ENMEFFECTTYPE.SANDAN:
                useBulletPool = SandanPool;
                break;
            case ENMEFFECTTYPE.MINGZHONG:
                useBulletPool = MingZhongPool;
                break;
            case ENMEFFECTTYPE.PENHUO:
                useBulletPool = penhouPool;
                break;
            case ENMEFFECTTYPE.JINGYANQIU:
                useBulletPool = jingyanqiuPool;
                break;
            case ENMEFFECTTYPE.LONGJUANFENG:
                useBulletPool = LongjuanPool;
                break;
            case ENMEFFECTTYPE.FENLIEDAN:
                useBulletPool = FenliedanPool;
                break;
            case ENMEFFECTTYPE.BLIND_BULLET:
                useBulletPool = BlindBulletPool;
                break;
            case ENMEFFECTTYPE.BURN_BULLET:
                useBulletPool = BurnBulletPool;
                break;
            case ENMEFFECTTYPE.STUN_BULLET:
                useBulletPool = StunBulletPool;
                break;
            case ENMEFFECTTYPE.HUNLUAN_BULLET:
                useBulletPool = ConfuseBulletPool;
                break;
            case ENMEFFECTTYPE.SHENGJI_GUANGSHU:
                useBulletPool = ShengjiGuangshuPool;
                break;

            case ENMEFFECTTYPE.YILIAOBAO:
                useBulletPool = YiliaobaoPool;
                break;

            case ENMEFFECTTYPE.DILEI:
                useBulletPool = DileiPool;
                break;

            case ENMEFFECTTYPE.ATTR_UP:
                useBulletPool = AttrUpPool;
                break;

            case ENMEFFECTTYPE.BLOOD:
                useBulletPool = BloodPool;
                break;

            case ENMEFFECTTYPE.DEMON:
                useBulletPool = DemonPool;
                break;

            case ENMEFFECTTYPE.PLAYER_76:
                useBulletPool = PLAYER_76_Pool;
                break;

            case ENMEFFECTTYPE.PLAYER_MAN:
                useBulletPool = PLAYER_MAN_Pool;
                break;

            case ENMEFFECTTYPE.PLAYER_GIRL:
                useBulletPool = PLAYER_GIRL_Pool;
                break;

            case ENMEFFECTTYPE.ICE_BOMB:
                useBulletPool = ICE_BOMB_POOL;
                break;

            case ENMEFFECTTYPE.FISH_HUOJIAN:
                useBulletPool = FISH_HUOJIAN_POOL;
                break;
        }

        return useBulletPool;
    }

    /// <summary>
    /// Returns the Resources-relative path, without extension, of each type's prefab;
    /// InitBulletPool passes it to Resources.Load. A type without a case gets string.Empty.
    /// </summary>
    public string GetResourcePathByType(ENMEFFECTTYPE type) {
        string path = string.Empty;
        switch (type) {
            case ENMEFFECTTYPE.BULLET:
                path = "Prefabs/Fight/bullet";
                break;
            case ENMEFFECTTYPE.BOMB:
                path = "Prefabs/Fight/grenade";
                break;
            case ENMEFFECTTYPE.HUOJIAN:
                path = "Prefabs/Fight/huojian";
                break;
            case ENMEFFECTTYPE.GUANGSHU:
                path = "Prefabs/Fight/guangshu";
                break;
            case ENMEFFECTTYPE.SANDAN:
                path = "Prefabs/Fight/SandanDamage";
                break;
            case ENMEFFECTTYPE.MINGZHONG:
                path = "Prefabs/Fight/mingzhong";
                break;
            case ENMEFFECTTYPE.PENHUO:
                path = "Prefabs/Fight/penhuoDamage";
                break;
            case ENMEFFECTTYPE.JINGYANQIU:
                path = "Prefabs/Fight/jingyanqiu";
                break;
            case ENMEFFECTTYPE.LONGJUANFENG:
                path = "Prefabs/Fight/Texiao/huolongjuan";
                break;
            case ENMEFFECTTYPE.FENLIEDAN:
                path = "Prefabs/Fight/quedingshiyong/fenliedan";
                break;
            case ENMEFFECTTYPE.BLIND_BULLET:
                path = "Prefabs/Fight/BlindBall";
                break;
            case ENMEFFECTTYPE.BURN_BULLET:
                path = "Prefabs/Fight/FireBall";
                break;
            case ENMEFFECTTYPE.STUN_BULLET:
                path = "Prefabs/Fight/StunBall";
                break;
            case ENMEFFECTTYPE.HUNLUAN_BULLET:
                path = "Prefabs/Fight/hunluanBall";
                break;

            case ENMEFFECTTYPE.SHENGJI_GUANGSHU:
                path = "Prefabs/Fight/quedingshiyong/shengjitexiao";
                break;

            case ENMEFFECTTYPE.YILIAOBAO:
                path = "Prefabs/Fight/Box/yiliaoxiang";
                break;

            case ENMEFFECTTYPE.DILEI:
                path = "Prefabs/Fight/dilei";
                break;

            case ENMEFFECTTYPE.ATTR_UP:
                path = "Prefabs/Fight/Texiao/fx_up";
                break;

            case ENMEFFECTTYPE.BLOOD:
                path = "Prefabs/Fight/Texiao/skill_blood";
                break;

            case ENMEFFECTTYPE.DEMON:
                path = "Prefabs/Fight/Texiao/skill_demon";
                break;

            // The three player types map to Player3, Player2 and Player1 respectively, so the file
            // number does not follow the order of the enum names.
            case ENMEFFECTTYPE.PLAYER_76:
                path = "Prefabs/Fight/Player3";
                break;

            case ENMEFFECTTYPE.PLAYER_MAN:
                path = "Prefabs/Fight/Player2";
                break;

            case ENMEFFECTTYPE.PLAYER_GIRL:
                path = "Prefabs/Fight/Player1";
                break;

            case ENMEFFECTTYPE.FISH_HUOJIAN:
                path = "Prefabs/Fight/fish_huojian";
                break;

            case ENMEFFECTTYPE.ICE_BOMB:
                path = "Prefabs/Fight/ice_bomb";
                break;

        }

        return path;
    }

    #endregion

    /// <summary>
    /// Sets up one type. It loads the prefab, replaces the queue field with a new empty queue and
    /// registers that queue in m_mapPool, then, for seven types, pre-creates instances if the
    /// prefab loaded. Dictionary.Add throws on an existing key, so a second call for the same type
    /// fails after the prefab and queue fields have already been replaced. A type with no case does
    /// nothing beyond making sure the parent exists.
    /// </summary>
    public void InitBulletPool(ENMEFFECTTYPE Type) {
        // EffectParent is created on the first call, before any Initialbullet runs, so pre-created
        // objects always get a parent. It is a separate root GameObject, not a child of the
        // EffectPool object.
        if (EffectParent == null) {
            EffectParent = new GameObject("Bulletparent").transform;
        }
        switch (Type) {
            case ENMEFFECTTYPE.BULLET:
                PrefabBullet = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                BulletPool = new Queue<GameObject>();
                m_mapPool.Add(Type, BulletPool);
                if (PrefabBullet != null) {
                    //初始化子弹
                    for (int i = 0; i < 10; i++) {
                        // Ten bullets are pre-created, the largest prewarm count. Once they are
                        // all out, each further fetch without a matching recycle creates one more.
                        Initialbullet(Type);
                    }
                }

                break;
            case ENMEFFECTTYPE.BOMB:
                PrefabBomb = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                BombPool = new Queue<GameObject>();
                m_mapPool.Add(Type, BombPool);
                if (PrefabBomb != null) {
                    //初始化手雷
                    for (int i = 0; i < 3; i++) {
                        Initialbullet(Type);
                    }
                }
                break;
            case ENMEFFECTTYPE.HUOJIAN:
                PrefabHuojian = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                HuojianPool = new Queue<GameObject>();
                m_mapPool.Add(Type, HuojianPool);
                if (PrefabHuojian != null) {
                    // HUOJIAN, SANDAN and MINGZHONG each start with three instances, like BOMB.
                    for (int i = 0; i < 3; i++) {
                        Initialbullet(Type);
                    }
                }
                break;
            case ENMEFFECTTYPE.GUANGSHU:
                PrefabGuangshu = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                GUAngshuPool = new Queue<GameObject>();
                m_mapPool.Add(Type, GUAngshuPool);
                // GUANGSHU gets a prefab and an empty queue but no prewarmed instances, so its
                // first fetch instantiates. The same holds for every case below from LONGJUANFENG
                // on.
                break;
            case ENMEFFECTTYPE.SANDAN:
                PrefabSandan = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                SandanPool = new Queue<GameObject>();
                m_mapPool.Add(Type, SandanPool);
                if (PrefabSandan != null) {
                    for (int i = 0; i < 3; i++) {
                        Initialbullet(Type);
                    }
                }
                break;
            case ENMEFFECTTYPE.MINGZHONG:
                PrefabMingzhong = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                MingZhongPool = new Queue<GameObject>();
                m_mapPool.Add(Type, MingZhongPool);
                if (PrefabMingzhong != null) {
                    for (int i = 0; i < 3; i++) {
                        Initialbullet(Type);
                    }
                }
                break;

            case ENMEFFECTTYPE.PENHUO:
                Prefabpenhuo = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                penhouPool = new Queue<GameObject>();
                m_mapPool.Add(Type, penhouPool);
                if (Prefabpenhuo != null) {
                    // PENHUO and JINGYANQIU each start with five instances.
                    for (int i = 0; i < 5; i++) {
                        Initialbullet(Type);
                    }
                }
                break;
            case ENMEFFECTTYPE.JINGYANQIU:
                PrefabJingyanqiu = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                jingyanqiuPool = new Queue<GameObject>();
                m_mapPool.Add(Type, jingyanqiuPool);
                if (PrefabJingyanqiu != null) {
                    for (int i = 0; i < 5; i++) {
                        Initialbullet(Type);
                    }
                }
                break;
            case ENMEFFECTTYPE.LONGJUANFENG:
                PrefabLongjuan = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                LongjuanPool = new Queue<GameObject>();
                m_mapPool.Add(Type, LongjuanPool);
                break;

            case ENMEFFECTTYPE.FENLIEDAN:
                PrefabFenliedan = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                FenliedanPool = new Queue<GameObject>();
                m_mapPool.Add(Type, FenliedanPool);
                break;

            case ENMEFFECTTYPE.BLIND_BULLET:
                PrefabBlindBullet = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                BlindBulletPool = new Queue<GameObject>();
                m_mapPool.Add(Type, BlindBulletPool);
                break;

            case ENMEFFECTTYPE.BURN_BULLET:
                PrefabBurnBullet = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                BurnBulletPool = new Queue<GameObject>();
                m_mapPool.Add(Type, BurnBulletPool);
                break;

            case ENMEFFECTTYPE.STUN_BULLET:
                PrefabStunBullet = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                StunBulletPool = new Queue<GameObject>();
                m_mapPool.Add(Type, StunBulletPool);
                break;

            case ENMEFFECTTYPE.HUNLUAN_BULLET:
                PrefabConfuseBullet = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                ConfuseBulletPool = new Queue<GameObject>();
                m_mapPool.Add(Type, ConfuseBulletPool);
                break;

            case ENMEFFECTTYPE.SHENGJI_GUANGSHU:
                PrefabShengjiGuangshu = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                ShengjiGuangshuPool = new Queue<GameObject>();
                m_mapPool.Add(Type, ShengjiGuangshuPool);
                break;

            case ENMEFFECTTYPE.YILIAOBAO:
                PrefabYiliaobao = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                YiliaobaoPool = new Queue<GameObject>();
                m_mapPool.Add(Type, YiliaobaoPool);
                break;

            case ENMEFFECTTYPE.DILEI:
                PrefabDilei = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                DileiPool = new Queue<GameObject>();
                m_mapPool.Add(Type, DileiPool);
                break;

            case ENMEFFECTTYPE.ATTR_UP:
                PrefabAttrUp = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                AttrUpPool = new Queue<GameObject>();
                m_mapPool.Add(Type, AttrUpPool);
                break;

            case ENMEFFECTTYPE.BLOOD:
                PrefabBlood = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                BloodPool = new Queue<GameObject>();
                m_mapPool.Add(Type, BloodPool);
                break;

            case ENMEFFECTTYPE.DEMON:
                PrefabDemon = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                DemonPool = new Queue<GameObject>();
                m_mapPool.Add(Type, DemonPool);
                break;

            case ENMEFFECTTYPE.PLAYER_76:
                PrefabPLAYER_76 = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                PLAYER_76_Pool = new Queue<GameObject>();
                m_mapPool.Add(Type, PLAYER_76_Pool);
                break;

            case ENMEFFECTTYPE.PLAYER_MAN:
                PrefabPLAYER_MAN = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                PLAYER_MAN_Pool = new Queue<GameObject>();
                m_mapPool.Add(Type, PLAYER_MAN_Pool);
                break;

            case ENMEFFECTTYPE.PLAYER_GIRL:
                PrefabPLAYER_GIRL = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                PLAYER_GIRL_Pool = new Queue<GameObject>();
                m_mapPool.Add(Type, PLAYER_GIRL_Pool);
                break;

            case ENMEFFECTTYPE.ICE_BOMB:
                PrefabICE_BOMB = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                ICE_BOMB_POOL = new Queue<GameObject>();
                m_mapPool.Add(Type, ICE_BOMB_POOL);
                break;

            case ENMEFFECTTYPE.FISH_HUOJIAN:
                PrefabFISH_HUOJIAN = Resources.Load(GetResourcePathByType(Type)) as GameObject;
                FISH_HUOJIAN_POOL = new Queue<GameObject>();
                m_mapPool.Add(Type, FISH_HUOJIAN_POOL);
                break;
        }
    }
}
