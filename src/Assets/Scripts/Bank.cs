using UnityEngine;

public class Bank : MonoBehaviour
{
    public static Bank Instance;

    public int MyMoney;

    void Awake()
    {
        Instance = this;
        MyMoney = PlayerPrefs.GetInt(MyPlayerPrefs.Money, MyMoney);
    }

    public void DeductMoney(int amount)
    {
        MyMoney -= amount;
        UIManager.Instance.UpdateMoneyText();
    }
}
