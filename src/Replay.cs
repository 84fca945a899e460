/*
 * Plays back another client's recorded actions on the Target object. Packets come in through
 * GetOperFromServer into cacheCmd. Update unpacks one packet into OperQueue only once OperQueue is
 * empty, then runs records as their timestamps fall due against innerTime. Each record sets
 * animation and attack state, and picks between steering the CharacterController directly and
 * moving the NavMeshAgent toward the recorded position. ClearAllCmd and ContinueCmd pause and
 * resume all of this, and Target must be set before Start runs.
 */
using System.Collections;
using EVBEZA;
using System.Collections.Generic;
using UnityEngine;

public class Replay : MonoBehaviour {


	public UnityEngine.NavMeshAgent m_navAgent;
	private PlayerCtrl m_pc;
	public UnityEngine.GameObject Target;
	private CharacterController m_Controller;				 
	public double lastPackAgeTimeStamp = 0;
	public float timeStamp;
	public float TimeDurationLastpackage;
	/// <summary>
	/// Seconds since the current packet was unpacked, so record timestamps are read relative to the
	/// start of their packet.
	/// </summary>
	public float innerTime;

	private Transform mtransform;  	//外部操作目标物体
	
	private Queue<RecordData> OperQueue = new Queue<RecordData>();		//操纵对象队列
	private Queue<CSRecordData> cacheCmd = new Queue<CSRecordData>();		//解压后的记录数据队列

	public Vector3 MoveRotation;
	public bool NavHasPOs;
	private bool IfDoCmnd = true;

	public float step;	
	public Vector3 Tarposition;//目标地点

	public Vector3 m_MoveRotation;
	public bool NeedGo;
	public bool NeedAtk;

	public bool NeedTongbu;

	// Use this for initialization
	void Start () {
		
		m_Controller = Target.GetComponent <CharacterController>();
		m_pc = Target.GetComponent <PlayerCtrl>();
		mtransform = Target.GetComponent <Transform>();
		m_navAgent = Target.GetComponent <UnityEngine.NavMeshAgent>();
		// When the agent is added here and the target has a PlayerAttribute, its speed follows
		// moveSpeed and its huge angular speed makes turns near instant.
		if ( m_navAgent==null)
		{
			m_navAgent = Target.AddComponent<UnityEngine.NavMeshAgent>();

			if( Target.GetComponent<PlayerAttribute>()!=null)			
			{
				m_navAgent.speed = m_pc.moveSpeed * 1;
				m_navAgent.angularSpeed = 99999;
				m_navAgent.acceleration = 100;
				m_navAgent.updateRotation = true;
			}else
			{
				m_navAgent.speed =5;	
			}
		}
		m_navAgent.acceleration = 100;//加速这个非常重要 包括我们加速要quickstop 停下来 否则 操作会报错
		m_navAgent.stoppingDistance =0.1f;//重要下面我们需要计算目标位置和现在自身位置的距离
	}
	
	void Update () {
		if (!IfDoCmnd)
		{
			return;
		}
		NavHasPOs = m_navAgent.hasPath;			//判断是否到达
		// Direct steering runs only when the agent has no path, the record says walk, and no
		// catch-up path is in progress. The agent is disabled so it does not fight
		// CharacterController.Move.
		if(!NavHasPOs && NeedGo && !NeedTongbu)	
		{
			step = m_pc.moveSpeed * Time.deltaTime;
			if(m_MoveRotation != Vector3.zero)
			{
				m_navAgent.enabled = false;		
				m_MoveRotation.y=0;	      //防止有值 这样模型不会朝着我们想要的方向		
				if(!NeedAtk)
				{
					Target.transform.rotation = Quaternion.LookRotation(m_MoveRotation);
				}
				// While attacking, the body keeps the attack's facing and moves at 70% speed, for
				// example moveSpeed 5 at 60 fps gives 5 × 0.0167 × 0.7 ≈ 0.058 units per frame.
				m_Controller.Move(m_MoveRotation.normalized* m_pc.moveSpeed*Time.deltaTime * (NeedAtk ? 0.7f: 1));
			}
		}else
		{
			m_navAgent.enabled = true;
		}
	
		if(CheckIfQueueHasOper())
		{

		}else
		{
			DZip();		//如果队列中没有指令 解压队列进行操作 赋值给队列操作
		}

		// At most one record runs per frame, even if several are already due.
		if(CheckIfQueueHasOper())		//检验时间戳
		{
			innerTime += Time.deltaTime;
			if(OperQueue.Peek().m_fTimesStamp <= innerTime)		//这里判断 当前队列时间戳小于自身时间戳的时候 输出命令
			{
				DoCmd();		
			}
		}
		
	}



