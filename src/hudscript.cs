/*
 * Drives a Unity HUD canvas each frame from the player's ship, its current target and the mission.
 * Start caches child widgets by their exact hierarchy names and hides the video and warning
 * elements. LateUpdate then rewrites the clock, target readout and outlines, gauges, weapon
 * readouts, nav marker, damage report, comms text and lock and eject indicators from ShipScript
 * and MissionScript queries. Outside callers push state in through setPlayer, onCommLineChange,
 * setShowComms and toggleShowDamageReport, and the per-frame update methods read that stored state
 * rather than drawing at once. setPlayer must run before the first LateUpdate, because every frame
 * dereferences the player object and its script.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Video;

public class hudscript : MonoBehaviour
{
    /// <summary>
    /// Parts of the video comm panel, found in Start and shown or hidden together by
    /// onCommLineChange so the frame, side decorations and speaker label always match the player's
    /// visibility.
    /// </summary>
    GameObject videoobject;
    GameObject videoobackground;
    GameObject videootextobject;

    GameObject video_decor_left;
    GameObject video_decor_right;

    /// <summary>
    /// Assigned in the inspector. Its UILineRenderer draws the closed outline around the target,
    /// and componentlinerenderobj's draws the yellow outline around the targeted subcomponent; both
    /// are cleared by assigning an empty point array.
    /// </summary>
    public GameObject linerenderobj;
    public GameObject componentlinerenderobj;
    public GameObject crosshair_image_object;

    /// <summary>
    /// Crosshair sprites, one for each SightType that updateGunInfo recognizes.
    /// </summary>
    public Sprite sight_fullguns_sprite;
    public Sprite sight_normal_sprite;
    public Sprite sight_ammo_using_sprite;
    public Sprite sight_charging_sprite;

    VideoPlayer videoplayer;
    
    TextMeshProUGUI video_text;
    TextMeshProUGUI comm_text;
    TextMeshProUGUI comm_menutext;
    TextMeshProUGUI damagetext;    
    TextMeshProUGUI decoytext;
    TextMeshProUGUI timertext;
    TextMeshProUGUI targettext;
    TextMeshProUGUI guntext;
    TextMeshProUGUI missiletext;
    TextMeshProUGUI velocityset_text;
    TextMeshProUGUI velocityactual_text;
    TextMeshProUGUI nextnav_text;

    ShipScript playerscript;
    GameObject playerobject;
    GameObject targetshippanel;
    GameObject playershippanel;
    GameObject gunimageobject;
    GameObject missileimageobject;
    Image gunimage;
    Image missileimage;

    GameObject targetrectimage;
    GameObject targetrectimageborder;
    GameObject missilereticletopimg;
    GameObject missilereticlebottomimg;
    GameObject missilereticleleftimg;
    GameObject missilereticlerightimg;
    GameObject navlocationimage;

    GameObject autopilotimage;
    GameObject leftlockimage;
    GameObject rightlockimage;
    GameObject ejectimage;

    /// <summary>
    /// Comms menu state stored by setShowComms and rendered each frame by updateCommsMenu;
    /// show_damage_menu is flipped by toggleShowDamageReport and read by updateDamageReport.
    /// </summary>
    CommOption comm_option;
    WingCommOption wing_comm_option;
    bool show_damage_menu;

    Image energygaugeimage;
    Image afterburnergaugeimage;

    MissionScript mission;

    /// <summary>
    /// Latest comm line from onCommLineChange; updateComms reads its caption, speaker and alignment
    /// every frame, so it must be set before comm text can show.
    /// </summary>
    CommLine commline;
    Image crosshairimage;
  
    /// <summary>
    /// Scale from world units to displayed distance and speed. For example, 12.37 units becomes
    /// 123.7, which shows as Dist: 123 because the int cast truncates.
    /// </summary>
    static readonly float distancemultiplier = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        // Each Find uses the exact child name in the HUD hierarchy. A renamed or missing child
        // makes Find return null, so the following .gameObject or GetComponent throws and the rest
        // of Start does not run.
        leftlockimage = transform. Find("leftlockimage").gameObject;
        leftlockimage.SetActive(false);
        rightlockimage = transform.Find("rightlockimage").gameObject;
        rightlockimage.SetActive(false);
        ejectimage = transform.Find("ejectimage").gameObject;
        ejectimage.SetActive(false);

        crosshairimage = crosshair_image_object.GetComponent<UnityEngine.UI.Image>();

        video_decor_left = transform.Find("videoleftimage").gameObject;
        video_decor_right = transform.Find("videorightimage").gameObject;
        videoobackground = transform.Find("videoframe").gameObject;
        videootextobject = transform.Find("videotext").gameObject;

        video_text = videootextobject.GetComponent<TextMeshProUGUI>();

        show_damage_menu = false;

        videoobject = transform.Find("Video Player").gameObject;
        videoplayer = videoobject.GetComponent<VideoPlayer>();
        damagetext = transform.Find("damagetext").GetComponent<TextMeshProUGUI>();
        comm_menutext = transform.Find("commsmenutext").GetComponent<TextMeshProUGUI>();
        comm_text = transform.Find("commstext").GetComponent<TextMeshProUGUI>();
        comm_text.text = "";
        // Needs an object tagged Mission in the scene; the nav readout, nav marker and autopilot
        // icon in LateUpdate all query it.
        mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<MissionScript>();
        guntext = transform.Find("guntext").GetComponent<TextMeshProUGUI>();
        velocityset_text = transform.Find("speedsettext").GetComponent<TextMeshProUGUI>();
        velocityactual_text = transform.Find("speedacttualtext").GetComponent<TextMeshProUGUI>();
        missiletext = transform.Find("missiletext").GetComponent<TextMeshProUGUI>();
        decoytext = transform.Find("decoytext").GetComponent<TextMeshProUGUI>();
        timertext = transform.Find("timertext").GetComponent<TextMeshProUGUI>();
        targettext = transform.Find("targettext").GetComponent<TextMeshProUGUI>();
        nextnav_text = transform.Find("nextnavtext").GetComponent<TextMeshProUGUI>();
        targetshippanel = transform.Find("targetshippanel").gameObject;
        playershippanel = transform.Find("playershippanel").gameObject;
        energygaugeimage = transform.Find("energygaugeimg").GetComponent<UnityEngine.UI.Image>();
        afterburnergaugeimage = transform.Find("afterburnergaugeimg").GetComponent<UnityEngine.UI.Image>();
        targetrectimage = transform.Find("targetrectimage").gameObject;
        autopilotimage = transform.Find("autopilotimage").gameObject;
        autopilotimage.SetActive(false);
        navlocationimage = transform.Find("nav_location_image").gameObject;
        targetrectimageborder = transform.Find("targetrectimageborder").gameObject;
        missilereticletopimg = transform.Find("missilereticletopimg").gameObject;
        missilereticlebottomimg = transform.Find("missilereticlebottomimg").gameObject;
        missilereticleleftimg = transform.Find("missilereticleleftimg").gameObject;
        missilereticlerightimg = transform.Find("missilereticlerightimg").gameObject;
        gunimageobject = transform.Find("GunImage").gameObject;
        gunimage = gunimageobject.GetComponent<Image>();
        missileimageobject = transform.Find("MissileImage").gameObject;
        missileimage = missileimageobject.GetComponent<Image>();
        // The video panel starts hidden and stays hidden until a comm line with a video arrives
        // through onCommLineChange.
        videoobject.SetActive(false);
        video_decor_left.SetActive(false);
        video_decor_right.SetActive(false);
        videoobackground.SetActive(false);
        videootextobject.SetActive(false);
    }

    /// <summary>
    /// Stores the line for updateComms and stops the player first, so a new line always replaces
    /// any clip still playing. A line with a video shows all five panel parts and plays the clip
    /// once from frame 0 without looping; a line without one hides them all.
    /// </summary>
    public void onCommLineChange(CommLine newcommline)
    {
        commline = newcommline;
        videoplayer.Stop();
        
        if (newcommline.video != null)
        {
            videoobject.SetActive(true);
            video_decor_left.SetActive(true);
            video_decor_right.SetActive(true);
            videoobackground.SetActive(true);
            videootextobject.SetActive(true);
            videoplayer.clip = newcommline.video;
            videoplayer.frame = 0;
            videoplayer.isLooping = false;
            videoplayer.Play();
        }
        else
        {
            videoobject.SetActive(false);
            video_decor_left.SetActive(false);
            video_decor_right.SetActive(false);
            videoobackground.SetActive(false);
            videootextobject.SetActive(false);
        }
    }

    /// <summary>
    /// Only stores the options; the menu text changes on the next LateUpdate through
    /// updateCommsMenu.
    /// </summary>
    public void setShowComms(CommOption newcomm_option, WingCommOption new_wing_comm_option)
    {
        comm_option = newcomm_option;
        wing_comm_option = new_wing_comm_option;        
    }

    /// <summary>
    /// Each call flips visibility, so two calls in a row leave the report as it was.
    /// </summary>
    public void toggleShowDamageReport()
    {
        show_damage_menu = !show_damage_menu;        
    }

    /// <summary>
    /// Must be called before the first LateUpdate, since nearly every HUD element reads the
    /// ShipScript cached here.
    /// </summary>
    public void setPlayer(GameObject newplayer)
    {
        playerobject = newplayer;
        playerscript = playerobject.GetComponent<ShipScript>();
    }

    /// <summary>
    /// Runs after every Update in the frame, so the ship and mission state read here already
    /// reflects this frame's changes.
    /// </summary>
    void LateUpdate()
    {
        // The clock counts from level load. For example, 3725.4 s gives hours 1, minutes (125.4 /
        // 60) = 2 and seconds 5, shown as Time: 01:02:05.
        float elapsedTime = Time.timeSinceLevelLoad;
        int hours = (int)(elapsedTime / 3600.0f);
        int minutes = (int)((elapsedTime % 3600.0f) / 60.0f);
        int seconds = (int)(elapsedTime % 60.0f);

        timertext.SetText("Time: " + hours.ToString("D2") +
            ":" + minutes.ToString("D2") +
            ":" + seconds.ToString("D2"), true);

        GameObject playertarget = playerscript.getTarget();

        // Fetched once and used both for the missile readout and for deciding whether
        // updateTargetBrackets draws lock reticles.
        WeaponDisplayInfo missileinfo = playerscript.getCurrentMissileDisplayInfo();

        // With no target, every target widget is hidden and both outlines are cleared, so nothing
        // from the previous target stays on screen.
        if (playertarget == null)
        {
            targetshippanel.SetActive(false);
            targetrectimageborder.SetActive(false);
            targetrectimage.SetActive(false);
            missilereticlebottomimg.SetActive(false);
            missilereticletopimg.SetActive(false);
            missilereticleleftimg.SetActive(false);
            missilereticlerightimg.SetActive(false);
            targettext.text = "";

            linerenderobj.GetComponent<UILineRenderer>().Points = new Vector2[0];
            componentlinerenderobj.GetComponent<UILineRenderer>().Points = new Vector2[0];
        }
        else
        {
            targetshippanel.SetActive(true);            

            shiptargetpanelcript targetpanelscript =
                targetshippanel.GetComponent<shiptargetpanelcript>();

            ShipScript playertargetshipscript = playertarget.GetComponent<ShipScript>();

            // The same panel routine also fills the player's own panel further down, so both
            // panels show identical health fields.
            updateShipPanel(targetpanelscript, playertargetshipscript);

            float distance = Vector3.Distance(playerobject.transform.position,
                playertarget.transform.position) *
                distancemultiplier;

            string shiporpilot;

            // A non-empty pilot name is put in front, giving "pilot : ship"; a null or empty pilot
            // falls back to the ship name alone.
            if (playertargetshipscript.pilot != null && playertargetshipscript.pilot.Length > 0)
            {
                shiporpilot = playertargetshipscript.pilot + " : " +
                    playertargetshipscript.shipname;
            }
            else
            {
                shiporpilot = playertargetshipscript.shipname;
            }

            string componentname = "";

            GameObject usecomponent = null;

            // The subcomponent line and its outline appear only for targets that have components;
            // otherwise usecomponent stays null and updateTargetBrackets clears the component
            // outline.
            if (playertargetshipscript.components.Length > 0)
            {
                TargetComponentDisplayInfo tcinfo =
                    playerscript.getTargetComponentDisplayInfo();

                usecomponent = tcinfo.component;

                string colorstring = "";
                // Health bands pick the name color: 0.6 is green, 0.3 is yellow and 0.1 is red.
                // Exactly 0.5 is still green and exactly 0.25 is still yellow, because both checks
                // use >=.
                if(tcinfo.healthpercent >= 0.5f)
                {
                    colorstring = ColorUtility.ToHtmlStringRGB(new Color(0.1f, 0.86f, 0.4f));
                }
                else if(tcinfo.healthpercent >= 0.25f)
                {
                    colorstring = ColorUtility.ToHtmlStringRGB(new Color(0.86f, 0.9f, 0.06f));
                }
                else
                {
                    colorstring = ColorUtility.ToHtmlStringRGB(new Color(0.89f, 0, 0.16f));
                }

                // Wraps the hex in a TextMeshPro rich-text color tag, which is closed after the
                // component name.
                colorstring = "<color=#" + colorstring + ">";

                componentname = "Sub: " + colorstring + hudscript.FirstCharToUpper(tcinfo.name) + " </color>";
            }

            // Distance is truncated, not rounded, by the int cast, and the subcomponent line is
            // added only when one was built above.
            string targettextstring = "Dist: " + ((int)distance).ToString() +
                "\n" + shiporpilot;

            if (componentname.Length > 0)
            {
                targettextstring += "\n" + componentname;
            }

            targettext.text = targettextstring;
            updateTargetBrackets(playertarget,missileinfo.lock_required, usecomponent);
        }

        // Image.fillAmount works on a 0 to 1 range, so these getters are read as fractions of a
        // full gauge.
        energygaugeimage.fillAmount = playerscript.getEnergyPercent();
        afterburnergaugeimage.fillAmount = playerscript.getAfterburnerPercentage();

        shiptargetpanelcript playerpanelscript =
            playershippanel.GetComponent<shiptargetpanelcript>();

        // The player panel refreshes every frame whether or not a target exists.
        updateShipPanel(playerpanelscript, playerscript);

        decoytext.text = "Decoys: " + playerscript.getNumDecoysRemaining().ToString();

        updateGunInfo(playerscript.getCurrentGunDisplayInfo());
        updateMissileInfo(missileinfo);

        // Speeds are scaled like distances but not truncated, so they print with the float's
        // default formatting.
        velocityactual_text.text = "Vel: " +
            (playerscript.getActualVelocity() * distancemultiplier).ToString();
        velocityset_text.text = "Set: " +
            (playerscript.getSetVelocity() * distancemultiplier).ToString();

        NextNavInfo nni = mission.getNextNavInfo();

        // Distance to the nav point is scaled and truncated the same way as the target distance.
        int distancetonav = (int)(
            (playerobject.transform.position - nni.navposition).magnitude * distancemultiplier);

        nextnav_text.text = "<color=#0000FF>Nav Selected:</color>\n<color=#00FF00>" + nni.navname +
            "</color>\n<color=#0000FF>Distance:</color>\n<color=#00FF00>" + distancetonav.ToString() + "</color>";
        // Queries the mission again itself for the nav position, then places or hides the marker.
        updateNexNavPositionIcon();

        // The autopilot icon just mirrors the mission's current answer every frame.
        autopilotimage.SetActive(mission.canAutoPilot());
               
        // These three run every frame, so the damage report, comms menu and comm caption always
        // reflect the latest toggles and comm line.
        updateDamageReport(playerscript);
        updateCommsMenu();
        updateComms();

        //'X' lock indicator
        bool is_anyone_locked_on_player = playerscript.isSomeoneLockedOnMe();
        // Both X indicators switch together from the single lock query.
        leftlockimage.SetActive(is_anyone_locked_on_player);
        rightlockimage.SetActive(is_anyone_locked_on_player);

        ejectimage.SetActive(playerscript.shouldEject());
    }

    /// <summary>
    /// Capitalizes the first character and lowercases the rest, for example "eNGINE" becomes
    /// "Engine". It expects a non-empty string, since input[0] is read without a check.
    /// </summary>
    public static string FirstCharToUpper(string input)
    {
        return input[0].ToString().ToUpper() + input.Substring(1).ToLower();
    }

    /// <summary>
    /// Fills the gun name, the ammo count and the gun icon, then picks the crosshair for the gun's
    /// sight type.
    /// </summary>
    void updateGunInfo(WeaponDisplayInfo guninfo)
    {
        string guninfostring = guninfo.name;
        // An ammo_remaining of -1 suppresses the Ammo line, leaving only the weapon name.
        if(guninfo.ammo_remaining != -1)
        {
            guninfostring += "\n Ammo: " + guninfo.ammo_remaining.ToString();
        }

        guntext.text = guninfostring;
        gunimage.sprite = guninfo.icon;

        // A sight type that matches none of these branches leaves the previous crosshair sprite in
        // place.
        if (guninfo.sighttype == SightType.SIGHT_NORMAL)
        {
            crosshairimage.sprite = sight_normal_sprite;
        }
        else if (guninfo.sighttype == SightType.SIGHT_FULL)
        {
            crosshairimage.sprite = sight_fullguns_sprite;
        }
        else if(guninfo.sighttype == SightType.SIGHT_CHARGING)
        {
            crosshairimage.sprite = sight_charging_sprite;
        }
        else if(guninfo.sighttype == SightType.SIGHT_AMMO_BASED)
        {
            crosshairimage.sprite = sight_ammo_using_sprite;
        }
    }

    /// <summary>
    /// Shows the missile name, ammo and icon, and gives all four lock reticles the current
    /// missile's reticle sprite.
    /// </summary>
    void updateMissileInfo(WeaponDisplayInfo missileinfo)
    {
        // An empty name hides the missile text and icon entirely. In that case the reticle sprites
        // keep whatever the last missile set.
        if (missileinfo.name == "")
        {
            missiletext.enabled = false;
            missileimage.enabled = false;
        }
        else
        {
            string missileostring = missileinfo.name;
            if (missileinfo.ammo_remaining != -1)
            {
                missileostring += "\n Ammo: " + missileinfo.ammo_remaining.ToString();
            }

            missiletext.enabled = true;
            missileimage.enabled = true;

            missiletext.text = missileostring;
            missileimage.sprite = missileinfo.icon;
            // All four reticle pieces take the same sprite, so updateTargetBrackets only has to
            // position them.
            missilereticlebottomimg.GetComponent<Image>().sprite =
               missileinfo.reticlesprite;
            missilereticletopimg.GetComponent<Image>().sprite =
               missileinfo.reticlesprite;
            missilereticleleftimg.GetComponent<Image>().sprite =
               missileinfo.reticlesprite;
            missilereticlerightimg.GetComponent<Image>().sprite =
               missileinfo.reticlesprite;
        }
    }

    /// <summary>
    /// Places the nav marker at the canvas projection of the next nav point, but only while that
    /// point lies in front of the main camera.
    /// </summary>
    void updateNexNavPositionIcon()
    {
        NextNavInfo nni = mission.getNextNavInfo();
        Vector3 targetobjectposition = nni.navposition;
        Vector3 directionToObject = targetobjectposition - Camera.main.transform.position;

        Vector3 navimageposition =
            GetComponent<Canvas>().WorldToCanvasPosition(targetobjectposition);

        // A positive dot product means the angle to the nav point is under 90 degrees from the
        // camera's forward axis; otherwise the marker is hidden rather than placed.
        if(Vector3.Dot(Camera.main.transform.forward, directionToObject) > 0.0f)
        {
            //point is in front
            navlocationimage.SetActive(true);
            navlocationimage.GetComponent<RectTransform>().anchoredPosition = navimageposition;
        }
        else
        {
            //point is behind
            navlocationimage.SetActive(false);
        }
    }

    /// <summary>
    /// Projects the eight corners of a world-space Bounds onto the canvas and returns their
    /// enclosing rectangle, clamped so each side is between 20 and 360 canvas units.
    /// </summary>
    Rect boundsTo2dRect(Canvas hudcanvas, Bounds bounds)
    {
        Vector3[] vertices = new Vector3[8];

        // The eight vertices are every sign combination of center plus or minus extents on x, y
        // and z.
        vertices[0] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x + bounds.extents.x,
                bounds.center.y + bounds.extents.y,
                bounds.center.z + bounds.extents.z));

        vertices[1] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x + bounds.extents.x,
                bounds.center.y + bounds.extents.y,
                bounds.center.z - bounds.extents.z));

        vertices[2] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x + bounds.extents.x,
                bounds.center.y - bounds.extents.y,
                bounds.center.z + bounds.extents.z));

        vertices[3] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x + bounds.extents.x,
                bounds.center.y - bounds.extents.y,
                bounds.center.z - bounds.extents.z));

        vertices[4] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x - bounds.extents.x,
                bounds.center.y + bounds.extents.y,
                bounds.center.z + bounds.extents.z));

        vertices[5] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x - bounds.extents.x,
                bounds.center.y + bounds.extents.y,
                bounds.center.z - bounds.extents.z));

        vertices[6] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x - bounds.extents.x,
                bounds.center.y - bounds.extents.y,
                bounds.center.z + bounds.extents.z));

        vertices[7] = hudcanvas.WorldToCanvasPosition(new Vector3(bounds.center.x - bounds.extents.x,
                bounds.center.y - bounds.extents.y,
                bounds.center.z - bounds.extents.z));

        // The loop keeps a running component-wise min and max, so the rectangle encloses all eight
        // projected corners whatever their order.
        Vector3 min = vertices[0];
        Vector3 max = vertices[0];
        for (int i = 1; i < vertices.Length; i++)
        {
            min = Vector3.Min(min, vertices[i]);
            max = Vector3.Max(max, vertices[i]);
        }

        Rect rectangle = Rect.MinMaxRect(min.x, min.y, max.x, max.y);

        // Sides below 20 grow around their center. For example, x 96 and width 8 (center 100)
        // becomes x 90 and width 20, spanning 90 to 110.
        float smallest = 20;

        if(rectangle.width < smallest)
        {
            rectangle.x = rectangle.center.x - (smallest / 2.0f);
            rectangle.width = smallest;
        }

        if (rectangle.height < smallest)
        {
            rectangle.y = rectangle.center.y - (smallest / 2.0f);
            rectangle.height =
            smallest;
        }

        // Sides above 360 shrink around their center. For example, x 0 and width 500 (center 250)
        // becomes x 70 and width 360.
        float biggest = 360;

        if (rectangle.width > biggest)
        {
            rectangle.x = rectangle.center.x - (biggest / 2.0f);
            rectangle.width = biggest;
        }

        if (rectangle.height > biggest)
        {
            rectangle.y = rectangle.center.y - (biggest / 2.0f);
            rectangle.height =
            biggest;
        }

        return rectangle;
    }

    /// <summary>
    /// Draws the target outline, the optional component outline and the lock reticles when the
    /// target is in front of the camera, and hides all of them when it is behind.
    /// </summary>
    void updateTargetBrackets(GameObject target, bool lock_needed, GameObject component)
    {
        Vector3 directionToObject = target.transform.position - Camera.main.transform.position;
        directionToObject.Normalize();

        // The direction is normalized, but only the sign of the dot product is used: positive
        // means in front.
        float dot_product = Vector3.Dot(Camera.main.transform.forward, directionToObject);

        Canvas hudcanvas = GetComponent<Canvas>();
        Vector3 imageposition = hudcanvas.WorldToCanvasPosition(target.transform.position);

        if(dot_product > 0)
        {
            //show target indicator
            targetrectimage.SetActive(true);
            targetrectimageborder.SetActive(true);
            missilereticlebottomimg.SetActive(true);
            missilereticletopimg.SetActive(true);
            missilereticleleftimg.SetActive(true);
            missilereticlerightimg.SetActive(true);
            targetrectimage.GetComponent<RectTransform>().anchoredPosition =
                imageposition;

            // The box comes from the Renderer on the target's first child, so a target needs a
            // child at index 0 that has a Renderer.
            Bounds b =
                target.transform.GetChild(0).GetComponent<Renderer>().bounds;
            
            Rect r = boundsTo2dRect(hudcanvas, b);

            // The border image is turned off again here, so the outline drawn by the line renderer
            // is what shows.
            targetrectimageborder.SetActive(false);

            //Fancy lines
            UILineRenderer linerenderer =
                linerenderobj.GetComponent<UILineRenderer>();

            // The five points trace the four corners and return to the first, so the line renderer
            // draws a closed box.
            Vector2 top_left = new Vector2(r.x, r.y);
            Vector2 top_right = new Vector2(r.x + r.width, r.y);
            Vector2 bottom_left = new Vector2(r.x, r.y + r.height);
            Vector2 bottom_right = new Vector2(r.x + r.width, r.y + r.height);

            List<Vector2> points =
                new List<Vector2>();
            points.Add(top_left);
            points.Add(top_right);
            points.Add(bottom_right);
            points.Add(bottom_left);
            points.Add(top_left);
            linerenderer.Points =
                points.ToArray();

            // A targeted component gets its own box from its own Renderer bounds, drawn in yellow;
            // with no component the second outline is emptied.
            if(component != null)
            {
                Bounds bb = component.GetComponent<Renderer>().bounds;

                UILineRenderer comp_line_renderer = componentlinerenderobj.GetComponent<UILineRenderer>();
                Rect comp_rect = boundsTo2dRect(hudcanvas, bb);
                Vector2 comp_top_left = new Vector2(comp_rect.x, comp_rect.y);
                Vector2 comp_top_right = new Vector2(comp_rect.x + comp_rect.width, comp_rect.y);
                Vector2 comp_bot_left = new Vector2(comp_rect.x, comp_rect.y + comp_rect.height);
                Vector2 comp_bot_right = new Vector2(comp_rect.x + comp_rect.width, comp_rect.y + comp_rect.height);

                List<Vector2> comp_points = new List<Vector2>();
                comp_points.Add(comp_top_left);
                comp_points.Add(comp_top_right);
                comp_points.Add(comp_bot_right);
                comp_points.Add(comp_bot_left);
                comp_points.Add(comp_top_left);
                comp_line_renderer.Points = comp_points.ToArray();
                comp_line_renderer.color = Color.yellow;
            }
            else
            {
                componentlinerenderobj.GetComponent<UILineRenderer>().Points = new Vector2[0];
            }
            
            //target bracket color coding
            ShipScript st = target.GetComponent<ShipScript>();
            Image sti = targetrectimageborder.GetComponent<Image>();
            Color bracketcolor = Color.white;
            // Friendly capital ships use a light blue (0, 179/255, 1) and friendly fighters blue;
            // enemy capital ships use orange and enemy fighters red; neutral ships are gray. Any
            // other alignment stays white.
            if (st.alignment == Alignment.ALIGN_FRIENDLY)
            {
                if(st.isCapShip)
                {
                    bracketcolor = new Color(0, 179.0f/255.0f, 1.0f);
                }
                else
                {
                    bracketcolor = Color.blue;
                }
            }
            else if (st.alignment == Alignment.ALIGN_ENEMY)
            {
                if(st.isCapShip)
                {
                    bracketcolor = new Color(1.0f, 0.5f, 0);
                }
                else
                {
                    bracketcolor = Color.red;
                }
            }
            else if (st.alignment == Alignment.ALIGN_NEUTRAL)
            {
                bracketcolor = Color.gray;
            }

            // Only the target outline takes the alignment color; the component outline keeps its
            // own yellow.
            linerenderer.color = bracketcolor;

            // Reticles sit at the midpoints of the box edges. For r = (90, 40, 20, 30): bottom
            // (100, 40), top (100, 70), left (90, 55), right (110, 55).
            if (lock_needed)
            {
                missilereticlebottomimg.SetActive(true);
                missilereticletopimg.SetActive(true);
                missilereticleleftimg.SetActive(true);
                missilereticlerightimg.SetActive(true);

                Vector2 retbotpos = r.position;
                retbotpos.x += (r.width / 2.0f);
                missilereticlebottomimg.GetComponent<RectTransform>().anchoredPosition = retbotpos;

                Vector2 rettoppos = r.position;
                rettoppos.x += (r.width / 2.0f);
                rettoppos.y += r.height;
                missilereticletopimg.GetComponent<RectTransform>().anchoredPosition = rettoppos;

                Vector2 retleftpos = r.position;
                retleftpos.y += (r.height / 2.0f);
                missilereticleleftimg.GetComponent<RectTransform>().anchoredPosition = retleftpos;

                Vector2 retrightpos = r.position;
                retrightpos.x += r.width;
                retrightpos.y += (r.height / 2.0f);
                missilereticlerightimg.GetComponent<RectTransform>().anchoredPosition = retrightpos;
            }
            else
            {
                missilereticlebottomimg.SetActive(false);
                missilereticletopimg.SetActive(false);
                missilereticleleftimg.SetActive(false);
                missilereticlerightimg.SetActive(false);
            }
        }
        else
        {
            //don't show target bracket
            targetrectimage.SetActive(false);
            targetrectimageborder.SetActive(false);
            missilereticlebottomimg.SetActive(false);
            missilereticletopimg.SetActive(false);
            missilereticleleftimg.SetActive(false);
            missilereticlerightimg.SetActive(false);
            linerenderobj.GetComponent<UILineRenderer>().Points = new Vector2[0];
            componentlinerenderobj.GetComponent<UILineRenderer>().Points = new Vector2[0];
        }
    }

    /// <summary>
    /// Clears the text while the menu is hidden; otherwise it lists shields, engine, afterburner
    /// and the four armor facings as whole percents.
    /// </summary>
    void updateDamageReport(ShipScript targetship)
    {
        if (!show_damage_menu)
        {
            damagetext.text = "";
        }
        else
        {
            ShipHealthPercentages health = targetship.getShipHealthPercentages();
            damagetext.text = "Damage Report\nShields front " + percent(health.shieldfront) + " rear " + percent(health.shieldrear) +
                "\nEngine " + percent(targetship.getCorePercentage()) +
                "\nAfterburner " + percent(targetship.getAfterburnerPercentage()) +
                "\nArmor front " + percent(health.armorfront) + " rear " + percent(health.armorrear) +
                " left " + percent(health.armorleft) + " right " + percent(health.armorright);
        }
    }

    /// <summary>
    /// Converts a fraction to a whole-number percent, for example 0.456 becomes 46.
    /// </summary>
    static string percent(float fraction)
    {
        return Mathf.RoundToInt(fraction * 100.0f).ToString();
    }

    /// <summary>
    /// Writes the caption line and the speaker label, then tints the video frame by the speaker's
    /// alignment.
    /// </summary>
    void updateComms()
    {
        // When the caption is empty only the lower comm text is cleared, and the video label keeps
        // its last speaker.
        if(commline.caption != null && commline.caption.Length > 0)
        {
            comm_text.text = "<color=#00FF00>[" + commline.speaker + "] "
                + commline.caption + "</color>";
            video_text.text = "<color=#00FF00>[" + commline.speaker + "]</color>";
        }
        else
        {
            comm_text.text = "";
        }

        // An alignment that matches none of these branches leaves the frame with its previous
        // color.
        if (commline.alignment == Alignment.ALIGN_ENEMY)
        {
            videoobackground.GetComponent<RawImage>().color = Color.red;
        }
        else if (commline.alignment == Alignment.ALIGN_FRIENDLY)
        {
            videoobackground.GetComponent<RawImage>().color = Color.blue;
        }
        else if(commline.alignment == Alignment.ALIGN_NEUTRAL)
        {
            videoobackground.GetComponent<RawImage>().color = Color.gray;
        }
    }

    /// <summary>
    /// Builds the numbered comms menu: option 1 is aimed at the current target, 2 is the wing
    /// order, and 3 to 5 are fixed squad orders.
    /// </summary>
    void updateCommsMenu()
    {
        if (comm_option == CommOption.NONE)
        {
            comm_menutext.text = "";
        }
        else
        {
            string comm_menu_text_text = "";

            // The menu is rebuilt only while the player has a target. Taunt names the target in
            // red, while status and landing requests use blue.
            if(playerscript.target != null)
            {
                if (comm_option == CommOption.ASK_STATUS)
                {
                    comm_menu_text_text = "<color=#00FF00>Target:</color> <color=#0000FF>"
                        + playerscript.target.GetComponent<ShipScript>().getPilotOrShipName() + "</color>\n<color=#00FF00>1)</color>\t";
                    comm_menu_text_text += "<color=#0000FF>Request status</color>\n";
                }
                else if(comm_option == CommOption.REQUEST_LANDING)
                {
                    comm_menu_text_text = "<color=#00FF00>Target:</color> <color=#0000FF>"
                        + playerscript.target.GetComponent<ShipScript>().getPilotOrShipName() + "</color>\n<color=#00FF00>1)</color>\t";
                    comm_menu_text_text += "<color=#0000FF>Request landing</color>\n";
                }
                else if(comm_option == CommOption.TAUNT)
                {
                    comm_menu_text_text = "<color=#00FF00>Target:</color> <color=#FF0000>"
                        + playerscript.target.GetComponent<ShipScript>().getPilotOrShipName() + "</color>\n<color=#00FF00>1)</color>\t";
                    comm_menu_text_text += "<color=#FF0000>Taunt</color>\n";
                }

                // The wing line shows Break and attack only for BREAK_AND_ATTACK; every other wing
                // option shows Form on my wing.
                string wing_comm_menu_text_text = "<color=#00FF00>Alpha Wing:\n2)</color>\t";

                if (wing_comm_option == WingCommOption.BREAK_AND_ATTACK)
                {
                    wing_comm_menu_text_text += "<color=#0000FF>Break and attack</color>\n";
                }
                else
                {
                    wing_comm_menu_text_text += "<color=#0000FF>Form on my wing</color>\n";
                }

                string squad_comm_menu_text_text =
                    "<color=#00FF00>3)</color>\t<color=#0000FF>Attack my target</color>\n" +
                    "<color=#00FF00>4)</color>\t<color=#0000FF>Request Status\n</color>" +
                    "<color=#00FF00>5)</color>\t<color=#0000FF>Help me out</color>";

                comm_menutext.text = comm_menu_text_text +
                    wing_comm_menu_text_text +
                    squad_comm_menu_text_text;
            }
        }
    }

    /// <summary>
    /// Copies a ship's health fractions and sprite into a panel script. The same routine serves
    /// both the target panel and the player panel.
    /// </summary>
    private void updateShipPanel(shiptargetpanelcript panelscript, ShipScript targetshipscript)
    {
        ShipHealthPercentages shippercentages =
            targetshipscript.getShipHealthPercentages();

        panelscript.updateShip(targetshipscript.sprite,
            shippercentages.armorleft,
            shippercentages.armorright,
            shippercentages.armorfront,
            shippercentages.armorrear,
            shippercentages.shieldfront,
            shippercentages.shieldrear,
            targetshipscript.getCorePercentage());
    }
}
