/*
 * Turns on every damage trigger in m_damage with the same caster, attack time and damage, keeps
 * them live for 0.2 seconds, then turns them off. It then returns this object to EffectPool as
 * LONGJUANFENG. Each use needs a call to InitFenlie, because Update does nothing until IsShow is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fenliedan : MonoBehaviour
{
    public List<CommonDamageTrigger> m_damage;
    private GameObject Caster;
    public float LongjuanTime;
    public float curLongjuanTime;

    private bool IsShow = false; // 是否正在展示[不是生命周期]

	// Use this for initialization
	void Start () {
	
	}
	
    public void InitFenlie(GameObject kcaster, float kCurAttacktime, float kAttackDamage, GameObject kcaster2 = null)
	{
        for (int i = 0; i < m_damage.Count; i++ )
        {
            m_damage[i].gameObject.SetActive(true);
            m_damage[i].InitCommonDamageTrigger(kcaster, kCurAttacktime, kAttackDamage, kcaster2, true);
        }
 
        IsShow = true;
        // LongjuanTime serves as the countdown; at 60 fps it reaches zero after about 12 frames.
        LongjuanTime = 0.2f;
	}

	// Update is called once per frame
	void Update () {

        if (IsShow)
        {
            LongjuanTime -= Time.deltaTime;
            if (LongjuanTime <= 0)
            {
                IsShow = false;
                for (int i = 0; i < m_damage.Count; i++)
                {
                    m_damage[i].gameObject.SetActive(false);
                }
                EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.LONGJUANFENG);
            }
        }
	}
}
