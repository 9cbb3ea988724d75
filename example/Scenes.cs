// The host's part of the start: builds in code the objects that Unity's scene files would hold, with just the
// components and inspector fields that the jobs need; art and sounds are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Scenes[0] = Managers;
        Host.Scenes[1] = Menu;
        Host.Scenes[2] = Game;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static Collider Col(GameObject g, float radius, bool trigger = false)
    {
        Collider c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject[] Pieces(Transform parent, params string[] names) => names.Select(n => Obj(n, parent, active: false)).ToArray();

    static void Managers()
    {
        GameObject m = Obj("Managers");
        m.AddComponent<ProgressManager>();
        m.AddComponent<Loader>();
        m.AddComponent<AdManager>();
        m.AddComponent<Purchaser>();
    }

    static void Menu()
    {
        GameObject g = Obj("Menu");
        MenuUI menu = g.AddComponent<MenuUI>();
        g.AddComponent<Animator>();
        menu.shadowTGL = Obj("ShadowToggle", g.transform).AddComponent<Toggle>();
        menu.fpsToggle = Obj("FPSToggle", g.transform).AddComponent<Toggle>();
        menu.ResSlider = Obj("ResSlider", g.transform).AddComponent<Slider>();
        menu.senSlider = Obj("SenSlider", g.transform).AddComponent<Slider>();
        menu.qualitySelecter = Obj("QualityMarker", g.transform).AddComponent<RectTransform>();
        menu.backs = Pieces(g.transform, "Back1", "Back2", "Back3");
        menu.peeps = Pieces(g.transform, "Character1", "Character2", "Character3");
        menu.CharacterScreen = Obj("CharacterScreen", g.transform, active: false);
    }

    // A drivable car: the vehicle asset's components, a driver, a body collider tagged Car and a door trigger on its left.
    static GameObject Car(string name, int id, bool roaming = false)
    {
        GameObject car = Obj(name, y: 0.5f);
        MobileInputGet input = car.AddComponent<MobileInputGet>();
        input.enabled = false;
        input.driver = Obj("Driver", car.transform, active: false);
        car.AddComponent<VehicleParent>().id = id;
        car.AddComponent<Rigidbody>();
        car.AddComponent<VehicleBalance>().enabled = false;
        car.AddComponent<FlipControl>();
        car.AddComponent<StuntDetect>().enabled = false;
        if (roaming) car.AddComponent<FollowAI>();
        else car.AddComponent<VehicleAssist>().enabled = false;
        GameObject body = Obj("Body", car.transform, tag: "Car");
        Col(body, 1.5f);
        Col(body, 1.5f, true);
        Obj("Motor", car.transform).AddComponent<GasMotor>().canBoost = id % 2 == 0;
        Col(Obj("Door", car.transform, -1.5f, tag: "CDoor"), 2, true);
        return car;
    }

    static GameObject Person(string name, bool police)
    {
        GameObject g = Obj(name, tag: "PPL");
        ManAI man = g.AddComponent<ManAI>();
        man.IsPolice = police;
        g.AddComponent<NavMeshAgent>().enabled = false;
        g.AddComponent<Animator>();
        g.AddComponent<CapsuleCollider>().radius = 0.5f;
        g.AddComponent<AudioSource>();
        man.rig = Obj("Rig", g.transform);
        Obj("Hips", man.rig.transform, y: 1).AddComponent<Rigidbody>();
        Obj("Head", man.rig.transform, y: 1.7f).AddComponent<Rigidbody>();
        GameObject mesh = Obj("Mesh", g.transform);
        mesh.AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material { name = "Suit" } };
        mesh.AddComponent<Culler>();
        man.Headwear = Pieces(g.transform, "Cap", "Hat");
        man.Eyewear = Pieces(g.transform, "Glasses", "Shades");
        man.Moustaches = Pieces(g.transform, "Moustache", "Handlebar");
        man.Beards = Pieces(g.transform, "Beard", "Goatee");
        man.hitTrigger = Obj("HitTrigger", g.transform, z: 0.8f, active: police);
        man.hitTrigger.AddComponent<PoliceTrigger>();
        Col(man.hitTrigger, 1, true);
        if (police)
        {
            man.Randomise = false;
            man.bat = Obj("Bat", g.transform);
            man.pistol = Obj("Pistol", g.transform, active: false);
            man.muzzle = Obj("Muzzle", man.pistol.transform, active: false);
        }
        return Host.Prefab(g);
    }

    static GunId Gun(Transform parent, string name, int id, WeaponType type, bool bought)
    {
        GunId gun = Obj(name, parent).AddComponent<GunId>();
        gun.id = id;
        gun.type = type;
        gun.bought = bought;
        return gun;
    }

    static void Game()
    {
        // The player, his camera and ragdoll
        GameObject p = Obj("Player", y: 1, tag: "Player");
        PlayerController player = p.AddComponent<PlayerController>();
        p.AddComponent<Animator>();
        Col(p, 0.5f);
        GameObject cam = Obj("MainCamera", p.transform, y: 0.7f, tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<Look>();
        cam.AddComponent<Grabber>();
        cam.AddComponent<Animator>();
        player.armRig = Obj("ArmRig", cam.transform).transform;
        GunId[] guns = { Gun(player.armRig, "Hand", 0, WeaponType.Hand, true), Gun(player.armRig, "Pistol", 1, WeaponType.Pistol, false), Gun(player.armRig, "Grenades", 2, WeaponType.Grenade, true) };
        cam.AddComponent<Shooter>().CurrentGun = guns[1];
        player.PlayerRagdoll = Obj("PlayerRagdoll", active: false).transform;
        player.ragdollCam = Obj("RagdollCam", player.PlayerRagdoll).transform;
        player.PlayerRoot = Obj("RagdollRoot", player.PlayerRagdoll).AddComponent<Rigidbody>();
        player.force = new Vector3(0, 2, -4);
        Obj("FakeNade", cam.transform, 0.3f, -0.2f, 0.5f);

        // Managers
        GameObject ui = Obj("UI");
        UIManager u = ui.AddComponent<UIManager>();
        u.CarControls = Obj("CarControls", ui.transform, active: false);
        u.FPSControls = Obj("FPSControls", ui.transform);
        u.driveButton = Obj("DriveButton", ui.transform, active: false);
        u.stuntImg = Obj("StuntImage", ui.transform).AddComponent<Image>();
        u.stuntOff = new Sprite { name = "StuntOff" };
        u.stuntTxt = Obj("StuntText", ui.transform).AddComponent<Text>();
        u.stuntScoreText = Obj("StuntScore", ui.transform).AddComponent<Text>();
        u.wantedText = Obj("Wanted", ui.transform).AddComponent<Text>();
        u.moneyText = Obj("Money", ui.transform).AddComponent<Text>();
        u.actionText = Obj("ActionMessage", ui.transform, active: false).AddComponent<Text>();
        u.nosButton = Obj("NosButton", ui.transform, active: false);
        u.moneyButton = Obj("MoneyButton", ui.transform, active: false);
        u.weaponBuyButton = Obj("WeaponBuyButton", ui.transform, active: false);
        u.ammoBuyButton = Obj("AmmoBuyButton", ui.transform, active: false);
        u.healthBar = Obj("HealthBar", ui.transform).AddComponent<Slider>();
        u.healthBar.value = 100;
        u.slowMoSlider = Obj("SlowMoBar", ui.transform).AddComponent<Slider>();
        u.gameOverScreen = Obj("GameOver", ui.transform, active: false);
        u.savedMessage = Obj("SavedMessage", ui.transform, active: false);
        u.slowMoHighlight = Obj("SlowMoHighlight", ui.transform, active: false);

        IDude phone = Obj("Phone").AddComponent<IDude>();
        phone.carApp = Obj("CarApp", phone.transform, active: false);
        phone.coinApp = Obj("CoinApp", phone.transform, active: false);

        GameObject audio = Obj("Audio");
        audio.AddComponent<AudioSource>();
        AudioManager a = audio.AddComponent<AudioManager>();
        foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(a, Clip(f.Name));
        a.manScream = new[] { Clip("scream1"), Clip("scream2") };
        a.fearSounds = new[] { Clip("fear1"), Clip("fear2") };
        a.carManHits = new[] { Clip("carHit1"), Clip("carHit2") };

        Obj("Bank").AddComponent<Bank>().MyMoney = 100;
        Obj("Inventory").AddComponent<Inventory>().guns = guns;

        GameObject fxObj = Obj("Fx");
        FxManager fx = fxObj.AddComponent<FxManager>();
        fx.myMixer = new AudioMixer { name = "Mixer" };
        fx.hitPs = Obj("HitPs", fxObj.transform).AddComponent<ParticleSystem>();
        fx.bloodPs = Obj("BloodPs", fxObj.transform).AddComponent<ParticleSystem>();
        fx.explosionPs = Obj("ExplosionPs", fxObj.transform).AddComponent<ParticleSystem>();
        fx.carSpawnPs = Obj("CarSpawnPs", fxObj.transform).AddComponent<ParticleSystem>();
        fx.musicPs = Obj("MusicPs", fxObj.transform).AddComponent<ParticleSystem>();
        fx.clotheTextures = new[] { new Texture { name = "SuitBlue" }, new Texture { name = "SuitRed" }, new Texture { name = "SuitGrey" } };
        fx.target = Obj("Target", fxObj.transform).transform;
        fx.light = Obj("Sun", fxObj.transform).transform;
        fx.scale = 0.3f;
        fx.spinners = new[] { new Spinner { obj = Obj("Fan", y: 5, z: 30).transform, axis = Vector3.up, speed = 90 } };
        fx.helicopter = Obj("Helicopter", active: false).transform;
        fx.houseLight = Obj("HouseLight", null, -20, 3, 5);

        // Cars: the ones that can be ordered or parked in the garage, the car camera, a parked car to drive
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        gm.grenade = Host.Prefab(Obj("Grenade"));
        gm.grenade.AddComponent<Rigidbody>();
        gm.cash = Host.Prefab(Obj("Cash", tag: "Money"));
        gm.cash.AddComponent<Rigidbody>();
        Col(gm.cash, 0.3f);
        string[] orders = { "O_driftCar", "O_Lambo", "O_Rampy", "O_Buggati", "O_Kart", "O_Quad", "O_Skate", "O_MuscleCar", "O_Delorean", "O_Sanchez", "O_Formula" };
        GameObject[] cars = orders.Select((n, i) => Host.Prefab(Car(n.Substring(2), i))).ToArray();
        for (int i = 0; i < orders.Length; i++) typeof(GameManager).GetField(orders[i]).SetValue(gm, cars[i]);
        GameObject carCam = Obj("CarCamera", tag: "MainCamera", active: false);
        gm.carCam = carCam.AddComponent<CameraControl>();
        gm.carCamInput = carCam.AddComponent<BasicCameraInput>();
        carCam.AddComponent<Camera>();
        carCam.AddComponent<Animator>();
        gm.ferrisWheelCam = Obj("FerrisWheelCam", active: false);
        gm.ferrisWheelCam.AddComponent<Camera>();
        gm.scareMask = -1;

        GameObject parked = Car("ParkedCar", 1, true);
        parked.transform.position = new Vector3(4, 0.5f, 10);
        GameObject culler = Obj("ParkedCarCuller");
        culler.AddComponent<MeshRenderer>();
        culler.AddComponent<CarCuller>().car = parked.transform;

        GameObject garage = Obj("Garage", null, 30, 0, 0);
        garage.AddComponent<Garage>().garageCars = cars;
        Col(garage, 3, true);

        // People, police and traffic
        AIManager ai = Obj("AI").AddComponent<AIManager>();
        ai.man = Person("Man", false);
        ai.popo = Person("Police", true);
        ai.manCount = 4;
        ai.aiCarDist = 200;
        ai.manTargets = new[] { Obj("Walk1", x: -15, z: 25), Obj("Walk2", x: 15, z: 25), Obj("Walk3", x: -15, z: -25), Obj("Walk4", x: 15, z: -25) }.Select(g => g.transform).ToArray();
        ai.carTargets = new[] { Obj("CarNav1", x: -60, z: -30), Obj("CarNav2", x: -30, z: -30), Obj("CarNav3", x: -30, z: -60) }.Select(g => g.transform).ToArray();
        foreach (Transform t in ai.carTargets)
        {
            t.gameObject.tag = "CarNav";
            Col(t.gameObject, 1, true);
        }
        GameObject traffic = Obj("TrafficCar", null, -60, 0, -60);
        Car_AI carAi = traffic.AddComponent<Car_AI>();
        traffic.AddComponent<NavMeshAgent>().speed = 10;
        Col(traffic, 1);
        carAi.wheels = new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }.Select(n => Obj(n, traffic.transform).transform).ToArray();
        ai.aiCars = new System.Collections.Generic.List<Transform> { traffic.transform };
        GameObject idle = Object.Instantiate(ai.man, new Vector3(8, 0, 20), Quaternion.identity);
        idle.name = "IdleMan";
        idle.GetComponent<ManAI>().IsIdle = true;
        ai.idlePeople.Add(idle.transform);
        GameObject shop = Object.Instantiate(ai.man, new Vector3(-8, 0, 20), Quaternion.identity);
        shop.name = "Shopkeeper";
        shop.GetComponent<ManAI>().IsShopkeeper = true;
        ai.shopPeople.Add(shop.transform);

        CarSpawner spawner = Obj("CarSpawner", null, 20, 0, -20).AddComponent<CarSpawner>();
        spawner.cars = new[] { cars[1], cars[2] };
        CarSpawner aiSpawner = Obj("AICarSpawner", null, 25, 0, -20).AddComponent<CarSpawner>();
        aiSpawner.cars = new[] { Host.Prefab(Car("RoamingCar", 12, true)) };
        aiSpawner.aiTarget = Obj("AITarget", null, 60, 0, -20).transform;

        // The town's things
        BillboardManager boards = Obj("Billboards").AddComponent<BillboardManager>();
        boards.billboards = new[] { Obj("Billboard", boards.transform, 12, 4, 30) };
        FerrisWheel wheel = Obj("FerrisWheel", null, 40, 10, 40).AddComponent<FerrisWheel>();
        wheel.seats = new[] { Obj("Seat1", wheel.transform, 0, 8), Obj("Seat2", wheel.transform, 0, -8) }.Select(s => { s.transform.localEulerAngles = new Vector3(0, 0, 40); return s.transform; }).ToArray();
        wheel.transform.Rotate(new Vector3(0, 0, 30));
        Interactable radio = Obj("Radio", null, -5, 1, -5).AddComponent<Interactable>();
        radio.voices = new[] { Clip("voice1"), Clip("voice2") };
        Interactable lightSwitch = Obj("LightSwitch", null, -20, 1, 4).AddComponent<Interactable>();
        lightSwitch.Music = false;
        lightSwitch.switchLight = true;
        lightSwitch.thingToSwitch = fx.houseLight;
        lightSwitch.voices = new[] { Clip("click") };
        Col(Obj("SavePoint", null, -12, 1, 0, tag: "Save"), 1, true);
        Col(Obj("Interior", null, -25, 1, 0, tag: "Inter"), 3, true);
        Col(Obj("WeaponPickup", null, 6, 1.7f, 12, tag: "WPN"), 0.5f);
        Col(Obj("AmmoPickup", null, -6, 1.7f, 12, tag: "Ammo"), 0.5f);
        Col(Obj("GrenadePickup", null, 10, 1.7f, -10, tag: "Nade"), 0.5f);
        GameObject rig = Obj("CarCamRig", null, 50, 2, -50);
        rig.AddComponent<CarCam>().wantedMode = CursorLockMode.Locked;
        Obj("CarCamHolder", rig.transform, 0, 2, -6);
    }
}
