/*
 * Keeps a head-up bar over a character showing HP, ammo, name and level. InitStatusBar loads the
 * bar prefab, finds its parts, attaches it through UIThreeDManager and subscribes to the
 * PlayerAttribute change event. That handler then rescales the HP and ammo fills and the HP
 * dividers. Update moves the attached agent to OffsetY above the character every frame. OnDestroy
 * unsubscribes and destroys both the bar and the agent, so InitStatusBar must have run before the
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class StatusBar : MonoBehaviour
{
    /// <summary>
    /// HP covered by one divider segment; a max HP of 5000 gives 2 dividers.
    /// </summary>
    private const float HpFenge = 2000.0f;

    public GameObject m_agent;          // the head ui
    public GameObject m_StatusBar;         // status bar
    public UISprite HpBar;
    public UISprite BulletBar;
    public UILabel NameBar;
    private PlayerAttribute m_attr;
    private UIGrid hpGrid;
    public GameObject GoFenge;
    public UIPanel Bulletpanel;
    public GameObject effectReload;

    public float OffsetY;                 // position of the offset
    public UILabel LevelLabel;

    AIBase m_ai;

    public int fengeNum;
    private int level = 1;

    // Use this for initialization
    void Start()
    {
        // Start overwrites any inspector value, so the offset is 0.7 at runtime.
        OffsetY = 0.7f;
    }

    void Update()
    {
        if (m_agent != null)
        {
            m_agent.transform.position = new Vector3(transform.position.x, transform.position.y + OffsetY, transform.position.z);
        }
    }

    public void InitStatusBar(string playerName, bool ifHero = false, bool NeedCamp = false)
    {
        // The manager is created first because AttachTheObject below uses its instance.
        if (!UIThreeDManager.HasInstance)
        {
            UISystem.Instance.CreateTheUIByName("UIThreeDManager", true);
        }
        // load prefabs and instantiate
        GameObject go = Resources.Load("Prefabs/UI/StatusBar") as GameObject;
        if (go == null)
        {
            Debug.LogError("Prefab is Null");
        }
        m_StatusBar = Instantiate(go) as GameObject;
        HpBar = m_StatusBar.transform.FindChild("HP").GetComponent<UISprite>();
        BulletBar = m_StatusBar.transform.FindChild("Bulletbar").GetComponent<UISprite>();
        NameBar = m_StatusBar.transform.FindChild("name").GetComponent<UILabel>();
        GoFenge = m_StatusBar.transform.FindChild("fenge").gameObject;
        hpGrid = HpBar.transform.FindChild("Panel/Grid").GetComponent<UIGrid>();
        effectReload = BulletBar.transform.FindChild("Panel/ReloadBulletEffect").gameObject;
        Bulletpanel = BulletBar.transform.FindChild("Panel").gameObject.GetComponent<UIPanel>();
        LevelLabel = m_StatusBar.transform.FindChild("Level/Label").gameObject.GetComponent<UILabel>();

        NameBar.text = playerName;
        // m_agent is the object that Update and wait reposition, so following the character
        // depends on this assignment.
        m_agent = UIThreeDManager.Instance.AttachTheObject(m_StatusBar);

        // SetHpFenge runs before subscribing. It fetches PlayerAttribute itself and returns early
        // when the character has none.
        SetHpFenge();

        if (gameObject.GetComponent<PlayerAttribute>() != null)
        {
            gameObject.GetComponent<PlayerAttribute>().OnAttributeModifyEvt += OnPlayerAttributChange;
        }

        if (ifHero == true)
        {
            m_StatusBar.transform.FindChild("HP").GetComponent<UISprite>().spriteName = "wo-1";
            m_StatusBar.transform.FindChild("HP/HpBg").GetComponent<UISprite>().spriteName = "wo-2";
        }
        else
        {
            NameBar.color = new Color(254.0f / 255.0f, 93.0f / 255.0f, 93.0f / 255.0f, 1.0f);
            NameBar.effectColor = new Color(75.0f / 255.0f, 10.0f / 255.0f, 10.0f / 255.0f, 255.0f / 255.0f);
        }

        // With camps on, the hero's HP sprites set just above are replaced by another pair, so
        // team modes show only the second pair.
        if (NeedCamp == true)
        {
            UILabel campLab = m_StatusBar.transform.FindChild("camp").GetComponent<UILabel>();
            if (ifHero == true)
            {
                campLab.text = "[0000ff]蓝队[-]";
                m_StatusBar.transform.FindChild("HP").GetComponent<UISprite>().spriteName = "you-1";
                m_StatusBar.transform.FindChild("HP/HpBg").GetComponent<UISprite>().spriteName = "you-2";
            }
            else
            {
                campLab.text = "[ff0000]红队[-]";
            }

        }

        if (gameObject.CompareTag("RobotPlayer"))
        {
            // m_ai is set only for objects tagged RobotPlayer; otherwise setHpBar skips the low-HP
            // notice.
            m_ai = GetComponent<AIBase>();
        }
    }


    public void OnPlayerAttributChange(GameObject go, ROLE_ATTR_TYPE rat, object newValue, object oldValue)
    {
        if (m_attr == null)
        {
            m_attr = GetComponent<PlayerAttribute>();
            if (m_attr == null)
            {
                return;
            }
        }

        switch (rat)
        {
            case ROLE_ATTR_TYPE.HP_MAX:
            case ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD:
            case ROLE_ATTR_TYPE.HP_SCALE:
            case ROLE_ATTR_TYPE.BUFF_HP_ADD:
            case ROLE_ATTR_TYPE.SKILL_HP_SCALE:
            case ROLE_ATTR_TYPE.BODY_HP_SCALE:
            case ROLE_ATTR_TYPE.FASHION_HP_SCALE:
                {
                    // When max HP changes, current HP is rescaled to keep the bar's fill ratio: at
                    // fill 0.5 and a new max of 3000, HP_CURRENT is set to 1500.
                    float oldRatio = HpBar.fillAmount;
                    int newHp = m_attr.GetFinalMaxHp();
                    int oldHp = (int)(newHp * oldRatio);
                    m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, oldHp);
                    SetHpFenge();
                }
                break;
            case ROLE_ATTR_TYPE.HP_CURRENT:
                {
                    int hp = System.Convert.ToInt32(newValue);
                    int maxHp = m_attr.GetFinalMaxHp();
                    // 1.0f forces float division, so 750 of 3000 gives 0.25. A negative hp would
                    // give a negative fill, which the check below sets to 0.
                    setHpBar(1.0f * hp / maxHp);
                    if (hp <= 0)
                    {
                        setHpBar(0);
                    }
                }
                break;
            case ROLE_ATTR_TYPE.Bullet_MAX:
                break;
            case ROLE_ATTR_TYPE.Bullet_CURRENT:
                {
                    int bullet = (int)newValue;
                    setBulletBar(1.0f * bullet / m_attr.GetFinalMaxBullet());
                    if ((int)newValue <= 0)
                    {
                        setBulletBar(0);
                    }
                }
                break;
        }
    }

    public void setHpBar(float f)
    {
        HpBar.fillAmount = f;

        // The AI is flagged low on HP only while the fill is above 0 and under 0.1, so a character
        // at zero is not flagged.
        if (m_ai != null)
            m_ai.SetLowHp((f < 0.1f) && (f > 0));
    }

    public void setBulletBar(float f)
    {
        BulletBar.fillAmount = f;
    }

    public void SetActive(bool flag)
    {
        if (flag == true)
        {
            // Showing waits half a second in wait before activating and placing the bar; hiding is
            // immediate.
            StartCoroutine(wait());
        }
        else
        {
            m_StatusBar.SetActive(flag);
        }
    }

    public void SetLevelLabel(int level)
    {
        LevelLabel.text = level.ToString();
    }

    public void AddLevelLabel()
    {
        // level starts at 1, so the first call shows 2. SetLevelLabel changes the text but not
        // this counter.
        LevelLabel.text = (++level).ToString();
    }

    public IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        m_StatusBar.SetActive(true);
        m_agent.transform.position = new Vector3(transform.position.x, transform.position.y + 0.7f, transform.position.z);
    }

    void OnDestroy()
    {

        if (gameObject.GetComponent<PlayerAttribute>() != null)
        {
            gameObject.GetComponent<PlayerAttribute>().OnAttributeModifyEvt -= OnPlayerAttributChange;
        }

        Destroy(m_StatusBar.gameObject);
        Destroy(m_agent.gameObject);
    }

    public void SetHpFenge()
    {
        if (m_attr == null)
        {
            m_attr = GetComponent<PlayerAttribute>();
            if (m_attr == null)
            {
                return;
            }
        }

        int maxHp = m_attr.GetFinalMaxHp();
        // The integer cast truncates, so a max HP of 4500 gives 2 dividers.
        fengeNum = (int)(maxHp / HpFenge);

        // The cell width is the bar width for each 2000 HP. With a 120-wide bar and a max HP of
        // 4500, each cell is 120 / 2.25, about 53.3.
        float fengeLong = HpBar.localSize.x / (maxHp / HpFenge);

        if (GoFenge != null)
        {
            // Dividers are added or removed so the grid holds exactly fengeNum children.
            if (hpGrid.transform.childCount < fengeNum)
            {
                int count = fengeNum - hpGrid.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    GameObject go = Instantiate(GoFenge) as GameObject;
                    go.transform.SetParent(hpGrid.transform);
                    go.transform.localScale = Vector3.one;
                }
            }
            else
            {
                for (int i = hpGrid.transform.childCount - 1; i >= fengeNum; i--)
                {
                    Transform extra = hpGrid.transform.GetChild(i);
                    // Unparenting before Destroy takes the child out of the grid at once, because
                    // Destroy only takes effect at the end of the frame. This keeps Reposition
                    // below from counting it.
                    extra.SetParent(null);
                    Destroy(extra.gameObject);
                }
            }
        }

        hpGrid.cellWidth = fengeLong;
        hpGrid.Reposition();

    }

    public void StartChangeBullet(float totalTime)
    {
        BulletBar.fillAmount = 0;
        StartCoroutine(ChangeBullet(totalTime));
        effectReload.SetActive(true);
    }

    IEnumerator ChangeBullet(float totalTime)
    {
        yield return null;
        if (GetComponent<PlayerAttribute>() != null)
        {
            // The bar fills in steps every 0.2 seconds; a totalTime of 2 gives 10 steps of 0.1.
            float perLenth = 1.0f / (totalTime / 0.2f);
            while (BulletBar.fillAmount < 1)
            {
                BulletBar.fillAmount += perLenth;

                // The clip region shifts left by the unfilled part of a 120-unit width: at fill
                // 0.25 its x is -90.
                Bulletpanel.baseClipRegion = new Vector4(-((1f - BulletBar.fillAmount) * 120), -6, 120, 20);
                yield return new WaitForSeconds(0.2f);
            }
        }

        if (GetComponent<PlayerCtrl>() != null)
        {
            GetComponent<PlayerCtrl>().OnBulletChange(null);
        }

        // After the loop, or at once when there is no PlayerAttribute, the bar is forced full, the
        // effect is hidden and the clip region is reset.
        BulletBar.fillAmount = 1;
        effectReload.SetActive(false);
        Bulletpanel.baseClipRegion = new Vector4(0, -6, 120, 20);
    }

}
