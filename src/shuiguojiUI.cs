/*
 * Drives the fruit-machine minigame. Bet buttons send their name as the bet type, and the start
 * button asks the server for a result; the Zhuanpan coroutine then lights the ring cells one by
 * one, slowing onto the end cell. A win moves the UI to a cash-out state in which
 * LabelBidaxiaoYuanbaoNum holds the winnings, and its text "0" is what the cash-out and high/low
 * handlers check. High/low sends the chosen side and rolls two dice whose sum matches the outcome;
 * OnShaiziEnd then doubles or clears the winnings. zhezhaoGo is shown while a spin or roll is
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;

/// <summary>
/// 水果机元宝兑换钻石比例10：1 
/// </summary>
public class shuiguojiUI : MonoBehaviour
{
    public const int DUIHUAN_SCALE = 10;

    public UILabel LabelYuanbaoNum;        // 身上元宝数量
    public UILabel[] LabelYazhuArray;        // 各种押注数量
    public UILabel LabelBidaxiaoYuanbaoNum;  // 比大小累计元宝value

    public GameObject StartBtn;  //开始按钮go
    public GameObject tuibiBtn;  //退币按钮go
    public GameObject BottonZhezhao;

    public UILabel duihuanYuanbaoLabel;  // 兑换按钮-元宝数量label
    public UILabel duihuanZuanshiLabel;   // 兑换按钮-钻石数量label

    private int curDuihuanYuanbao;  // 选取要兑换的元宝数量

    public GameObject duihuanGo;    //兑换panel

    public GameObject shaiziParentGo; //摇色子父节点
    public GameObject ZhuanpanTexiaoIdle;
    public GameObject shaizi;  //色子go
    public GameObject shuiguojiEnd;
    public Shaizi Shaizi1;
    public Shaizi Shaizi2;

    public GameObject zhezhaoGo;

    public GameObject HelpGo;

    public ShuiguoijiAudio m_audio;

    public void OnOpenHelpGo()
    {
        HelpGo.SetActive(true);
    }

    public void OnCloseHelpGo()
    {
        HelpGo.SetActive(false);
    }

    /// <summary>
    /// 请求信息后刷新UI
    /// </summary>
    public void RefreshUI()
    {
        UISystem.Instance.showTip("暂未开放");
    }

    /// <summary>
    /// 点击兑换元宝按钮
    /// </summary>
    public void OnClickChongzhi()
    {
    }

    /// <summary>
    /// 点击各种押注按钮
    /// </summary>
    /// <param name="go">点击的按钮</param>
    public void OnClickYazhu(GameObject go)
    {
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        // Button names must be integers giving the bet type; int.Parse throws for any other name.
        msg["ante_type"] = int.Parse(go.name);

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_YAZHU_SHUIGUOJI, msg, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CSREQ_YAZHU_SHUIGUOJI up = JsonMapper.ToObject<CSREQ_YAZHU_SHUIGUOJI>(obj["data"].ToJson());

                // The reply's ante_value is written to the button's child named Value.
                go.transform.FindChild("Value").GetComponent<UILabel>().text = up.ante_value.ToString();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// 点击开始水果机按钮
    /// </summary>
    public void OnClickStartShuiguoji()
    {
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

        // Shown before sending; it is hidden here only on error, and on success only at the end of
        // the Zhuanpan coroutine.
        zhezhaoGo.SetActive(true);
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_START_SHUIGUOJI, msg, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CSREQ_START_SHUIGUOJI up = JsonMapper.ToObject<CSREQ_START_SHUIGUOJI>(obj["data"].ToJson());
                //刷新界面
                ShowZhuanpanAnim(up);
            }
            else
            {
                zhezhaoGo.SetActive(false);
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// 点击退币按钮
    /// </summary>
    public void OnClickBackMoney()
    {
        // Label text "0" means there are no winnings to cash out, so no request is sent.
        if (LabelBidaxiaoYuanbaoNum.text == "0")
        {
            UISystem.Instance.showTip("退币失败");
            return;
        }
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TUIBI_SHUIGUOJI, msg, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                // Success resets to the start state: winnings cleared, start button shown,
                // cash-out button and BottonZhezhao hidden, idle effect on.
                LabelBidaxiaoYuanbaoNum.text = "0";
                StartBtn.SetActive(true);
                tuibiBtn.SetActive(false);
                BottonZhezhao.SetActive(false);
                UISystem.Instance.showTip("退币成功");
                ZhuanpanTexiaoIdle.SetActive(true);
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// 点击猜大小按钮
    /// </summary>
    /// <param name="go">点击的按钮</param>
    public void OnClickBidaxiao(GameObject go)
    {
        if (LabelBidaxiaoYuanbaoNum.text == "0")
        {
            UISystem.Instance.showTip("当前奖励元宝为0,请先进行水果机游戏再来比大小");
            return;
        }
        JsonData msg = new JsonData();
        msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

        // "da" sends size_type 0 and "xiao" sends 1; any other button name sends no size_type.
        if (go.name == "da")
        {
            msg["size_type"] = 0;
        }
        else if (go.name == "xiao")
        {
            msg["size_type"] = 1;
        }

        zhezhaoGo.SetActive(true);
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_START_BIDAXIAO, msg, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CSREQ_START_BIDAXIAO up = JsonMapper.ToObject<CSREQ_START_BIDAXIAO>(obj["data"].ToJson());

                //刷新界面
                shaiziParentGo.SetActive(true);
                shaiziParentGo.GetComponent<Animator>().Play("shaizixialuo");
                
                // result is true when the dice must show a big sum: up.result for "da", its
                // inverse for "xiao".
                bool result = false;
                if (go.name == "da")
                {
                    result = up.result;
                }
                else if (go.name == "xiao")
                {
                    result = !up.result;
                }
                Debug.LogError(result);
                int value1;
                int value2;
                // Random.Range on ints excludes its max, so value1 is 1 to 5. For a big sum,
                // value2 runs from 7 minus value1 to 6, giving sums of 7 to 11 (value1 3 gives
                // value2 4 to 6). Otherwise value2 runs from 1 to 6 minus value1, giving sums of 2
                // to 6 (value1 5 gives value2 1).
                if (result)
                {
                    value1 = UnityEngine.Random.Range(1, 6);
                    value2 = UnityEngine.Random.Range(6 - value1 + 1, 7);
                }
                else
                {
                    value1 = UnityEngine.Random.Range(1, 6);
                    value2 = UnityEngine.Random.Range(1, 6 - value1 + 1);
                }

                // Only the first die is given the server reply.
                Shaizi1.StartXuanzhuan(value1, up);
                Shaizi2.StartXuanzhuan(value2);
            }
            else
            {
                zhezhaoGo.SetActive(false);
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }


    /// <summary>
    /// 两个骰子都摇完调用
    /// </summary>
    public void OnShaiziEnd(CSREQ_START_BIDAXIAO msg)
    {
        shaiziParentGo.SetActive(false);
        zhezhaoGo.SetActive(false);
        // The reply's yuanbao_award replaces the winnings; they are kept on a win, and on a loss
        // the UI returns to the start state.
        LabelBidaxiaoYuanbaoNum.text = msg.yuanbao_award.ToString();

        if (msg.result)
        {
            UISystem.Instance.showTip("压中翻倍！");
        }
        else
        {
            StartBtn.SetActive(true);
            tuibiBtn.SetActive(false);
            BottonZhezhao.SetActive(false);
            UISystem.Instance.showTip("押错清零");
            ZhuanpanTexiaoIdle.SetActive(true);
        }
    }


    /// <summary>
    /// Ring cells are used at indices 1 to 20 and index 0 is never touched, so the array needs 21
    /// entries.
    /// </summary>
    public ZhuanpanElement[] zhuanpanElement;


    public void ShowZhuanpanAnim(CSREQ_START_SHUIGUOJI msg)
    {
        m_audio.StartPaomadeng();
        m_audio.StopBgm();
        ZhuanpanTexiaoIdle.SetActive(false);
        StartCoroutine(Zhuanpan(msg));
    }

    public IEnumerator Zhuanpan(CSREQ_START_SHUIGUOJI msg)
    {

        // Two laps at 0.05 s per cell, 2 s in all; turning GoZhuanIng off and on re-enables it at
        // every step.
        for (int i = 0; i < 2; i++)
        {
            for (int z = 1; z <= 20; z++)
            {
                zhuanpanElement[z].GoZhuanIng.SetActive(false);
                zhuanpanElement[z].GoZhuanIng.SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }
        }

        float time = 0.05f;
        int endindex = int.Parse(msg.end_index);

        // Above 5: one more fast lap, then a walk to endindex whose last six cells slow by 0.05 s
        // each. For 12, cells 1 to 6 take 0.05 s and cells 7 to 12 take 0.1 up to 0.35 s.
        if (endindex > 5)
        {
            for (int z = 1; z <= 20; z++)
            {
                zhuanpanElement[z].GoZhuanIng.SetActive(false);
                zhuanpanElement[z].GoZhuanIng.SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }

            for (int z = 1; z <= endindex; z++)
            {
                zhuanpanElement[z].GoZhuanIng.SetActive(false);
                zhuanpanElement[z].GoZhuanIng.SetActive(true);
                if (z + 5 < endindex)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
                    time += 0.05f;
                    yield return new WaitForSeconds(time);
                }
            }
        }
        else
        {
            // At 5 or below, the slowdown starts in the lap's last endindex cells and continues to
            // endindex. For 3, cells 18 to 20 take 0.1 to 0.2 s, then cells 1 to 3 take 0.25 to
            // 0.35 s.
            for (int z = 1; z <= 20; z++)
            {
                zhuanpanElement[z].GoZhuanIng.SetActive(false);
                zhuanpanElement[z].GoZhuanIng.SetActive(true);
                if (z > 20 - endindex)
                {
                    time += 0.05f;
                    yield return new WaitForSeconds(time);
                }
                else
                {
                    yield return new WaitForSeconds(0.05f);
                }

            }
            for (int z = 1; z <= endindex; z++)
            {
                zhuanpanElement[z].GoZhuanIng.SetActive(false);
                zhuanpanElement[z].GoZhuanIng.SetActive(true);


                time += 0.05f;
                yield return new WaitForSeconds(time);

            }
        }

        zhuanpanElement[endindex].EndGo.SetActive(true);

        // Any award switches to the cash-out and double-up state; shuiguojiEnd is turned off and
        // on so that it is re-enabled.
        if (msg.yuanbao_award > 0)
        {
            StartBtn.SetActive(false);
            tuibiBtn.SetActive(true);
            BottonZhezhao.SetActive(true);

            shuiguojiEnd.SetActive(false);
            shuiguojiEnd.SetActive(true);
            LabelBidaxiaoYuanbaoNum.text = msg.yuanbao_award.ToString();

            m_audio.ShowResult(true);
        }
        else
        {
            m_audio.ShowResult(false);
        }
        // Bet labels are reset from index 1, so element 0 keeps its text.
        for (int i = 1; i < LabelYazhuArray.Length; i++)
        {
            LabelYazhuArray[i].text = "0";
        }

        zhezhaoGo.SetActive(false);
        m_audio.StopPaomadeng();
        // Background music resumes only while opened is true, and OnClose clears it.
        if (opened)
        {
            m_audio.StartBGM();
        }
        // The end-cell highlight is cleared 2 s after the mask is lifted.
        yield return new WaitForSeconds(2);
        zhuanpanElement[endindex].EndGo.SetActive(false);
        
        
    }

    private bool opened = false;
    public void OnClose()
    {
       opened = false;
        m_audio.StopBgm();
        m_audio.StopPaomadeng();
    }
}
