/*
 * Moves a pooled effect with an optional target each frame. When its time runs out, it clears the
 * target and returns the object to EffectPool under its stored type.
 */
using UnityEngine;

public class EffectGensui : MonoBehaviour
{
    private ParticleSystem m_texiao;
    public ENMEFFECTTYPE type;
    public float remainTime;
    public Transform Target;
    public bool Begin;

	/// <summary>
	/// A time of 0 or less keeps the effect following its target forever, because the countdown
	/// runs only while remainTime is positive.
	/// </summary>
	public void Init(float t, ENMEFFECTTYPE Ktype, Transform Target = null)
	{
        this.Target = Target;
        type = Ktype;
        remainTime = t;
        Begin = true;
	}

    void Update()
    {
        if (Begin)
        {
            if (Target != null)
            {
                transform.position = Target.position;
            }
            if (remainTime > 0)
            {
                remainTime -= Time.deltaTime;
                if (remainTime <= 0)
                {
                    Target = null;
                    Begin = false;
                    EffectPool.instance.RecycleBullet(gameObject, type);
                }
            }
        }
    }
}
