/*
 * Collects the owner's animator state changes as RecordData entries holding position, attack and
 * move direction, item data and time since the last send. On a fixed interval it hands the batch
 * to m_PassCmdFunc as a CSRecordData. Init must run before the first send, because the sending
 * path reads m_transform, m_pc and m_uid. AddCmd drops changes too close to the last recorded one,
 * and PassCMD sends, resets the timers and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Recorder : MonoBehaviour {
	public List<RecordData> ListCmd = new List<RecordData>();
    public PlayerCtrl.OnRecorderSendMsg m_PassCmdFunc;

    private float outerTimer;  //(predic send)
    public float innerTimer;  //(real time send )

    public float lastPackAgeTimeStamp;
    public float timeStamp;  //物理上的现实时间戳,不同机器上是不一样的

    public float TimeDurationLastpackage;  //时间计时器
	private AnimatorData curAnimatorData;  // 最后一个动作数据 有的动作不需要重复执行
    public Vector3 lastPos = Vector3.zero;  //上一次发送的坐标，主要是用于优化攻击动作上一点坐标信息(投矛冒泡和下跳依赖与点的出生位置)
    public Vector3 AttackRotation; // 最后一次攻击的朝向
    public Transform m_transform;
    private PlayerCtrl m_pc;
    private ulong m_uid;
    private bool ifRobot;
    
    private bool DirtySpeed = false;    //这次协议优先发送 默认为false
    /// <summary>
    /// Awake schedules the first send 0.2 seconds after the object wakes.
    /// </summary>
    void Awake()
    {
        lastPackAgeTimeStamp = Time.realtimeSinceStartup; // -1个协议周期
        timeStamp = Time.realtimeSinceStartup;
		TimeDurationLastpackage = 0.2f;
        curAnimatorData = new AnimatorData();
        curAnimatorData.AtkType = 0;
        curAnimatorData.Die = 0;
        curAnimatorData.Speed = 0;
    }

	// Use this for initialization
	void Start () 
	{

	}

    public void Init(Transform transform)
    {
        m_transform = transform;
        m_pc = m_transform.GetComponent<PlayerCtrl>();
        ifRobot = m_transform.gameObject.CompareTag("RobotPlayer");
        m_uid = m_pc.GetComponent<PlayerAttribute>().uid;

        // More than 6 robot info entries set the interval to 20000 seconds, so after the first
        // send, batches go out only about every 5.5 hours; otherwise the interval is 0.35 seconds.
        if (JALTEVIO.Framework.GameKernel.Get<EVBEZA.IBattlesys>().GetPlayerCenter().m_mapRobotInfo.Keys.Count> 6)
        {
            outerTimer = 20000;
        }
        else if (ifRobot)
        {
            outerTimer = 0.35f;
        }
        else
        {
            outerTimer = 0.35f;
        }

    }
	
	// Update is called once per frame
	void Update () 
    {
        // TimeDurationLastpackage counts down to the next send, while innerTimer counts up and is
        // stamped on each record.
        timeStamp = Time.realtimeSinceStartup;
        TimeDurationLastpackage -= Time.deltaTime;
        innerTimer += Time.deltaTime;

		if (TimeDurationLastpackage<= 0)//到时间发送
		{
			PassCMD();
		}

	}

	public float GetCurTimestamp() //物理实现上的时间戳
	{
		return timeStamp;
	}

	private void PassCMD()
	{
        // 长时间无操作 我的新增加 bugsystem,备用
        if (ListCmd.Count == 0 && Vector3.Distance(m_transform.position, lastPos) > 1.0f)
        {
            EnquueCmd(curAnimatorData);
        }

		CSRecordData _data = new CSRecordData ();
        _data.user_id = m_uid;
        _data.m_outTimeStamp = timeStamp;
        _data.OperData = ListCmd;

        //上次发送时间点来到此刻的时间
        lastPackAgeTimeStamp = GetCurTimestamp();
        innerTimer = 0;
        // The timers reset on every tick, even when nothing is sent.
        TimeDurationLastpackage = outerTimer;


        // Empty batches are not sent, and lastPos advances only when a batch goes out.
        if (ListCmd.Count > 0)
        {
            m_PassCmdFunc(_data);
            lastPos = m_transform.position;
        }

        ListCmd.Clear();
	}

    // 本函数不是协议相关的函数
    private void SendCmdToServer()
    {

    }


	// 操作加入录制队列 做差异化判断
    /// <summary>
    /// 操作加入录制队列 做差异化判断
    /// </summary>
    /// <param name="_data"> state info</param>
    /// <param name="NeedPreDo">local predict </param>
	public void AddCmd(AnimatorData _data, bool NeedPreDo = false)
	{
        // A state is skipped only when AtkType and Speed match the last queued state, no item is
        // in use, the aim differs by under 7 degrees, NeedPreDo is false, and the owner is within
        // 0.3 units of lastPos. For example, the same state with aim 3 degrees off and 0.1 units
        // moved is skipped, while 0.5 units moved is queued.
        float AngleDif = Mathf.Abs(angle_360(new Vector3(0,0,1), m_pc.AtttackRotation) - 
                                   angle_360(new Vector3(0, 0, 1), AttackRotation));
        bool IfMove = Vector3.Distance(m_transform.position, lastPos) < 0.3f;

        //和上一次操作一样 和上一次坐标一样 并且不是投矛
        if (_data.AtkType == curAnimatorData.AtkType && _data.Speed == curAnimatorData.Speed &&
            _data.AtkType == curAnimatorData.AtkType && 
            m_pc.m_itemdata.m_ItemType == 0 && AngleDif < 7.0f && NeedPreDo == false && IfMove == true)//优化
        {
            //do nothing
        }
        else
        {
		    curAnimatorData.AtkType = _data.AtkType;
		    curAnimatorData.Die = _data.Die;
		    curAnimatorData.Speed = _data.Speed;
            AttackRotation = m_pc.AtttackRotation;

            DirtySpeed = NeedPreDo;

		    EnquueCmd(curAnimatorData, NeedPreDo);
            lastPos = m_pc.transform.position;
        }
	}

    //计算带方向的夹角
    private float angle_360(Vector3 from_, Vector3 to_)
    {
        // Returns the unsigned angle when the cross product's z is positive and 360 minus it
        // otherwise, placing the result in a 0 to 360 range.
        Vector3 v3 = Vector3.Cross(from_, to_);

        if (v3.z > 0)
        {
            return Vector3.Angle(from_, to_);
        }
        else
        {
            return 360 - Vector3.Angle(from_, to_);
        }
    }

	// 存储队列
    private void EnquueCmd(AnimatorData _data, bool NeedPreDo = false)
	{
		// Builds a record from the given state plus the live aim, position, move direction and
		// innerTimer.
		RecordData _recorData = new RecordData ();

		_recorData.m_animatorData = _data;
        _recorData.m_Dirx = m_pc.AtttackRotation.x;
        _recorData.m_Diry = m_pc.AtttackRotation.y;
        _recorData.m_Dirz = m_pc.AtttackRotation.z;


        _recorData.m_Posx = m_transform.position.x;
        _recorData.m_Posy = m_transform.position.y;
        _recorData.m_Posz = m_transform.position.z;

        _recorData.m_MoveDirx = m_pc.MoveRotation.x;
        _recorData.m_MoveDiry = m_pc.MoveRotation.y;
        _recorData.m_MoveDirz = m_pc.MoveRotation.z;

        _recorData.m_fTimesStamp = innerTimer; 

        ///默认值为初始化值
        _recorData.m_Itemdata = new ItemData(m_pc.m_itemdata);
        if (m_pc.m_itemdata.m_ItemType != 0)
        {
            m_pc.m_itemdata.m_ItemType = 0; //道具辅助数据还原
            
            m_pc.m_itemdata.m_Dirx = 0;
            m_pc.m_itemdata.m_Diry = 0;
            m_pc.m_itemdata.m_Dirz = 0;

            m_pc.m_itemdata.m_Posx = 0;
            m_pc.m_itemdata.m_Posy = 0;
            m_pc.m_itemdata.m_Posz = 0;
        }


		ListCmd.Add (_recorData);
	}
}
