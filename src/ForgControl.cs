/*
 * Drives a three-stage shrinking poison zone. SetCurFrogCpnfig loads one plan's three centers,
 * radii and phase durations, seeds the elapsed time and passes the centers to the fog material.
 * Each frame, Update scrolls the texture, classifies the elapsed time into a phase with GetState,
 * reacts to phase changes, then either refreshes a countdown or shrinks a radius and pushes it to
 * the shader. UpdatePersonDamage then, at most once a second, tests goHero against the circles
 * active so far and toggles the fight UI's damage indicator. Start must run before
 * SetCurFrogCpnfig, because it fetches the material that the configuration writes to.
 */
using JALTEVIO.Framework;
using XX_cont;
using UnityEngine;

public class ForgControl : MonoBehaviour
{
    /// <summary>
    /// Phase seen on the previous frame; Update compares the new phase against it to detect
    /// transitions.
    /// </summary>
    public ForgStatus m_status;
    /// <summary>
    /// Texture scroll rates in offset units per second; v1 accumulates the resulting offset.
    /// </summary>
    public float x1speed;
    public float y1speed;
    private Material materials;
    private Vector2 v1;

    /// <summary>
    /// 配置信息
    /// </summary>
    private PoisonRingConfig m_cfg;

   
    /// <summary>
    /// 第一个中心点位置
    /// </summary>
    private Vector3 pos1;

    /// <summary>
    /// 第二个中心点位置
    /// </summary>
    private Vector3 pos2;

    /// <summary>
    /// 第三个中心点位置
    /// </summary>
    private Vector3 pos3;


    /// <summary>
    /// Current timestamp plus the seconds passed to SetCurFrogCpnfig.
    /// </summary>
    private int EndTimestamp;

    /// <summary>
    /// 游戏开始到现在的时间
    /// </summary>
    public float time_has_been_start;


    private float time_to_end = 0;

    /// <summary>
    /// 是否开始
    /// </summary>
    public bool Begin = false;

    /// <summary>
    /// 第一次和第二次时按中心差值
    /// </summary>
    private float dis1;
    /// <summary>
    /// 第二次和第三次时按中心差值
    /// </summary>
    private float dis2;


    /// <summary>
    /// 当前阶段间隔时间
    /// </summary>
    public float step;

    /// <summary>
    /// 起始毒圈大小
    /// </summary>
    private float StartRadius = 100;
    //画圈大小
    public float _scale = 100;
    /// <summary>
    /// Radii of circles two and three (circle one uses _scale). All three are written to the shader
    /// and used by the outside-zone test.
    /// </summary>
    public float _scale2 = 50;
    public float _scale3 = 50;

    /// <summary>
    /// Player object tested against the zone; while it is null, the damage check does nothing.
    /// </summary>
    public GameObject goHero;
    //当前使用的是毒圈表中的第几个
    public int planid;
    /// <summary>
    /// Number of nested circles that UpdatePersonDamage tests, 1 to 3, kept in step with the
    /// shader's gameStep value.
    /// </summary>
    int gameStep = 0;
    
    public void SetCurFrogCpnfig(float time,int K_planid)
    {
        // Maps any plan index to a 1-based config id. For example, K_planid 7 with 5 configs gives
        // 7 % 5 + 1 = 3.
        planid = K_planid % GameKernel.Get<EVBEZA.IResBindata>().GetPoisonCfgNum() + 1;
        m_cfg = GameKernel.Get<EVBEZA.IResBindata>().GetPoisonCfg(planid);

        // Centers are stored in the config as UTF-8 text and parsed into vectors here.
        pos1 = StringUtility.ParseStringToVector3(StringUtility.UTF8BytesToString(ref m_cfg.Step1Pos));
        pos2 = StringUtility.ParseStringToVector3(StringUtility.UTF8BytesToString(ref m_cfg.Step2Pos));
        pos3 = StringUtility.ParseStringToVector3(StringUtility.UTF8BytesToString(ref m_cfg.Step3Pos));

        // Center offsets used by the Wave_2 and Wave_3 formulas, so each new circle starts just
        // large enough to contain the previous one.
        dis1 = Vector3.Distance(pos1, pos2);
        dis2 = Vector3.Distance(pos3, pos2);

        materials.SetVector("Position", new Vector4(pos1.x, pos1.y, pos1.z, 0));
        materials.SetVector("Position2", new Vector4(pos2.x, pos2.y, pos2.z, 0));
        materials.SetVector("Position3", new Vector4(pos3.x, pos3.y, pos3.z, 0));

        // Circle two starts at Step1Radius and circle three at Step2Radius, the same radii that
        // the Wait phases reapply later.
        materials.SetFloat("_scale2", m_cfg.Step1Radius);
        materials.SetFloat("_scale3", m_cfg.Step2Radius);
        
        // time is read as the seconds remaining of a 300-second match, so time 280 gives 20
        // seconds elapsed.
        time_has_been_start = 300 - time;
        EndTimestamp = StringUtility.GetTimeStampint() + (int)time;
       
        Begin = true;

        // Because m_status is seeded with the current phase, the transition switch in Update fires
        // only on the next change. gameStep and the shader's gameStep are set to match that phase.
        m_status = GetState();
        gameStep = (m_status == ForgStatus.ForgStatus_Wave_3 || m_status == ForgStatus.ForgStatus_End) ? 3
            : (m_status == ForgStatus.ForgStatus_Wave_2 || m_status == ForgStatus.ForgStatus_Wait_Time_2) ? 2 : 1;
        materials.SetFloat("gameStep", gameStep);
        // A zero cooldown makes the first zone check run on the very next Update.
        DamageCd = 0;
    }
    private void Start()
    {
        v1 = Vector2.zero;
        materials = GetComponent<MeshRenderer>().materials[0];
        transform.localScale = new Vector3(20, 20, 20);
    }

