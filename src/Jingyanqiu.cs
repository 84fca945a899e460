/*
 * A pickup that flies toward the first DrawJingyan-layer collider it touches and is collected when
 * it touches a DC-layer collider. On collection, the parent of that collider gains exp if it is
 * tagged Player or RobotPlayer, and a sound plays if it is tagged Player. The object then returns
 * to EffectPool and the battle system is told about the pick.
 */
using UnityEngine;
using EVBEZA;

public class Jingyanqiu : MonoBehaviour
{
    private Transform target;
    private ParticleScaler m_scaler;
    private Paowuxian m_paowuxian;
    public Transform shadow;
    private float step;

    void Start()
    {
    
	}

    /// <summary>
    /// Each frame the pickup covers the fraction 10 × deltaTime of the remaining distance, about
    /// 0.17 at 60 fps. Lerp clamps at 1, so a frame of 0.1 seconds or longer snaps it onto the
    /// target.
    /// </summary>
    void Update()
    {
        if (target != null)
        {
            step = 10f * Time.deltaTime;
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, target.position.x, step),
                                             Mathf.Lerp(transform.position.y, target.position.y, step),
                                             Mathf.Lerp(transform.position.z, target.position.z, step)
                );
        }
	}

    /// <summary>
    /// Bomb pickups hide the shadow and start their Paowuxian; other pickups show the shadow at
    /// full scale.
    /// </summary>
    public void InitJingyanqiu(float size, bool isBomb)
    {
        if (m_scaler == null)
        {
            m_scaler = GetComponent<ParticleScaler>();
        }
        if (isBomb)
        {
            shadow.localScale = Vector3.zero;
            if (m_paowuxian == null)
            {
                m_paowuxian = GetComponent<Paowuxian>();
            }
            m_paowuxian.InitPaowuxian();
        }
        else
        {
            shadow.localScale = Vector3.one;
        }
    }

    void OnTriggerEnter(Collider _aother)
    {
        if (_aother.gameObject.layer == LayerMask.NameToLayer("DC"))
        {
            // With no target, any DC collider collects the pickup. With a target, only a DC
            // collider sharing the target's parent collects it, so the pickup goes to the object
            // it was flying toward.
            if (target == null)
            {
                ReCycle(_aother.transform);
            }
            else if (target != null && target.parent == _aother.gameObject.transform.parent)
            {
                ReCycle(target);
            }
        }
        else if (target == null && _aother.gameObject.layer == LayerMask.NameToLayer("DrawJingyan"))
        {
            target = _aother.gameObject.transform;
            flytoTarget();
        }
    }

    public void flytoTarget()
    {
        shadow.localScale = Vector3.zero;
        if (m_paowuxian != null)
        {
            m_paowuxian.Reset();
        }
    }

    /// <summary>
    /// t must have a parent, because the parent's tag decides whether exp is granted and the sound
    /// plays.
    /// </summary>
    public void ReCycle(Transform t)
    {
        if (m_paowuxian != null)
        {
            m_paowuxian.Reset();
        }

        if (t.parent.gameObject.CompareTag("Player")
            || t.parent.gameObject.CompareTag("RobotPlayer"))
        {
            t.parent.gameObject.GetComponent<SkillManager>().AddExp();
        }
        // Cleared before returning to the pool so that a reused instance does not resume flying.
        target = null;
        if (t.parent.gameObject.CompareTag("Player"))
        {
            AudioSystem.Instance.Play("Audio/PickExp", transform.position, 0.3f);
        }
        EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.JINGYANQIU);
        JALTEVIO.Framework.GameKernel.Get<IBattlesys>().OnPickInfoChange(1, -1);
    }
}
