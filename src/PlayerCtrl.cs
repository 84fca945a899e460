/*
 * Drives one character: per-frame movement, automatic firing against a bullet counter, reloading,
 * timed spawn requests, skill range previews and release, death, rebirth and toggling of cosmetic
 * parts. Input methods (SetMoveparam, setAtkparam, setSkillparam) only store direction and state
 * fields, and Update acts on them each frame. The GameObject tag picks the path: "Player" is moved
 * through the CharacterController, while "RobotPlayer" and "OtherPlayer" only get their
 * NavMeshAgent speed and facing set. Cooldown, move speed, reload time and refill interval are
 * computed from PlayerAttribute in InitLocalAttr and recomputed in OnPlayerAttributChange. Once
 * BeginRecorder has run, state changes are pushed to the Recorder as AnimatorData commands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;

public class PlayerCtrl : MonoBehaviour
{
    /// <summary>
    /// Callback type handed to the Recorder; BeginRecorder stores it in m_PassCmdFunc on first use
    /// only.
    /// </summary>
    public delegate void OnRecorderSendMsg(CSRecordData _data);   
    //Recorder And Replay
    Recorder m_recorder;
    /// <summary>
    /// Created by BeginReplay; OnDie clears its commands and shanshuo resumes it after rebirth.
    /// </summary>
    Replay m_replay;

    public Vector3 Mubiao = Vector3.zero;       //目标对象

	/// <summary>
	/// 1 means firing: Update shoots each time curAttackCd lapses and scales movement by 0.7; any
	/// other value stops shooting.
	/// </summary>
	public int AtkType = 0;                   //攻击状态
	/// <summary>
	/// Any non-zero value makes Update skip movement and firing; only the value 1 triggers the
	/// death handling in OnDieParamChange and the dead checks elsewhere.
	/// </summary>
	public int Die = 0;                       //死亡类型
	/// <summary>
	/// Mirrors MovePram from SetMoveparam; 0 also shrinks huichen to zero scale, and OnHitBack
	/// plays its animation only when this is 1.
	/// </summary>
	public int Speed = 0;					    //移动速度
	/// <summary>
	/// While non-zero, Update does not turn the player toward Movequr, so skill aiming keeps the
	/// facing set in setSkillparam.
	/// </summary>
	public int skillparam = 0;				 //技能状态
	/// <summary>
	/// Set to 1 when the hit-back animation starts so it is not restarted mid-play; HitBack() sets
	/// it back to 0.
	/// </summary>
	public int hitBack = 0;

	public SkinnedMeshRenderer BodyMat;
	public SkinnedMeshRenderer WeaponMat;

	/// <summary>
	/// When true, shots in Update consume no bullets and never trigger a reload.
	/// </summary>
	public bool ifTowerSloider = false;
	/// <summary>
	/// Reverses the move direction in SetMoveparam, but only for the "Player" tag and only when
	/// MovePram is 1.
	/// </summary>
	public bool IfConfuse = false;
	public bool IfWudi = false;

	public int campId; //阵营ID

	private CharacterController m_Controller;
	public Animator m_animator;
	/// <summary>
	/// Counts down every living frame and is reset to AttackCdTime on each shot; it keeps falling
	/// while not attacking, so the first shot after pressing attack fires at once.
	/// </summary>
	public float curAttackCd;
    /// <summary>
    /// Counts down only while not reloading; each lapse adds one bullet and restarts from
    /// BulletAutoReFillTime.
    /// </summary>
    public float curBulletReFillCd;
	/// <summary>
	/// Zero means standing still; only the direction matters, since Update normalizes it before
	/// moving.
	/// </summary>
	public Vector3 MoveRotation = Vector3.zero;        //移动的记录角度
	/// <summary>
	/// While non-zero, Update's move-facing is skipped because setAtkparam already aimed the
	/// character with LookAt.
	/// </summary>
	public Vector3 AtttackRotation = Vector3.zero;     //攻击的记录角度
	public Quaternion Movequr;						//移动Quaternion.LookRotation(jm);
	public Quaternion Atttackqur;						//攻击Quaternion.LookRotation(jm);

	//范围图
	public GameObject circleBG;
	public GameObject circleCenter;
	public GameObject RectBG;

	/// <summary>
	/// True from CheckChangeBullet until OnBulletChange; it blocks shooting, pauses bullet refill
	/// and forces AtkPram to 0 in setAtkparam.
	/// </summary>
	private bool isChangeBullet = false;

	public PlayerAttribute m_attribute;

    private BuffManager mBuffmanager;

	/// <summary>
	/// Seconds between shots: 1 / (ATK_SPEED * (sum of speed scales + 1)); ATK_SPEED 2 with scales
	/// adding to 0.5 gives 1 / 3, about 0.33 s.
	/// </summary>
	private float AttackCdTime;
	private float BulletReloadCdTime;
    /// <summary>
    /// Computed from the speed attributes; used directly by Player movement and copied to the
    /// NavMeshAgent for the other tags.
    /// </summary>
    public float moveSpeed;


	/// <summary>
	/// Reload duration handed to the StatusBar for "Player" or waited out by waitforChangeBullet
	/// for the others.
	/// </summary>
	private float BulletReloadTime;
    /// <summary>
    /// Seconds per refilled bullet, 1 / refill rate: a rate of 0.5 gives 2 s; with a zero rate it
    /// is 999999 s, so refill practically never happens.
    /// </summary>
    private float BulletAutoReFillTime;

	 /// <summary>
	 /// Bullets taken per shot; SetArmsNum sets it together with the weapon's count.
	 /// </summary>
	 private int armsNum = 1;

	//武器id  --- 1近战,2弓箭,3枪,4方包
	private int armsType;

	StatusBar m_statusBar;

	SkillManager m_skillmanager;

	public Transform FireTransform;

	//建造物品
	float TimeToBuilItem;
    /// <summary>
    /// Spawn intervals loaded in InitRole; the matching countdowns start at 0, so the first Update
    /// already requests each spawn once.
    /// </summary>
    float TimeToBuilItemCD;
    float TimeToBuilExp;
	public float TimeToBuilExpCD;

    float TimeToBuilYiliaobao;
    public float TimeToBuilYiliaobaoCD;

	NavMeshAgent m_navAgent;

	public ParticleSystem sandan;
	private ParticleSystem Part_jiqiang;
	private ParticleSystem penhuo;
	AudioSource penhuoAudio;
	/// <summary>
	/// Lerp factor per second; at 60 fps, 10 * 1/60 moves about 17% of the remaining turn each
	/// frame.
	/// </summary>
	private float turnspeed = 10.0f;
	public WeaponController m_weaponCtrl;

    /// <summary>
    /// Holds the direction, target position and item type of the latest ReleaseSkill made by a
    /// "Player" or "RobotPlayer".
    /// </summary>
    public ItemData m_itemdata = new ItemData();

	//死亡后掉落经验
	public int dropExpNum = 0;

	float testCd = 5f;

	//移动加速度
	public float StartMoveTime = 0;
	/// <summary>
	/// Move multiplier that ramps from 0 to 1 over 0.5 s after StartMoveTime is reset; at 0.25 s it
	/// is 0.5, so moves start at half speed.
	/// </summary>
	private float Jiasudu;

	/// <summary>
	/// Chooses the ICE_BOMB variant over the pooled BOMB in ReleaseSkill types 6 and 2;
	/// fishHuojianFlag does the same for the rocket types 7 and 1.
	/// </summary>
	public bool iceBombFlag;
	public bool fishHuojianFlag;

	public Dictionary<ulong,long> m_HelpKillList = new Dictionary<ulong, long>();
	Material MatcircleBG;
	Material MatcircleCenter;
	Material MatRectBG;
    /// <summary>
    /// Last colour state applied by ChangeSkillAreaColor; repeat calls with the same value return
    /// early.
    /// </summary>
    bool CachedCancel = false;
	Texture Tex_circleBG;
	Texture Tex_circleBG_r;
	Texture Tex_circleCenter;
	Texture Tex_circleCenter_r;
	Texture Tex_MatRectBG;
	Texture Tex_MatRectBG_r;
	/// <summary>
	/// Disabled in OnDieJingyan and enabled again at the start of shanshuo.
	/// </summary>
	public CapsuleCollider DC;
	/// <summary>
	/// Disabled in OnDieJingyan and enabled again only after the rebirth flashing ends.
	/// </summary>
	public CapsuleCollider DrawJingyan;
	/// <summary>
	/// Scaled to zero while standing or dead and back to one while moving; SetPart can replace it.
	/// </summary>
	public Transform huichen;
	public Transform roleSkin;
	public Transform chibang;
	public Transform chongwu;
	// Use this for initialization
	void Start () {
		m_Controller = GetComponent<CharacterController>();
		m_animator = GetComponent<Animator>();
        m_attribute = GetComponent<PlayerAttribute>();
        // Keeps moveSpeed, AttackCdTime, BulletReloadTime and the refill interval in step with
        // later attribute changes; without it they keep their Start values.
        m_attribute.OnAttributeModifyEvt += OnPlayerAttributChange;
		m_statusBar = GetComponent<StatusBar>();
		// Needs m_attribute fetched first; if the PlayerAttribute component is missing, it changes
		// nothing.
		InitLocalAttr ();
		// The weapon controller is added to FireTransform only when none was assigned; InitRole
		// repeats this check so it works even if called before Start.
		if(m_weaponCtrl == null)
		{
			m_weaponCtrl = FireTransform.gameObject.AddComponent<WeaponController>();
		}
    }

	/// <summary>
	/// Sets up the weapon for the role and reads the spawn intervals from pick-item entries 1, 2
	/// and 4, plus the number of items dropped on death.
	/// </summary>
	public void InitRole(RoleAttribute attr)
	{
		armsType = attr.ArmsType;
		if(m_weaponCtrl == null)
		{
			m_weaponCtrl = FireTransform.gameObject.AddComponent<WeaponController>();
		}
		m_weaponCtrl.InitWeapon ();
        m_weaponCtrl.SetArmsType(armsType);
		TimeToBuilExpCD = GameKernel.Get<IResBindata>().GetPickItem(1).BornCd;
		TimeToBuilYiliaobaoCD = GameKernel.Get<IResBindata>().GetPickItem(2).BornCd;
		TimeToBuilItemCD = GameKernel.Get<IResBindata>().GetPickItem(4).BornCd;
		dropExpNum = GameKernel.Get<ISkillsys>().getSkillSystemCfg().ExpNumOnDie;
	}

	/// <summary>
	/// The enum value is stored as an int and passed with the equipment info to the weapon
	/// controller.
	/// </summary>
	public void SetArmsType(ArmsType t, EquipInfo equipInfo)
	{
        //攻击类型
		armsType = (int)t;
		m_weaponCtrl.SetArmsType (armsType,equipInfo);
	}

	/// <summary>
	/// n also sets bullets per shot: with 3 per shot and 3 left, the next shot sets the count to 0
	/// and starts a reload.
	/// </summary>
	public void SetArmsNum(int n)
	{
		armsNum = n;
        //弓、枪
		m_weaponCtrl.SetArmsNum (n);
	}

	public void SetArmsSkillInfo(SkillInfo info)
	{
        //枪H
		m_weaponCtrl.SetArmsSkillInfo (info);
	}

    // Update is called once per frame
	void Update () {
		// Only living characters move and fire; bullet refill and the spawn timers further down
		// run whatever Die is.
		if(Die == 0){
			if (CompareTag("Player")) {
				// Ramp example: 0.1 s after starting to move, Jiasudu is 0.1 / 0.5 = 0.2, so the
				// player covers 20% of full distance that frame.
				StartMoveTime += Time.deltaTime;
				if (StartMoveTime < 0.5f) {
					Jiasudu = StartMoveTime/0.5f;
				} else {
					Jiasudu = 1;
				}

				//自己
				if(AtkType == 1)
				{
					// Firing slows movement to 70% of the normal step.
					m_Controller.Move((MoveRotation.normalized  * moveSpeed * Jiasudu * Time.deltaTime) * 0.7f);
				}
				else
				{
					m_Controller.Move(MoveRotation.normalized * moveSpeed * Jiasudu * Time.deltaTime);
				}

				// Faces the move direction only when not aiming an attack or a skill and actually
				// moving.
				if(AtttackRotation == Vector3.zero)
				{
					if(skillparam == 0 && MoveRotation != Vector3.zero)
					{
						// Turning eases toward Movequr by a fraction scaled by frame time instead of
						// snapping, so a sudden stick flip becomes a smooth turn.
						transform.rotation = Quaternion.Lerp(transform.rotation,Movequr,Time.deltaTime * turnspeed);
					}
				}
			} else {
				// The NavMeshAgent is fetched lazily on the first frame that takes this path.
				if (m_navAgent == null) {
					m_navAgent = GetComponent<NavMeshAgent>();
				}

				//other
				if (gameObject.CompareTag ("RobotPlayer")) {
					// While firing, non-player characters face a point 10 units along the attack
					// direction and slow to 70% of moveSpeed.
					if (AtkType == 1) {
						transform.LookAt (transform.position + AtttackRotation * 10f);
						m_navAgent.speed = moveSpeed * 0.7f;
					}else {
						m_navAgent.speed = moveSpeed;
					}
				} else if (gameObject.CompareTag ("OtherPlayer")) {
					if (AtkType == 1) {
						transform.LookAt (transform.position + AtttackRotation * 10f);
						m_navAgent.speed = moveSpeed * 0.7f;
					}else {
						m_navAgent.speed = moveSpeed * 1f;
					}
				}
			}

			// Counts down every living frame, whether or not attacking, so a pressed attack can
			// fire immediately after a long pause.
			curAttackCd -= Time.deltaTime;
			// Enters only while firing and not in the case of a lapsed cooldown during a reload.
			if(AtkType == 1 && !(curAttackCd < 0 && isChangeBullet))
			{
				if(curAttackCd < 0)
				{
					// A lapsed cooldown during a reload is already held back by the check above,
					// so the item timers below keep running.
					if(isChangeBullet) //换弹时不能射击
					{
						return;
					}

					//打完后更改子弹
					if(m_attribute == null)
					{
						m_attribute = GetComponent<PlayerAttribute>();
					}

					if(ifTowerSloider)
					{}
					else
					{
						// Example: 5 bullets and armsNum 2 leaves 3; with 2 left the count becomes
						// 0 and, since 2 <= 2, a reload starts after this final shot.
						int val = (int)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Bullet_CURRENT);
						m_attribute.SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT,val - armsNum);
						if(val <= armsNum)
						{
							CheckChangeBullet();
						}
					}

					// The cooldown is reset before the shot, so the next shot waits a full
					// AttackCdTime.
					curAttackCd = AttackCdTime;
					MakeAttack(AtttackRotation);
				} else {
					// Between shots of slow weapons (cooldown of 1 s or more) the Atk animator
					// value goes back to 0; faster rates leave it unchanged.
					if(AttackCdTime >= 1)
					{
						m_animator.SetInteger("Atk", 0);
					}
				}
			}
		}
        // Refill is paused during a reload because OnBulletChange fills to maximum anyway.
        if(!isChangeBullet)
        {
            curBulletReFillCd -= Time.deltaTime;
            if (curBulletReFillCd < 0)
            {
                if (m_attribute == null)
                {
                    m_attribute = GetComponent<PlayerAttribute>();
                }
                int val = (int)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Bullet_CURRENT);
              
                    // Adds a single bullet per lapse; the interval comes from
                    // BulletAutoReFillTime.
                    m_attribute.SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT, val + 1);
              
                curBulletReFillCd = BulletAutoReFillTime;
            }
        }



		// Each timer counts down on its own and requests one spawn when it passes zero, then
		// restarts from its interval.
		TimeToBuilItem -= Time.deltaTime;
        if(TimeToBuilItem < 0)
        {
            TimeToBuilItem = TimeToBuilItemCD;
            GameKernel.Get<IBattlesys>().OnReqBuildBattleItem();
        }

		TimeToBuilExp -= Time.deltaTime;
        if(TimeToBuilExp < 0)
        {
            TimeToBuilExp = TimeToBuilExpCD;
			GameKernel.Get<ISkillsys>().BuildExpItem(0.5f, false, Vector3.zero);
        }

		TimeToBuilYiliaobao -= Time.deltaTime;
		if (TimeToBuilYiliaobao < 0) {
			TimeToBuilYiliaobao = TimeToBuilYiliaobaoCD;
			GameKernel.Get<IBattlesys> ().BuildYiliaobao ();
		}
    }

    /// <summary>
    /// Computes the derived values once at Start; OnPlayerAttributChange recomputes them later with
    /// the same formulas.
    /// </summary>
    void InitLocalAttr()
    {
		if(m_attribute != null)
		{
			AttackCdTime = 1f/
			((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SPEED) * 
			((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SPEED_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE)+ 1));

            // Example: base 5 plus equipment 1, scales adding to 0.2, gives 6 * 1.2 = 7.2. Unlike
            // the change handler, this formula has no DEBUFF_MOVESPEED_SCALE term and no stun
            // check.
            moveSpeed = ((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD))
                * ((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed_Scale) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale) + 1);

			// Base time times (scales + 1): 2 s with a -0.25 scale gives 2 * 0.75 = 1.5 s.
			BulletReloadTime = (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.RELOAD_BULLET_TIME) *
				((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD) + 1);

            // A zero refill rate is handled separately so the division is never done with it.
            if (m_attribute.GetFinalBulletRefill()!=0)
            {
                BulletAutoReFillTime = 1f / m_attribute.GetFinalBulletRefill();
            }
            else
            {
                BulletAutoReFillTime = 999999;
            }
            // The first refill countdown starts at the full interval.
            curBulletReFillCd = BulletAutoReFillTime;
			// At start a "RobotPlayer" agent gets a fixed speed of 5, while "OtherPlayer" gets the
			// computed moveSpeed; later attribute changes give both moveSpeed.
			if (gameObject.CompareTag ("RobotPlayer")) {
				if(GetComponent<NavMeshAgent>() != null)
				{
					GetComponent<NavMeshAgent>().speed = 5;
				}
			} else if (gameObject.CompareTag ("OtherPlayer")) {
				if(GetComponent<NavMeshAgent>() != null)
				{
					GetComponent<NavMeshAgent>().speed = moveSpeed * 1f;
				}
			}
		}
    }

	//属性变化
	public void OnPlayerAttributChange(GameObject go, ROLE_ATTR_TYPE rat, object newValue, object oldValue)
	{
		//攻击力
		switch(rat)
		{
		case ROLE_ATTR_TYPE.ATK:
		case ROLE_ATTR_TYPE.ATK_SCALE:
		case ROLE_ATTR_TYPE.BUFF_ATK_ADD:
                break;

            //生命值上限变化
        case ROLE_ATTR_TYPE.HP_MAX:
		case ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD:
		case ROLE_ATTR_TYPE.HP_SCALE:
		case ROLE_ATTR_TYPE.BUFF_HP_ADD:
			break;

			//生命值变化
		case ROLE_ATTR_TYPE.HP_CURRENT:
			break;

			//子弹上线
		case ROLE_ATTR_TYPE.Bullet_MAX:
			break;

			//当前子弹
		case ROLE_ATTR_TYPE.Bullet_CURRENT:
			break;

			//基础移动速度
		case ROLE_ATTR_TYPE.Move_Speed:
		case ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD:
		case ROLE_ATTR_TYPE.Move_Speed_Scale:
		case ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD:
		case ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE:
		case ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE:
		case ROLE_ATTR_TYPE.DEBUFF_STUN:
		case ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale:
			// Adds the debuff scale on top of the Start formula, so a -0.5 debuff with no other
			// scales halves the base speed.
			moveSpeed = ((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD)) 
				* ((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.Move_Speed_Scale) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD) 
					+ (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE)  + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale) + 1);
			//眩晕
			if((bool)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.DEBUFF_STUN))
			{
				// A stun discards the computed speed, so the character stops until DEBUFF_STUN
				// changes again and this case runs anew.
				moveSpeed = 0;
			}
			if (gameObject.CompareTag ("RobotPlayer")) {
				if(GetComponent<NavMeshAgent>() != null)
				{
					GetComponent<NavMeshAgent>().speed = moveSpeed;
				}
			} else if (gameObject.CompareTag ("OtherPlayer")) {
				if(GetComponent<NavMeshAgent>() != null)
				{
					GetComponent<NavMeshAgent>().speed = moveSpeed * 1f;
				}
			}
			break;

			//普通攻击速度   --值越大越快
		case ROLE_ATTR_TYPE.ATK_SPEED:
		case ROLE_ATTR_TYPE.ATK_SPEED_SCALE:
		case ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD:
		case ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE:
			// curAttackCd is not reset here, so the new rate takes effect from the next shot.
			AttackCdTime = 1f/((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SPEED) * 
				((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SPEED_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD)
			+ (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE) + 1));
			break;

			//防御
		case ROLE_ATTR_TYPE.DEFENCE:
			break;

			//暴击率
		case ROLE_ATTR_TYPE.CRIT_RATIO:
			break;

            //暴击伤害
        case ROLE_ATTR_TYPE.CRIT_DAMAGE:
            break;

            //换弹时长变化
        case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME:
        case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE:
        case ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD:
			// A reload already running keeps the duration it was started with; the new time
			// applies to the next reload.
			BulletReloadTime = (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.RELOAD_BULLET_TIME) *
				((float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE) + (float)m_attribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD) + 1);
			break;

        case ROLE_ATTR_TYPE.BULLET_AUTO_REFILL:
        case ROLE_ATTR_TYPE.SKILL_BULLET_AUTO_REFILL:
            if(m_attribute.GetFinalBulletRefill()!=0)
            {
                BulletAutoReFillTime = 1f / m_attribute.GetFinalBulletRefill();
            }
            else
            {
                BulletAutoReFillTime = 999999;
            }
            // Resets the countdown too, so any change restarts the wait for the next bullet.
            curBulletReFillCd = BulletAutoReFillTime;
            break;

		case ROLE_ATTR_TYPE.IS_PASS_WALL:
			break;
		}

	}

	/// <summary>
	/// Passes the reload duration to the StatusBar, which runs the visible reload for the "Player".
	/// </summary>
	public void ChangeBullet()
	{
		if(m_statusBar == null)
		{
			m_statusBar = GetComponent<StatusBar>();
		}

		if(m_statusBar == null)
			Debug.LogError("m_statusBar == null");
		m_statusBar.StartChangeBullet(BulletReloadTime);
	}
//临时打开UI显示
	public void CheckChangeBullet()
	{
        // Prevents a second call during a reload from starting another one.
        if (isChangeBullet)
            return;

        isChangeBullet = true;

		// The local "Player" shows the reload UI and uses the StatusBar; other tags just wait in a
		// coroutine and then call OnBulletChange.
		if(CompareTag("Player"))
		{
			if(UIComponent<UIFight>.HasInstance)
			{
				UIComponent<UIFight>.Instance.ChangeBulletTime.SetActive(true);
			}
            ChangeBullet();
		}else{
			StartCoroutine(waitforChangeBullet());
		}
	}

	public void SetMoveparam(Vector3 rotation, int MovePram)
	{
		// Confusion reverses the input only for the local player when MovePram is 1.
		if(IfConfuse && CompareTag("Player") && MovePram == 1)
		{
			rotation = rotation * -1;
		}

		//开始移动
		bool isStartMove = MoveRotation == Vector3.zero && rotation != Vector3.zero;

		MoveRotation = rotation;
		// With a zero direction Movequr keeps its previous value, so Update keeps turning toward
		// the last heading and LookRotation never gets a zero vector.
		if(rotation != Vector3.zero){
			Movequr = Quaternion.LookRotation(rotation);
		}
		m_animator.SetFloat("Speed", MovePram);

		// The speed ramp restarts only when changing from standing to moving; turning while
		// already moving keeps full speed.
		if (isStartMove) {
			StartMoveTime = 0f;
		}

		Speed=MovePram;

		if (Speed == 0)
		{
			huichen.localScale=Vector3.zero;
		}
		else
		{
			huichen.localScale = Vector3.one;
		}
			
        // The start-of-move flag is passed through as the recorder's NeedPreDo argument.
        RecordAnimatorState(isStartMove);
	}


	public void setAtkparam(Vector3 rotation, int AtkPram, bool NeedPressAtk = true)
	{
		// Forcing 0 during a reload makes Update stop firing and plays the idle attack state.
		if(isChangeBullet)		//换弹时停止攻击,直接播放静止动作
		{
			AtkPram = 0;
		}

		// Robots are not turned here; Update turns them toward AtttackRotation while AtkType is 1.
		if (rotation != Vector3.zero && !CompareTag("RobotPlayer")) {
			transform.LookAt (transform.position + rotation * 10f);
		}
       
		// Callers pass false to change attack state without touching the PressAtk animator flag.
		if(NeedPressAtk)
			m_animator.SetBool("PressAtk",AtkPram == 1);
		AtkType = AtkPram;
		AtttackRotation = rotation;
		if(rotation != Vector3.zero){
			Atttackqur = Quaternion.LookRotation(rotation);
		}
        // Only "Player" and "RobotPlayer" record; "OtherPlayer" never does.
        if(this.gameObject.CompareTag("Player") || this.gameObject.CompareTag("RobotPlayer"))
        {
            RecordAnimatorState();
        }
		// Stopping an attack resets the Atk animator value and stops the weapon effects right
		// away, without waiting for Update.
		if (AtkPram == 0) {
			m_animator.SetInteger ("Atk", AtkPram);
			m_weaponCtrl.StopTexiao ();
		}

	}


    public void setSkillparam(Joystick joystick, int SkillParam, bool isCancel = false)
	{
        // A dead player gets all previews hidden and skillparam cleared, and no skill is released,
        // even on a release call.
        if (Die == 1)
        {
            RectBG.gameObject.SetActive(false);
            RectBG.transform.localScale = Vector3.zero;

            circleCenter.transform.localPosition = Vector3.zero;
            circleCenter.transform.localScale = Vector3.zero;
            circleBG.gameObject.SetActive(false);
            circleCenter.gameObject.SetActive(false);
            skillparam = 0;
            return;
        }

        // Faces the joystick direction when it is deflected; a centred stick keeps the current
        // facing.
        if(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y) != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y));
        }
		skillparam = SkillParam;
        // SkillParam 1 means aiming and shows the range preview; any other value means release or
        // cancel.
        if (SkillParam == 1)
        {
            if (joystick.m_attachedBtn != null)
            {
                
                switch (joystick.m_attachedBtn.m_EquipInfo.RangeType)
                {
                    //圈形
                    case 2:
                        circleBG.gameObject.SetActive(true);
                        circleCenter.gameObject.SetActive(true);

                        circleBG.transform.localScale = new Vector3(joystick.m_attachedBtn.m_EquipInfo.RangeParam1, 0, joystick.m_attachedBtn.m_EquipInfo.RangeParam1);
                        circleCenter.transform.localScale = new Vector3(joystick.m_attachedBtn.m_EquipInfo.RangeParam2, 0, joystick.m_attachedBtn.m_EquipInfo.RangeParam2);
                        // The centre marker moves forward by stick deflection * RangeParam1 * 5:
                        // half deflection with RangeParam1 4 puts it 0.5 * 4 * 5 = 10 local units
                        // ahead.
                        circleCenter.transform.localPosition = new Vector3(0, 0, Vector2.Distance(joystick.JoystickAxis, Vector2.zero) * joystick.m_attachedBtn.m_EquipInfo.RangeParam1 * 5);
                      break;

                    //矩形
                    case 1:
                        RectBG.gameObject.SetActive(true);
                        // Only the x scale follows the range; y and z stay 1.
                        RectBG.transform.localScale = new Vector3(joystick.m_attachedBtn.m_EquipInfo.RangeParam1, 1, 1);
                        break;
                    //方向图
                    case 5:
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            if (joystick.m_attachedBtn != null)
            {
				switch (joystick.m_attachedBtn.m_EquipInfo.RangeType)
				{
					//圈形
					case 2:
                        // The release below reads circleCenter's world position before its local
                        // position is reset; in the other order the target would be the player's
                        // own position.
                        circleBG.gameObject.SetActive(false);
                        circleCenter.gameObject.SetActive(false);
                        if (!isCancel)
                        {
                            ReleaseSkill(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y), circleCenter.transform.position, 6);
                        }
                        circleCenter.transform.localPosition = Vector3.zero;
                        circleCenter.transform.localScale = Vector3.zero;
                        break;

					//矩形
					case 1:
                        RectBG.gameObject.SetActive(false);
                        RectBG.transform.localScale = Vector3.zero;

                        if (!isCancel)
                        {
                            // The target keeps the player's x and y and takes RangeParam2 as its
                            // z; the item type comes from the item's ID.
                            Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, joystick.m_attachedBtn.m_EquipInfo.RangeParam2);
                            ReleaseSkill(new Vector3(joystick.JoystickAxis.x, 0, joystick.JoystickAxis.y), pos, (int)joystick.m_attachedBtn.m_ItemInfo.ID);
                        }
						break;
					//方向图
					case 5:
						// The direction type places a mine (type 11) at the player's own
						// position, unless the skill was cancelled.
						if (!isCancel)
						{
							ReleaseSkill(Vector3.zero, transform.position, 11);
						}
                        break;
                    default:
                        break;
                }
                // A real release clears the button's skill info, while a cancel lets the button
                // run its own cancel handling.
                if (!isCancel)
                {
                    joystick.m_attachedBtn.ClearSkillBtnInfo();
                }
                else
                {
                    joystick.m_attachedBtn.CancelSkill();
                }
            }
        }
	}

	/// <summary>
	/// Switches the range preview textures between the normal and the cancel set.
	/// </summary>
	public void ChangeSkillAreaColor(bool ifCancel)
	{
        // Returning on an unchanged state avoids setting textures every frame while dragging.
        if (CachedCancel == ifCancel)
            return;

        CachedCancel = ifCancel;

		// The materials are fetched on first use, and again only if one of them is lost.
		if(MatcircleBG == null || MatcircleCenter == null || MatRectBG == null)
		{
			MatcircleBG = circleBG.GetComponent<MeshRenderer> ().materials [0];
			MatcircleCenter = circleCenter.GetComponent<MeshRenderer> ().materials [0];
			MatRectBG = RectBG.GetComponent<MeshRenderer> ().materials [0];
		}

		// Both texture sets are loaded together; if any one is missing, all six are loaded again.
		if (Tex_circleBG == null || Tex_circleCenter == null || Tex_MatRectBG == null || Tex_circleBG_r == null || Tex_circleCenter_r == null || Tex_MatRectBG_r == null) 
		{
			//绿色
			Tex_circleBG = ResourceSystem.Instance.LoadObj("Texture/fanwei-1") as Texture;
			Tex_circleCenter = ResourceSystem.Instance.LoadObj("Texture/fanwei-2") as Texture;
					Tex_MatRectBG = ResourceSystem.Instance.LoadObj("Texture/huojian-fanwei1") as Texture;

			//红色
			Tex_circleBG_r = ResourceSystem.Instance.LoadObj("Texture/fanwei-1-r") as Texture;
			Tex_circleCenter_r = ResourceSystem.Instance.LoadObj("Texture/fanwei-2-r") as Texture;
			Tex_MatRectBG_r = ResourceSystem.Instance.LoadObj("Texture/huojian-fanwei1-r") as Texture;
		}
        
        
		if(!ifCancel)
		{
			MatcircleBG.SetTexture ("_MainTex", Tex_circleBG);
			MatcircleCenter.SetTexture ("_MainTex", Tex_circleCenter);
			MatRectBG.SetTexture ("_MainTex", Tex_MatRectBG);
		}else{
			MatcircleBG.SetTexture ("_MainTex", Tex_circleBG_r);
			MatcircleCenter.SetTexture ("_MainTex", Tex_circleCenter_r);
			MatRectBG.SetTexture ("_MainTex", Tex_MatRectBG_r);
		}
	}

	/// <summary>
	/// Spawns or applies the effect chosen by m_itemType at TargetPos or around the player;
	/// unlisted types spawn nothing but are still recorded.
	/// </summary>
	public void ReleaseSkill(Vector3 rotation, Vector3 TargetPos, int m_itemType)
	{
        // Dead characters release nothing and record nothing.
        if (Die == 1)
            return;
		//rototion全0时
		if(rotation == Vector3.zero)
		{
			// A zero direction becomes a tiny x so LookRotation has a non-zero vector; for types
			// 2, 1 and 3, (int)0.01 is 0, so they take the default (forward) branch.
			rotation = new Vector3 (0.01f,0,0);
		}
		//攻击状态
		GameObject obj;
		switch(m_itemType)
        {
            // Type 6 turns the player toward the direction and throws a bomb from one unit above
            // the player toward TargetPos.
            case 6:
				transform.rotation = Quaternion.LookRotation(rotation);

				if (iceBombFlag) {
					obj = EffectPool.instance.GetBulletInstial (ENMEFFECTTYPE.ICE_BOMB, new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z));
				} else {
					obj = EffectPool.instance.GetbulletFrompool (ENMEFFECTTYPE.BOMB);
				}
				if(obj != null)
				{
					obj.transform.position = new Vector3(transform.position.x,transform.position.y + 1,transform.position.z);
					obj.transform.rotation=Quaternion.LookRotation(rotation);
					obj.GetComponent<Bomb>().InitBomb(TargetPos,this.gameObject);
				}
                break;

            // Type 7 takes its heading from FireTransform, not from the rotation argument.
            case 7:
				transform.rotation = Quaternion.LookRotation(rotation);
				if (fishHuojianFlag) {
					obj = EffectPool.instance.GetBulletInstial (ENMEFFECTTYPE.FISH_HUOJIAN, new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z));
				} else {
					obj = EffectPool.instance.GetbulletFrompool (ENMEFFECTTYPE.HUOJIAN);
				}
				if(obj != null)
				{
					obj.transform.position = new Vector3(transform.position.x,transform.position.y + 0.5f,transform.position.z);
					obj.transform.localScale = Vector3.one;
					obj.transform.rotation = FireTransform.transform.rotation;
					obj.GetComponent<huojian>().Initbullet(obj.transform.rotation.eulerAngles,this.gameObject);
				}
                break;
            //攻击状态,小炸弹
            case 2:
				// Type 2 treats rotation.x as a direction code instead of a vector.
				if (iceBombFlag) {
					obj = EffectPool.instance.GetBulletInstial (ENMEFFECTTYPE.ICE_BOMB, new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z));
				} else {
					obj = EffectPool.instance.GetbulletFrompool (ENMEFFECTTYPE.BOMB);
				}
				if(obj != null)
				{
					obj.transform.position = new Vector3(transform.position.x,transform.position.y + 1,transform.position.z);
					Vector3 pos = new Vector3 ();
					// Code 1 aims 5 units behind, 2 to the right, 3 to the left, anything else 5
					// units ahead; rotation (2, 0, 0) lands the bomb on the right.
					switch((int) rotation.x)
					{
					case 1:
						pos = transform.position - transform.forward * 5;
						break;
					case 2:
						pos = transform.position + transform.right * 5;
						break;
					case 3:
						pos = transform.position - transform.right * 5;
						break;
					default:
						pos = transform.position + transform.forward * 5;
						break;
					}
					obj.GetComponent<Bomb>().InitBomb(pos,this.gameObject);
				}
                break;
            //攻击状态,火箭
            case 1:
				if (fishHuojianFlag) {
					obj = EffectPool.instance.GetBulletInstial (ENMEFFECTTYPE.FISH_HUOJIAN, new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z));
				} else {
					obj = EffectPool.instance.GetbulletFrompool (ENMEFFECTTYPE.HUOJIAN);
				}
				if(obj != null)
				{
					obj.transform.position = new Vector3(transform.position.x,transform.position.y+0.5F,transform.position.z);
					obj.transform.rotation = Quaternion.Euler(new Vector3(rotation.x,rotation.y,rotation.z));
					obj.transform.localScale = Vector3.one;
					// Same codes as type 2, turned into yaw offsets from the player: 1 is +180, 2
					// is +90, 3 is -90, otherwise straight ahead.
					switch((int) rotation.x)
					{
					case 1:
						obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y + 180,0);
						break;
					case 2:
						obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y + 90,0);
						break;
					case 3:
						obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y - 90,0);
						break;
						
					default:
						obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
						break;
					}

					obj.GetComponent<huojian>().Initbullet(obj.transform.rotation.eulerAngles,this.gameObject);
				}
                break;
            //铺地板
            case 4:
			// The BuffManager is added on first use; the buff id passed is the item type, 4.
			if(mBuffmanager == null)
			{
				mBuffmanager = this.gameObject.AddComponent<BuffManager>();
				mBuffmanager.AddBuff(m_itemType);
			}
			else
			{
				mBuffmanager.AddBuff(m_itemType);
			}
                break;
			//龙卷风
			case 3:
				// Type 3 spawns at the player's feet and uses the same direction codes as types 2
				// and 1.
				obj = EffectPool.instance.GetBulletInstial(ENMEFFECTTYPE.LONGJUANFENG, transform.position);
				if(obj != null)
				{
					obj.transform.position = transform.position;

					switch((int) rotation.x) {
					case 1:
							obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y + 180,0);
						break;
					case 2:
							obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y + 90,0);
						break;
					case 3:
							obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y - 90,0);
						break;

					default:
							obj.transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
						break;
					}
					// Damage is SkillPara2 of skill info (5, 1) times the final attack: 1.5 with
					// attack 40 gives 60.
					SkillInfo sInfo = GameKernel.Get<IResBindata>().GetSkillInfo(5, 1);
					obj.GetComponent<LongjuanfengMove>().InitLongjuanfeng(this.gameObject,0.5f,sInfo.SkillPara2 * m_attribute.GetFinalAtk());
				}
				break;
				case 11:
				//这是地雷攻击，点去引爆
				obj = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.DILEI);
				if(obj != null)
				{
					obj.transform.position = TargetPos;
					obj.GetComponent<Dilei>().Initbullet(TargetPos,this.gameObject);
				}
					break;
        }

		// Records the latest release for "Player" and "RobotPlayer" only, then sends a state
		// snapshot.
		if (this.gameObject.CompareTag("Player") || this.gameObject.CompareTag("RobotPlayer"))
		{
			m_itemdata.m_Dirx = rotation.x;
			m_itemdata.m_Diry = rotation.y;
			m_itemdata.m_Dirz = rotation.z;

			m_itemdata.m_Posx = TargetPos.x;
			m_itemdata.m_Posy = TargetPos.y;
			m_itemdata.m_Posz = TargetPos.z;
			m_itemdata.m_ItemType = m_itemType;

            RecordAnimatorState();
		}
	}

	/// <summary>
	/// A dead character only stops its weapon effects and never forwards the attack.
	/// </summary>
	public void MakeAttack(Vector3 rotation)
	{
        if (Die == 1)
        {
            m_weaponCtrl.StopTexiao();
            return;
        }
        m_weaponCtrl.MakeAttack(rotation);
	}

	public void OnDieParamChange(int flag)
	{
		// Captured before Die is overwritten so the death handling below runs once per change to
		// 1, not on repeated calls.
		bool state_changed = (Die != flag);

		if (flag != Die)
		{
			m_animator.SetInteger("DieStete", flag);
			Die = flag;
		}

		if (flag == 1 && state_changed)
		{
			if (m_weaponCtrl != null)
			{
				m_weaponCtrl.StopTexiao();
			}

			// No items are dropped while the game is in the tower state.
			if (GameKernel.Get<IGameState>().GetCurGameState() != EnmGameState.GS_TOWER)
			{
				OnDieJingyan();
			}
			huichen.localScale = Vector3.zero;
			if (mBuffmanager != null)
			{
				mBuffmanager.ClearAllBuff();
			}
        }

        // The local player records on every call, even when the value did not change.
        if(gameObject.CompareTag("Player"))
        {
            RecordAnimatorState();
        }
	}

	public bool CheckIfPersonDie()
	{
		return Die == 1;
	}

	/// <summary>
	/// Ends a reload on any path: hides the reload UI for the local player and fills bullets to the
	/// final maximum.
	/// </summary>
	public void OnBulletChange(object o)
	{
		isChangeBullet = false;

		if(UIComponent<UIFight>.HasInstance && CompareTag("Player"))
		{
			UIComponent<UIFight>.Instance.ChangeBulletTime.SetActive(false);
		}
		m_attribute.SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT,m_attribute.GetFinalMaxBullet());
	}

	/// <summary>
	/// Used by non-player characters in place of the StatusBar reload.
	/// </summary>
	private IEnumerator waitforChangeBullet()
	{
		yield return new WaitForSeconds(BulletReloadTime);

		OnBulletChange(null);
	}

	#region 录制删除

	/// <summary>
	/// Only the first call creates a recorder; later calls keep the first callback and ignore the
	/// new one.
	/// </summary>
	public void BeginRecorder(OnRecorderSendMsg _func)
	{
		if (m_recorder == null)
		{
            m_recorder = new GameObject("Recorder").AddComponent<Recorder>();
			m_recorder.m_PassCmdFunc = _func;
            m_recorder.Init(transform);
		}
	}

	/// <summary>
	/// Creates the replay object once and returns the same instance on later calls.
	/// </summary>
	public Replay BeginReplay()
	{
		if (m_replay == null)
		{
            m_replay = new GameObject("Recorder").AddComponent<Replay>();
			m_replay.Target = gameObject;
			return m_replay;
		}

		return m_replay;
	}

    /// <summary>
    /// Snapshots attack type, move speed state and death flag; with no recorder it does nothing.
    /// </summary>
    void RecordAnimatorState(bool NeedPreDo = false)
    {
        if (m_recorder == null)
            return;
        AnimatorData data = new AnimatorData();
        data.AtkType = AtkType;
        data.Speed = Speed;
        data.Die = Die;
        m_recorder.AddCmd(data,NeedPreDo);
    }

	#endregion

	/// <summary>
	/// Hides the body with zero scale, clears hit-back, refills bullets and drops queued replay
	/// commands.
	/// </summary>
	public void OnDie()
	{
        transform.localScale = Vector3.zero;
		HitBack();

		m_attribute.ReFillAllValue(ROLE_ATTR_TYPE.Bullet_CURRENT);

        if (m_replay != null)
        {
            m_replay.ClearAllCmd();
        }
	}

	//死亡掉落经验
	public void OnDieJingyan()
	{
		if(m_skillmanager == null)
		{
			m_skillmanager = GetComponent<SkillManager>();
		}
		// Both colliders are turned off; DC comes back when shanshuo starts and DrawJingyan after
		// its flashing.
		DC.enabled=false;
		DrawJingyan.enabled=false;
		m_skillmanager.SubExp();
        // Each pass asks for one item two units above the body; a dropExpNum of 3 gives three
        // items.
        for (int i = 0; i < dropExpNum; i++)
        {
            GameKernel.Get<ISkillsys>().BuildExpItem(0.5f, true, new Vector3(this.transform.position.x, this.transform.position.y + 2, this.transform.position.z));
        }
    }

	public void OnHitBack(Vector3 HitRotation, float distance)
	{
		// HitRotation is used as a point: the push goes from it to the player. Player at (3, 0, 0)
		// and HitRotation (1, 0, 0) gives (2, 0, 0), so the player moves distance units along +x.
		Vector3 pos = new Vector3(this.transform.position.x - HitRotation.x, 0, this.transform.position.z - HitRotation.z);
		// The hit-back animation starts only if moving and not already playing; the push itself
		// always happens.
		if(Speed == 1 && hitBack == 0)
		{
			m_animator.SetInteger("HitBack", 1);
			hitBack = 1;
		}

		m_Controller.Move(pos.normalized * distance);

		if(CompareTag("Player"))
		{
			// Only the local player's camera shakes.
			Camera.main.GetComponent<ThirdPersonCamera>().shakeCamera();
		}
	}

	/// <summary>
	/// Clears the hit-back animation and flag; OnDie calls it so a character comes back without a
	/// stale hit-back.
	/// </summary>
	public void HitBack()
	{
		m_animator.SetInteger("HitBack", 0);
		hitBack = 0;
	}

	/// <summary>
	/// Puts the same texture on the _AfterTex slot of both body and weapon materials.
	/// </summary>
	public void InitHeroMat()
	{
		Texture Tex = (Texture)Resources.Load ("Texture/SelfBantou");
		BodyMat.material.SetTexture("_AfterTex", Tex);
		WeaponMat.material.SetTexture("_AfterTex", Tex);
	}

	public void OnReborn()
	{
		if(m_skillmanager == null)
		{
			m_skillmanager = GetComponent<SkillManager>();
		}

		// The scale is BodyScale + 1, so a BodyScale of 0.2 gives 1.2; OnDie had set it to zero.
		transform.localScale = Vector3.one * (m_skillmanager.BodyScale + 1);

		if(mBuffmanager == null)
		{
			mBuffmanager = this.gameObject.AddComponent<BuffManager>();
			// Applies buff 10, adding the BuffManager first if none exists.
			mBuffmanager.AddBuff(10);
		}
		else
		{
			mBuffmanager.AddBuff(10);
		}
        StartCoroutine(shanshuo());

		//清空助攻表
		m_attribute.ClearHelpList();

	}

	/// <summary>
	/// Rebirth sequence: enable DC and the status bar, wait 0.5 s, resume replay, flash for about
	/// 1.9 s, then clear the flash and enable DrawJingyan.
	/// </summary>
	IEnumerator shanshuo()
	{
		DC.enabled=true;
		m_statusBar.SetActive (true);
		bool shan = false;

		yield return new WaitForSeconds(0.5f);
		if (m_replay != null)
		{
			m_replay.ContinueCmd();
		}
		// 24 steps of 0.08 s alternate _INVERT_ON between 0 and 10, starting with 0 because shan
		// starts false.
		for(int i = 0;i < 6 * 4;i++)
		{
			if(shan)
			{
				BodyMat.material.SetFloat("_INVERT_ON", 10);
				WeaponMat.material.SetFloat("_INVERT_ON", 10);
				shan = false;
			}else{
				BodyMat.material.SetFloat("_INVERT_ON", 0);
				WeaponMat.material.SetFloat("_INVERT_ON", 0);
				shan=true;
			}
			yield return new WaitForSeconds(0.08f);
		}
		BodyMat.material.SetFloat("_INVERT_ON", 0);
		WeaponMat.material.SetFloat("_INVERT_ON", 0);
		DrawJingyan.enabled=true;
	}


	/// <summary>
	/// Ids 1 to 3 each play one clip at the character's position; any other id plays nothing.
	/// </summary>
	public void PlayDieMusic(int id)
	{
		switch(id)
		{
		//女
		case 1:
			AudioSystem.Instance.Play("Audio/Girl_Die2",transform.position);
			break;
		//男
		case 2:
			AudioSystem.Instance.Play("Audio/Man_Die1",transform.position);
			break;

		case 3:
			AudioSystem.Instance.Play("Audio/Man_Die2",transform.position);
			break;
		}
	}

	/// <summary>
	/// The body part has no null check, while the optional parts are skipped when unset.
	/// </summary>
	public void SetPartActive(bool flag,FashionType type)
	{
		switch(type)
		{
		//身体
		case FashionType.FASHION_BODY:
			roleSkin.gameObject.SetActive(flag);
			break;
		case FashionType.FASHION_CHIBANG:
			if(chibang!=null)
				chibang.gameObject.SetActive(flag);
			break;
		case FashionType.FASHION_CHONGWU:
			if(chongwu!=null)
				chongwu.gameObject.SetActive(flag);
			break;
		case FashionType.FASHION_JIAOYIN:
			if(huichen!=null)
				huichen.gameObject.SetActive(flag);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Replaces the references that SetPartActive toggles; a new huichen is also scaled by
	/// SetMoveparam and on death.
	/// </summary>
	public void SetPart(FashionType type,Transform t)
	{
		switch(type)
		{
			//身体
			case FashionType.FASHION_BODY:
				roleSkin=t;
				break;
			case FashionType.FASHION_CHIBANG:
				chibang=t;
				break;
			case FashionType.FASHION_CHONGWU:
				chongwu=t;
				break;
			case FashionType.FASHION_JIAOYIN:
				huichen=t;
				break;
			default:
				break;
		}
	}
}
