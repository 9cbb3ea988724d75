using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class PeopleTests : GameTest
{
    static bool Spawned(string car, Vector3 at) => Object.FindObjectsOfType<VehicleParent>().Any(v => v.name == car && Vector3.Distance(v.transform.position, at) < 0.01f);
    static ManAI Man(int i) => AIManager.Instance.alivePeople[i].GetComponent<ManAI>();

    [Fact]
    public void EachCarOrderSpawnsItsCarAheadOfThePlayerAfterTheAd()
    {
        Play();
        Run("click IDude Click_OpenCarApp true");
        Assert.True(Find("CarApp").activeSelf);
        Assert.Equal("DigiButton", LastSound.name);
        string[] orders = { "Drifty", "Lambo", "Rampy", "Buggati", "Kart", "Quad", "SkateBoard", "Delorean", "Sanchez" };
        string[] cars = { "driftCar", "Lambo", "Rampy", "Buggati", "Kart", "Quad", "Skate", "Delorean", "Sanchez" };
        for (int i = 0; i < orders.Length; i++)
        {
            Run("click IDude Click_Order" + orders[i]);
            Assert.True(Spawned(cars[i], new Vector3(0, 9, 7)), cars[i]);
            Assert.Equal("orderSound", LastSound.name);
        }
        Assert.True(Get<ParticleSystem>("CarSpawnPs").isPlaying);
        Assert.Equal(new Vector3(0, 9, 7), Find("CarSpawnPs").transform.position);
        Run("click IDude Click_OpenCarApp false");
        Assert.False(Find("CarApp").activeSelf);
    }

    [Fact]
    public void FormulaNeedsMoreThan1000Coins()
    {
        Play();
        Bank.Instance.MyMoney = 1000;
        Run("click IDude GetFormulaCar_Coins");
        Assert.False(Spawned("Formula", new Vector3(0, 9, 7)));
        Bank.Instance.MyMoney = 1001;
        Run("click IDude GetFormulaCar_Coins");
        Assert.True(Spawned("Formula", new Vector3(0, 9, 7)));
        Assert.Equal("1", Get<Text>("Money").text);
    }

    [Fact]
    public void CoinAppGivesAdCoinsAndTheUnpaidStoreChangesNothing()
    {
        Play();
        Run("click IDude Click_OpenCoinApp true; click IDude Click_GetFreeCoins");
        Assert.True(Find("CoinApp").activeSelf);
        Assert.Equal("600", Get<Text>("Money").text);
        Run("click IDude Click_BuyCash 1; click IDude Click_BuyCash 2; click IDude Click_BuyCash 3; click IDude Click_RemoveAds");
        Assert.Equal(600, Bank.Instance.MyMoney);
        Assert.Equal(0, PlayerPrefs.GetInt(MyPlayerPrefs.AdFree));
    }

    [Fact]
    public void PaidStoreAddsThePackAndRemovedAdsStayAway()
    {
        Store.AnswerPaid = true;
        Play();
        Run("click IDude Click_BuyCash 2; click IDude Click_RemoveAds");
        Assert.Equal(15100, Bank.Instance.MyMoney);
        ProgressManager.Instance.deaths = 1;
        ProgressManager.Instance.LoadMenuScene();
        Program.Wait(2.1f);
        Assert.NotNull(Find("Menu"));
        Assert.False(AdNetwork.BannerShown);
        Assert.Equal(0, AdNetwork.InterstitialsShown);
    }

    [Fact]
    public void GrenadeExplodesHurtingPeopleCarsAndThePlayer()
    {
        Play();
        GameManager gm = GameManager.Instance;
        gm.SpawnGrenade(Find("FakeNade").transform, new Vector3(0, 0, 10), 1);
        Transform nade = gm.activeGrenades[0];
        Assert.Equal(new Vector3(0, 0, 10), nade.GetComponent<Rigidbody>().velocity);
        Program.Wait(0.9f);
        ManAI man = Man(0);
        man.StopAgent(true);
        man.transform.position = nade.position + new Vector3(3, 0, 0);
        Find("ParkedCar").transform.position = nade.position + new Vector3(0, -1, 4);
        Program.Wait(0.2f);
        Assert.Equal(0, man.health);
        Assert.Equal((10 - 3) * 50, man.bodies[0].velocity.magnitude, 1);
        Assert.Equal(30, Find("ParkedCar").GetComponent<Rigidbody>().velocity.magnitude, 1);
        Assert.Equal((int)(20 - Vector3.Distance(nade.position, new Vector3(0, 1, 0))), 100 - GameManager.Instance.player.health);
        Assert.True(Get<ParticleSystem>("ExplosionPs").isPlaying);
        Assert.Equal("grenadeSound", LastSound.name);
        Assert.Empty(gm.activeGrenades);
        Assert.False(nade);
    }

    [Fact]
    public void GrenadeForceIsClampedAndASecondExplosionGetsACopy()
    {
        Play();
        Transform fake = Find("FakeNade").transform;
        GameManager.Instance.SpawnGrenade(fake, Vector3.zero, 1);
        GameManager.Instance.SpawnGrenade(fake, Vector3.zero, 1);
        ManAI man = Man(0);
        man.StopAgent(true);
        Program.Wait(0.9f);
        man.transform.position = fake.position + new Vector3(9.6f, 0, 0);
        Program.Wait(0.2f);
        Assert.Equal(100, man.bodies[0].velocity.magnitude, 1);
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "ExplosionPs" && p.isPlaying));
    }

    [Fact]
    public void KilledPersonDropsCashBleedsAndCallsPolice()
    {
        Play();
        Program.Wait(1);
        ManAI man = Man(0);
        UnityEngine.Random.InitState(2);
        man.TakeDamage(100, new Vector3(0, 0, 5), true);
        Animator anim = man.GetComponent<Animator>();
        Assert.True(anim.GetBool("Run1") || anim.GetBool("Run2"));
        Assert.Contains(man.GetComponent<AudioSource>().lastPlayed, AudioManager.Instance.manScream);
        Assert.False(man.bodies[0].isKinematic);
        Assert.Equal(new Vector3(0, 0, 5), man.bodies[0].velocity);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody>(), r => r.name == "Cash");
        Assert.True(Get<ParticleSystem>("BloodPs").isPlaying);
        Assert.Equal("HEADSHOT!", Get<Text>("ActionMessage").text);
        Assert.True(Find("ActionMessage").activeSelf);
        Assert.Equal(0.2f, Time.timeScale, 2);
        Assert.Equal("1", Get<Text>("Wanted").text);
        Assert.Equal(2, AIManager.Instance.AlivePolice);
        Program.Wait(1.6f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UnhurtPersonDucksRunsOrFightsAndAChaserCallsNoPolice()
    {
        Play();
        ManAI[] men = { Man(0), Man(1), Man(2) };
        int[] seeds = { 11, 2, 0 };
        for (int i = 0; i < 3; i++)
        {
            UnityEngine.Random.InitState(seeds[i]);
            men[i].TakeDamage(10, Vector3.zero, false);
        }
        Assert.True(men[0].GetComponent<Animator>().GetBool("Duck"));
        Assert.Equal(0, men[0].GetComponent<NavMeshAgent>().speed);
        Assert.Equal(7, men[1].GetComponent<NavMeshAgent>().speed);
        Assert.True(men[2].GetComponent<Animator>().GetBool("Fight") && men[2].hitTrigger.activeSelf);
        men[2].TakeDamage(90, Vector3.zero, false);
        Assert.Equal(0, AIManager.Instance.AlivePolice);
        men[1].TakeDamage(90, Vector3.zero, false);
        Assert.Equal(2, AIManager.Instance.AlivePolice);
    }

    [Fact]
    public void PeopleSpawnAtWalkTargetsWalkDressAndGreet()
    {
        Play();
        Assert.Equal(4, AIManager.Instance.alivePeople.Count);
        AIManager.Instance.SpawnAIMan();
        ManAI man = Man(4);
        Assert.Contains(AIManager.Instance.manTargets, t => Vector3.Distance(t.position, man.transform.position) < 0.01f);
        Program.Wait(0.5f);
        Assert.InRange(man.GetComponent<Animator>().GetInteger("Walk"), 1, 3);
        Assert.True(man.GetComponent<NavMeshAgent>().remainingDistance > 0);
        Assert.Single(man.Headwear, h => h.activeSelf);
        Assert.Single(man.Eyewear, h => h.activeSelf);
        Assert.Single(man.Moustaches, h => h.activeSelf);
        Assert.Single(man.Beards, h => h.activeSelf);
        Assert.Contains(man.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].GetTexture("_MainTex"), FxManager.Instance.clotheTextures);

        for (int i = 0; i < 300; i++)
        {
            GameManager.Instance.player.transform.position = man.transform.position + new Vector3(0, 1.5f, 5);
            Host.Frame();
        }
        Assert.True(man.GetComponent<Animator>().GetBool("Hi"));
        Assert.Equal("hiThere", man.GetComponent<AudioSource>().lastPlayed.name);
    }

    [Fact]
    public void SpecialPeopleUseAMobileSitOrDanceInsteadOfWalking()
    {
        Play();
        ManAI prefab = AIManager.Instance.man.GetComponent<ManAI>();
        prefab.UseMobile = true;
        AIManager.Instance.SpawnAIMan();
        prefab.UseMobile = false;
        prefab.SitNAim = true;
        AIManager.Instance.SpawnAIMan();
        prefab.SitNAim = false;
        prefab.danceId = 7;
        AIManager.Instance.SpawnAIMan();
        Assert.True(Man(4).GetComponent<Animator>().GetBool("UseMobile"));
        Assert.True(Man(5).GetComponent<Animator>().GetBool("SitNAim"));
        Assert.False(Man(5).GetComponent<NavMeshAgent>().enabled);
        Assert.InRange(Man(6).GetComponent<Animator>().GetInteger("Dance"), 1, 4);
        Assert.All(new[] { Man(4), Man(5), Man(6) }, m => Assert.Equal(0, m.GetComponent<Animator>().GetInteger("Walk")));
    }

    [Fact]
    public void ACarKillsAPersonAndCallsPoliceOnlyWhenThePlayerDrives()
    {
        Play();
        ManAI first = Man(0), second = Man(1);
        first.StopAgent(true);
        second.StopAgent(true);
        first.transform.position = new Vector3(0, 0, 12);
        Run("move ParkedCar 0 0.5 12; wait 0.02");
        Assert.Equal(0, first.GetComponent<Animator>().enabled ? 1 : 0);
        Assert.StartsWith("carHit", LastSound.name);
        Assert.Equal(0, AIManager.Instance.AlivePolice);

        Run("move Player -1 1 10; wait 0.02; click GameManager EnterOrExitCar");
        second.transform.position = new Vector3(0, 0, 25);
        Run("move ParkedCar 0 0.5 25; wait 0.02");
        Assert.False(second.GetComponent<Animator>().enabled);
        Assert.Equal("1", Get<Text>("Wanted").text);
    }
}
