using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    static Transform Player => Find("Player").transform;

    [Fact]
    public void FingerTurnsPitchAndYawAndAimHalvesSensitivity()
    {
        Play();
        Transform cam = Find("MainCamera").transform;
        Run("touch 2000 500 20 -10; wait 1");
        Assert.Equal(2.5f, cam.localEulerAngles.x, 1);
        Assert.Equal(5f, Player.eulerAngles.y, 1);
        Run("touch 100 500 0 -10; wait 1");
        Assert.Equal(2.5f, cam.localEulerAngles.x, 1);
        Run("touch 2000 500 0 -1000; wait 1");
        Assert.Equal(70f, cam.localEulerAngles.x, 1);
        Look look = cam.GetComponent<Look>();
        look.SetRecoil(1);
        Program.Wait(0.1f);
        look.SetRecoil(0);
        Program.Wait(1);
        Assert.Equal(65f, cam.localEulerAngles.x, 1);

        Run("click PlayerController Aim");
        Assert.True(Player.GetComponent<Animator>().GetBool("Aim"));
        Assert.Equal(6.25f, look.sensitivity);
        Run("click PlayerController Aim");
        Assert.False(Player.GetComponent<Animator>().GetBool("Aim"));
        Assert.Equal(12.5f, look.sensitivity);
    }

    [Fact]
    public void DamageHealsThenDeathShowsRagdollAndRestarts()
    {
        Play();
        PlayerController player = GameManager.Instance.player;
        player.TakeDamage(30);
        Assert.Equal(70, Get<Slider>("HealthBar").value);
        Program.Wait(10);
        Assert.Equal(73, player.health);

        player.transform.position = new Vector3(5, 1, 5);
        player.TakeDamage(80);
        Assert.Equal(new Vector3(5, 0, 5), Find("PlayerRagdoll").transform.position);
        Assert.True(Find("PlayerRagdoll").activeSelf);
        Assert.False(Find("Player").activeSelf);
        Assert.Equal(0.33f, Time.timeScale, 2);
        Assert.Equal("wasted", LastSound.name);
        Assert.True(Find("GameOver").activeSelf);
        Program.Wait(6.2f);
        Assert.Equal(1, ProgressManager.Instance.deaths);
        Assert.Equal(100, GameManager.Instance.player.health);
        Assert.False(Find("GameOver").activeSelf);

        Run("key K; wait 0.02");
        Assert.True(Find("PlayerRagdoll").activeSelf);
    }

    [Fact]
    public void DyingInACarSwitchesTheCarCameraOffWithAnExplosion()
    {
        Play();
        Run("move Player 3 1 8; wait 0.02; click GameManager EnterOrExitCar");
        GameManager.Instance.player.TakeDamage(100);
        Assert.False(Find("CarCamera").activeSelf);
        Assert.True(Get<ParticleSystem>("ExplosionPs").isPlaying);
        Assert.True(Find("PlayerRagdoll").activeSelf);
    }

    [Fact]
    public void DoorEntersTheCarAndExitPutsThePlayerBeside()
    {
        Play();
        GameManager gm = GameManager.Instance;
        Run("move Player 3 1 8; wait 0.02");
        Assert.Equal(Find("ParkedCar"), gm.carToDrive.gameObject);
        Assert.True(Find("DriveButton").activeSelf);
        Run("move Player 0 1 0; wait 0.02");
        Assert.Null(gm.carToDrive);
        Assert.False(Find("DriveButton").activeSelf);

        Run("move Player 3 1 8; wait 0.02; click GameManager EnterOrExitCar");
        MobileInputGet car = gm.carToDrive;
        Assert.True(gm.InTheCar && car.enabled && car.driver.activeSelf);
        Assert.False(car.GetComponent<FollowAI>().enabled);
        Assert.True(car.GetComponent<StuntDetect>().enabled && car.GetComponent<VehicleBalance>().enabled);
        Assert.True(Find("CarCamera").activeSelf);
        Assert.Equal(car.transform, gm.carCam.target);
        Assert.False(Find("Player").activeSelf || Find("FPSControls").activeSelf || Find("NosButton").activeSelf);
        Assert.True(Find("CarControls").activeSelf);
        Assert.Equal("StuntOff", Get<Image>("StuntImage").sprite.name);
        Run("move ParkedCar 20 0.5 20; wait 0.1");
        Assert.Equal(new Vector3(20, 0.5f, 20), Player.position);

        car.GetComponent<StuntDetect>().score = 50;
        AIManager.Instance.MinimizeDist();
        Run("click GameManager EnterOrExitCar");
        Assert.False(gm.InTheCar || car.enabled || car.driver.activeSelf || car.GetComponent<StuntDetect>().enabled || car.GetComponent<VehicleBalance>().enabled);
        Assert.False(Find("CarCamera").activeSelf || Find("CarControls").activeSelf);
        Assert.True(car.GetComponent<FollowAI>().enabled && Find("Player").activeSelf && Find("FPSControls").activeSelf);
        Assert.Equal(0, car.GetComponent<StuntDetect>().score);
        Assert.Equal(new Vector3(18, 2, 20), Player.position);
        Assert.Equal(150, AIManager.Instance.aiPeopleDist);
    }

    [Fact]
    public void CarWithoutAIUsesAssistAndFlipAndShowsNos()
    {
        Play();
        GameManager gm = GameManager.Instance;
        Run("click IDude Click_OrderKart; wait 0.02");
        gm.carToDrive = Object.FindObjectsOfType<MobileInputGet>().Single(c => c.name == "Kart");
        gm.EnterOrExitCar();
        Assert.True(gm.carToDrive.GetComponent<VehicleAssist>().enabled && gm.carToDrive.GetComponent<FlipControl>().enabled);
        Assert.True(Find("NosButton").activeSelf);
        gm.EnterOrExitCar();
        Assert.False(gm.carToDrive.GetComponent<VehicleAssist>().enabled || gm.carToDrive.GetComponent<FlipControl>().enabled);
    }

    [Fact]
    public void StuntsToggleLookbackPassesAndBlurPicksTheCamera()
    {
        Play();
        GameManager gm = GameManager.Instance;
        Run("move Player 3 1 8; wait 0.02; click GameManager EnterOrExitCar");
        MobileInputGet car = gm.carToDrive;
        Assert.True(gm.ActivateStunts());
        Assert.True(car.useAccelerometer && car.GetComponent<StuntDetect>().enabled);
        Assert.False(car.GetComponent<FlipControl>().rcFlip);
        Assert.Equal(car.GetComponent<StuntDetect>(), UIManager.Instance.stunter);
        Assert.False(gm.ActivateStunts());
        Assert.True(car.GetComponent<FlipControl>().rcFlip);
        Assert.False(car.GetComponent<StuntDetect>().enabled);
        Assert.Null(UIManager.Instance.stunter);

        gm.Lookback(true);
        Assert.True(Get<BasicCameraInput>("CarCamera").lookBack);
        gm.BlurCams(true);
        Assert.True(Get<Animator>("CarCamera").GetBool("ShowFx"));
        gm.EnterOrExitCar();
        gm.BlurCams(true);
        Assert.True(Get<Animator>("Player").GetBool("ShowFx"));
    }
}
