using UnityEngine;

public class Purchaser : MonoBehaviour
{
    public static Purchaser Instance;

    const string AdFreeId = "ad_free";
    const string CashAId = "cash_a";
    const string CashBId = "cash_b";
    const string CashCId = "cash_c";

    public int coinsA = 5000;
    public int coinsB = 15000;
    public int coinsC = 50000;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Buy_Ad_Free()
    {
        Store.Buy(AdFreeId, id =>
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.AdFree, 1);
            AdManager.Instance.HideBannerTop();
        });
    }

    public void Buy_Product_CA()
    {
        BuyCash(CashAId, coinsA);
    }

    public void Buy_Product_CB()
    {
        BuyCash(CashBId, coinsB);
    }

    public void Buy_Product_CC()
    {
        BuyCash(CashCId, coinsC);
    }

    void BuyCash(string productId, int coins)
    {
        Store.Buy(productId, id =>
        {
            Bank.Instance.MyMoney += coins;
            UIManager.Instance.UpdateMoneyText();
        });
    }
}
