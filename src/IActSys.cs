/*
 * Contract for the activity subsystem: requesting the activity list, paired get/set flags, free
 * coin and diamond draw times, cached lottery info, and issuing a draw by LotteryType.
 */
using System;
using System.Collections.Generic;

public interface IActSys
{
    void ReqCurActList();
    void setFirstenter(bool value);
    bool getFirstenter();
    void CheckIfNeedShowOtherUI();
    void SetShouchong(bool value);
    bool GetShouchong();
    List<ActivityInfo> GetActList();
    void GetChachedShilianchouInfo();
    DateTime GetFreeCoinDatetime();
    DateTime GetFreeDiamondDatetime();
    CsREQ_LOTTERY_INFO ChachedShilianchouInfo();
    void ReqDoShilianchou(LotteryType lotterytype, shilianchouType shilianchouType);
    void SetQiri(bool value);
    bool getqiri();
}
