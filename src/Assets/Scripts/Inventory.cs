using UnityEngine;

public class Inventory : MonoBehaviour
{
    public static Inventory Instance;

    public GunId[] guns = new GunId[0];

    void Awake()
    {
        Instance = this;

        foreach (GunId gun in guns)
        {
            gun.bought = PlayerPrefs.GetInt(MyPlayerPrefs.Gun + gun.id, gun.bought ? 1 : 0) == 1;
        }
    }

    public void SaveData()
    {
        foreach (GunId gun in guns)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.Gun + gun.id, gun.bought ? 1 : 0);
        }
    }

    public void SaveMoney()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.Money, Bank.Instance.MyMoney);
    }
}
