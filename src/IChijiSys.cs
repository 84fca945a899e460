/*
 * Contract for the battle-royale subsystem: a queue flag, long stamps and status in get/set pairs,
 * an alarm check, and an int item list with clear and add.
 */
using System.Collections.Generic;

public interface IChijiSys
{
    bool GetIfInChijiQueue();
    void SetIfInChijiQueue(bool value);
    long GetChijiQueueStamp();
    void SetChijiQueueStamp(long value);
    long GetChijiPreBattleStamp();
    void SetChijiPreBattleStamp(long value);
    void GetChijiInfo();
    ChijiGameStatus GetcurChijiStatus();
    void SetcurChijiStatus(ChijiGameStatus value);
    bool CheckIfNeedPopChijiAlarm();
    List<int> GetChijidaojuList();
    void ClearDaojuList();
    int AddDaoju(int i);
    int getCoinChijiMax();
}
