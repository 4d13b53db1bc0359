/*
 * Coordinates the player's side of a flight scene. Start finds the mission, comm queue, HUD,
 * in-game menu, music manager and the ship flagged as player, and hands that ship to the camera,
 * mission and HUD. Input System callbacks then send player actions to the player's ShipScript,
 * switch camera views together with HUD and cockpit visibility, and drive a comms menu whose
 * number keys queue CommLines and set wingman goals. Autopilot and player death run as timed
 * cutscenes: input is disabled and an end time is stored, and Update restores input and finishes
 * the cutscene once that time passes.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tells Update which finishing steps to run when a timed cutscene ends.
/// </summary>
public enum CutsceneType
{
    CUTSCENE_AUTOPILOT,
    CUTSCENE_PLAYER_DEATH
}

/// <summary>
/// Expects an AudioSource and a PlayerInput on the same GameObject, since both are fetched with
/// GetComponent on this object.
/// </summary>
public class GameManagerScript : MonoBehaviour
{ 
    /// <summary>
    /// The ship whose ShipScript has isPlayer set, found once in Start; if several are flagged, the
    /// last one in the search order is kept.
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Cached ShipScript of player; some handlers use this while others call GetComponent on player
    /// again, and both reach the same component.
    /// </summary>
    private ShipScript playerscript;
    private Camera maincamera;
    private MainCameraScript camerascript;
    private GameObject hud;
    private GameObject ingamemenu;
    private AudioSource audiosource;
    public AudioClip change_guns_sound;
    public AudioClip change_missiles_sound;
    public AudioClip autopilot_sound;
    public AudioClip beep_sound;
    /// <summary>
    /// Public, but Start overwrites it with the MissionScript on the object tagged "Mission", so a
    /// value set in the Inspector does not last.
    /// </summary>
    public MissionScript mission;
    private MusicManagerScript musicmanager;
   
    //Cutscene
    bool isCutsceneRunning;
    /// <summary>
    /// Only meaningful while isCutsceneRunning is true.
    /// </summary>
    CutsceneType cutscenetype;
    /// <summary>
    /// Absolute Time.time at which Update ends the running cutscene.
    /// </summary>
    float cutscene_endtime;

    //Comms
    bool show_comm_menu;

    /// <summary>
    /// Shared sink for every CommLine the comms handlers produce, in the order they are added.
    /// </summary>
    CommQueue commQueue;
    /// <summary>
    /// The option offered on key 1, recomputed from the current target by advanceCommChoices.
    /// </summary>
    CommOption commoption;
    /// <summary>
    /// The order offered on key 2. It holds the enum's zero value until key 2 first runs, then
    /// flips between BREAK_AND_ATTACK and FORM_ON_MY_WING on each use.
    /// </summary>
    WingCommOption wingcommoption;

    /// <summary>
    /// Read every frame by TargetCameraScript; null until Start has found the player ship.
    /// </summary>
    public GameObject getPlayer()
    {
        return player;
    }

    // Start is called before the first frame update
    void Start()
    {
        isCutsceneRunning = false;

        // Each tag looked up in Start must match an object in the scene, because the result is
        // dereferenced straight away.
        GameObject missionobj = GameObject.FindGameObjectWithTag("Mission");
        mission = missionobj.GetComponent<MissionScript>();

        // Every object returned here is expected to carry a ShipScript, because the loop below
        // reads isPlayer from it without a null check.
        GameObject[] ships = GameObject.FindGameObjectsWithTag("ship");

        GameObject commqueueobj = GameObject.FindGameObjectWithTag("CommQueue");
        commQueue = commqueueobj.GetComponent<CommQueue>();

        audiosource = GetComponent<AudioSource>();
        hud = GameObject.FindGameObjectWithTag("hud");
        ingamemenu = GameObject.FindGameObjectWithTag("InGameMenu");

        // FindGameObjectWithTag only finds active objects, so the menu has to start active in the
        // scene; it is then hidden until the menu key shows it.
        ingamemenu.SetActive(false);


        foreach (GameObject shipobject in ships)
        {
            if (shipobject.GetComponent<ShipScript>().isPlayer)
            {
                player = shipobject;
            } 
        }


        maincamera = Camera.main;
        // The player must be known before these calls, which is why the ship search runs first.
        maincamera.GetComponent<MainCameraScript>().setPlayer(player);
        mission.setPlayer(player);
        camerascript = maincamera.GetComponent<MainCameraScript>();
        hud.GetComponent<hudscript>().setPlayer(player);

        
        playerscript = player.GetComponent<ShipScript>();


        // Play begins in the front cockpit view, with the cockpit mesh shown.
        playerscript.setCockpitMeshEnabled(true);


        Cursor.visible = true;

        //comms
        show_comm_menu = false;

     

        GameObject musicmanagerobj = GameObject.FindGameObjectWithTag("musicmanager");
        musicmanager = musicmanagerobj.GetComponent<MusicManagerScript>();

    }

    // Update is called once per frame
    void Update()
    {
        if (isCutsceneRunning)
        {
            // Time.time is scaled time, so a pause from the in-game menu holds the cutscene rather
            // than letting it run out.
            if (Time.time >= cutscene_endtime)
            {
                // Input was disabled when the cutscene began; it is re-enabled before the
                // type-specific finishing steps.
                var playerinput = GetComponent<PlayerInput>();
                playerinput.enabled = true;

                isCutsceneRunning = false;

                // Autopilot ends by returning to the same front view that onFrontCameraEvent sets
                // up, then relocating the wing.
                if (cutscenetype == CutsceneType.CUTSCENE_AUTOPILOT)
                {
                    camerascript.setCameraType(CameraEnum.CAMERA_FRONT);
                    hud.SetActive(true);
                    player.GetComponent<ShipScript>().setCockpitMeshEnabled(true);

                    // Move player to the next nav point
                    mission.movePlayerWingToNextNavPoint();
                }
                
                if (cutscenetype == CutsceneType.CUTSCENE_PLAYER_DEATH)
                { 
                    // The death cutscene ends by loading the scene named "GameFlowScene"; nothing
                    // else in this scene is restored.
                    SceneManager.LoadScene("GameFlowScene");
                }
            }
        }
        else
        {
            // Refreshing every frame keeps the key-1 option in step with the target as it changes;
            // this is skipped while a cutscene runs.
            advanceCommChoices();
        }
     
    }

    /// <summary>
    /// Starts a 15-second death cutscene. For example, a death at Time.time 100 makes Update load
    /// the flow scene on the first frame at or after 115.
    /// </summary>
    public void onPlayerDeath()
    {
        isCutsceneRunning = true;
        cutscene_endtime = Time.time + 15.0f;
        cutscenetype = CutsceneType.CUTSCENE_PLAYER_DEATH;

        var playerinput = GetComponent<PlayerInput>();
        playerinput.enabled = false;
        hud.SetActive(false);
        camerascript.setCameraType(CameraEnum.CAMERA_DEATH);

        musicmanager.onPlayerDied();

    }



    /// <summary>
    /// Like most button handlers here, this ignores the Started and Canceled phases, so it acts
    /// only on Performed and runs once per press instead of on press, perform and release.
    /// </summary>
    public void onEjectEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        player.GetComponent<ShipScript>().eject();
    }

    /// <summary>
    /// The camera handlers have no phase filter and act on every callback; only the front view
    /// shows the HUD and the cockpit mesh.
    /// </summary>
    public void onFrontCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_FRONT);
        hud.SetActive(true);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(true);

    }

    public void onRearCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_REAR);
        hud.SetActive(false);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(false);
    }
    public void onLeftCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_LEFT);
        hud.SetActive(false);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(false);
    }
    public void onRightCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_RIGHT);
        hud.SetActive(false);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(false);
    }

    /// <summary>
    /// Works as a hold: Started turns the afterburner on and Canceled turns it off, while Performed
    /// is ignored.
    /// </summary>
    public void onAfterburnerEvent(InputAction.CallbackContext obj)
    {
        if (obj.phase == InputActionPhase.Started)
        {
            playerscript.setAfterBurner(true);
        }
        else if (obj.phase == InputActionPhase.Canceled)
        {
            playerscript.setAfterBurner(false);
        }
    }

    /// <summary>
    /// Refreshes the HUD at once instead of waiting for the next Update, then plays the beep.
    /// </summary>
    public void onCommsShowEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }
        show_comm_menu = !show_comm_menu;

        advanceCommChoices();

        audiosource.Stop();
        audiosource.clip = beep_sound;
        audiosource.Play();
    }

    /// <summary>
    /// Key 1 acts only while the comms menu is open, and what it does depends on commoption. Each
    /// branch queues the player's line before the reply, so the queue holds question then answer.
    /// </summary>
    public void on1PressedEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || show_comm_menu == false)
        {
            return;
        }

        // When commoption is NONE, no branch matches; nothing is queued, but the menu still closes
        // below.
        if (commoption == CommOption.TAUNT)
        {
            // Player Taunt
            CommLine playerline = playerscript.comms.getTauntLine();
            playerline.alignment = Alignment.ALIGN_FRIENDLY;
            playerline.speaker = playerscript.getPilotOrShipName();
            commQueue.add(playerline);

            // Enemy response
            playerline = playerscript.getTarget().GetComponent<ShipScript>().comms.getTauntLine();
            playerline.alignment = Alignment.ALIGN_ENEMY;
            playerline.speaker = playerscript.getTarget().GetComponent<ShipScript>().getPilotOrShipName();
            commQueue.add(playerline);
        }
        else if (commoption == CommOption.ASK_STATUS)
        {
            // Player asks status
            CommLine playerline = playerscript.comms.getAskStatusLine();
            playerline.alignment = Alignment.ALIGN_FRIENDLY;
            playerline.speaker = playerscript.getPilotOrShipName();
            commQueue.add(playerline);

            // Response
            playerline = playerscript.getTarget().GetComponent<ShipScript>().comms.getStatusGoodLine();
            playerline.alignment = Alignment.ALIGN_FRIENDLY;
            playerline.speaker = playerscript.getTarget().GetComponent<ShipScript>().getPilotOrShipName();
            commQueue.add(playerline);
        }
        else if (commoption == CommOption.REQUEST_LANDING)
        {
            // Player asks for landing
            CommLine playerline = playerscript.comms.getRequestLandingLine();
            playerline.alignment = Alignment.ALIGN_FRIENDLY;
            playerline.speaker = playerscript.getPilotOrShipName();
            commQueue.add(playerline);

            // landing is awarded!
            playerline = playerscript.getTarget().GetComponent<ShipScript>().comms.getLandingWinLine();
            playerline.alignment = Alignment.ALIGN_FRIENDLY;
            playerline.speaker = playerscript.getTarget().GetComponent<ShipScript>().getPilotOrShipName();
            commQueue.add(playerline);
        }

        // The guard above made sure the menu was open, so this toggle always closes it, and
        // advanceCommChoices then clears the comms display.
        show_comm_menu = !show_comm_menu;

        advanceCommChoices();

    }

    /// <summary>
    /// Key 2 gives the current wing order and then flips wingcommoption, so the HUD offers the
    /// opposite order next. For example, BREAK_AND_ATTACK sets each wingman to SHIPGOAL_ATTACK with
    /// no target, and the next press offers FORM_ON_MY_WING.
    /// </summary>
    public void on2PressedEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || show_comm_menu == false)
        {
            return;
        }

        CommLine line;
        if (wingcommoption == WingCommOption.BREAK_AND_ATTACK)
        {
            line = playerscript.comms.getBreakAndAttackLine();
            wingmenBreakAndAttack();

            wingcommoption = WingCommOption.FORM_ON_MY_WING;
        }
        else
        {
            line = playerscript.comms.getFormOnMeLine();
            wingmenFormUp();

            wingcommoption = WingCommOption.BREAK_AND_ATTACK;
        }

        line.alignment = Alignment.ALIGN_FRIENDLY;
        line.speaker = playerscript.getPilotOrShipName();
        commQueue.add(line);

        // Wingmen acknowledge only after the player's order has been queued.
        playWingmenYesLines();

        show_comm_menu = !show_comm_menu;

        advanceCommChoices();
    }

    /// <summary>
    /// The wing helpers share one pattern: the player's parent counts as a wing only if it is
    /// tagged "Wing", every other child is taken to carry a ShipScript, and the player's own object
    /// is skipped.
    /// </summary>
    void playWingmenYesLines()
    {
        GameObject wingobject = player.transform.parent.gameObject;
        if (wingobject != null)
        {
            if (wingobject.CompareTag("Wing"))
            {
                foreach (Transform child in wingobject.transform)
                {
                    GameObject nextobj = child.gameObject;
                    if (nextobj != player)
                    {
                        ShipScript nextship = nextobj.GetComponent<ShipScript>();
                        CommLine line = nextship.comms.getYesLine();
                        line.alignment = Alignment.ALIGN_FRIENDLY;
                        line.speaker = nextship.getPilotOrShipName();
                        commQueue.add(line);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes null as the goal target, unlike wingmenAttackMyTarget.
    /// </summary>
    void wingmenBreakAndAttack()
    {
        GameObject wingobject = player.transform.parent.gameObject;
        if (wingobject != null)
        {
            if (wingobject.CompareTag("Wing"))
            {
                foreach (Transform child in wingobject.transform)
                {
                    GameObject nextobj = child.gameObject;
                    if (nextobj != player)
                    {
                        ShipScript nextship = nextobj.GetComponent<ShipScript>();
                        nextship.setShipGoal(ShipGoalState.SHIPGOAL_ATTACK, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other helpers, this does nothing when the player has no target; it reads the
    /// target field directly instead of calling getTarget.
    /// </summary>
    void wingmenAttackMyTarget()
    {
        GameObject wingobject = player.transform.parent.gameObject;
        GameObject target = playerscript.target;
        if ((wingobject != null) && (target != null))
        {
            if (wingobject.CompareTag("Wing"))
            {
                foreach (Transform child in wingobject.transform)
                {
                    GameObject nextobj = child.gameObject;
                    if (nextobj != player)
                    {
                        ShipScript nextship = nextobj.GetComponent<ShipScript>();
                        nextship.setShipGoal(ShipGoalState.SHIPGOAL_ATTACK, target);
                    }
                }
            }
        }
    }

    void wingmenFormUp()
    {
        GameObject wingobject = player.transform.parent.gameObject;
        if (wingobject != null)
        {
            if (wingobject.CompareTag("Wing"))
            {
                foreach (Transform child in wingobject.transform)
                {
                    GameObject nextobj = child.gameObject;
                    if (nextobj != player)
                    {
                        ShipScript nextship = nextobj.GetComponent<ShipScript>();
                        nextship.setShipGoal(ShipGoalState.SHIPGOAL_FORMWING, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every wingman answers with its status-good line.
    /// </summary>
    void playWingmanStatusLines()
    {
        GameObject wingobject = player.transform.parent.gameObject;
        if (wingobject != null)
        {
            if (wingobject.CompareTag("Wing"))
            {
                foreach (Transform child in wingobject.transform)
                {
                    GameObject nextobj = child.gameObject;
                    if (nextobj != player)
                    {
                        ShipScript nextship = nextobj.GetComponent<ShipScript>();
                        CommLine line = nextship.comms.getStatusGoodLine();
                        line.alignment = Alignment.ALIGN_FRIENDLY;
                        line.speaker = nextship.getPilotOrShipName();
                        commQueue.add(line);

                    }
                }
            }
        }
    }

    /// <summary>
    /// The order and the wingmen's acknowledgements are queued whether or not the player has a
    /// target; only the goal change in wingmenAttackMyTarget needs one.
    /// </summary>
    public void on3PressedEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || show_comm_menu == false)
        {
            return;
        }


        // Execute attack my target for wingmen
        CommLine playerline = playerscript.comms.getAttackMyTargetLine();
        playerline.alignment = Alignment.ALIGN_FRIENDLY;
        playerline.speaker = playerscript.getPilotOrShipName();
        commQueue.add(playerline);

        playWingmenYesLines();

        show_comm_menu = !show_comm_menu;
        advanceCommChoices();

        wingmenAttackMyTarget();


    }

    /// <summary>
    /// Key 4 asks the whole wing for status and does not look at the target.
    /// </summary>
    public void on4PressedEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || show_comm_menu == false)
        {
            return;
        }
      
        CommLine playerline = playerscript.comms.getAskStatusLine();
        playerline.alignment = Alignment.ALIGN_FRIENDLY;
        playerline.speaker = playerscript.getPilotOrShipName();
        commQueue.add(playerline);

        playWingmanStatusLines();

        show_comm_menu = !show_comm_menu;
        advanceCommChoices();
    }

    /// <summary>
    /// Key 5 queues a call for help, and the wingmen answer yes; no ship goals are changed.
    /// </summary>
    public void on5PressedEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || show_comm_menu == false)
        {
            return;
        }

        CommLine playerline = playerscript.comms.getHelpLine();
        playerline.alignment = Alignment.ALIGN_FRIENDLY;
        playerline.speaker = playerscript.getPilotOrShipName();
        commQueue.add(playerline);

        playWingmenYesLines();

        show_comm_menu = !show_comm_menu;
        advanceCommChoices();
    }

    /// <summary>
    /// Picks the key-1 option from the target: no target gives NONE, an enemy gives TAUNT, the
    /// mission's landing ship after the mission is complete gives REQUEST_LANDING, and any other
    /// target gives ASK_STATUS. Both options are then pushed to the HUD.
    /// </summary>
    public void advanceCommChoices()
    {
        if (show_comm_menu)
        {
            GameObject target = playerscript.getTarget();
            if (target == null)
            {
                commoption = CommOption.NONE;
            }
            else
            {
                if (target.GetComponent<ShipScript>().alignment == Alignment.ALIGN_ENEMY)
                {
                    commoption = CommOption.TAUNT;
                }
                else if ((playerscript.getTarget() == mission.landingship) && (mission.isComplete()))
                {
                    commoption = CommOption.REQUEST_LANDING;
                }
                else
                {
                    commoption = CommOption.ASK_STATUS;
                }
            }

            hud.GetComponent<hudscript>().setShowComms(commoption, wingcommoption);


        }
        else
        {
           // While the menu is closed the HUD gets fixed values, but the stored wingcommoption is
           // kept for the next time the menu opens.
           hud.GetComponent<hudscript>().setShowComms(CommOption.NONE, WingCommOption.BREAK_AND_ATTACK);

        }
    }

    /// <summary>
    /// Toggles the HUD damage report and plays the same beep as the comms menu.
    /// </summary>
    public void onDamageReportShowEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        hud.GetComponent<hudscript>().toggleShowDamageReport();

        audiosource.Stop();
        audiosource.clip = beep_sound;
        audiosource.Play();
    }

    /// <summary>
    /// Runs only when the mission allows autopilot. The ship is set to maximum speed with the
    /// cockpit hidden for a 5-second cutscene, after which Update restores the front view and calls
    /// movePlayerWingToNextNavPoint.
    /// </summary>
    public void onAutopilotEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started || mission.canAutoPilot() == false)
        {
            return;
        }


        camerascript.setCameraType(CameraEnum.CAMERA_AUTOPILOT);
        hud.SetActive(false);

        var playership = player.GetComponent<ShipScript>();
        playership.setCockpitMeshEnabled(false);
        playership.setMaxSpeeds();
      
        // Each sound handler stops the shared AudioSource first, so a new sound cuts off whatever
        // was playing.
        audiosource.Stop();
        audiosource.clip = autopilot_sound;
        audiosource.Play();

         

        // Let the ship run for 5 seconds while we get the cockpit open

        isCutsceneRunning = true;
        cutscene_endtime = Time.time + 5.0f;
        cutscenetype = CutsceneType.CUTSCENE_AUTOPILOT;

        var playerinput = GetComponent<PlayerInput>();
        playerinput.enabled = false;

        // GetComponent gives null when the parent has no WingScript, and the formation step is
        // then skipped.
        var playerwing = player.transform.parent.gameObject.GetComponent<WingScript>();
        if (playerwing != null)
        {
            playerwing.setFormationPositions();
        }



    }

    /// <summary>
    /// Outside views such as the chase view hide both the HUD and the cockpit mesh.
    /// </summary>
    public void onChaseCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_CHASE);
        hud.SetActive(false);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(false);
    }

    /// <summary>
    /// Shows the autopilot camera only; no cutscene starts and input stays enabled.
    /// </summary>
    public void onAutopilotCameraEvent(InputAction.CallbackContext obj)
    {
        camerascript.setCameraType(CameraEnum.CAMERA_AUTOPILOT);
        hud.SetActive(false);
        player.GetComponent<ShipScript>().setCockpitMeshEnabled(false);
    }



    public void onDecoyEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.onDecoyEvent();

    }

    public void onNextTargetEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        // The new target feeds into the comm option on the next Update.
        playerscript.nextTarget();
    }

    public void onNextNavEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }


        mission.nextDesiredNavPoint();
    }

    /// <summary>
    /// Pauses by setting Time.timeScale to 0 and resumes at 1; whether the menu is active is the
    /// only pause flag.
    /// </summary>
    public void onInGameMenuEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

     
        if(ingamemenu.activeSelf == true)
        {
            ingamemenu.SetActive(false);
            Time.timeScale = 1.0f;
        }
        else
        {        
            ingamemenu.SetActive(true);
            Time.timeScale = 0.0f;
        }
     
    }

    /// <summary>
    /// Used by both the next-gun and full-guns handlers.
    /// </summary>
    void playchangegunsound()
    {
        audiosource.Stop();
        audiosource.clip = change_guns_sound;
        audiosource.Play();
    }
    public void onNextGunEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.nextGun();

        playchangegunsound();
    }

    public void onNextMissileEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.nextMissile();

        
        audiosource.Stop();
        audiosource.clip = change_missiles_sound;
        audiosource.Play();
    }

    public void onFullGunEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.fullGuns();

        playchangegunsound();
    }

    public void onFireEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.onFireEvent();
    }

    public void onFireMissileEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }


        playerscript.onFireMissileEvent();

    }

    /// <summary>
    /// The axis handlers have no phase filter, so every phase, including the cancel on release,
    /// passes its value on to the ship.
    /// </summary>
    public void onRollEvent(InputAction.CallbackContext obj)
    {
        float roll = obj.ReadValue<float>();
        playerscript.onRollEvent(roll);
    }

    public void onThrottleEvent(InputAction.CallbackContext obj)
    {
        float throttle = obj.ReadValue<float>();
        playerscript.onThrottleEvent(throttle);       
    }

    public void onSteerEvent(InputAction.CallbackContext obj)
    {
        Vector2 axis = obj.ReadValue<Vector2>();
        playerscript.onSteerEvent(axis);
    }

    public void onBrakeZeroEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }


        // Braking sends -1 through the same throttle call that onThrottleEvent uses for axis
        // values.
        playerscript.onThrottleEvent(-1);
    }

    public void onNextTargetComponentEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }

        playerscript.nextTargetComponent();
    }

    /// <summary>
    /// Deals 999999 damage to the current target through applydamange, with a zero vector and null
    /// as the other arguments, but only if the target has a ShipScript.
    /// </summary>
    public void onDebugKillEvent(InputAction.CallbackContext obj)
    {
        if (obj.canceled || obj.phase == InputActionPhase.Started)
        {
            return;
        }


        GameObject ship = playerscript.getTarget();
        if (ship != null)
        {
            ShipScript shipscript = ship.GetComponent<ShipScript>();
            if (shipscript != null)
            {
                shipscript.applydamange(new Vector3(0, 0, 0),999999, null);
            }
        }
    }

}