    private void Update()
    {
        // Scrolling runs every frame, even before Begin is set.
        v1.x += Time.deltaTime * x1speed;
        v1.y += Time.deltaTime * y1speed;
        materials.mainTextureOffset = v1;


        // m_cfg and the centers are loaded only in SetCurFrogCpnfig, which also sets Begin.
        if (Begin)
        {
            time_has_been_start += Time.deltaTime;
            time_to_end = 300 - time_to_end;

            ForgStatus status_now = GetState();
            // One-off actions on entering a phase. The local gameStep and the shader's gameStep
            // advance only on entering Start, Wave_2 or Wave_3.
            if (status_now != m_status)
            {
                switch (status_now)
                { 
                    case ForgStatus.ForgStatus_Start:
                        {
                            materials.SetFloat("gameStep",1);
                            gameStep = 1;
                        }
                        
                        break;
                    case ForgStatus.ForgStatus_Wait_Time_1:
                        break;
                    case ForgStatus.ForgStatus_Wait_Time_2:
                        break;
                    case ForgStatus.ForgStatus_Wave_1:
                        {
                            if (UIComponent<UIFight>.HasInstance)
                            {
                                UIComponent<UIFight>.Instance.SetChijiStatus("毒物扩散中");
                            }
                        }
                        break;
                    case ForgStatus.ForgStatus_Wave_2:
                        {
                            gameStep = 2;
                            materials.SetFloat("gameStep", 2);
                            if (UIComponent<UIFight>.HasInstance)
                            {
                                UIComponent<UIFight>.Instance.SetChijiStatus("毒物扩散中");
                            }
                        }
                        break;
                    case ForgStatus.ForgStatus_Wave_3:
                        {
                            gameStep = 3;
                            materials.SetFloat("gameStep", 3);
                            if (UIComponent<UIFight>.HasInstance)
                            {
                                UIComponent<UIFight>.Instance.SetChijiStatus("毒物扩散中");
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            m_status = status_now;

            // Per-frame work for the current phase. Start and Wait phases refresh the countdown
            // text and pin a radius; Wave phases shrink one radius linearly.
            float tmp = 0;
            switch (m_status)
            {
                case ForgStatus.ForgStatus_Start:
                    {
                        if (UIComponent<UIFight>.HasInstance)
                        {
                            // Countdowns are truncated by the int cast, so 12.7 seconds left shows
                            // as 12.
                            UIComponent<UIFight>.Instance.SetChijiStatus("距离第一波毒雾扩散还有：" + (int)(m_cfg.WaitTime0 - time_has_been_start) + "秒");
                        }

                        // Holds circle one at StartRadius until the first wave begins.
                        _scale = StartRadius;
                        materials.SetFloat("_scale", _scale);
                    }
                    break;
                case ForgStatus.ForgStatus_Wait_Time_1:
                    {
                        if (UIComponent<UIFight>.HasInstance)
                        {
                            UIComponent<UIFight>.Instance.SetChijiStatus("距离第二波毒雾扩散还有：" + (int)(m_cfg.WaitTime0 + m_cfg.WaitTime1 + m_cfg.Step1Time - time_has_been_start) + "秒");
                        }
                        _scale2 = m_cfg.Step1Radius;
                        materials.SetFloat("_scale2", _scale2);
                    }
                    break;
                case ForgStatus.ForgStatus_Wait_Time_2:
                    {
                        if (UIComponent<UIFight>.HasInstance)
                        {
                            UIComponent<UIFight>.Instance.SetChijiStatus("距离第三波毒雾扩散还有：" + (int)(m_cfg.WaitTime0 + m_cfg.WaitTime1 + m_cfg.Step1Time + m_cfg.WaitTime2 + m_cfg.Step2Time - time_has_been_start) + "秒");
                        }
                        
	                    _scale3 = m_cfg.Step2Radius;
                        materials.SetFloat("_scale3", _scale3);
                    }
                    break;
                case ForgStatus.ForgStatus_Wave_1:
                    {
                        // Seconds into wave one. For example, StartRadius 100, Step1Radius 40,
                        // Step1Time 60 and 30 s in give 100 - 0.5 * 60 = 70.
                        tmp = (time_has_been_start - m_cfg.WaitTime0);
                        _scale = StartRadius - (tmp / m_cfg.Step1Time) * (StartRadius - m_cfg.Step1Radius);
                        materials.SetFloat("_scale", _scale);
                    }
                    

                        break;
                case ForgStatus.ForgStatus_Wave_2:
                    {
                        float Diaoyong3_FloatSecond = (time_has_been_start - (m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1));
                        // Shrinks linearly from Step1Radius + dis1 at the start of the wave to
                        // Step2Radius at its end. For example, radii 40 and 20, dis1 10, Step2Time
                        // 50 and 25 s in give 40 + (10 - 0.5 * 30) = 35.
                        _scale2 = m_cfg.Step1Radius + (dis1 - (Diaoyong3_FloatSecond / (float)m_cfg.Step2Time) * (dis1 + m_cfg.Step1Radius - m_cfg.Step2Radius));
                        materials.SetFloat("_scale2", _scale2);
                    }
                   

                    break;
                case ForgStatus.ForgStatus_Wave_3:
                    {
                        float Diaoyong5_FloatSecond = (time_has_been_start - (m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1 + m_cfg.Step2Time + m_cfg.WaitTime2));
                        // Same shape as Wave_2: it shrinks from Step2Radius + dis2 down to
                        // Step3Radius over Step3Time.
                        _scale3 = m_cfg.Step2Radius + (dis2 - (Diaoyong5_FloatSecond / (float)m_cfg.Step3Time) * (dis2 + m_cfg.Step2Radius - m_cfg.Step3Radius));
                        materials.SetFloat("_scale3", _scale3);
                    }
                    break;
                default:
                    break;
            }
            // Also runs in the End phase. Neither switch handles End, so the radii keep their last
            // values.
            UpdatePersonDamage();
        }
    }

    /// <summary>
    /// Phases run Start, Wave_1, Wait_Time_1, Wave_2, Wait_Time_2, Wave_3, End, and each boundary
    /// is a running sum of durations. Only the first test is strict, so elapsed time exactly equal
    /// to WaitTime0 is already Wave_1.
    /// </summary>
    public ForgStatus GetState()
    {
        if (time_has_been_start < m_cfg.WaitTime0)
        {
            return ForgStatus.ForgStatus_Start;
        }
        else if (time_has_been_start <= m_cfg.WaitTime0 + m_cfg.Step1Time)
        {
            return ForgStatus.ForgStatus_Wave_1;
        }
        else if (time_has_been_start <= m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1)
        {
            return ForgStatus.ForgStatus_Wait_Time_1;
        }
        else if (time_has_been_start <= m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1 + m_cfg.Step2Time)
        {
            return ForgStatus.ForgStatus_Wave_2;
        }
        else if (time_has_been_start <= m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1 + m_cfg.Step2Time + m_cfg.WaitTime2)
        {
            return ForgStatus.ForgStatus_Wait_Time_2;
        }
        else if (time_has_been_start <= m_cfg.WaitTime0 + m_cfg.Step1Time + m_cfg.WaitTime1 + m_cfg.Step2Time + m_cfg.WaitTime2 +m_cfg.Step3Time)
        {
            return ForgStatus.ForgStatus_Wave_3;
        }
        else
        {
            return ForgStatus.ForgStatus_End;
        }
    }

    /// <summary>
    /// Seconds until the next zone check.
    /// </summary>
    private float DamageCd;
    

    public void UpdatePersonDamage()
    {

        // Throttles the check to once per second. The cooldown restarts at 1 rather than carrying
        // over the overshoot.
        DamageCd -= Time.deltaTime;
	    if (DamageCd <= 0)
	    {
	        DamageCd = 1;
	    }
	    else
	    {
	        return;
	    }
        
        if (goHero == null)
        {return;}

        // The player counts as safe only when inside every circle active for the current gameStep.
        // Strict comparison means standing exactly on an edge counts as outside.
        if (gameStep == 1)
        {
            if (Vector3.Distance(pos1, goHero.transform.position) < _scale)
            {
                UIComponent<UIFight>.Instance.SetDmageGoActive(false);
                return;
            }
            else
            {
                UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                return;
            }
        }

        // Inside circle one is not enough here; the player must also be inside circle two.
        if (gameStep == 2)
        {
            if (Vector3.Distance(pos1, goHero.transform.position) < _scale)
            {
                if (Vector3.Distance(pos2, goHero.transform.position) < _scale2)
                {
                    UIComponent<UIFight>.Instance.SetDmageGoActive(false);
                    return;
                }
                else
                {
                    UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                    return;
                }
            }
            else
            {
                UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                return;
            }
        }

        // Three nested tests, one for each circle: failing any of them shows the damage indicator.
        if (gameStep == 3)
        {
            if (Vector3.Distance(pos1, goHero.transform.position) < _scale)
            {
                if (Vector3.Distance(pos2, goHero.transform.position) < _scale2)
                {

                    if (Vector3.Distance(pos3, goHero.transform.position) < _scale3)
                    {
                        UIComponent<UIFight>.Instance.SetDmageGoActive(false);
                        return;
                    }
                    else
                    {
                        UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                        return;
                    }
                }
                else
                {
                    UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                    return;
                }
            }
            else
            {
                UIComponent<UIFight>.Instance.SetDmageGoActive(true);
                return;
            }
        }
    }
}
