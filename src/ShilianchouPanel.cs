/*
 * Drives a lottery panel with coin and diamond draws, each with its own countdown to a free draw.
 * InitUI asks IActSys for its cached info. RefreshUI reads that cache and both free-draw times,
 * sets the countdown fields, and swaps between the paid objects (Lottery1, Lottery4) and the free
 * objects (Lottery2, Lottery5). Update counts the fields down each frame and switches a draw to
 * free when its count crosses zero. The main menu red dot at index 2 follows the free state.
 */
using UnityEngine;
using JALTEVIO.Framework;

public class ShilianchouPanel : UIComponent<ShilianchouPanel>
{
    public UILabel LabelNextCritCoinNum;
    public UILabel LabelNextCritDiamondNum;
    public UILabel LabelNextFreeCoinTime;
    public UILabel LabelNextFreeDiamondTime;
    public GameObject PersonPanel;

    public GameObject Lottery1;
    public GameObject Lottery2;
    public GameObject Lottery3;
    public GameObject Lottery4;
    public GameObject Lottery5;
    public GameObject Lottery6;
    public UILabel CoinLabel;
    public UILabel DiamondLabel;
	public GameObject HelpGo;

    /// <summary>
    /// Seconds left until a free draw. A negative value means no countdown is running, and Update
    /// skips that draw.
    /// </summary>
    float CoinTime = -1;
    float DiamondTime = -1;
    // Use this for initialization
    void Start()
    {
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {

        if (CoinTime >= 0)
        {
            CoinTime -= Time.deltaTime;
            // The cast truncates, so 59.9 seconds remaining shows as 59.
            LabelNextFreeCoinTime.text = StringUtility.SecondsToHMS((int)CoinTime)+"后免费";
            CoinLabel.text = "8000";
            // The switch happens once: after it the value is negative, so this block stops running
            // until RefreshUI sets a new time.
            if (CoinTime < 0)
            {
                Lottery2.gameObject.SetActive(true);
                Lottery1.gameObject.SetActive(false);
                LabelNextFreeCoinTime.text = string.Empty;
                CoinLabel.text = "免费";
                if(UIMainMenu.HasInstance)
                    UIMainMenu.Instance.SetRedDotActive(2, true);
            }
        }

        if (DiamondTime >= 0)
        {
            DiamondTime -= Time.deltaTime;
            LabelNextFreeDiamondTime.text = StringUtility.SecondsToHMS((int)DiamondTime)+"后免费";
            DiamondLabel.text = "280";
            if (DiamondTime < 0)
            {
                Lottery5.gameObject.SetActive(true);
                Lottery4.gameObject.SetActive(false);
                LabelNextFreeDiamondTime.text = string.Empty;
                DiamondLabel.text = "免费";
                if (UIMainMenu.HasInstance)
                    UIMainMenu.Instance.SetRedDotActive(2, true);
            }
        }
    }

    public void InitUI()
    {
        // This only triggers the cache fetch. RefreshUI is not called here, and it needs the cache
        // filled before it reads next_prize_coin_num and the free times.
        GameKernel.Get<IActSys>().GetChachedShilianchouInfo();
    }

    public void RefreshUI()
    {
        LabelNextCritCoinNum.text = GameKernel.Get<IActSys>().ChachedShilianchouInfo().next_prize_coin_num.ToString();
        LabelNextCritDiamondNum.text = GameKernel.Get<IActSys>().ChachedShilianchouInfo().next_diamond_coin_num.ToString();

        // The time left is the gap between the stored free time and local now; a free time ten
        // minutes ahead gives 600 seconds.
        var coinSpan = GameKernel.Get<IActSys>().GetFreeCoinDatetime() - System.DateTime.Now;
        CoinTime = (float)coinSpan.TotalSeconds;
        // Zero or less means the draw is already free, so the free object and text show at once
        // and the dot is turned on.
        if (CoinTime <= 0)
        {
            Lottery2.gameObject.SetActive(true);
            Lottery1.gameObject.SetActive(false);
            LabelNextFreeCoinTime.text = " ";
            CoinLabel.text = "免费";
            if (UIMainMenu.HasInstance)
                UIMainMenu.Instance.SetRedDotActive(2, true);
        }
        else
        {
            CoinLabel.text = "8000";
            Lottery2.gameObject.SetActive(false);
            Lottery1.gameObject.SetActive(true);
        }

        var diamondSpan = GameKernel.Get<IActSys>().GetFreeDiamondDatetime() - System.DateTime.Now;
        DiamondTime = (float)diamondSpan.TotalSeconds;
        if (DiamondTime <= 0)
        {
            Lottery5.gameObject.SetActive(true);
            Lottery4.gameObject.SetActive(false);
            LabelNextFreeDiamondTime.text = " ";
            DiamondLabel.text = "免费";
            if (UIMainMenu.HasInstance)
                UIMainMenu.Instance.SetRedDotActive(2, true);
        }
        else
        {
            DiamondLabel.text = "280";
            Lottery5.gameObject.SetActive(false);
            Lottery4.gameObject.SetActive(true);
        }

        // The dot is cleared only when both countdowns are still running. If either draw is free,
        // the branches above have already turned it on.
        if (DiamondTime >= 0 && CoinTime >= 0)
        {
            if (UIMainMenu.HasInstance)
                UIMainMenu.Instance.SetRedDotActive(2, false);
        }
    }
    public void OnClickChoujiang(GameObject go)
    {
        shilianchouType type = shilianchouType.shilianchouType_Coin_1;
        // Object names must be digits, or int.Parse throws. Names 1 and 2 map to single coin, 3 to
        // ten coin, 4 and 5 to single diamond, and 6 to ten diamond. Any other number keeps the
        // default Coin_1.
        int name = int.Parse(go.name);
        if (name == 1 || name == 2)
        {
            type = shilianchouType.shilianchouType_Coin_1;
        }
        else if (name == 3)
        {
            type = shilianchouType.shilianchouType_Coin_10;
        }
        else if (name == 4 || name == 5)
        {
            type = shilianchouType.shilianchouType_Diamond_1;
        }
        else if (name == 6)
        {
            type = shilianchouType.shilianchouType_Diamond_10;
        }

        // The same number is also cast to LotteryType, so the request carries both the button
        // number and the draw type.
        GameKernel.Get<IActSys>().ReqDoShilianchou((LotteryType)int.Parse(go.name), type);
        

    }

    public void OnClickOpen()
    {

    }

    public void CloseUI()
    {
        UISystem.Instance.DestroyTheUIByName("ShilianchouPanel");
    }

    public void OnOpenHelpGo()
    {
		HelpGo.SetActive (true);
    }

    public void OnCloseHelpGo()
    {
		HelpGo.SetActive (false);
    }

}
