/*
 * Runs a prize wheel. On start it requests wheel info, fills the news grid, sets the title to a
 * free draw or a gold price, and starts the endless notice scroll. beginZhuan sends an award
 * request. The reply stores the free count, price and awards, shows zhezhao and starts the zhuan
 * coroutine with the server's prize index. After a fixed animation, zhuan picks a stop angle
 * inside that prize's range, and Update turns dikuang there while slowing down. When it stops,
 * Update refreshes the balances, shows the cached awards and resets the title; IsFree and price
 * are shared between the replies and Update.
 */
using UnityEngine;
using System.Collections;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;
using System.Collections.Generic;
public class ZhuanpanPanel : UIComponent<ZhuanpanPanel>
{
    public UnityEngine.Animation zhuanPanAni;
    public UnityEngine.Transform dikuang;
    public UnityEngine.Transform waikuang;
    /// <summary>
    /// Holds one min/max z-angle pair per prize, indexed by the server's 1-based prize index minus
    /// one; the stop angle is drawn between x and y.
    /// </summary>
    public Vector2[] RadomAnguler;
    public float AngleSpeed;
    public float zhuanTime;
    public float shanshuTime;
    public float shanshuoCd;
    public int finalIndex;
    bool iszhuan = false;
    private bool isJiansu;
    public Quaternion Movequr;
    public Vector3 CurTarget;
    /// <summary>
    /// Total degrees of the current spin, kept so that Update can turn the remaining offset into a
    /// fraction from 0 to 1.
    /// </summary>
    public float curOffset;
    /// <summary>
    /// Countdown in seconds until waikuang flips its visibility during a spin; it is reset to 0.2
    /// each time it runs out.
    /// </summary>
    public float shanchuo;
    public UILabel title;

