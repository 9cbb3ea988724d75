using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameObject CarControls, FPSControls, driveButton;
    public Image stuntImg;
    public Sprite stuntOff;
    public StuntDetect stunter;
    public Text stuntTxt, stuntScoreText;

    public Text wantedText, moneyText, actionText;
    public GameObject nosButton, moneyButton, weaponBuyButton, ammoBuyButton;
    public Slider healthBar, slowMoSlider;
    public GameObject gameOverScreen, savedMessage, slowMoHighlight;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateMoneyText();
    }

    public void UpdateWantedText(int level)
    {
        wantedText.text = level.ToString();
    }

    public void ShowNosButton(bool show)
    {
        nosButton.SetActive(show);
    }

    public void ShowMoneyButton(bool show)
    {
        moneyButton.SetActive(show);
    }

    public void ShowWeaponBuyButton(bool show)
    {
        weaponBuyButton.SetActive(show);
    }

    public void ShowAmmoBuyButton(bool show)
    {
        ammoBuyButton.SetActive(show);
    }

    public void UpdateMoneyText()
    {
        moneyText.text = Bank.Instance.MyMoney.ToString();
    }

    public void UpdateHealthBar(int health, int damage)
    {
        healthBar.value = health;
    }

    public void GameOver()
    {
        gameOverScreen.SetActive(true);
    }

    public void ShowMessage()
    {
        savedMessage.SetActive(true);
        Invoke("HideMessage", 2);
    }

    void HideMessage()
    {
        savedMessage.SetActive(false);
    }

    public void ShowActionMessage(bool headHit)
    {
        actionText.text = headHit ? "HEADSHOT!" : "KILL!";
        actionText.gameObject.SetActive(true);
        Invoke("HideActionMessage", 2);
    }

    void HideActionMessage()
    {
        actionText.gameObject.SetActive(false);
    }

    public void UpdateSlowMoTimer(float t)
    {
        slowMoSlider.value = t;
    }

    public void HighlightSlowMo(bool on)
    {
        slowMoHighlight.SetActive(on);
    }
}
