using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartOpensTheMenuWithDefaultSettingsAndBanner()
    {
        Program.Start();
        Program.Wait(1.5f);
        Assert.Null(Find("Menu"));
        Program.Wait(0.6f);
        MenuUI menu = Get<MenuUI>("Menu");
        Assert.Single(menu.backs, b => b.activeSelf);
        Assert.Single(menu.peeps, p => p.activeSelf);
        Assert.Equal(8, QualitySettings.GetQualityLevel());
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Equal((1440, 810), (Screen.width, Screen.height));
        Assert.Equal(12.5f, ProgressManager.Instance.sensitivity);
        Assert.False(ProgressManager.Instance.ShowFps);
        Assert.True(AdNetwork.BannerShown);
        Assert.Equal(0, AdNetwork.InterstitialsShown);
    }

    [Fact]
    public void SettingsApplyAndComeBackAtTheNextStart()
    {
        Menu();
        MenuUI menu = Get<MenuUI>("Menu");
        menu.ShowSettings(true);
        Assert.True(menu.GetComponent<Animator>().GetBool("ShowSettings"));
        Assert.False(AdNetwork.BannerShown);
        Run("slide ResSlider 1; slide SenSlider 20; click MenuUI ShowSettings false; click MenuUI SetQuality 1; toggle ShadowToggle; click MenuUI SetShadows; toggle FPSToggle; click MenuUI SetFPS");
        Assert.Equal((960, 540), (Screen.width, Screen.height));
        Assert.Equal(20, ProgressManager.Instance.sensitivity);
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.Equal(0.5f, ProgressManager.Instance.drawDistanceMultiplyer);
        Assert.Equal(-187, menu.qualitySelecter.anchoredPosition3D.x);
        Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);

        Host.Reset();
        Menu();
        menu = Get<MenuUI>("Menu");
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Assert.Equal((960, 540), (Screen.width, Screen.height));
        Assert.Equal(20, menu.senSlider.value);
        Assert.True(menu.shadowTGL.isOn && menu.fpsToggle.isOn);
        Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
    }

    [Fact]
    public void SettingsAndExitDoNothingWhileLoading()
    {
        Menu();
        MenuUI menu = Get<MenuUI>("Menu");
        menu.Play();
        menu.ShowSettings(true);
        menu.Exit();
        Assert.False(menu.GetComponent<Animator>().GetBool("ShowSettings"));
        Assert.False(Host.Quit);
    }

    [Fact]
    public void ExtrasOpenTheCharacterScreenLinksAndExit()
    {
        Menu();
        Run("click MenuUI OpenCharSelectionMenu");
        Assert.True(Find("CharacterScreen").activeSelf);
        Run("key Escape; wait 0.02");
        Assert.False(Find("CharacterScreen").activeSelf);

        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Run("click MenuUI OpenTwitter; click MenuUI OpenYT; click MenuUI OpenInstagram");
        Console.SetOut(console);
        Assert.Contains("twitter.com/examplestudio", output.ToString());
        Assert.Contains("youtube.com/channel", output.ToString());
        Assert.Contains("instagram.com/examplestudio", output.ToString());
        Run("click MenuUI Exit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void PlayLoadsTheGameAndADeathCostsTheHospitalBill()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.Money, 700);
        Play();
        Assert.False(AdNetwork.BannerShown);
        Assert.False(Loader.Instance.IsLoading);
        Assert.Equal(700, Bank.Instance.MyMoney);

        ProgressManager.Instance.Restart();
        Program.Wait(0.1f);
        Assert.Equal(600, Bank.Instance.MyMoney);
        Assert.Equal("600", Get<UnityEngine.UI.Text>("Money").text);

        ProgressManager.Instance.SetQuality(2, 1.5f);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(1.5f, ProgressManager.Instance.drawDistanceMultiplyer);
        ProgressManager.Instance.LoadMenuScene();
        Program.Wait(2.1f);
        Assert.NotNull(Find("Menu"));
        Assert.True(AdNetwork.InterstitialsShown >= 1);
    }
}
