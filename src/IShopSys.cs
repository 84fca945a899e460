/*
 * Shop contract for exchange and shop-item requests, plus an OnGoldChange event carrying two uint
 * values.
 */
using System;

public interface IShopSys
{
    event Action<uint, uint> OnGoldChange;
    void ReqExchangeItemList();
    void ReqExchangeRemainInfo(int exchangeId);
    void ReqDoExchange(int exchangeId);
    void ReqShopItemList();
    void ReqBuyShopItem(int SgopItemId);
    void CheckBuy();
}