    public GameObject element;
    public UIGrid newsGrid;
    public GameObject zhezhao;
    public UIScrollBar NoticeBar;
    public UILabel goldLabel;
    public UILabel quanLabel;
    private uint curGold;
    private int price;
    /// <summary>
    /// Free spins left, from the latest server reply; above zero, the next spin is requested as
    /// type 1 and the title shows the free draw.
    /// </summary>
    private int IsFree = 0;
    void Start()
    {
        JALTEVIO.Framework.GameKernel.Get<IShopSys>().OnGoldChange += OnGoldChange;
        ReqGetZhuanpanInfo();
        curGold = GameKernel.Get<IDatacenter>().GetTheRoleData().gold;
        quanLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().diamond);
        goldLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().gold);
    }

    void OnDestroy()
    {
        JALTEVIO.Framework.GameKernel.Get<IShopSys>().OnGoldChange -= OnGoldChange;
    }

    void Update()
    {
        if (iszhuan)
        {
            // offset is the angle still to turn. Speed eases from 260 deg/s at the start (fraction
            // 1) down to 15 deg/s near zero; half-way it is 137.5 deg/s.
            if(offset >= 0 )
            {
                float precent = offset / curOffset;
                AngleSpeed =Mathf.Lerp(15f, 260f, precent);

                dikuang.transform.Rotate(0, 0, Time.deltaTime * AngleSpeed);
                // Subtracting the same step that was rotated keeps offset equal to the remaining
                // angle; the spin ends on the first frame it goes negative, so the wheel can pass
                // the target by at most one frame's step.
                offset -= Time.deltaTime * AngleSpeed;
            }
            else
            {
                // This branch runs once per spin: iszhuan is cleared, and the balances are reread
                // from role data, replacing the early gold deduction shown in ResZhuanpanAward.
                iszhuan = false;
                zhezhao.SetActive(false);
                quanLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().diamond);
                goldLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().gold);
                curGold = GameKernel.Get<IDatacenter>().GetTheRoleData().gold;
                UISystem.Instance.showAwardPanel(cachedAward);
                if (IsFree <= 0)
                {
                    title.text = price.ToString() + "金币一次";
                    dikuang.GetComponent<UISprite>().spriteName = "pan1";
                }
                else
                {
                    title.text = "免费抽取";
                    dikuang.GetComponent<UISprite>().spriteName = "pan";
                }
            }

            // Runs only while iszhuan is set, so waikuang blinks every 0.2 s during a spin and
            // keeps whatever state it has when the spin ends.
            shanchuo -= Time.deltaTime;
            if(shanchuo <= 0)
            {
                shanchuo = 0.2f;
                waikuang.gameObject.SetActive(!waikuang.gameObject.activeSelf);
            }
        }
    }

    public void OnGoldChange(uint gold, uint Diamond)
    {

    }
    public void ClickChouqu()
    {
    }

    public void  beginZhuan()
    {
        ReqGetZhuanpanAward();
    }
    /// <summary>
    /// Free-spin count captured when the award request is sent, so the reply can tell whether this
    /// spin was paid even though the reply overwrites IsFree.
    /// </summary>
    int cachedFree;
    List<AwardInfo> cachedAward;
    IEnumerator zhuan(int index)
    {
        zhuanPanAni.Play();
        // The wheel animation plays for a fixed 3.55 s before the scripted rotation in Update
        // takes over.
        yield return new WaitForSeconds(3.55f);
        zhuanPanAni.Stop();
        iszhuan = true;
        // The server index is 1-based and RadomAnguler is 0-based.
        index--;

        CurTarget = new Vector3(0, 0, Random.Range(RadomAnguler[index].x, RadomAnguler[index].y));
        // Rotation is always toward positive z, so offset is the forward distance to the target,
        // plus a full turn when the target is ahead. Current 30 and target 100 give 430; current
        // 200 and target 100 give 260; both end at 460, which is 100.
        if (dikuang.transform.localRotation.eulerAngles.z < CurTarget.z)
        {
            offset = Mathf.Abs(dikuang.transform.localRotation.eulerAngles.z - CurTarget.z) + 360f;
        }
        else
        {
            offset = 360 - Mathf.Abs(dikuang.transform.localRotation.eulerAngles.z - CurTarget.z);
        }
        curOffset = offset;
        Debug.LogError("Self:" + dikuang.transform.localRotation.eulerAngles.z + "Target" + CurTarget.z);
    }
    public float offset;


    public void OnClickClose()
    {
        JALTEVIO.Framework.GameKernel.Get<IActSys>().CheckIfNeedShowOtherUI();
        UISystem.Instance.DestroyTheUIByName("ZhuanpanPanel");
    }

    /// <summary>
    /// Appends one label per news line to newsGrid without clearing it, so each call adds to the
    /// entries already there.
    /// </summary>
    public void RefreshUI (CsREQ_ZHUANPAN_INFO msg)
    {

        for(int i = 0;i < msg.award_info_list.Count;i++)
        {
            GameObject go = NGUITools.AddChild(newsGrid.gameObject, element);
            go.GetComponent<UILabel>().text = msg.award_info_list[i];
            go.transform.localScale = Vector3.one;
        }

        newsGrid.Reposition();
        if(msg.free_num <= 0)
        {
            title.text = msg.zhuanpan_price.ToString() + "金币一次";
            dikuang.GetComponent<UISprite>().spriteName = "pan1";
        }
        else
        {
            title.text = "免费抽取";
            dikuang.GetComponent<UISprite>().spriteName = "pan";
        }
    }
    public void ReqGetZhuanpanInfo()
    {
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ZHUANPAN_INFO, msg, ResZhuanpanInfo);
    }
    public void ResZhuanpanInfo(JsonData obj)
    {
        // Only a zero errno counts as success; otherwise errstr is shown and nothing starts.
        if ((int)obj["errno"] == 0)
        {
            
            CsREQ_ZHUANPAN_INFO msg = JsonMapper.ToObject<CsREQ_ZHUANPAN_INFO>(obj["data"].ToJson());
            IsFree = msg.free_num;
            price = msg.zhuanpan_price;
            RefreshUI(msg);
            // The notice scroll starts only after a successful info reply.
            StartCoroutine( rotateInfo()) ;
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }
    public void ReqGetZhuanpanAward()
    {
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        // Sends 1 for a free spin and 2 for a paid one, chosen from the last known IsFree.
        msg["zhuanpan_type"] = IsFree > 0 ? 1 : 2;
        cachedFree = IsFree;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ZHUANPAN_AWARD, msg, ResZhuanpanAward);
    }
    public void ResZhuanpanAward(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            
            CsREQ_ZHUANPAN_AWARD msg = JsonMapper.ToObject<CsREQ_ZHUANPAN_AWARD>(obj["data"].ToJson());
            IsFree = msg.free_num;
            price = msg.zhuanpan_price;
            zhezhao.SetActive(true);
            cachedAward = msg.award;
            
            // For a paid spin, the gold label drops at once by the price from this reply; the real
            // balance is shown again when the wheel stops.
            if (cachedFree <= 0)
            {
                goldLabel.text = StringUtility.TransferNumber(curGold - (uint)price);
                TDGAItem.OnPurchase("转盘金币抽奖", 1, price);
            }
            StartCoroutine (zhuan(msg.index));
        }
        else if ((int)obj["errno"] == 99999)
        {
            UISystem.Instance.OpenShopUi();
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void RotateInfo ()
    {
        
    }
    /// <summary>
    /// Advances the notice scrollbar by 0.001 per frame and wraps at 1, about 1000 frames per pass;
    /// the loop never exits on its own.
    /// </summary>
    public IEnumerator rotateInfo()
    {
        while (true)
        {
            NoticeBar.value += 0.001f;
            if (NoticeBar.value >= 1)
            {
                NoticeBar.value = 0f;
            }
            yield return null;
        }
    }
}
/// <summary>
/// Fills one ranking row: the rank number is used as both the label text and the sprite name, then
/// one AwardItem is added to the grid per award.
/// </summary>
public class awardResultElement : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel rankingLabel;
    public UIGrid AwardGrid;
    public GameObject AwardElement;
    public UISprite RankingSprit;
    public void RefreshUI(RankingAwardInfo info)
    {
        rankingLabel.text = info.m_rangking.ToString();
        RankingSprit.spriteName = info.m_rangking.ToString();
        for (int i = 0; i < info.m_awardList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(AwardGrid.gameObject, AwardElement);
            go.GetComponent<AwardItem>().Init(info.m_awardList[i],true);
        }
        AwardGrid.Reposition();
    }


}