	public void GetOperFromServer(CSRecordData m_data)
	{
		if(lastPackAgeTimeStamp > m_data.m_outTimeStamp)
		{
			Debug.LogError("时间错误 这个包丢掉");
			return;
		}
		lastPackAgeTimeStamp = m_data.m_outTimeStamp;		
		cacheCmd.Enqueue(m_data);
	}

	public bool CheckIfQueueHasOper()
	{
		if(OperQueue.Count > 0)
			return true;
		return false;
	}

	public void DoCmd()			//回放指令
	{
		// Returning before Dequeue leaves the record queued, so playback stalls while the
		// character is dead.
		if(m_pc.Die== 1)		//死掉了就不会进行操作
			return;
		RecordData temp_recData = OperQueue.Dequeue ();

		Vector3 m_Dir = new Vector3((float)temp_recData.m_Dirx,(float)temp_recData.m_Diry,(float)temp_recData.m_Dirz);		
		Vector3 m_Pos = new Vector3((float)temp_recData.m_Posx,(float)temp_recData.m_Posy,(float)temp_recData.m_Posz);

		float dis = Vector3.Distance((mtransform.position), m_Pos);		//计算主机身上和我现在身上距离
		m_MoveRotation = new Vector3((float)temp_recData.m_MoveDirx,(float)temp_recData.m_MoveDiry,(float)temp_recData.m_MoveDirz);
		m_pc.setAtkparam (m_Dir , temp_recData.m_animatorData.AtkType ,true);
		m_pc.SetMoveparam (m_MoveRotation , temp_recData.m_animatorData.Speed);

		// Only the value 1 counts as walking or attacking.
		NeedGo =( temp_recData.m_animatorData.Speed == 1);						
		NeedAtk = (temp_recData.m_animatorData.AtkType == 1);
		// Beyond 10 units the agent is stopped and the body is snapped to the recorded position.
		if (dis > 10)
		{
			if ( m_navAgent.enabled)
			{
				m_navAgent.Stop();
			}
			mtransform.position = m_Pos;
		}
		else
		{
			m_navAgent.speed = m_pc.moveSpeed * 1;
		}

		if (Target.activeSelf)
		{
			// From 1.5 units up, for example at 2, NeedTongbu is set, which blocks direct steering
			// in Update. Between 0.3 and 1.5 the agent paths while direct steering can continue.
			// At 0.3 or less nothing is corrected.
			if (dis > 1.5f)
			{
				if (m_navAgent.enabled= true)
				{
					m_navAgent.SetDestination(m_Pos);
					NeedTongbu = true;
				}
				Tarposition = m_Pos;
			}
			else if(dis > 0.3f)
			{
				NeedTongbu = false;
				if ( m_navAgent.enabled)
				{
					m_navAgent.SetDestination(m_Pos);
				}
				Tarposition = m_Pos;
			}
		}
		else
		{
			if ( m_navAgent.enabled)
			{
				m_navAgent.Stop();
			}
			m_pc.setAtkparam (m_Dir , 0 ,true);
			m_pc.SetMoveparam (m_MoveRotation , 0);
		}

		// A nonzero item type fires a skill with the item's own direction and position.
		if(temp_recData.m_Itemdata.m_ItemType != 0)			
			m_pc.ReleaseSkill (new Vector3((float)temp_recData.m_Itemdata.m_Dirx,(float)temp_recData.m_Itemdata.m_Diry,(float)temp_recData.m_Itemdata.m_Dirz),new Vector3((float)temp_recData.m_Itemdata.m_Posx,(float)temp_recData.m_Itemdata.m_Posy,(float)temp_recData.m_Itemdata.m_Posz),temp_recData.m_Itemdata.m_ItemType);

	}



	public void DZip()
	{
		if (cacheCmd.Count > 0)								//解压队列
		{
			// Resetting to zero restarts the clock so the new packet's timestamps count from its
			// start.
			innerTime = 0;
			CSRecordData m_csData =  cacheCmd.Dequeue ();
			for(int i =0;i<m_csData.OperData.Count;i++)
			{
				OperQueue.Enqueue(m_csData.OperData[i]);
			}
		}
	}

	public void ClearAllCmd()
	{
		OperQueue.Clear();
		cacheCmd.Clear();
		m_navAgent.enabled = false;
		// Update returns at once until ContinueCmd is called.
		IfDoCmnd = false;
	}

	public void ContinueCmd()
	{
		// Anything queued during the pause is discarded, not replayed.
		OperQueue.Clear();
		cacheCmd.Clear();
		m_navAgent.enabled = true;
		IfDoCmnd = true;
	}
}
