// The example host's scenes. Engine scenes are not written: each builder creates in code just the objects, names,
// tags and components that the scripts look up or hand on, with plain values. Art, sounds and videos are blank
// placeholders. Objects are made in the order their scripts must start: what a script needs starts before it.
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

public static class Scenes
{
    /// <summary>
    /// Pairs each scene name with the method that builds it; Program starts GameFlowScene when
    /// given no name. Both cutscene names share one builder, and the flag passed with each decides
    /// whether a timeline director is made.
    /// </summary>
    public static void register()
    {
        EngineHost.registerScene("GameFlowScene", gameFlowScene);
        EngineHost.registerScene("MissionDemo1", missionDemo1);
        EngineHost.registerScene("TakeoffCutscene", () => cutscene("TakeoffCutscene", true));
        EngineHost.registerScene("LandingCutscene", () => cutscene("LandingCutscene", false));
        EngineHost.registerScene("TestScene", testScene);
    }

    /// <summary>
    /// SetParent with false keeps the local position at zero, so a child made here starts at its
    /// parent's origin until its position is set; with no parent it starts at the world origin.
    /// </summary>
    static GameObject make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform in place of a Transform, which is what lets hud() cast the
    /// HUD's transform to RectTransform; components are added in the order listed.
    /// </summary>
    static GameObject ui(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>
    /// Text starts empty unless a value is given; Player.show lists a text only when it is enabled
    /// and non-empty, so HUD texts made with no value stay out of its output until a script writes
    /// to them.
    /// </summary>
    static TextMeshProUGUI text(string name, Transform parent, string value = "")
    {
        TextMeshProUGUI t = ui(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        t.text = value;
        return t;
    }

    /// <summary>
    /// A blank mono clip at 44100 samples per second, so its length in seconds equals the duration
    /// asked for: 0.3 seconds gives (int)(0.3 * 44100) = 13230 samples, the cast dropping any
    /// fraction.
    /// </summary>
    static AudioClip clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Only the bounds are set, centred on the local origin; the size is the full extent, so (8, 2,
    /// 8) reaches 4 to either side along x and z and 1 along y.
    /// </summary>
    static Mesh mesh(Vector3 size) => new Mesh { bounds = new Bounds(Vector3.zero, size) };

    static T body<T>(GameObject go, float radius) where T : Component
    {
        go.AddComponent<SphereCollider>().radius = radius;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// ShipViewerShipHolderScript is added to the holder only after both ship children exist, each
    /// carrying its own name and description; the panel is built last and is handed the holder and
    /// its two text objects.
    /// </summary>
    static void gameFlowScene()
    {
        make("Simulator").AddComponent<SimulatorScript>();
        GameObject holder = make("ShipHolder");
        // If one of these reaches a HUD text, Player.show prints its newline as ' / ', giving 'A
        // light fighter. / Fast and agile.'
        foreach ((string name, string description) in new[] { ("Arrow", "A light fighter.\nFast and agile."), ("Hellcat", "A medium fighter.\nTough and well armed.") })
        {
            ShipViewerDescirption d = make(name, holder.transform).AddComponent<ShipViewerDescirption>();
            d.shipname = name;
            d.description = description;
        }
        holder.AddComponent<ShipViewerShipHolderScript>();
        GameObject panel = ui("ShipViewerPanel", null, typeof(Image), typeof(AudioSource));
        panel.GetComponent<AudioSource>().clip = clip("select", 0.3f);
        ShipViewerPanelScript viewer = panel.AddComponent<ShipViewerPanelScript>();
        viewer.shipholder = holder;
        viewer.shipnameobject = text("shipnametext", panel.transform).gameObject;
        viewer.shipdescriptionobject = text("shipdescriptiontext", panel.transform).gameObject;
    }

    /// <summary>
    /// Both cutscenes get the same two ships and a title showing the scene's name; only takeoff
    /// also gets a Director whose PlayableDirector lasts 4, with TakeoffTimelineScript added after
    /// it.
    /// </summary>
    static void cutscene(string name, bool takeoff)
    {
        if (takeoff)
        {
            GameObject director = make("Director");
            director.AddComponent<PlayableDirector>().duration = 4;
            director.AddComponent<TakeoffTimelineScript>();
        }
        GameObject ships = make("CutsceneShips");
        make("Arrow", ships.transform);
        make("Hellcat", ships.transform);
        ships.AddComponent<CutsceneShipSwitcher>().shipname = "Arrow";
        // The Canvas has nothing but its RectTransform; Player.show prints this text as, e.g.,
        // 'title: TakeoffCutscene'.
        text("title", ui("Canvas", null).transform, name);
    }

    /// <summary>
    /// One ship with the player input, two laser mounts and a child camera, plus a spinning body 50
    /// units ahead along z.
    /// </summary>
    static void testScene()
    {
        GameObject ship = make("TestShip");
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<SphereCollider>().radius = 4;
        // Player.send hands presses and releases to the behaviours on the first object it finds
        // with a PlayerInput, here TestShip, so TestScript, added below on the same object,
        // receives the on<ACTION>Event calls.
        ship.AddComponent<PlayerInput>();
        GameObject bolt = laserBolt();
        foreach (float x in new[] { -2f, 2f })
        {
            GameObject mount = make("mount", ship.transform, "mount");
            mount.transform.localPosition = new Vector3(x, 0, 2);
            mount.AddComponent<MountScript>().weapon = bolt;
        }
        // Tagged MainCamera so that Camera.main, which Player.show reports, finds it; made as a
        // child, it sits at the ship's origin and moves with the ship.
        make("TestCamera", ship.transform, "MainCamera").AddComponent<Camera>();
        TestScript test = ship.AddComponent<TestScript>();
        test.speed = 30;
        test.rotate_speed = 1;
        test.camera_follow = 20;
        GameObject spinner = make("Spinner");
        spinner.transform.position = new Vector3(0, 0, 50);
        spinner.AddComponent<Rigidbody>();
        spinner.AddComponent<ForceAngularVelocity>().ang_velocity = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Every call builds a new prefab, so testScene and each Prefabs instance get their own
    /// LaserBolt: energy 5, velocity 120, range 150, damage 5, refire 0.5.
    /// </summary>
    static GameObject laserBolt() => gunBolt("LaserBolt", "Laser", 5, SightType.SIGHT_NORMAL, 120, 150, 5, 0.5f);

    /// <summary>
    /// The bolt gets, in order, a Rigidbody, a 0.5 sphere collider, GunScript and WeaponScript, and
    /// only then goes to makePrefab, whose result is returned.
    /// </summary>
    static GameObject gunBolt(string name, string weaponname, int energy, SightType sight, float velocity, int range, int damage, float refire)
    {
        GameObject bolt = make(name, null, "gun");
        bolt.AddComponent<Rigidbody>();
        GunScript gun = body<GunScript>(bolt, 0.5f);
        gun.energy = energy;
        gun.sighttype = sight;
        weapon(bolt, weaponname, velocity, range, damage, refire);
        return EngineHost.makePrefab(bolt);
    }

    /// <summary>
    /// Shared by gun bolts and missiles; each call creates a new clip and icon named after the
    /// weapon, e.g. 'Laser sound' and 'Laser icon', and a new full-guns icon every time.
    /// </summary>
    static WeaponScript weapon(GameObject go, string name, float velocity, int range, int damage, float refire)
    {
        WeaponScript w = go.AddComponent<WeaponScript>();
        w.weaponname = name;
        w.max_velocity = velocity;
        w.range = range;
        w.damage = damage;
        w.refire_delay = refire;
        w.firesound = clip(name + " sound", 0.2f);
        w.sprite = new Sprite(name + " icon");
        w.fullgunssprite = new Sprite("full guns icon");
        return w;
    }

    // The prefabs that the mission's ships fire, drop and leave behind.
    class Prefabs
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both gun bolts are built before
        /// the explosion, missiles, decoy and eject pod.
        /// </summary>
        public GameObject laser = laserBolt();
        public GameObject massdriver = gunBolt("MassDriverBolt", "Mass Driver", 2, SightType.SIGHT_AMMO_BASED, 100, 120, 15, 0.4f);
        public GameObject seeker;
        public GameObject dumbfire;
        public GameObject decoy;
        public GameObject explosion;
        public GameObject eject;
        public GameObject capshipshield;

        public Prefabs()
        {
            // The explosion comes first because missile() hands it to each MissileScript; its
            // ParticleSystem goes on the object makePrefab returns.
            explosion = EngineHost.makePrefab(make("Explosion"));
            explosion.AddComponent<ParticleSystem>();
            seeker = missile("Heat Seeker", true, 2, 40);
            dumbfire = missile("Dumbfire", false, 0, 30);
            decoy = make("Decoy", null, "decoy");
            decoy.AddComponent<DecoyScript>().lifetime_sec = 5;
            EngineHost.makePrefab(decoy);
            eject = make("EjectPod");
            eject.AddComponent<Rigidbody>();
            EngineHost.makePrefab(eject);
            capshipshield = EngineHost.makePrefab(make("CapshipShieldEffect"));
        }

        /// <summary>
        /// After the 0.7 collider and MissileScript, weapon() adds WeaponScript with velocity 60,
        /// range 400 and refire 1; the chained assignment gives roll, pitch and yaw 120 each.
        /// </summary>
        GameObject missile(string name, bool seeking, float locktime, int damage)
        {
            GameObject m = make(name, null, "missile");
            m.AddComponent<Rigidbody>();
            MissileScript script = body<MissileScript>(m, 0.7f);
            script.roll = script.pitch = script.yaw = 120;
            script.acceleration = 100;
            script.isSeeking = seeking;
            script.locktime_sec = locktime;
            script.spoof_probability = 0.3f;
            script.locksprite = new Sprite("lock reticle");
            script.explosion = explosion;
            weapon(m, name, 60, 400, damage, 1);
            return EngineHost.makePrefab(m);
        }
    }

    /// <summary>
    /// Named after the prefab, e.g. 'LaserBolt mount', at a position local to the ship; ship()
    /// passes -1 as the lasers' starting ammo, while the player's mass driver gets 40 and dumbfire
    /// 4.
    /// </summary>
    static GameObject mount(GameObject ship, GameObject weaponprefab, Vector3 position, int ammo)
    {
        GameObject m = make(weaponprefab.name + " mount", ship.transform, "mount");
        m.transform.localPosition = position;
        MountScript script = m.AddComponent<MountScript>();
        script.weapon = weaponprefab;
        script.ammo_starting = ammo;
        return m;
    }

    static ShipScript ship(string name, string pilot, Transform parent, Vector3 position, Alignment alignment, Prefabs p, bool capship = false)
    {
        GameObject go = make(name, parent, "ship");
        // A world position: under a parent, the setter stores the local offset that yields it.
        go.transform.position = position;
        Rigidbody rb = go.AddComponent<Rigidbody>();
        // Capships use radius 20 and fighters 4; the collider and both meshes follow it, so radius
        // 4 gives bounds 8 x 2 x 8 and radius 20 gives 40 x 10 x 40.
        float radius = capship ? 20 : 4;
        go.AddComponent<SphereCollider>().radius = radius;
        go.AddComponent<MeshFilter>().mesh = mesh(new Vector3(2 * radius, radius / 2, 2 * radius));
        // This looping source is the ship's first AudioSource; the player ship gets a second one
        // later, but GetComponent<AudioSource>() still returns this one, the earliest added.
        AudioSource afterburner = go.AddComponent<AudioSource>();
        afterburner.clip = clip("afterburner", 1);
        afterburner.loop = true;
        GameObject hull = make("hull", go.transform);
        hull.AddComponent<MeshFilter>().mesh = mesh(new Vector3(2 * radius, radius / 2, 2 * radius));
        hull.AddComponent<MeshRenderer>();
        if (capship)
        {
            // the bridge tower: a hit on the body shows the capship's shield effect
            hull.transform.localPosition = new Vector3(0, 25, 0);
            hull.AddComponent<SphereCollider>().radius = 10;
        }
        GameObject cockpit = make("cockpit", go.transform, "cockpit");
        cockpit.transform.localPosition = new Vector3(0, 1, 1);
        make("cockpitmesh", cockpit.transform);
        // The shield starts inactive, so a search by the shield tag does not find it until
        // something activates it.
        make("shield", go.transform, "shield").SetActive(false);
        GameObject sparks = make("sparks", go.transform, "Spark");
        SparkScript spark = sparks.AddComponent<SparkScript>();
        spark.low = make("sparks_low", sparks.transform);
        spark.med = make("sparks_medium", sparks.transform);
        spark.high = make("sparks_heavy", sparks.transform);
        GameObject thruster = make("thruster", go.transform);
        thruster.transform.localPosition = new Vector3(0, 0, -radius);
        thruster.AddComponent<ParticleSystem>();
        thruster.AddComponent<ThrusterScript>();

        // ShipScript is added after every component and child above, so all of them already exist
        // on the object when it is attached.
        ShipScript s = go.AddComponent<ShipScript>();
        s.shipname = name;
        s.pilot = pilot;
        s.alignment = alignment;
        s.isCapShip = capship;
        s.ai_enabled = true;
        s.components = new GameObject[0];
        // Chained assignments: a fighter gets front and rear armor 80, left and right 70, shields
        // 40 and core 60; a capship 400, 400, 200 and 500.
        s.front_armor_max = s.rear_armor_max = capship ? 400 : 80;
        s.left_armor_max = s.right_armor_max = capship ? 400 : 70;
        s.front_shield_max = s.rear_shield_max = capship ? 200 : 40;
        s.shield_regen_rate = 2;
        s.core_max = capship ? 500 : 60;
        s.energy_max = 100;
        s.energy_recharge_rate = 10;
        s.decoy_max = 3;
        s.sprite = new Sprite(name + " image");
        s.decoyprefab = p.decoy;
        s.explosionprefab = p.explosion;
        s.capship_shield_effect = p.capshipshield;
        s.shieldsound = clip("shield hit", 0.3f);
        s.armorsound = clip("armour hit", 0.3f);
        s.prelocksound = clip("locking", 0.5f);
        s.locksound = clip("locked", 0.5f);
        s.roll = 90;
        s.pitch = s.yaw = 60;
        s.angular_acceleration = 180;
        s.rotate_speed = 1;
        s.velocity_max = 25;
        s.acceleration = 20;
        s.afterburner_velocity_max = 50;
        s.afterburner_acceleration = 40;
        s.afterburner_fuel = 10;
        // Only fighters get weapons here: two lasers 2 units either side and a heat seeker with 2.
        if (!capship)
        {
            mount(go, p.laser, new Vector3(-2, 0, 3), -1);
            mount(go, p.laser, new Vector3(2, 0, 3), -1);
            mount(go, p.seeker, new Vector3(0, -1, 2), 2);
        }
        return s;
    }

    static void missionDemo1()
    {
        Prefabs p = new Prefabs();

        // the player's wing, moved below into nav 1's first wave, where the mission puts it at every nav
        GameObject wing = make("Alpha Wing", null, "Wing");
        ShipScript player = ship("Arrow", "Maniac", wing.transform, Vector3.zero, Alignment.ALIGN_FRIENDLY, p);
        player.isPlayer = true;
        player.ai_enabled = false;
        player.eject_prefab = p.eject;
        player.gameObject.AddComponent<AudioSource>();
        // With ship()'s three mounts, the player carries five: two lasers, a heat seeker (2), a
        // mass driver (40) and a dumbfire (4).
        mount(player.gameObject, p.massdriver, new Vector3(0, 1, 3), 40);
        mount(player.gameObject, p.dumbfire, new Vector3(0, -1, 1), 4);
        ship("Arrow", "Spirit", wing.transform, new Vector3(-20, 0, -10), Alignment.ALIGN_FRIENDLY, p);
        // The first slot is the leader's zero offset and the second equals Spirit's start position
        // (-20, 0, -10).
        wing.AddComponent<WingScript>().formation = new Formation { positions = new[] { Vector3.zero, new Vector3(-20, 0, -10) } };

        // the mission: two navpoints, their waves and the landing ship
        GameObject missionobject = make("Mission", null, "Mission");
        GameObject nav1 = navpoint("Nav 1", missionobject, Vector3.zero);
        GameObject wave1 = make("Wave 1", nav1.transform, "Wave");
        // The parent setter keeps world positions, and Wave 1 sits at Nav 1 at the origin, so both
        // wing ships stay where they were placed.
        wing.transform.parent = wave1.transform;
        // Red 1 starts 250 ahead and 10 above the player, turned 180 degrees about y so its
        // forward points along -z, back toward the wing.
        ship("Dralthi", "Red 1", wave1.transform, new Vector3(0, 10, 250), Alignment.ALIGN_ENEMY, p).transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        // Each wave's WaveScript is added only after its ships are built under it.
        wave1.AddComponent<WaveScript>();
        GameObject wave2 = make("Wave 2", nav1.transform, "Wave");
        ship("Dralthi", "Red 2", wave2.transform, new Vector3(80, 0, 300), Alignment.ALIGN_ENEMY, p).transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        ship("Dralthi", "Red 3", wave2.transform, new Vector3(-80, 0, 300), Alignment.ALIGN_ENEMY, p).transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        wave2.AddComponent<WaveScript>();
        GameObject nav2 = navpoint("Nav 2", missionobject, new Vector3(0, 0, 3000));
        GameObject wave3 = make("Wave 1", nav2.transform, "Wave");
        ShipScript capship = ship("Fralthi", "", wave3.transform, new Vector3(0, 0, 3150), Alignment.ALIGN_ENEMY, p, true);
        capship.components = new[]
        {
            component(capship.gameObject, "reactor", ComponentType.COMPONENT_REACTOR, new Vector3(0, 0, -25)),
            component(capship.gameObject, "engine", ComponentType.COMPONENT_ENGINE, new Vector3(15, 0, -20)),
            component(capship.gameObject, "hangerbay", ComponentType.COMPONENT_HANGERBAY, new Vector3(-15, 0, -20)),
        };
        wave3.AddComponent<WaveScript>();
        nav1.AddComponent<NavpointScript>().navpoint_name = "Nav 1";
        nav2.AddComponent<NavpointScript>().navpoint_name = "Nav 2";
        ShipScript carrier = ship("Tiger's Claw", "", null, new Vector3(0, 0, -300), Alignment.ALIGN_FRIENDLY, p, true);
        GameObject zone = make("landing zone", carrier.transform, "landingzone");
        // With the carrier unrotated at (0, 0, -300), the zone's centre is at world (0, 0, -240),
        // a trigger sphere of radius 25.
        zone.transform.localPosition = new Vector3(0, 0, 60);
        zone.AddComponent<SphereCollider>().radius = 25;
        // GetComponent returns the collider added on the line above, the only one on this object.
        zone.GetComponent<SphereCollider>().isTrigger = true;
        zone.AddComponent<LandingZone>();
        // MissionScript goes on last, after the navpoints and the carrier it is handed as
        // landingship.
        MissionScript mission = missionobject.AddComponent<MissionScript>();
        mission.mission_name = "Mission Demo 1";
        mission.landingship = carrier.gameObject;

        // cameras
        GameObject camera = make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCameraScript>();
        make("Background Camera").AddComponent<Camera>().gameObject.AddComponent<SpaceBackgroundCameraScript>();
        make("Target Camera").AddComponent<Camera>().gameObject.AddComponent<TargetCameraScript>();

        GameObject music = make("Music Manager", null, "musicmanager");
        music.AddComponent<AudioSource>();
        MusicManagerScript musicscript = music.AddComponent<MusicManagerScript>();
        musicscript.combatmusic = clip("combat music", 60);
        musicscript.playergotkillmusic = clip("kill music", 4);
        musicscript.playerdeathmusic = clip("death music", 10);
        musicscript.mission_complete_success = clip("mission complete music", 20);
        musicscript.no_enemies = clip("no enemies music", 20);
        musicscript.friendlydied = clip("friendly died music", 5);

        // CommQueue's Start finds the HUD by the tag hud, which hud() sets just below, and takes
        // its hudscript.
        make("Comm Queue", null, "CommQueue").AddComponent<CommQueue>();
        hud();
        inGameMenu();

        GameObject manager = make("Game Manager", null, "gamemanager");
        // The scene's only PlayerInput, so Player.send delivers every press and release to
        // behaviours on Game Manager.
        manager.AddComponent<PlayerInput>();
        manager.AddComponent<AudioSource>();
        GameManagerScript gm = manager.AddComponent<GameManagerScript>();
        gm.change_guns_sound = clip("change guns", 0.3f);
        gm.change_missiles_sound = clip("change missiles", 0.3f);
        gm.autopilot_sound = clip("autopilot", 1);
        gm.beep_sound = clip("beep", 0.2f);
    }

    static GameObject navpoint(string name, GameObject mission, Vector3 position)
    {
        GameObject nav = make(name, mission.transform, "NavPoint");
        nav.transform.position = position;
        return nav;
    }

    /// <summary>
    /// Each component is a pair at one local position: an inactive '&lt;name&gt; destroyed' object
    /// made first, then the live component tagged Component with an 8-unit mesh, a radius-5
    /// collider, 50 hitpoints and the inactive object as destroyedmesh.
    /// </summary>
    static GameObject component(GameObject capship, string name, ComponentType type, Vector3 position)
    {
        GameObject destroyed = make(name + " destroyed", capship.transform);
        destroyed.transform.localPosition = position;
        destroyed.SetActive(false);
        GameObject c = make(name, capship.transform, "Component");
        c.transform.localPosition = position;
        c.AddComponent<MeshFilter>().mesh = mesh(new Vector3(8, 8, 8));
        c.AddComponent<MeshRenderer>();
        ComponentScript script = body<ComponentScript>(c, 5);
        script.componenttype = type;
        script.hitpoints = 50;
        script.destroyedmesh = destroyed;
        return c;
    }

    static void hud()
    {
        GameObject hud = ui("HUD", null, typeof(Canvas));
        // ui() takes no tag, so it is set afterwards; the cast works because ui() gives every
        // object a RectTransform, and 1920 by 1080 matches Screen's size.
        hud.tag = "hud";
        ((RectTransform)hud.transform).sizeDelta = new Vector2(1920, 1080);
        Transform t = hud.transform;
        // Player.show lists active, enabled Image and RawImage objects under these names.
        foreach (string name in new[] { "leftlockimage", "rightlockimage", "ejectimage", "videoleftimage", "videorightimage", "energygaugeimg",
            "afterburnergaugeimg", "targetrectimage", "autopilotimage", "nav_location_image", "targetrectimageborder", "missilereticletopimg",
            "missilereticlebottomimg", "missilereticleleftimg", "missilereticlerightimg", "GunImage", "MissileImage" })
        {
            ui(name, t, typeof(Image));
        }
        ui("videoframe", t, typeof(RawImage));
        ui("Video Player", t, typeof(UnityEngine.Video.VideoPlayer));
        foreach (string name in new[] { "videotext", "damagetext", "commsmenutext", "commstext", "guntext", "speedsettext", "speedacttualtext",
            "missiletext", "decoytext", "timertext", "targettext", "nextnavtext" })
        {
            text(name, t);
        }
        shipPanel("targetshippanel", t);
        // Both panels have children with the same part names, so Player.show prints them counted,
        // e.g. 'shipimage x2'.
        shipPanel("playershippanel", t);
        GameObject pip = EngineHost.makePrefab(ui("pip", null, typeof(Image)));
        ui("radar", t, typeof(RadarPanelScript)).GetComponent<RadarPanelScript>().pip_prefab = pip;
        hudscript script = hud.AddComponent<hudscript>();
        script.linerenderobj = ui("targetlines", t, typeof(UILineRenderer));
        script.componentlinerenderobj = ui("componentlines", t, typeof(UILineRenderer));
        script.crosshair_image_object = ui("crosshair", t, typeof(Image));
        script.sight_normal_sprite = new Sprite("normal sight");
        script.sight_fullguns_sprite = new Sprite("full guns sight");
        script.sight_ammo_using_sprite = new Sprite("ammo sight");
        script.sight_charging_sprite = new Sprite("charging sight");
    }

    static void shipPanel(string name, Transform hud)
    {
        GameObject panel = ui(name, hud);
        foreach (string part in new[] { "shipimage", "armorleft", "armorright", "armorrear", "armortop", "shieldtop", "shieldbottom" })
        {
            ui(part, panel.transform, typeof(Image));
        }
        shiptargetpanelcript script = panel.AddComponent<shiptargetpanelcript>();
        script.damage_light_color = Color.green;
        script.damage_medium_color = Color.yellow;
        script.damage_heavy_color = Color.red;
    }

    static void inGameMenu()
    {
        // The menu and both submenus are left active here, so Player.show lists keystext and
        // objectivestext until a script hides them.
        GameObject menu = ui("InGameMenu", null, typeof(Image));
        menu.tag = "InGameMenu";
        InGameMenuScript script = menu.AddComponent<InGameMenuScript>();
        script.keysmenu = ui("KeysMenu", menu.transform, typeof(Image), typeof(KeysMenuScript));
        text("keystext", script.keysmenu.transform, "Steer: mouse / Fire: space / Missile: enter / Target: t / Comms: c / Autopilot: a");
        script.objectivesmenu = ui("ObjectivesMenu", menu.transform, typeof(Image));
        text("objectivestext", script.objectivesmenu.transform, "Clear every nav point, then land on the Tiger's Claw.");
    }
}
