/*
 * Runs one ship. Start scans the ship's child objects by tag to find the shield effect, the
 * cockpit, the weapon mounts and the spark emitters, then fills the armor, shields, core, energy,
 * fuel and decoys. On each frame, player input or the AI routines in Update (non-player ships with
 * ai_enabled) set the shared steering_input, roll_input and set_speed values, and FixedUpdate
 * turns them into a force and an angular velocity on the Rigidbody. A hit in applydamange passes
 * from shields to armor to core and can end in doSelfDestruction. Weapon selection, target cycling
 * and a missile lock state machine feed the HUD through the display-info getters, and capital
 * ships skip both FixedUpdate and Update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Side a ship fights on. ai_ChooseTarget makes friendly ships hunt enemy ships and makes every
/// other alignment hunt friendly ships. Friendly-fire tracking in applydamange applies only to
/// friendly ships.
/// </summary>
public enum Alignment
{
    ALIGN_FRIENDLY = 0,
    ALIGN_ENEMY = 1,
    ALIGN_NEUTRAL = 2,
}

/// <summary>
/// Lock progress for the selected missile mount. NOT_LOCKING means there is no target or the
/// missile needs no lock, LOCKING means the lock timer is running, and LOCKED means the timer has
/// run for the missile's locktime_sec.
/// </summary>
public enum MissileLockState
{
    NOT_LOCKING = 0,
    LOCKING = 1,
    LOCKED = 2,
}

/// <summary>
/// Sight style reported to the HUD. This class reports SIGHT_FULL for full guns and SIGHT_NORMAL
/// for missiles, and otherwise copies the selected gun's own sighttype.
/// </summary>
public enum SightType
{
    SIGHT_FULL,
    SIGHT_NORMAL,
    SIGHT_ZOOM,
    SIGHT_FAR,
    SIGHT_TRACKER,
    SIGHT_RETICLE,
    SIGHT_CHARGING,
    SIGHT_AMMO_BASED,
}

/// <summary>
/// Start puts enemy ships in SHIPGOAL_ATTACK and every other ship in SHIPGOAL_FORMWING, the goal in
/// which the AI flies to the point given by setFormationGoal.
/// </summary>
public enum ShipGoalState
{
    SHIPGOAL_ATTACK,
    SHIPGOAL_FORMWING,
}

/// <summary>
/// HUD snapshot of the selected weapon. ammo_remaining is -1 when the ship has no missile mounts or
/// when full guns are selected.
/// </summary>
public struct WeaponDisplayInfo
{
    public string name;
    public int ammo_remaining;
    public Sprite icon;
    public bool lock_required;
    public SightType sighttype;
    public Sprite reticlesprite;
}

/// <summary>
/// HUD snapshot of the selected component on a capital-ship target. An empty name, zero health and
/// a null component mean there is no target or the target has no components.
/// </summary>
public struct TargetComponentDisplayInfo
{
    public string name;
    public float healthpercent;
    public GameObject component;
}

public class ShipScript : MonoBehaviour
{
    public GameObject capship_shield_effect;
    public GameObject[] components;
    /// <summary>
    /// The AI block in Update runs only when this is set and isPlayer is false.
    /// </summary>
    public bool ai_enabled = false;
    /// <summary>
    /// When set, a kill by damage takes the eject path in doSelfDestruction: it spawns eject_prefab
    /// and picks the eject comm line instead of the death line.
    /// </summary>
    public bool force_eject = false;
    public GameObject eject_prefab = null;
    private bool afterburning = false;
    public bool isCapShip;
    public string shipname;
    public string pilot;
    /// <summary>
    /// Start fills this, either from commsobject or with a new Comms when commsobject is null.
    /// </summary>
    [HideInInspector]
    public Comms comms;
    public GameObject commsobject = null;
    /// <summary>
    /// Armor pools, one per facing. applyDamageToArmor charges exactly one facing per hit, and
    /// getShipHealthPercentages divides by these maximums.
    /// </summary>
    public int front_armor_max;
    public int rear_armor_max;
    public int left_armor_max;
    public int right_armor_max;

    /// <summary>
    /// There are only two shield facings, chosen by whether the hit point lies ahead of or behind
    /// the ship. Update adds shield_regen_rate per second to each.
    /// </summary>
    public int front_shield_max;
    public int rear_shield_max;
    public int shield_regen_rate;

    public int core_max;

    public bool isPlayer;
    public Alignment alignment;

	/// <summary>
	/// Guns spend energy, and Update restores it at energy_recharge_rate per second, capped at
	/// energy_max.
	/// </summary>
	public int energy_max;
	public int energy_recharge_rate;
    
	public int decoy_max;

    public Sprite sprite;

    public GameObject decoyprefab;

    public AudioClip shieldsound;
    public AudioClip armorsound;

    public GameObject explosionprefab;

    /// <summary>
    /// Roll, pitch and yaw rate limits in degrees per second, plus an angular acceleration cap in
    /// degrees per second squared. FixedUpdateOriginalSetAngVelocities converts them to radians,
    /// and the AI steering divides by roll, pitch and yaw.
    /// </summary>
    public float roll;
    public float pitch;
    public float yaw;
    public float angular_acceleration;

    /// <summary>
    /// Cruise speed limit and the acceleration cap used by FixedUpdateForces, in units per second
    /// and units per second squared.
    /// </summary>
    public float velocity_max;
    public float acceleration; //per sec

    /// <summary>
    /// Update drains fuel by one unit per second while afterburning, so afterburner_fuel is the
    /// burn time in seconds.
    /// </summary>
    public float afterburner_velocity_max;
    public float afterburner_acceleration;
    public float afterburner_fuel;

    /// <summary>
    /// Lock tones play only on player ships, through the second AudioSource that Start picks up.
    /// </summary>
    public AudioClip prelocksound;
    public AudioClip locksound;
    private AudioSource lockaudiosource;
    
    /// <summary>
    /// The lock state starts as NOT_LOCKING and changes only through updateToNewMissileLockState.
    /// </summary>
    private MissileLockState missile_lock_state;
    /// <summary>
    /// Stays at float.MaxValue until a lock begins, so the completion test in
    /// updateMissileLockState cannot pass before LOCKING sets a real start time.
    /// </summary>
    private float lock_start_time;

    /// <summary>
    /// Target point and up direction for the formation goal, set by setFormationGoal. Collision
    /// avoidance also uses formationup as its roll goal.
    /// </summary>
    private Vector3 formationposition;
    private Vector3 formationup;

    private int decoy_current;
    private int rear_armor_current;
    private int left_armor_current;
    private int right_armor_current;
    private int front_armor_current;
    
    /// <summary>
    /// Shields are floats so that the fractional regeneration added each frame accumulates.
    /// applyDamageToShields truncates the overflow back to an int.
    /// </summary>
    private float front_shield_current;
    private float rear_shield_current;

    private float afterburner_fuel_current;
    private int core_current;

    /// <summary>
    /// Running total of damage the player has dealt to this friendly ship. applydamange compares it
    /// with the warning and traitor thresholds.
    /// </summary>
    private int friendly_damage_by_player;

    private GameObject shieldgameobject;
    /// <summary>
    /// Time at which Update hides the shield effect again. Each fully absorbed hit pushes it 0.5 s
    /// past the current time.
    /// </summary>
    private float shieldshowendtime;

    private ShipGoalState shipgoal;

    /// <summary>
    /// Cooldown clocks for AI decoys (2 s) and AI missiles (30 s), measured against Time.time.
    /// </summary>
    private float last_decoy_time_sec;
    private float last_missile_fire_time_sec;

    /// <summary>
    /// One-shot flags, so that the friendly-fire warning and the traitor declaration are each sent
    /// at most once.
    /// </summary>
    private bool warned_damage;
    private bool decleared_traitor;

    /// <summary>
    /// Number of missile locks held on this ship, changed by increaseLockCount and
    /// decreaseLockCount. ai_decoy drops decoys while it is above zero.
    /// </summary>
    private int lock_count;

    /// <summary>
    /// Sentinel value of guntype_current that selects every gun mount at once instead of one entry
    /// of guntypes.
    /// </summary>
    private static readonly int FULLGUNS = -1;


    /// <summary>
    /// Only stores the goal. The formation branch of Update reads it each frame while shipgoal is
    /// SHIPGOAL_FORMWING.
    /// </summary>
    public void setFormationGoal(Vector3 newformationposition, Vector3 newup)
    {
        formationposition = newformationposition;
        formationup = newup;
    }

    /// <summary>
    /// Prefers the pilot name and falls back to shipname when pilot is null or empty. Comm lines
    /// use it as the speaker.
    /// </summary>
    public string getPilotOrShipName()
    {
        if (pilot == null || pilot.Length == 0)
        {
            return shipname;
        }
        else
        {
            return pilot;
        }
    }

    /// <summary>
    /// current_energy is a float, so this is floating division. The result runs from 0 to 1, and
    /// ai_fire holds fire at 0.15 or below.
    /// </summary>
    public float getEnergyPercent()
    {
        return current_energy / energy_max;
    }

    public GameObject getTarget()
    {
        return target;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
    }

    /// <summary>
    /// Initialisation runs once, before the first Update. FixedUpdate, Update and the firing
    /// methods rely on the lists and pools built here.
    /// </summary>
    private void Start()
    {
        last_missile_fire_time_sec = 0;
        last_decoy_time_sec = 0;
        lock_count = 0;
        target_component_index = 0;

        missile_lock_state = MissileLockState.NOT_LOCKING;
        lock_start_time = float.MaxValue;
        

        if (isPlayer)
        {
            // A player ship needs at least two AudioSource components. Index 1 is kept for lock
            // tones, and setAfterBurner uses the AudioSource returned by GetComponent.
            lockaudiosource = GetComponents<AudioSource>()[1];
        }
        sparks = new List<SparkScript>();
        core_current = core_max;

        afterburner_fuel_current = afterburner_fuel;

        // With no commsobject, a fresh Comms instance supplies the lines instead of the component
        // on that object.
        if (commsobject == null)
        {
            comms = new Comms();
        }
        else
        {
            comms = commsobject.GetComponent<Comms>();
        }

        controls_disabled_collision = false;

        // Both lookups are by tag. Calls on musicmanager elsewhere check it for null first.
        GameObject musicmanagerobj = GameObject.FindGameObjectWithTag("musicmanager");
        GameObject commqueueobj = GameObject.FindGameObjectWithTag("CommQueue");

        if (commqueueobj != null)
        {
            commqueue = commqueueobj.GetComponent<CommQueue>();
        }

        if (musicmanagerobj != null)
        {
            musicmanager = musicmanagerobj.GetComponent<MusicManagerScript>();
        }

        // Every ThrusterScript in the hierarchy is found here, and Update sets thurst_percentage
        // on each one every frame.
        thrusters = GetComponentsInChildren<ThrusterScript>();
        decoy_current = decoy_max;
        guntype_current = 0;
        missilemountindex_current = 0;
        // The set keeps each gun weapon name once, so two mounts carrying the same gun become a
        // single selectable gun type.
        var guns = new HashSet<string>();
        gunmounts = new List<GameObject>();
        missilemounts = new List<GameObject>();

        // Only direct children are examined. Their tag decides the role: shield effect, cockpit,
        // weapon mount or spark emitter.
        foreach (Transform child in transform)
        {
            var c = child.gameObject;
            if (c.tag == "shield")
            {
                shieldgameobject = c;
            }
            else if (c.tag == "cockpit")
            {
                var cockpitgameobject = c;
                // The cockpit's first child is taken as the cockpit mesh, which
                // setCockpitMeshEnabled toggles later.
                mycockpitmesh = cockpitgameobject.transform.GetChild(0).gameObject;


                if (!isPlayer)
                {
                    // Only the player's own ship shows its cockpit.
                    cockpitgameobject.SetActive(false);
                }
            }
            else if (c.tag == "mount")
            {
                // The tag of the mount's weapon prefab decides the list: "missile" mounts feed
                // missile firing and lock, and "gun" mounts feed the gun types.
                var weapon_prefab = c.GetComponent<MountScript>().weapon;

                if (weapon_prefab.tag == "missile")
                {
                    missilemounts.Add(c);                    
                }
                else if (weapon_prefab.tag == "gun")
                {
                    WeaponScript weaponscript = weapon_prefab.GetComponent<WeaponScript>();

                    guns.Add(weaponscript.weaponname);
                    gunmounts.Add(c);
                }
            }
            else if (c.tag == "Spark")
            {
                var spark = c.GetComponent<SparkScript>();
                sparks.Add(spark);
            }
        }

        // Every pool starts full. The percentage getters divide by these maximums.
        front_armor_current = front_armor_max;
        left_armor_current = left_armor_max;
        right_armor_current = right_armor_max;
        rear_armor_current = rear_armor_max;
        front_shield_current = front_shield_max;
        rear_shield_current = rear_shield_max;
        current_energy = energy_max;

        // guntypes takes the set's enumeration order, and guntype_current 0 picks its first entry.
        guntypes = new List<string>(guns);

        // Only enemy ships start in attack mode. Friendly and neutral ships start flying in
        // formation.
        if (alignment == Alignment.ALIGN_ENEMY)
        {
            shipgoal = ShipGoalState.SHIPGOAL_ATTACK;
        }
        else
        {
            shipgoal = ShipGoalState.SHIPGOAL_FORMWING;
        }

        friendly_damage_by_player = 0;
    }

    /// <summary>
    /// Changes the target only for the attack goal, and only when it actually differs, so the
    /// missile lock restarts on a real target switch. A formation goal keeps the current target.
    /// </summary>
    public void setShipGoal(ShipGoalState newshipgoal, GameObject newtarget)
    {
        shipgoal = newshipgoal;

        if (shipgoal == ShipGoalState.SHIPGOAL_ATTACK)
        {
            if (newtarget != target)
            {
                target = newtarget;
                resetMissileLockState();
            }
        }
    }

    /// <summary>
    /// Steps the selected component on a capital-ship target, wrapping with the modulo. With three
    /// components the index goes 0, 1, 2, 0. Fighters and targets with no components leave it
    /// unchanged.
    /// </summary>
    public void nextTargetComponent()
    {
        if (target == null)
        {
            return;
        }

        ShipScript targetscript = target.GetComponent<ShipScript>();

        if (targetscript.isCapShip)
        {
            if (targetscript.components.Length == 0)
            {
                return;
            }

            target_component_index++;
            target_component_index %= targetscript.components.Length;
        }
    }

    /// <summary>
    /// Spawns capship_shield_effect at the first contact point of the collision. The call does
    /// nothing on a ship that is not a capital ship.
    /// </summary>
    public void onCapshipBodyHit(Collision collsion)
    {
        if (!isCapShip)
        {
            return;
        }

        GameObject fx = Instantiate(capship_shield_effect);

        fx.transform.position = collsion.contacts[0].point;
        Quaternion rot = Quaternion.AngleAxis(0, collsion.contacts[0].normal);
        fx.transform.rotation = rot;
    }

    /// <summary>
    /// Starts from an empty result and fills it only when the target has components. It reads the
    /// component at target_component_index, which resets to 0 whenever the target changes through
    /// the target methods.
    /// </summary>
    public TargetComponentDisplayInfo getTargetComponentDisplayInfo()
    {
        var structure = new TargetComponentDisplayInfo();

        structure.name = "";
        structure.healthpercent = 0;
        structure.component = null;

        if (target == null)
        {
            return structure;
        }

        ShipScript targetscript = target.GetComponent<ShipScript>();

        if (targetscript.components.Length == 0)
        {
            return structure;
        }

        GameObject component = targetscript.components[target_component_index];

        structure.component = component;

        ComponentScript componentscript = component.GetComponent<ComponentScript>();

        structure.name = componentscript.componenttype.ToString();
        structure.healthpercent = componentscript.getHealthPercentage();

        return structure;
    }

    /// <summary>
    /// With a decoy left, spawns one at the ship's position, uses up one decoy and tells missiles
    /// about it at once. With none left it does nothing.
    /// </summary>
    public void onDecoyEvent()
    {
        if (decoy_current > 0)
        {
            GameObject decoy = Instantiate(decoyprefab);

            decoy.transform.position = transform.position;
            decoy_current--;

            var decoyscript = decoy.GetComponent<DecoyScript>();

            decoyscript.notifyMissilesOnCreation();
        }
    }

    //takes the damage amount, and applies what it can to shields.
    //return value is the amount of damage remaining after going through shields
    private int applyDamageToShields(Vector3 unitvector_damange, int damageamount)
    {
        // Only the sign of the forward component matters. A hit exactly side-on (dot 0) is charged
        // to the rear shield.
        var fwd = Vector3.Dot(unitvector_damange, transform.forward);
        float damageremaining = 0;

        if (fwd > 0)
        {
            // Example: a front shield of 50 hit for 80 becomes -30, is clamped to 0, and 30 is
            // returned as overflow.
            front_shield_current -= damageamount;

            if (front_shield_current < 0)
            {
                damageremaining = -front_shield_current;
                front_shield_current = 0;
            }

        }
        else
        {
            rear_shield_current -= damageamount;

            if (rear_shield_current < 0)
            {
                damageremaining = -rear_shield_current;
                rear_shield_current = 0;
            }
        }

        // The overflow is truncated. A shield of 10.5 hit for 11 leaves an overflow of 0.5, which
        // becomes 0, so the hit counts as fully absorbed.
        return (int)damageremaining;
    }

    /// <summary>
    /// Takes the damage from the single core pool and returns any overflow past zero. Example: core
    /// 10 hit for 15 gives 0 and returns 5. Core 10 hit for exactly 10 returns 0, so the ship
    /// survives at zero core.
    /// </summary>
    private int applyDamageToCore(Vector3 unitvector_damange, int damageamount)
    {
        int damageremaining = 0;

        core_current -= damageamount;

        if (core_current < 0)
        {
            damageremaining = -core_current;
            core_current = 0;
        }


        return damageremaining;
    }

    //takes the unit vector from the collision, and the damage
    //return damage remaining after going through armors
    private int applyDamageToArmor(Vector3 unitvector_damange, int damageamount)
    {
        // The hit direction is projected on the ship's forward and right axes, and the larger
        // magnitude picks the facing.
        var dotforward = Vector3.Dot(unitvector_damange, transform.forward);
        var dotright = Vector3.Dot(unitvector_damange, transform.right);


        int damageremaining = 0;

        // Example: a direction with forward 0.6 and right 0.8 charges the right armor. On an exact
        // tie the left or right armor is chosen.
        if (Mathf.Abs(dotforward) > Mathf.Abs(dotright))
        {
            if (dotforward > 0)
            {
                front_armor_current -= damageamount;
                if (front_armor_current < 0)
                {
                    damageremaining = -front_armor_current;
                    front_armor_current = 0;
                }
            }
            else
            {
                rear_armor_current -= damageamount;
                if (rear_armor_current < 0)
                {
                    damageremaining = -rear_armor_current;
                    rear_armor_current = 0;
                }
            }
        }
        else
        {
            if (dotright > 0)
            {
                right_armor_current -= damageamount;
                if (right_armor_current < 0)
                {
                    damageremaining = -right_armor_current;
                    right_armor_current = 0;
                }
            }
            else
            {
                left_armor_current -= damageamount;
                if (left_armor_current < 0)
                {
                    damageremaining = -left_armor_current;
                    left_armor_current = 0;
                }

            }
        }

        return damageremaining;
    }

    /// <summary>
    /// Each value is the current amount divided by its maximum, from 0 to 1. The structure's type
    /// is defined outside this class.
    /// </summary>
    public ShipHealthPercentages getShipHealthPercentages()
    {
        var structure = new ShipHealthPercentages();
        structure.armorfront = ((float)front_armor_current) / front_armor_max;
        structure.armorrear = ((float)rear_armor_current) / rear_armor_max;
        structure.armorleft = ((float)left_armor_current) / left_armor_max;
        structure.armorright = ((float)right_armor_current) / right_armor_max;

        structure.shieldfront = front_shield_current / front_shield_max;
        structure.shieldrear = rear_shield_current / rear_shield_max;

        return structure;
    }

    /// <summary>
    /// Used by updateSparks for damage effects and by shouldEject.
    /// </summary>
    public float getCorePercentage()
    {
        return ((float)core_current) / core_max;
    }



    /// <summary>
    /// Entry point for hits. It first handles friendly-fire tracking, then charges shields, armor
    /// and core in turn, and destroys the ship when the core overflows.
    /// </summary>
    public void applydamange(Vector3 location, int damageamonunt, GameObject firedby)
    {

        // Counts only damage to friendly ships fired by the player's ship. firedby is read through
        // GetComponent<ShipScript>, so it is expected to be a ship.
        if (alignment == Alignment.ALIGN_FRIENDLY && (firedby != null) && firedby.GetComponent<ShipScript>().isPlayer)
        {
            friendly_damage_by_player += damageamonunt;

            // Both thresholds use the running total. Hits of 50, 50 and 100 warn on the second hit
            // and declare the traitor on the third. A single hit that jumps past 200 skips the
            // warning.
            if (friendly_damage_by_player >= 200)
            {
                if (!decleared_traitor)
                {
                    var commline = comms.getTraitorLine();
                    // The traitor line is tagged with the enemy alignment no matter what this
                    // ship's alignment is.
                    commline.alignment = Alignment.ALIGN_ENEMY;
                    commline.speaker = getPilotOrShipName();
                    commqueue.add(commline);
                    decleared_traitor = true;
                    GameObject.FindGameObjectWithTag("Mission").GetComponent<MissionScript>().declarePlayerTraitor();
                }
            }
            else if (friendly_damage_by_player >= 60 && !warned_damage)
            {
                var commline = comms.getFriendlyFireLine();
                commline.alignment = alignment;
                commline.speaker = getPilotOrShipName();
                commqueue.add(commline);
                warned_damage = true;
            }
        }

        //note that shield damage does not diminish the damage passed through!
        var unitvector = location - transform.position;
        // The direction from the ship's center to the hit point decides which shield and armor
        // facing takes the hit.
        unitvector.Normalize();

        int damageleftafterhittingshields = applyDamageToShields(unitvector, damageamonunt);

        // Example, hit from the front for 40 with front shield 20, front armor 30 and core 50: the
        // shield overflows by 20, the armor takes the full 40 and overflows by 10, and the core
        // takes 40 and ends at 10, so the ship survives.
        if (damageleftafterhittingshields > 0)
        {

            // The armor sound plays whenever the shields overflow, whether or not the armor then
            // overflows too.
            int damageremaining = applyDamageToArmor(unitvector, damageamonunt);

            AudioSource.PlayClipAtPoint(armorsound, transform.position);

            if (damageremaining > 0)
            {
                // The core is charged only after the armor facing has overflowed, and the ship is
                // destroyed only when the core itself goes below zero.
                int damageremainaftercore = applyDamageToCore(unitvector, damageamonunt);
                if (damageremainaftercore > 0)
                {
                    //die
                    doSelfDestruction(firedby, force_eject);
                    // Returning here skips the rest of the method after doSelfDestruction has
                    // queued the object for destruction.
                    return;
                }
            }
        }
        else
        {
            //display the shield effect
            shieldshowendtime = Time.time + 0.5f;
            // Update hides the shield effect once shieldshowendtime passes, 0.5 s after the last
            // absorbed hit.
            shieldgameobject.SetActive(true);
            AudioSource.PlayClipAtPoint(shieldsound, transform.position);
        }
    }

    /// <summary>
    /// Switching on needs fuel left. The engine sound starts only on the off-to-on change, while
    /// switching off always stops it. Update calls this with false when the fuel reaches zero.
    /// </summary>
    public void setAfterBurner(bool on)
    {
        AudioSource audiosource = GetComponent<AudioSource>();
        if (on && afterburner_fuel_current > 0)
        {
            if (!afterburning)
            {
                audiosource.Play();
            }
            afterburning = true;
        }
        else
        {
            audiosource.Stop();
            afterburning = false;
        }
    }

    /// <summary>
    /// A voluntary ejection passes no shooter, so no kill music or comm line is triggered.
    /// </summary>
    public void eject()
    {
        doSelfDestruction(null, true);
    }

    /// <summary>
    /// Spawns the explosion, sends music and comm events, optionally launches the eject object,
    /// reports a player death, then destroys the ship's object.
    /// </summary>
    private void doSelfDestruction(GameObject firedby, bool eject)
    {
        GameObject explosion = Instantiate(explosionprefab);
        explosion.transform.position = transform.position;


        // A friendly non-player death triggers the friendly-death music event whoever fired the
        // shot.
        if (alignment == Alignment.ALIGN_FRIENDLY && !isPlayer && musicmanager != null)
        {
            musicmanager.onFriendlyDied();
        }

        // Kill reactions run only when the killer is the player's ship, and for ships of any
        // alignment. The comm line carries this ship's own alignment.
        if (firedby != null)
        {
            if (firedby.GetComponent<ShipScript>().isPlayer)
            {
                if (musicmanager != null)
                {
                    musicmanager.onPlayerKilledEnemy();
                }


                CommLine commline;

                if (eject)
                {
                    commline = comms.getEjectLine();
                }
                else
                {
                    commline = comms.getDeadLine();
                }

                commline.alignment = alignment;
                commline.speaker = getPilotOrShipName();
                commqueue.add(commline);
            }
        }

        if (eject)
        {
            if (eject_prefab != null)
            {
                GameObject ejectobject = Instantiate(eject_prefab);

                ejectobject.transform.position = transform.position;
                // The ejected object is pushed 15 units per second along the ship's up axis,
                // ignoring its mass.
                ejectobject.GetComponent<Rigidbody>().AddForce(transform.up * 15.0f, ForceMode.VelocityChange);
            }
        }


        // The game manager is told of a player death before the object is destroyed.
        if (isPlayer)
        {
            GameObject.FindGameObjectWithTag("gamemanager").GetComponent<GameManagerScript>().onPlayerDeath();
        }

        Destroy(gameObject);
    }

    public int getNumDecoysRemaining()
    {
        return decoy_current;
    }

    /// <summary>
    /// Spawns a projectile 3 units ahead of the mount, with the mount's rotation, flying straight
    /// at 40 units per second and with no spin. Collision with the firing ship's own collider is
    /// turned off so the shot cannot hit its shooter at launch.
    /// </summary>
    private GameObject createWeapon(GameObject weapon_prefab, Transform child)
    {
        GameObject lasercopy = Instantiate(weapon_prefab);

        lasercopy.transform.rotation = child.rotation;

        var weaponscript = lasercopy.GetComponent<WeaponScript>();

        // Records the shooter on the projectile, which is where damage attribution and
        // friendly-fire tracking get firedby from.
        weaponscript.setFiredBy(gameObject);

        lasercopy.transform.position = child.position + child.forward * 3.0f;

        Rigidbody lazercopy_rigidbody = lasercopy.GetComponent<Rigidbody>();
        lazercopy_rigidbody.velocity = lazercopy_rigidbody.transform.forward * 40.0f;
        lazercopy_rigidbody.angularVelocity = new Vector3(0, 0, 0);


        Physics.IgnoreCollision(lasercopy.GetComponent<Collider>(), GetComponent<Collider>());

        return lasercopy;
    }

    /// <summary>
    /// Fires only the currently selected missile mount. It needs ammo, an elapsed refire delay and,
    /// for missiles with a lock time, the LOCKED state. Any failed check returns without firing or
    /// changing anything.
    /// </summary>
    public void onFireMissileEvent()
    {
        if (missilemounts.Count == 0)
        {
            return;
        }

        var mountgameobject = missilemounts[missilemountindex_current];
        var mountscript = mountgameobject.GetComponent<MountScript>();
                
        if (mountscript.ammo_remaining > 0)
        {
            var now = Time.time;

            GameObject weapon_prefab = mountscript.weapon;
            WeaponScript weaponscript = weapon_prefab.GetComponent<WeaponScript>();

            // Refire timing is kept per mount in last_fire_time, so each missile mount has its own
            // cooldown.
            if (now - mountscript.last_fire_time > weaponscript.refire_delay)
            {

                var missilescript = weapon_prefab.GetComponent<MissileScript>();

                // A locktime_sec of zero marks a missile that can be fired without a lock.
                if (missilescript.locktime_sec != 0)
                {
                    if (missile_lock_state != MissileLockState.LOCKED)
                    {
                        return;
                    }
                }

                var missilecopy = createWeapon(weapon_prefab, mountgameobject.transform);

                mountscript.ammo_remaining--;
                mountscript.last_fire_time = now;

                missilecopy.GetComponent<MissileScript>().setTarget(target);
                // After each launch the lock restarts from LOCKING if a target remains, so a
                // lock-required missile must lock again before the next shot.
                resetMissileLockState();

                // Only friendly AI wingmen call out their missile launches.
                if (alignment == Alignment.ALIGN_FRIENDLY && !isPlayer)
                {
                    var line = comms.getFireMissileLine();
                    line.alignment = Alignment.ALIGN_FRIENDLY;
                    line.speaker = getPilotOrShipName();
                    commqueue.add(line);
                }
            }
        }
    }

    /// <summary>
    /// Returns the shortest range among the gun mounts that match the selected gun type. If none
    /// match, the result is float.MaxValue. ai_fire and the attack approach in Update use it.
    /// </summary>
    private float getCurrentGunRange()
    {
        float minrange = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (child.tag == "mount")
            {

                var weapon_prefab = child.GetComponent<MountScript>().weapon;
                var gunscript = weapon_prefab.GetComponent<GunScript>();
                var weaponscript = weapon_prefab.GetComponent<WeaponScript>();

                bool correctguntype = false;
                // FULLGUNS matches every gun. Otherwise the weapon name must equal the selected
                // entry in guntypes.
                if (guntype_current == FULLGUNS)
                {
                    correctguntype = true;
                }
                else
                {
                    correctguntype = weaponscript.weaponname == guntypes[guntype_current];
                }

                if (weapon_prefab.tag == "gun" && correctguntype)
                {
                    if (weaponscript.range < minrange)
                    {
                        minrange = weaponscript.range;
                    }
                }
            }
        }
        return minrange;
    }

    /// <summary>
    /// Tries every matching gun mount in child order on the same call. Each has its own refire
    /// timer, and each shot draws energy, so later mounts can be refused once energy falls to a
    /// gun's cost.
    /// </summary>
    public void onFireEvent()
    {

        foreach (Transform child in transform)
        {
            if (child.tag == "mount")
            {
                var mountscript = child.GetComponent<MountScript>();

                GameObject weapon_prefab = mountscript.weapon;
                var gunscript = weapon_prefab.GetComponent<GunScript>();
                var weaponscript = weapon_prefab.GetComponent<WeaponScript>();


                bool correctguntype = false;
                if (guntype_current == FULLGUNS)
                {
                    correctguntype = true;
                }
                else
                {
                    correctguntype = weaponscript.weaponname == guntypes[guntype_current];
                }

                if (weapon_prefab.tag == "gun" && correctguntype)
                {
                    bool ammocheck;
                    // Ammo is tracked only for mounts whose ammo_starting is above zero. Other
                    // mounts have unlimited ammo.
                    if (mountscript.ammo_starting > 0)
                    {
                        ammocheck = mountscript.ammo_remaining > 0;
                    }
                    else
                    {
                        ammocheck = true;
                    }

                    // Energy must be strictly greater than the gun's cost. With energy exactly 10
                    // and a cost of 10, the gun does not fire.
                    if (current_energy > gunscript.energy && ammocheck)
                    {
                        var now = Time.time;

                        if (now - mountscript.last_fire_time > weaponscript.refire_delay)
                        {

                            var lasercopy = createWeapon(weapon_prefab, child);

                            current_energy -= gunscript.energy;

                            mountscript.last_fire_time = now;

                            if (mountscript.ammo_starting > 0)
                            {
                                mountscript.ammo_remaining--;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The input is negated before it is stored. The AI writes roll_input directly using the same
    /// sign.
    /// </summary>
    public void onRollEvent(float input)
    {
        roll_input = -input;
    }

    /// <summary>
    /// Throttle input is applied each physics step in FixedUpdateForces as a change of 5 units per
    /// step per unit of input.
    /// </summary>
    public void onThrottleEvent(float input)
    {
        throttle_input = input;
    }

    public void onSteerEvent(Vector2 value)
    {
        steering_input = value;
    }


    /// <summary>
    /// Commanded forward speed. The throttle, the AI and setMaxSpeeds set it, and FixedUpdateForces
    /// clamps it to the current speed limit.
    /// </summary>
    private float set_speed;
    /// <summary>
    /// Rate scale used only by the torque-based steering variants FixedUpdateTorques and
    /// FixedUpdateTorques2.
    /// </summary>
    public float rotate_speed;

    private Vector2 steering_input;
    private float roll_input;
    private float throttle_input;
    private ThrusterScript[] thrusters;

    /// <summary>
    /// Not serialized, so it starts null in each session and is chosen at runtime.
    /// </summary>
    [System.NonSerialized]
    public GameObject target = null;
    /// <summary>
    /// Index into the target ship's components. The target-changing methods reset it to 0.
    /// </summary>
    private int target_component_index;

    private GameObject mycockpitmesh = null;

    private float current_energy;

    List<string> guntypes;
    private int guntype_current; //index into the guntype list
    private int missilemountindex_current; //index into the missile list


    List<GameObject> gunmounts;
    List<GameObject> missilemounts;
    List<SparkScript> sparks;

    private MusicManagerScript musicmanager = null;

    private CommQueue commqueue = null;


    	bool controls_disabled_collision; //when we run into things, there should be a period where the AI can not control us
	/// <summary>
	/// Time.time at which OnCollisionEnter's control lockout ends. FixedUpdate compares against it.
	/// </summary>
	float controls_reenabled_time;

    /// <summary>
    /// Turns set_speed into a force. It computes the acceleration needed to reach forward*set_speed
    /// within one physics step and caps its size at the current acceleration, so any sideways drift
    /// is also damped.
    /// </summary>
    private void FixedUpdateForces()
    {
        float current_velocity_max;
        float current_acceleration;

        if (afterburning)
        {
            current_velocity_max = afterburner_velocity_max;
            current_acceleration = afterburner_acceleration;

            // Starting the afterburner at or below cruise speed jumps the commanded speed straight
            // to the afterburner maximum.
            if (set_speed <= velocity_max)
            {
                set_speed = afterburner_velocity_max;
            }
        }
        else
        {
            current_velocity_max = velocity_max;
            current_acceleration = acceleration;
        }

        if (throttle_input != 0)
        {

            // Example: a throttle of 1 raises set_speed by 5 per physics step, and the result is
            // clamped between 0 and the current maximum.
            set_speed += 5.0f * throttle_input;

            if (set_speed < 0.0f)
            {
                set_speed = 0.0f;
            }

            if (set_speed >= current_velocity_max)
            {
                set_speed = current_velocity_max;
            }
        }

        // This clamp also runs with no throttle input, so set_speed drops back to velocity_max
        // once the afterburner turns off.
        if (set_speed >= current_velocity_max)
        {
            set_speed = current_velocity_max;
        }

        Rigidbody rb = GetComponent<Rigidbody>();

        var velocity = rb.velocity;

        var goal = transform.forward * set_speed - velocity;

        // Example: set_speed 20, forward velocity 10, fixedDeltaTime 0.02 gives a needed
        // acceleration of 500. With acceleration 30 it is capped to 30, adding 0.6 units per
        // second each step.
        goal /= Time.fixedDeltaTime;

        var mag = goal.magnitude;
        if (mag > current_acceleration)
        {
            goal.Normalize();
            goal *= current_acceleration;
        }

        rb.AddForce(goal, ForceMode.Acceleration);

    }

    /// <summary>
    /// Rotates the body kinematically by a per-frame Euler angle built from the inputs,
    /// rotate_speed and 180 degrees.
    /// </summary>
    private void FixedUpdateTorques2()
    {
        Rigidbody rb = GetComponent<Rigidbody>();

        var q = Quaternion.Euler(new Vector3(rotate_speed * steering_input.y * 180.0f, rotate_speed * steering_input.x * 180.0f, rotate_speed * roll_input * 180.0f) * Time.deltaTime);
        rb.MoveRotation(rb.rotation * q);
    }



    /// <summary>
    /// Moves the current angular velocity toward the desired one by at most ang_accel per step.
    /// Example: desired 2, current 0, dt 0.02, accel 10 needs 100, so it returns 0.2.
    /// </summary>
    private float adjustDesiredAngVelocity(float desired_ang_velocity, float current_ang_vel, float ang_accel)
    {
        float newangaccel = (desired_ang_velocity - current_ang_vel) / Time.fixedDeltaTime;
        
        if (Mathf.Abs(newangaccel) > ang_accel)
        {
            return current_ang_vel + Mathf.Sign(newangaccel) * ang_accel * Time.fixedDeltaTime;
        }
        else
        {
            return desired_ang_velocity;
        }
    }

    /// <summary>
    /// Converts the degree limits to radians, measures spin about the ship's own axes, limits each
    /// axis's change, then replaces the whole angular velocity. Spin from collisions is overwritten
    /// on the next step.
    /// </summary>
    private void FixedUpdateOriginalSetAngVelocities()
    {
        Rigidbody rb = GetComponent<Rigidbody>();

        float ang_roll_rad = Mathf.PI / 180.0f * roll;
        float ang_pitch_rad = Mathf.PI / 180.0f * pitch;
        float ang_yaw_rad = Mathf.PI / 180.0f * yaw;
        float ang_accel_rad = Mathf.PI / 180.0f * angular_acceleration;

        var vel = rb.angularVelocity;

        float z_ang_vel = Vector3.Dot(vel, transform.forward);
        float y_ang_vel = Vector3.Dot(vel, transform.up);
        float x_ang_vel = Vector3.Dot(vel, transform.right);

        // Inputs are expected in -1 to 1, so each axis aims at a fraction of its maximum rate.
        float desired_z_ang_vel = ang_roll_rad * roll_input;
        float desired_x_ang_vel = ang_pitch_rad * steering_input.y;
        float desired_y_ang_vel = ang_yaw_rad * steering_input.x;

        float goal_z_ang_vel = adjustDesiredAngVelocity(desired_z_ang_vel, z_ang_vel, ang_accel_rad);
        float goal_x_ang_vel = adjustDesiredAngVelocity(desired_x_ang_vel, x_ang_vel, ang_accel_rad);
        float goal_y_ang_vel = adjustDesiredAngVelocity(desired_y_ang_vel, y_ang_vel, ang_accel_rad);

        rb.angularVelocity = transform.right * goal_x_ang_vel + transform.up * goal_y_ang_vel + transform.forward * goal_z_ang_vel;
    }

   /// <summary>
   /// Applies a velocity-change torque that closes the gap between the current spin (read on the
   /// world axes) and rotate_speed times the inputs.
   /// </summary>
   private void FixedUpdateTorques()
   {
        Rigidbody rb = GetComponent<Rigidbody>();

        float yaw_ang_vel = rb.angularVelocity.y;
        float goal_yaw_ang_vel = rotate_speed * steering_input.x;
        float delta_yaw_ang_vel = goal_yaw_ang_vel - yaw_ang_vel;

        float roll_ang_vel = rb.angularVelocity.z;
        float goal_roll_ang_vel = rotate_speed * roll_input;
        float delta_roll_ang_vel = goal_roll_ang_vel - roll_ang_vel;

        float pitch_ang_vel = rb.angularVelocity.x;
        float goal_pitch_ang_vel = rotate_speed * steering_input.y;
        float delta_pitch_ang_vel = goal_pitch_ang_vel - pitch_ang_vel;

        rb.AddTorque(transform.right * delta_pitch_ang_vel / 180.0f * Mathf.PI + transform.up * delta_yaw_ang_vel / 180.0f * Mathf.PI + transform.forward * delta_roll_ang_vel / 180.0f * Mathf.PI, ForceMode.VelocityChange);
    }
    //set velocity -- apply periodic forces
    //set rotation -- apply torque
    void FixedUpdate()
    {
        // Capital ships do not move under this controller.
        if (isCapShip)
        {
            return;
        }

        Rigidbody rb = GetComponent<Rigidbody>();


        // While locked out after a collision, no force or angular velocity is applied, so the
        // physics response plays out. Control returns on the first step at or after
        // controls_reenabled_time.
        if (controls_disabled_collision)
        {
            if (Time.time >= controls_reenabled_time)
            {
                controls_disabled_collision = false;
            }
            return;
        }

        FixedUpdateForces();
        FixedUpdateOriginalSetAngVelocities();
    }

    /// <summary>
    /// Projectile hits do not lock out the controls. Any other contact suspends control for 0.25 s,
    /// and each new contact restarts that window.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("missile") || collision.gameObject.CompareTag("gun"))
        {
            return;
        }

        controls_disabled_collision = true;
        controls_reenabled_time = Time.time + 0.25f;
    }

    /// <summary>
    /// Maps the core percentage to one spark size for all emitters: above 0.9 none, above 0.5 low,
    /// above 0.25 medium, otherwise heavy. Exactly 0.5 gives medium.
    /// </summary>
    void updateSparks()
    {
        float health = getCorePercentage();

        SparkSize sparksizetouse = SparkSize.SPARK_NONE;
        if (health > 0.9f)
        {
            sparksizetouse = SparkSize.SPARK_NONE;
        }
        else if (health > 0.5f)
        {
            sparksizetouse = SparkSize.SPARK_LOW;
        }
        else if (health > 0.25f)
        {
            sparksizetouse = SparkSize.SPARK_MEDIUM;
        }
        else
        {
            sparksizetouse = SparkSize.SPARK_HEAVY;
        }

        foreach (var spark in sparks)
        {
            spark.setSparkSize(sparksizetouse);
        }
    }
    //adjust thruster and hull fx
    void Update()
    {
        // Capital ships skip effects, regeneration, lock updates and AI.
        if (isCapShip)
        {
            return;
        }

        updateSparks();

        // Thruster intensity is relative to the afterburner maximum. With velocity_max 20 and
        // afterburner 40, full cruise shows 0.5.
        var thrust_per = set_speed / afterburner_velocity_max;

        foreach (var thruster in thrusters)
        {
            thruster.thurst_percentage = thrust_per;
        }

        //see if we should disable shields
        if (shieldgameobject.activeSelf)
        {
            // Hides the shield effect that applydamange turned on, once its 0.5 s window ends.
            if (Time.time >= shieldshowendtime)
            {
                shieldgameobject.SetActive(false);
            }
        }

        //add energy
        current_energy += energy_recharge_rate * Time.deltaTime;
        // Energy regenerates every frame and is clamped at the maximum.
        if (current_energy >= energy_max)
        {
            current_energy = energy_max;
        }

        //add shields
        front_shield_current += (shield_regen_rate * Time.deltaTime);
        // Each shield regenerates independently and is clamped at its own maximum.
        front_shield_current = Mathf.Min(front_shield_current, front_shield_max);


        rear_shield_current += (shield_regen_rate * Time.deltaTime);
        rear_shield_current = Mathf.Min(rear_shield_current, rear_shield_max);

        if (afterburning)
        {
            // Fuel never goes below zero. When it reaches zero the afterburner is switched off,
            // which stops its sound.
            afterburner_fuel_current = Mathf.Max(0, afterburner_fuel_current - 1.0f * Time.deltaTime);
            if (afterburner_fuel_current == 0)
            {
                setAfterBurner(false);
            }
        }




        // The lock timer advances for every ship, including AI ships, whose missile firing checks
        // the same lock state.
        updateMissileLockState();


        if (!isPlayer && ai_enabled)
        {
            // A target is picked only when none is held. The next steps steer; firing and decoy
            // decisions follow afterward.
            ai_ChooseTarget();

            // When collision avoidance has set the steering this frame, the goal-based steering is
            // skipped, but the AI still fires and drops decoys.
            if (!ai_CollisionAvoidanceUsed())
            {

                if (shipgoal == ShipGoalState.SHIPGOAL_FORMWING)
                {
                    // The desired velocity is the offset to the formation point, so its length is
                    // the distance. A far wingman asks for more than velocity_max and turns on its
                    // afterburner, and a near one slows as it arrives.
                    ai_setDesiredVelocityVector(formationposition - transform.position);
                    ai_setDesiredUpVector(formationup);
                }
                else if (target != null)
                {

                    // Inside a third of the selected guns' range the AI creeps in at 5% of cruise
                    // speed. Farther out the raw offset is used. Example: velocity_max 20 and
                    // distance 100 give a length of 100, which turns on the afterburner.
                    var gunrange = getCurrentGunRange() * 0.33f;
                    Vector3 desiredvelocity;
                    if (Vector3.Distance(target.transform.position, transform.position) <= gunrange)
                    {
                        desiredvelocity = target.transform.position - transform.position;
                        desiredvelocity.Normalize();
                        desiredvelocity *= 0.05f * velocity_max;
                    }
                    else
                    {
                        desiredvelocity = target.transform.position - transform.position;
                    }

                    ai_setDesiredVelocityVector(desiredvelocity);
                    ai_setDesiredUpVector(transform.up);
                }
            }
            ai_fire();
            aiFireMissile();
            ai_decoy();
        }
    }

    /// <summary>
    /// Sweeps a sphere of radius 8 up to 30 units ahead. Landing zones and projectiles are ignored.
    /// Any other hit steers the ship along the surface normal at cruise speed, levels it toward
    /// formationup and returns true.
    /// </summary>
    private bool ai_CollisionAvoidanceUsed()
    {
        float capsuleradius = 8; //the ship's radius is somewhere around 5, set it a little more
        float capsulelength = 30;

        RaycastHit hit;

        var collision = Physics.SphereCast(transform.position, capsuleradius, transform.forward, out hit, capsulelength);

        if (collision)
        {

            var go = hit.transform.gameObject;

            if (go.tag == "landingzone" || go.tag == "gun")
            {
                collision = false;
            }
            else
            {

                Debug.DrawLine(transform.position, transform.position + transform.forward * (capsuleradius + capsulelength), Color.red);

                Debug.Log("[" + getPilotOrShipName() + "] collsion with " + hit.transform.name);
                // The requested length equals velocity_max, which does not exceed cruise speed, so
                // the avoidance move never turns the afterburner on.
                ai_setDesiredVelocityVector(hit.normal * velocity_max);

                ai_setDesiredUpVector(formationup);
            }
        }

        return collision;
    }

    /// <summary>
    /// Fraction of fuel left, from 0 to 1.
    /// </summary>
    public float getAfterburnerPercentage()
    {
        return afterburner_fuel_current / afterburner_fuel;
    }

    public void setCockpitMeshEnabled(bool enabled)
    {
        if (mycockpitmesh != null)
        {
            mycockpitmesh.SetActive(enabled);
        }
    }

    /// <summary>
    /// Advises ejecting once the core is under 25% and either shield is under 75%.
    /// </summary>
    public bool shouldEject()
    {
        var healths = getShipHealthPercentages();

        return getCorePercentage() < 0.25 && (healths.shieldfront < 0.75 || healths.shieldrear < 0.75);
    }

    /// <summary>
    /// With no missile mounts it returns ammo -1 and empty fields. Otherwise it describes the
    /// selected mount. A lock is reported as required when the missile's lock time is positive.
    /// </summary>
    public WeaponDisplayInfo getCurrentMissileDisplayInfo()
    {
        var displayinfo = new WeaponDisplayInfo();

        if (missilemounts.Count == 0)
        {
            displayinfo.ammo_remaining = -1;
            displayinfo.name = "";
            displayinfo.icon = null;
            displayinfo.lock_required = false;
            displayinfo.reticlesprite = null;
        }
        else
        {
            var mountgameobject = missilemounts[missilemountindex_current];
            var mountscript = mountgameobject.GetComponent<MountScript>();
            var weaponprefab = mountscript.weapon;

            var weaponscript = weaponprefab.GetComponent<WeaponScript>();
            var missilescript = weaponprefab.GetComponent<MissileScript>();

            displayinfo.ammo_remaining = mountscript.ammo_remaining;
            displayinfo.icon = weaponscript.sprite;
            displayinfo.name = weaponscript.weaponname;
            displayinfo.lock_required = missilescript.locktime_sec > 0.0f;
            displayinfo.reticlesprite = missilescript.locksprite;
        }

        // Missile display always reports the normal sight type.
        displayinfo.sighttype = SightType.SIGHT_NORMAL;

        return displayinfo;
    }

    /// <summary>
    /// Called every Update. It drops the lock when the target is gone and promotes LOCKING to
    /// LOCKED once locktime_sec has passed since lock_start_time.
    /// </summary>
    private void updateMissileLockState()
    {
        // Losing the target resets the lock, which ends in NOT_LOCKING because there is no target.
        if (target == null && missile_lock_state != MissileLockState.NOT_LOCKING)
        {
            resetMissileLockState();
        }

        if (missile_lock_state == MissileLockState.LOCKED || missile_lock_state == MissileLockState.NOT_LOCKING)
        {
            return;
        }

        // This point is reached only in LOCKING, a state set only by resetMissileLockState after
        // it has confirmed there is at least one missile mount.
        var mount = missilemounts[missilemountindex_current];
        var mountscript = mount.GetComponent<MountScript>();
        var weapon = mountscript.weapon;
        var weaponscript = weapon.GetComponent<WeaponScript>();
        var missilescript = weapon.GetComponent<MissileScript>();

        if (missilescript.locktime_sec == 0.0f)
        {
            return;
        }

        // Example: a 2 s lock started at Time.time 10 becomes LOCKED on the first frame after 12.
        if (Time.time > missilescript.locktime_sec + lock_start_time)
        {
            updateToNewMissileLockState(MissileLockState.LOCKED);
        }
    }

    /// <summary>
    /// Records the start time when locking begins, stores the state and, on player ships, switches
    /// the lock tone: a looping pre-lock tone while LOCKING, a single lock tone on LOCKED, and
    /// silence for NOT_LOCKING.
    /// </summary>
    private void updateToNewMissileLockState(MissileLockState newstate)
    {
        if (newstate == MissileLockState.LOCKING)
        {
            lock_start_time = Time.time;
        }
        missile_lock_state = newstate;

        if (isPlayer)
        {
            if (newstate == MissileLockState.NOT_LOCKING)
            {
                lockaudiosource.Stop();
            }
            else if (newstate == MissileLockState.LOCKING)
            {
                lockaudiosource.Stop();
                lockaudiosource.loop = true;
                lockaudiosource.clip = prelocksound;
                lockaudiosource.Play();
            }
            else if (newstate == MissileLockState.LOCKED)
            {
                lockaudiosource.Stop();
                lockaudiosource.loop = false;
                lockaudiosource.clip = locksound;
                lockaudiosource.Play();

                missile_lock_state = MissileLockState.LOCKED;
            }
        }
    }

    /// <summary>
    /// Restarts the lock for the selected missile mount. It goes to LOCKING when the missile needs
    /// a lock and a target exists, and to NOT_LOCKING otherwise. With no missile mounts the state
    /// is left as it is.
    /// </summary>
    private void resetMissileLockState()
    {
        if (missilemounts.Count == 0)
        {
            return;
        }

        var mount = missilemounts[missilemountindex_current];
        var mountscript = mount.GetComponent<MountScript>();
        var weapon = mountscript.weapon;
        var weaponscript = weapon.GetComponent<WeaponScript>();
        var missilescript = weapon.GetComponent<MissileScript>();

        if (missilescript.locktime_sec != 0.0f)
        {
            if (target != null)
            {
                updateToNewMissileLockState(MissileLockState.LOCKING);
            }
            else
            {
                updateToNewMissileLockState(MissileLockState.NOT_LOCKING);
            }
        }
        else
        {
            updateToNewMissileLockState(MissileLockState.NOT_LOCKING);
        }
    }

    /// <summary>
    /// Cycles the selected missile mount with wraparound and restarts the lock for the newly
    /// selected missile.
    /// </summary>
    public void nextMissile()
    {
        missilemountindex_current++;
        if (missilemountindex_current >= missilemounts.Count)
        {
            missilemountindex_current = 0;
        }

        resetMissileLockState();
    }

    /// <summary>
    /// Cycle order is 0, 1, …, last type, FULLGUNS, then 0 again. With two gun types: 0, 1, -1, 0.
    /// </summary>
    public void nextGun()
    {
        if (guntype_current == FULLGUNS)
        {
            guntype_current = 0;
        }
        else if (guntype_current == guntypes.Count - 1)
        {
            guntype_current = FULLGUNS;
        }
        else
        {
            guntype_current++;
        }
    }

    /// <summary>
    /// Starts from full-guns defaults. A single gun type takes its fields from the matching mounts,
    /// and the last match in gunmounts order wins.
    /// </summary>
    public WeaponDisplayInfo getCurrentGunDisplayInfo()
    {
        var displayinfo = new WeaponDisplayInfo();

        displayinfo.ammo_remaining = -1;
        displayinfo.name = "";
        displayinfo.icon = null;
        displayinfo.lock_required = false;
        displayinfo.sighttype = SightType.SIGHT_FULL;
        displayinfo.reticlesprite = null;

        if (guntype_current == FULLGUNS)
        {
            displayinfo.ammo_remaining = -1;
            displayinfo.name = "Full Guns";
            if (gunmounts.Count != 0)
            {
                // Full guns borrow the fullgunssprite from the first gun mount's weapon.
                displayinfo.icon = gunmounts[0].GetComponent<MountScript>().weapon.GetComponent<WeaponScript>().fullgunssprite;
            }

            displayinfo.sighttype = SightType.SIGHT_FULL;
        }
        else
        {

            foreach (var gunmount in gunmounts)
            {
                var gundisplaytype = guntypes[guntype_current];

                var mountscript = gunmount.GetComponent<MountScript>();
                var weapongameobject = mountscript.weapon;
                var weaponscript = weapongameobject.GetComponent<WeaponScript>();
                var gunscript = weapongameobject.GetComponent<GunScript>();
                if (weaponscript.weaponname == gundisplaytype)
                {
                    displayinfo.ammo_remaining = mountscript.ammo_remaining;
                    displayinfo.name = weaponscript.weaponname;
                    displayinfo.icon = weaponscript.sprite;
                    displayinfo.lock_required = false;
                    displayinfo.sighttype = gunscript.sighttype;
                }
            }
        }

        return displayinfo;
    }

    /// <summary>
    /// Commanded speed truncated to an int for display.
    /// </summary>
    public int getSetVelocity()
    {
        return (int)set_speed;
    }

    /// <summary>
    /// Actual speed of the Rigidbody, truncated to an int.
    /// </summary>
    public int getActualVelocity()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        return (int)rb.velocity.magnitude;
    }

    public void fullGuns()
    {
        guntype_current = FULLGUNS;
    }

    /// <summary>
    /// Drops a decoy while any lock is held on this ship, at most once every 2 s.
    /// </summary>
    void ai_decoy()
    {
        var now = Time.time;

        if (isSomeoneLockedOnMe() && now > last_decoy_time_sec + 2.0f)
        {
            last_decoy_time_sec = now;
            onDecoyEvent();
        }
    }

    /// <summary>
    /// The AI fires the guns only with a target, more than 15% energy, the target within the
    /// selected guns' shortest range, and the target roughly dead ahead.
    /// </summary>
    void ai_fire()
    {
        if (target == null)
        {
            return;
        }

        if (getEnergyPercent() <= 0.15f)
        {
            return;
        }

        var gunrange = getCurrentGunRange();

        if (Vector3.Distance(target.transform.position, transform.position) > gunrange)
        {
            return;
        }

        var dir = (target.transform.position - transform.position);

        dir = dir.normalized;

        var fwd = transform.forward;

        var mydot = Vector3.Dot(dir, fwd);

        // A dot product of at least 0.95 means the target lies within about 18 degrees of the
        // nose.
        if (mydot < 0.95f || mydot > 1.05f)
        {
            return;
        }

        onFireEvent();
    }

    /// <summary>
    /// Tries a missile at most once every 30 s. It switches to a mount with ammo if needed, needs
    /// the target within that missile's range, and aims according to whether the missile seeks.
    /// </summary>
    private void aiFireMissile()
    {
        if (missilemounts.Count == 0)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        // The 30 s clock restarts after every attempt that reaches onFireMissileEvent, even one
        // that a missing lock or the refire delay turns down.
        if (Time.time - last_missile_fire_time_sec < 30.0f)
        {
            return;
        }

        // When the selected mount is empty, the first mount in list order that still has ammo is
        // selected, which also restarts the lock.
        if (missilemounts[missilemountindex_current].GetComponent<MountScript>().ammo_remaining <= 0)
        {
            if (!aiFindMissileMountWithAmmo())
            {
                return;
            }
        }

        var mountgameobject = missilemounts[missilemountindex_current];
        var mountscript = mountgameobject.GetComponent<MountScript>();
        var weapon = mountscript.weapon;
        var weaponscript = weapon.GetComponent<WeaponScript>();
        var missilescript = weapon.GetComponent<MissileScript>();

        float weaponrange = weaponscript.range;

        if (Vector3.Distance(target.transform.position, transform.position) > weaponrange)
        {
            return;
        }

        var dir = (target.transform.position - transform.position);

        dir = dir.normalized;

        var fwd = transform.forward;

        var mydot = Vector3.Dot(dir, fwd);

        // Seeking missiles need only the target in the forward hemisphere. Other missiles need the
        // same roughly 18-degree cone as the guns.
        if (missilescript.isSeeking)
        {
            if (mydot > 0.0f)
            {
                onFireMissileEvent();
                last_missile_fire_time_sec = Time.time;
            }
        }
        else
        {
            if (mydot < 0.95f || mydot > 1.05f)
            {
                return;
            }
            onFireMissileEvent();
            last_missile_fire_time_sec = Time.time;
        }
    }

    /// <summary>
    /// Selects the first missile mount with ammo left, restarts the lock for it and returns true.
    /// If every mount is empty, it returns false and leaves the selection unchanged.
    /// </summary>
    private bool aiFindMissileMountWithAmmo()
    {
        bool foundmissile = false;
        for (int i = 0; i < missilemounts.Count && !foundmissile; ++i)
        {
            var mountscript = missilemounts[i].GetComponent<MountScript>();
            if (mountscript.ammo_remaining > 0)
            {
                foundmissile = true;
                missilemountindex_current = i;
                resetMissileLockState();
            }
        }
        return foundmissile;
    }

    /// <summary>
    /// Keeps any existing target. Otherwise it picks the nearest non-capital ship of the opposing
    /// alignment among objects tagged "ship", and resets the lock and component index.
    /// </summary>
    void ai_ChooseTarget()
    {
        if (target != null)
        {
            return;
        }

        // Friendly ships look for enemies, while enemy and neutral ships look for friendly ships.
        var targetalignment = Alignment.ALIGN_NEUTRAL;



        var ships = new List<GameObject>(GameObject.FindGameObjectsWithTag("ship"));

        ships.Remove(gameObject);

        if (ships.Count == 0)
        {
            target = null;
            return;
        }

        if (alignment == Alignment.ALIGN_FRIENDLY)
        {
            targetalignment = Alignment.ALIGN_ENEMY;
        }
        else
        {
            targetalignment = Alignment.ALIGN_FRIENDLY;
        }

        GameObject nextgameobject = null;

        var minrange = float.MaxValue;

        for (var idx = 0; idx < ships.Count; idx++)
        {
            GameObject ship = ships[idx];

            var shipscript = ship.GetComponent<ShipScript>();

            // Capital ships are never chosen automatically, though nextTarget can still select
            // them.
            if (shipscript.alignment == targetalignment && shipscript.isCapShip == false)
            {
                var range = Vector3.Distance(ship.transform.position, transform.position);

                if (range < minrange)
                {
                    nextgameobject = ship;
                    minrange = range;
                }
            }
        }

        if (nextgameobject != null)
        {
            target = nextgameobject;
            resetMissileLockState();
            target_component_index = 0;
        }
    }

    /// <summary>
    /// Cycles through every other tagged ship regardless of alignment, in FindGameObjectsWithTag
    /// order. A missing or unknown target restarts at the first ship.
    /// </summary>
    public void nextTarget()
    {
        var ships = new List<GameObject>(GameObject.FindGameObjectsWithTag("ship"));

        ships.Remove(gameObject);

        int index = -1;

        if (ships.Count == 0)
        {
            target = null;
            return;
        }

        if (target == null)
        {
            index = 0;
        }
        else
        {
            // When the current target is not in the list, index stays -1, and the increment below
            // turns it into 0.
            for (int i = 0; i < ships.Count; i++)
            {
                if (ships[i] == target)
                {
                    index = i;
                }
            }

            // Moves to the ship after the current target, wrapping to the first after the last.
            index++;

            if (index >= ships.Count)
            {
                index = 0;
            }
        }

        target = ships[index];

        //maybe previous target was 1st ship in array? -- if so, grab next target
        if (target == gameObject)
        {
            index++;
            if (index >= ships.Count)
            {
                index = 0;
            }
            target = ships[index];
        }

        resetMissileLockState();
        target_component_index = 0;
    }

    /// <summary>
    /// Sets the commanded speed to cruise maximum. Movement then accelerates toward it under the
    /// usual cap.
    /// </summary>
    public void setMaxSpeeds()
    {
        set_speed = velocity_max;
    }

    /// <summary>
    /// Turns a wanted velocity into a speed and steering inputs. The length sets set_speed and may
    /// toggle the afterburner, and the direction is split into a yaw angle and a pitch angle, each
    /// capped at its rate limit and scaled to -1 to 1.
    /// </summary>
    private void ai_setDesiredVelocityVector(Vector3 desiredvelocityvec)
    {

        Debug.DrawLine(transform.position, transform.position + desiredvelocityvec, Color.green);

        var mag = desiredvelocityvec.magnitude;

        // Example with velocity_max 20 and afterburner maximum 40: a length of 30 requests the
        // afterburner and, with fuel, set_speed becomes 30. Without fuel the afterburner stays off
        // and set_speed is capped at 20.
        if (mag > velocity_max)
        {
            setAfterBurner(true);

        }
        else if (mag < afterburner_velocity_max)
        {
            setAfterBurner(false);
        }

        float thrust_max;
        if (afterburning)
        {
            thrust_max = afterburner_velocity_max;
        }
        else
        {
            thrust_max = velocity_max;
        }

        set_speed = Mathf.Min(mag, thrust_max);

        desiredvelocityvec.Normalize();



        //YAW - left and right
        {
            // Yaw uses the direction projected onto the ship's horizontal plane. Example with yaw
            // 60: a target 30 degrees to the right gives direction -1, final -30 and
            // steering_input.x 0.5. Anything beyond 60 degrees saturates at magnitude 1.
            var desiredpathvector = desiredvelocityvec - transform.up * Vector3.Dot(desiredvelocityvec, transform.up);
            desiredpathvector.Normalize();
            var right = -transform.right;
            var mydot = Vector3.Dot(desiredpathvector, right);

            float direction = 1;
            if (mydot <= 0)
            {
                direction = -1;
            }

            var angle = Mathf.Acos(Vector3.Dot(desiredpathvector, transform.forward));
            float degrees = Mathf.Rad2Deg * angle;

            float final = Mathf.Min(degrees, yaw) * direction;

            steering_input.x = -(final / yaw);
        }

        //PITCH - Up and down
        {
            // Pitch uses the direction projected onto the ship's vertical plane. A target above
            // the nose gives a negative steering_input.y whose size is the angle divided by pitch,
            // capped at 1.
            var desiredpathvector = desiredvelocityvec - -transform.right * Vector3.Dot(desiredvelocityvec, -transform.right);
            desiredpathvector.Normalize();
            var up = transform.up;

            float direction = -1;
            var mydot = Vector3.Dot(desiredpathvector, up);
            if (mydot <= 0)
            {
                direction = 1;
            }

            var angle = Mathf.Acos(Vector3.Dot(desiredpathvector, transform.forward));
            float degrees = Mathf.Rad2Deg * angle;

            float final = Mathf.Min(degrees, pitch) * direction;

            steering_input.y = final / pitch;
        }
    }

    /// <summary>
    /// Roll steering: projects the wanted up direction onto the plane perpendicular to the nose,
    /// measures its angle from the current up, caps it at roll and writes the signed fraction to
    /// roll_input.
    /// </summary>
    private void ai_setDesiredUpVector(Vector3 desiredup)
    {
        var desiredpathvector = desiredup - transform.forward * Vector3.Dot(desiredup, transform.forward);
        var right = -transform.right;
        var mydot = Vector3.Dot(desiredpathvector, right);

        float direction = -1;
        if (mydot <= 0)
        {
            direction = 1;
        }

        var angle = Mathf.Acos(Vector3.Dot(desiredpathvector, transform.up));
        float degrees = Mathf.Rad2Deg * angle;

        float final = Mathf.Min(degrees, roll) * direction;

        // Example with roll 90: an angle of 45 degrees gives a roll_input magnitude of 0.5.
        roll_input = -final / roll;
    }

    /// <summary>
    /// Switching sides drops the current target, restarts the lock and puts the ship in attack
    /// mode. An AI ship then picks a new target by its new alignment on the next Update.
    /// </summary>
    public void setAlignment(Alignment newalignment)
    {
        alignment = newalignment;

        target = null;

        resetMissileLockState();

        shipgoal = ShipGoalState.SHIPGOAL_ATTACK;
    }

    /// <summary>
    /// Other code calls these in matching pairs when it gains or drops a lock on this ship. Only
    /// the sign of the count is read.
    /// </summary>
    public void increaseLockCount()
    {
        lock_count++;
    }

    public void decreaseLockCount()
    {
        lock_count--;
    }

    /// <summary>
    /// True while at least one lock is held. It drives ai_decoy.
    /// </summary>
    public bool isSomeoneLockedOnMe()
    {
        return lock_count > 0;
    }

}
