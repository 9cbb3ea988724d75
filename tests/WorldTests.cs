using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class WorldTests : GameTest
{
    const string Drive = "move Player 3 1 8; wait 0.02; click GameManager EnterOrExitCar";
    static void Wait(float seconds) => Program.Wait(seconds);
    static GameManager Gm => GameManager.Instance;
    static UIManager Ui => UIManager.Instance;
    static ManAI Man(int i) => AIManager.Instance.alivePeople[i].GetComponent<ManAI>();
    static ManAI[] Cops() => Object.FindObjectsOfType<ManAI>().Where(m => m.IsPolice).ToArray();
    static Transform[] CarsAt(float x, float z) => Physics.OverlapSphere(new Vector3(x, 0, z), 1).Where(c => c.tag == "Car").Select(c => c.transform.parent).ToArray();

    // Spawners act in their Start on the first game frame: set them as soon as the scene is built.
    static void PlayWithSpawnChance(int chance)
    {
        Menu();
        Program.Execute("click MenuUI Play");
        while (Find("CarSpawner") == null) Wait(0.02f);
        Get<CarSpawner>("CarSpawner").spawnChance = Get<CarSpawner>("AICarSpawner").spawnChance = chance;
        Wait(0.1f);
    }

    [Fact]
    public void PoliceChaseAndBeatThePlayerWhileInRange()
    {
        Play();
        Gm.WantedLevelUp();
        Wait(0.3f);
        ManAI cop = Cops()[0];
        cop.transform.position = new Vector3(0, 1, -1);
        Wait(0.1f);
        cop.SendMessage("ApplyDamage");
        Assert.Equal((90, AudioManager.Instance.slap), (Gm.player.health, LastSound));
        cop.transform.position = new Vector3(0, 1, -20);
        Wait(1.1f);
        cop.SendMessage("ApplyDamage");
        Assert.Equal(90, Gm.player.health);
        Assert.InRange(Gm.DistanceFromPlayer(cop.transform.position), 17, 18.9f);
    }

    [Fact]
    public void PoliceShootOnlyAtADriverWithin30m()
    {
        Play();
        Gm.WantedLevelUp();
        Run(Drive);
        ManAI cop = Cops()[0];
        NavMeshAgent agent = cop.GetComponent<NavMeshAgent>();
        cop.transform.position = new Vector3(24, 0, 10);
        Wait(1.5f);
        Assert.True(cop.pistol.activeSelf && !cop.bat.activeSelf && agent.isStopped);
        Assert.True(Vector3.Angle(-Vector3.right, cop.transform.forward) < 5);
        cop.SendMessage("Shoot");
        Assert.InRange(Gm.player.health, 97, 100);
        Assert.True(LastSound == AudioManager.Instance.shoot && cop.muzzle.activeSelf);
        Run("move ParkedCar 4 0.5 60; wait 1.1");
        Assert.True(cop.bat.activeSelf && !cop.pistol.activeSelf && !cop.muzzle.activeSelf);
        Run("move ParkedCar 4 0.5 10; wait 1.1; click GameManager EnterOrExitCar; wait 1.1");
        Assert.True(cop.bat.activeSelf && !agent.isStopped);
    }

    [Fact]
    public void EverySecondPoliceDeathLowersTheWantedLevel()
    {
        Play();
        Gm.WantedLevelUp();
        Gm.WantedLevelUp();
        Wait(0.3f);
        Assert.Equal(new[] { "2", "1", "1", "0" }, Cops().Select(c => { c.TakeDamage(100, Vector3.zero, false); return Ui.wantedText.text; }));
    }

    [Fact]
    public void ScaredPeopleNearbyRunAndScream()
    {
        Play();
        Wait(1);
        Man(0).transform.position = new Vector3(3, 0, 0);
        Man(1).transform.position = new Vector3(0, 0, -30);
        Gm.ScarePeople(Vector3.zero, true);
        Assert.True(Man(0).GetComponent<NavMeshAgent>().speed == 7 && Man(1).GetComponent<NavMeshAgent>().speed < 7);
        Assert.StartsWith("scream", Man(0).GetComponent<AudioSource>().lastPlayed.name);
        Assert.Equal(AudioManager.Instance.runMusic, LastSound);
    }

    [Fact]
    public void RunMusicOnlyForNewRunnersOnceInFiveSeconds()
    {
        Play();
        Wait(1);
        bool Scare(int man)
        {
            AudioManager.Instance.GetComponent<AudioSource>().lastPlayed = null;
            Man(man).transform.position = new Vector3(50, 0, 50);
            Gm.ScarePeople(new Vector3(50, 0, 50), true);
            return LastSound == AudioManager.Instance.runMusic;
        }
        Assert.True(Scare(0));
        Wait(4.8f);
        Assert.False(Scare(1));
        Wait(0.3f);
        Assert.True(!Scare(1) && Scare(2));
    }

    [Fact]
    public void FarPeopleAndCarsAreOffAndInteriorsShrinkTheRange()
    {
        Play();
        GameObject man = Man(0).gameObject, car = Find("TrafficCar"), parked = Find("ParkedCar");
        Assert.True(parked.activeSelf);
        FxManager.Instance.look.SetYaw(180);
        Wait(1);
        Assert.False(parked.activeSelf);
        FxManager.Instance.look.SetYaw(0);
        Wait(1);
        Assert.True(parked.activeSelf);
        man.transform.position = new Vector3(0, 0, 200);
        Wait(1.3f);
        Assert.True(!man.activeSelf && car.activeSelf);
        man.transform.position = new Vector3(-25, 0, 15);
        Run("move Player -25 1 0; wait 0.3");
        Assert.False(man.activeSelf || car.activeSelf);
        Run("move Player -25 1 -20; wait 0.3");
        Assert.True(man.activeSelf && car.activeSelf);
    }

    [Fact]
    public void LowQualityShortensCullingAlsoAfterAnInterior()
    {
        Menu();
        Run("click MenuUI SetQuality 1; click MenuUI Play; wait 2.5; move Player 80 1 -60");
        Man(0).transform.position = new Vector3(38, 0, 10);
        for (int i = 0; i < 2; i++)
        {
            Wait(1.2f);
            Assert.False(Man(0).gameObject.activeSelf, "person at 80 m shown");
            Assert.False(Find("TrafficCar").activeSelf, "AI car at 140 m shown");
            Run("move Player -25 1 0; wait 0.3; move Player 80 1 -60");
        }
    }

    [Fact]
    public void UnseenPeopleDropRigAndUnseenDeadOnesGo()
    {
        Play();
        Gm.WantedLevelUp();
        Wait(0.3f);
        ManAI man = Man(0), cop = Cops()[0];
        void Place(float z)
        {
            man.transform.position = new Vector3(0, 0, z);
            cop.transform.position = new Vector3(1, 0, z);
            Wait(0.04f);
        }
        Place(10);
        Place(-10);
        Assert.False(man.rig.activeSelf || man.GetComponent<Animator>().enabled || cop.rig.activeSelf);
        Assert.True(cop.GetComponent<Animator>().enabled);
        Place(10);
        man.Die(Vector3.zero, false, false);
        cop.Die(Vector3.zero, false, false);
        Wait(10.1f);
        Place(-10);
        Assert.True(man == null && cop == null);
        Assert.Equal(4, AIManager.Instance.alivePeople.Count(t => t != null));
    }

    [Fact]
    public void SpawnersPlaceCarsAndAiCarsDriveNavPoints()
    {
        PlayWithSpawnChance(100);
        Assert.Single(CarsAt(20, -20));
        Transform roamer = Assert.Single(CarsAt(25, -20)), car = Find("TrafficCar").transform;
        Assert.Equal(Find("AITarget").transform, roamer.GetComponent<FollowAI>().target);
        Assert.Contains(roamer, AIManager.Instance.aiCars);
        NavMeshAgent agent = car.GetComponent<NavMeshAgent>();
        void Heading(string nav, float speed) => Assert.Equal((speed, Vector3.Distance(car.position, Find(nav).transform.position)), (agent.speed, agent.remainingDistance));
        Heading("CarNav1", 5);
        Wait(4.1f);
        Heading("CarNav1", 10);
        Assert.NotEqual(Quaternion.identity, Find("WheelFL").transform.localRotation);
        Wait(1);
        Heading("CarNav2", 5);
        Wait(5);
        Heading("CarNav3", 5);
    }

    [Fact]
    public void SpawnersAtChanceZeroPlaceNothing()
    {
        PlayWithSpawnChance(0);
        Assert.Empty(CarsAt(20, -20).Concat(CarsAt(25, -20)));
        Assert.Null(Find("CarSpawner"));
    }

    [Fact]
    public void GarageCarComesBackAtTheNextStart()
    {
        Play();
        Assert.Empty(CarsAt(30, 0));
        Run(Drive + "; move ParkedCar 30 0.5 0; wait 0.1; move ParkedCar 30 0.5 20; wait 0.1; click Garage SaveParkedCar");
        Assert.Equal(399, PlayerPrefs.GetInt(MyPlayerPrefs.GarageCar));
        Run("move ParkedCar 30 0.5 0; wait 0.1; click Garage SaveParkedCar");
        Host.Reset();
        Play();
        Assert.Equal(1, Assert.Single(CarsAt(30, 0)).GetComponent<VehicleParent>().id);
    }

    [Fact]
    public void SavePointKeepsMoneyAndGuns()
    {
        Play();
        Bank.Instance.MyMoney = 450;
        Get<GunId>("Pistol").bought = true;
        Run("move Player -12 1 0; wait 0.1");
        Assert.True(Ui.savedMessage.activeSelf);
        Host.Reset();
        Play();
        Assert.True(Ui.moneyText.text == "450" && Get<GunId>("Pistol").bought);
    }

    [Fact]
    public void GrabberShowsButtonsForWhatIsInView()
    {
        Play();
        Gm.SpawnCash(new Vector3(0, 1.7f, 5));
        Wait(0.2f);
        Assert.True(Ui.moneyButton.activeSelf);
        Run("move Cash 0 0 -50; move WeaponPickup 0 1.7 8; wait 0.2");
        Assert.True(Ui.weaponBuyButton.activeSelf && !Ui.moneyButton.activeSelf);
        Assert.Equal(Find("WeaponPickup"), Get<Grabber>("MainCamera").GetObjectInView());
        bool Ammo(string gun)
        {
            Gm.shooter.CurrentGun = Get<GunId>(gun);
            Wait(0.2f);
            return Ui.ammoBuyButton.activeSelf;
        }
        Run("move WeaponPickup 6 1.7 12; move AmmoPickup 0 1.7 8");
        Assert.True(Ammo("Pistol") && !Ammo("Hand") && !Ammo("Grenades"));
        Run("move AmmoPickup -6 1.7 12; move GrenadePickup 0 1.7 8");
        Assert.True(Ammo("Grenades") && !Ammo("Pistol") && !Ui.weaponBuyButton.activeSelf);
    }

    [Fact]
    public void TabTogglesSlowMotion()
    {
        Play();
        Look look = FxManager.Instance.look;
        Run("key Tab; wait 0.02");
        Assert.Equal((0.3f, 0.006f, 12.5f / 0.6f), (Time.timeScale, Time.fixedDeltaTime, look.sensitivity));
        Assert.True(FxManager.Instance.myMixer.GetFloat("MyPitch", out float pitch) && pitch == 0.7f && Ui.slowMoHighlight.activeSelf);
        Run("key Tab; wait 0.02");
        Assert.True(Time.timeScale == 1 && Time.fixedDeltaTime == 0.02f && !Ui.slowMoHighlight.activeSelf);
        FxManager.Instance.SloMoShort(0.2f, 0.3f);
        Wait(1.4f);
        Assert.Equal(0.2f, Time.timeScale);
        Wait(0.2f);
        Assert.Equal((1f, 12.5f), (Time.timeScale, look.sensitivity));
    }

    [Fact]
    public void SlowMotionTimerRunsOutAndRefills()
    {
        Play();
        Run("click FxManager SloMoButton; wait 5");
        Assert.InRange(Ui.slowMoSlider.value, 5.4f, 5.6f);
        Run("wait 6.2");
        Assert.True(!FxManager.Instance.IsSlowMo && Time.timeScale == 1);
        float low = Ui.slowMoSlider.value;
        Run("wait 2");
        Assert.InRange(Ui.slowMoSlider.value - low, 0.95f, 1.05f);
    }

    [Fact]
    public void EffectsSunSpinnersAndHelicopter()
    {
        PlayerPrefs.SetInt(MyPlayerPrefs.Shadow, 0);
        Play();
        FxManager fx = FxManager.Instance;
        Transform fan = Find("Fan").transform, heli = fx.helicopter;
        fx.PlayHit(Vector3.one, true);
        fx.PlayBloodPs(Vector3.up);
        Assert.True(fx.hitPs.isPlaying && fx.bloodPs.isPlaying && !Find("HouseLight").activeSelf);
        Assert.Equal((Vector3.one, Vector3.one, Vector3.up), (fx.hitPs.transform.position, fx.target.position, fx.bloodPs.transform.position));
        float sun = fx.light.eulerAngles.y, spin = fan.eulerAngles.y, start = Time.time;
        Wait(1);
        Assert.Equal(sun + 10, fx.light.eulerAngles.y, 1);
        Assert.Equal(spin + 90, fan.eulerAngles.y, 1);
        while (!heli.gameObject.activeSelf && Time.time < start + 61) Wait(0.02f);
        Assert.InRange(Time.time - start, 9.5f, 60);
        Vector3 from = heli.position;
        Wait(59.8f);
        Assert.True(heli.gameObject.activeSelf && Vector3.Distance(from, heli.position) > 1490);
        Wait(0.3f);
        Assert.False(heli.gameObject.activeSelf);
    }

    [Fact]
    public void RadioPlaysAndSwitchTogglesTheLight()
    {
        Play();
        ParticleSystem notes = FxManager.Instance.musicPs;
        bool was = Find("HouseLight").activeSelf;
        Get<Interactable>("Radio").Interact(Vector3.one);
        Assert.True(LastSound.name.StartsWith("voice") && notes.isPlaying && notes.transform.position.Equals(Vector3.one));
        Interactable lightSwitch = Get<Interactable>("LightSwitch");
        lightSwitch.Interact(Vector3.one);
        Assert.Equal((!was, "click"), (Find("HouseLight").activeSelf, LastSound.name));
        lightSwitch.Interact(Vector3.one);
        Assert.Equal(was, Find("HouseLight").activeSelf);
    }

    [Fact]
    public void FerrisWheelSeatsAndRide()
    {
        Play();
        Find("FerrisWheel").transform.Rotate(new Vector3(0, 0, 45));
        Wait(0.02f);
        Assert.True(Vector3.Angle(Vector3.up, Find("Seat1").transform.up) < 0.1f);
        foreach (bool ride in new[] { true, false })
        {
            Program.Execute("click GameManager RideFerrisWheel " + ride);
            Assert.Equal((!ride, !ride, ride), (Gm.player.gameObject.activeSelf, Ui.FPSControls.activeSelf, Gm.ferrisWheelCam.activeSelf));
        }
    }

    [Fact]
    public void BillboardsFaceThePlayerInRange()
    {
        Play();
        foreach (string at in new[] { "0 1 0", "0 1 -100" })
        {
            Run("move Player " + at + "; wait 0.2");
            Assert.True(Vector3.Distance(new Vector3(-12, 0, -30).normalized, Find("Billboard").transform.forward) < 0.01f);
        }
    }

    [Fact]
    public void CarCamTurnsAndAvoidsWalls()
    {
        Play();
        Transform rig = Find("CarCamRig").transform, cam = Find("CarCamHolder").transform;
        Input.axes["Mouse X"] = 1;
        foreach (int y in new[] { 100, -100 })
        {
            Input.axes["Mouse Y"] = y;
            Wait(0.2f);
            Assert.Equal(y > 0 ? 330 : 50, rig.eulerAngles.x, 1);
        }
        Assert.True(rig.eulerAngles.y > 10);
        Input.axes.Clear();
        Wait(1);
        Vector3 wall = Vector3.Lerp(rig.position, cam.position, 0.5f);
        Find("WeaponPickup").transform.position = wall;
        Wait(0.5f);
        Assert.True(Vector3.Distance(rig.position, cam.position) < Vector3.Distance(rig.position, wall));
        Run("move WeaponPickup 6 1.7 12; wait 1");
        Assert.True(Vector3.Distance(new Vector3(0, 2, -6), cam.localPosition) < 0.01f);
    }
}
