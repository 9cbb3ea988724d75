using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager Instance;

    public int rewardCoins = 500;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    bool AdsRemoved()
    {
        return PlayerPrefs.GetInt(MyPlayerPrefs.AdFree, 0) == 1;
    }

    public void ShowBannerTop()
    {
        if (!AdsRemoved())
        {
            AdNetwork.ShowBanner();
        }
    }

    public void HideBannerTop()
    {
        AdNetwork.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (!AdsRemoved())
        {
            AdNetwork.ShowInterstitial();
        }
    }

    public void ShowRewardedVideo(bool coins, bool car)
    {
        AdNetwork.ShowRewardedVideo(watched =>
        {
            if (!watched)
            {
                return;
            }
            if (coins)
            {
                Bank.Instance.MyMoney += rewardCoins;
                UIManager.Instance.UpdateMoneyText();
            }
            if (car)
            {
                GameManager.Instance.currentOrder();
                GameManager.Instance.SpawnOrderedCar();
            }
        });
    }
}
