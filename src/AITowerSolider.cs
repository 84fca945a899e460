/*
 * Drives an AI shooter from a queue of enemy objects. Other code adds enemies through Addtarget,
 * and each frame Update takes the queue head as Target. It attacks while that target is within 5
 * units and drops it otherwise. Removetarget is the only place that shrinks targetQueue, so it
 * keeps Target in step with the queue and clears the attack through PlayerCtrl.setAtkparam.
 * ChecktargetList is a public variant of the check that also drops dead targets and uses the
 * configured attack range instead of the fixed 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;

public class AITowerSolider : MonoBehaviour
{
    NavMeshAgent m_navAgent;
    PlayerCtrl m_pc;
    public XX_cont.AiConfig m_cfgInfo;
    public RobotInfo m_robotInfo;
    //targetqueue的第一位为当前target
    public List<GameObject> targetQueue = new List<GameObject>();

    public GameObject Target;
    private AIState CurState;

    private Transform m_transfornm;
    public Vector3 CurPath;

    private bool DieFlag;
    private bool GangFuhuo;

    public bool BeginGame;
    public float timeToUseItem;
    private BuffManager m_buffManager;
    SkillManager skillManager;

    RoleAttribute m_attrbute;

    public float timeToReact;
    public float timeToMiss;
    public float MissAngle;

    Transform AttackFinalTransform;
    public List<int> battleitemList = new List<int>();

    // Use this for initialization
    void Start ()
    {
        m_pc = this.GetComponent<PlayerCtrl>();
        // The flag is copied once from the fight UI at start, and StartAI can set it to true
        // later.
        BeginGame = UIComponent<UIFight>.Instance.GameBegin;
    }

    /// <summary>
    /// 开始ai
    /// </summary>
    public void StartAI()
    {
        BeginGame = true;
    }

    // Update is called once per frame
    void Update ()
    {
        //获得Target如果Target为空则Target为TargetQueue的首位
        //Target不为空并且local在攻击范围内则攻击，否则则在targetQueue中删除

        if (CheckIfTargetIsNull())
        {
            if (CheckIfInAttackRange())
            {
                AttackTarget();
            }
            else
            {
                
                Removetarget(Target);
            }
            
        }
    }



    /// <summary>
    /// Returns true only when Target holds a usable object for this frame; whenever it returns
    /// false, Update does nothing this frame.
    /// </summary>
    private bool CheckIfTargetIsNull()
    {
        // A target scaled to zero is treated as gone. Removetarget may promote the next queued
        // object, and that object is then attacked in this same frame.
        if (Target != null && Target.transform.localScale == Vector3.zero)
        {
            Removetarget(Target);
        }
        else if(Target == null)
        {
            Removetarget(Target);
            if (targetQueue.Count > 0)
            {
                // A target promoted here is not attacked until the next frame, because the method
                // returns false right away.
                Target = targetQueue[0];
                return false;
            }
        }
        if(Target == null)
        {
            return false;
        }
        return true;
    }

    private bool CheckIfInAttackRange()
    {
        // Uses a fixed strict radius, so a target exactly 5 units away counts as out of range.
        return Vector3.Distance(transform.position, Target.transform.position) < 5f;
    }

    private bool CheckChaseRange()
    {
        // Beyond 5 units the target is dropped from the queue as well as reported out of range.
        if(Vector3.Distance(transform.position, Target.transform.position) > 5f)
        {
            Removetarget(Target);
            return false;
        }
        return true;
        
    }

    private void AttackTarget()
    {
        transform.LookAt(Target.transform);
        // Keeps only the yaw and adds MissAngle degrees. With MissAngle 10, the body faces 10
        // degrees off the target, while the direction passed on the next lines is still the exact
        // line to it.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + MissAngle, 0);
        Vector3 direction = Vector3.Normalize(Target.transform.position - this.transform.position);
        m_pc.setAtkparam(Vector3.Normalize(Target.transform.position - this.transform.position), 1, false);
    }

    public void ChecktargetList()
    {
        if(Target != null)
        {
            // Die equal to 1 marks a dead target, which is removed without attacking.
            if (Target.GetComponent<PlayerCtrl>().Die == 1)
            {
                Removetarget(Target);
                return;
            }
            if (Vector3.Distance(transform.position, Target.transform.position) < m_cfgInfo.AttAckRange)
            {
                AttackTarget();
            }
            else
            {
                Removetarget(Target);
            }
        }
        
        
    }

    public void Addtarget(GameObject go)
    {
        // Duplicates are ignored, so each object is queued at most once, which is all List.Remove
        // takes out in Removetarget.
        if (!targetQueue.Contains(go))
        {
            targetQueue.Add(go);
        }
    }

    public void Removetarget(GameObject go)
    {
        if (targetQueue.Contains(go))
        {
            // If the removed object was Target and others remain, the new queue head becomes
            // Target; if the queue is now empty, the check at the end sets Target to null.
            targetQueue.Remove(go);
            if (Target == go && targetQueue.Count > 0)
            {
                Target = targetQueue[0];
                // Random.Range with two int arguments excludes the upper bound, so this yields 0.
                timeToReact = UnityEngine.Random.Range(0, 1);
            }
            // Attack parameters are cleared whenever a queued object is removed, even one that was
            // not the current target.
            m_pc.setAtkparam(Vector3.zero, 0, false);
        }
        else if(Target == go)
        {
            Target = null;
        }
        if (targetQueue.Count <= 0)
        {
            Target = null;
        }
    }
}
