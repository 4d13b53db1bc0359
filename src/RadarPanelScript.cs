/*
 * Projects every ship and missile onto a 2D radar panel, placed relative to the player ship's
 * orientation. A static extension class turns world, screen and viewport positions into canvas
 * coordinates centred on the middle of the canvas. RadarPanelScript makes a fixed pool of pip
 * images in Start. Each LateUpdate it hides them all and reuses them for up to 50 objects, placing
 * each pip by direction, colouring it by alignment and ship class, and enlarging the player's
 * target. Objects ahead land inside forwardradius, and objects behind land on a ring between
 * forwardradius and behindradius.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;



public static class CanvasPositioningExtensions
{
    public static Vector3 WorldToCanvasPosition(
        this Canvas canvas,
        Vector3 worldPosition,
        Camera camera = null)
    {
        // Unity's bool test on an Object catches both null and destroyed cameras, and either falls
        // back to Camera.main.
        if (!camera)
        {
            camera = Camera.main;
        }

        Vector3 viewportPosition = camera.WorldToViewportPoint(worldPosition);
        return canvas.ViewportToCanvasPosition(viewportPosition);
    }

    public static Vector3 ScreenToCanvasPosition(
        this Canvas canvas,
        Vector3 screenPosition)
    {
        // Dividing by the screen size gives viewport coordinates from 0 to 1; z is set to zero.
        Vector3 viewportPosition = new Vector3(
            screenPosition.x / Screen.width,
            screenPosition.y / Screen.height,
            0);

        return canvas.ViewportToCanvasPosition(viewportPosition);
    }

    public static Vector3 ViewportToCanvasPosition(
        this Canvas canvas,
        Vector3 viewportPosition)
    {
        // Moves the viewport origin from the lower-left corner to the centre, then scales by the
        // canvas sizeDelta. For example, viewport (0.75, 0.5) on an 800 by 600 canvas gives (200,
        // 0); z comes out 0 because the Vector2 size converts with z 0.
        Vector3 centerBasedViewPortPosition = viewportPosition -
            new Vector3(0.5f, 0.5f, 0);
        Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;

        return Vector3.Scale(centerBasedViewPortPosition, canvasSize);
    }
}

public class RadarPanelScript : MonoBehaviour
{

    List<GameObject> shippips;

    /// <summary>
    /// The most objects drawn in a frame; any beyond the 50th are not shown.
    /// </summary>
    private const int numpips = 50;

    // radar
    public int forwardradius =38;
    public int behindradius=45;
    public GameObject pip_prefab;


    // Start is called before the first frame update
    void Start()
    {
        shippips = new List<GameObject>();

        for (int i = 0; i < numpips; i++)
        {
            GameObject nextpip = GameObject.Instantiate(pip_prefab);
            shippips.Add(nextpip);

            // worldPositionStays false keeps the prefab's local layout when it is put under the
            // panel.
            nextpip.transform.SetParent(transform, false);

            nextpip.SetActive(false);
        }


    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector2 vecpos;
        GameObject ptarget = null;

        GameObject[] ship_objs = GameObject.FindGameObjectsWithTag("ship");
        GameObject[] missile_objs = GameObject.FindGameObjectsWithTag("missile");
        // Ships come first, then missiles, so when there are more than 50 objects the missiles are
        // the ones dropped.
        GameObject[] objs = Enumerable.Concat(ship_objs, missile_objs).ToArray();

        GameObject playerobj = null;
        // Missiles have no ShipScript and are skipped; if several ships are flagged as player, the
        // last one is used.
        foreach (GameObject obj in objs)
        {
            ShipScript npcshipscript = obj.GetComponent<ShipScript>();
            if (npcshipscript != null)
            {
                if (npcshipscript.isPlayer)
                {
                    playerobj = obj;
                    ptarget = npcshipscript.getTarget();
                }
            } 
        }

        // All pips are hidden first so that pips unused this frame show no old positions; with no
        // player, the radar stays empty.
        foreach (GameObject pip in shippips)
        {
            pip.SetActive(false);
        }

        if (playerobj == null)
        {
            return;
        }


        int nextpip = 0;

        foreach (GameObject obj in objs)
        {
            
            if (obj != playerobj)
            {
                if (nextpip >= numpips)
                {
                    break;
                }

                Vector3 delta = obj.transform.position - playerobj.transform.position;
                // Only the direction is kept, so distance has no effect on where a pip sits.
                delta.Normalize();

                Vector2 dotvec;
                // Projecting onto the player's right and up axes gives screen-style components,
                // each between -1 and 1.
                dotvec.x = Vector3.Dot(delta, playerobj.transform.right);
                dotvec.y = Vector3.Dot(delta, playerobj.transform.up);


                // in Front of the Player
                if (Vector3.Dot(delta, playerobj.transform.forward) >= 0.0)
                {
                    vecpos.x = dotvec.x * forwardradius;
                    vecpos.y = dotvec.y * forwardradius;
                }
                else
                {
                    // Behind the Player
                     
                    // the 2d vector for objects behind you x,y with zero z are close together;
                    // so lets spead them out manually
                    float wx = dotvec.x;
                    float wy = dotvec.y;
                    float mag = Mathf.Sqrt((wx * wx) + (wy * wy));
                    // With the defaults, spread is 7. For dotvec (1, 0), 45 - 7 gives 38, meeting
                    // the forward edge; for (0.1, 0), 45 - 0.7 gives 44.3. So objects closer to
                    // dead astern sit nearer the outer ring.
                    float spread = behindradius - forwardradius;

                    float unitwx = wx * behindradius / mag;
                    float unitwy = wy * behindradius / mag;

                    vecpos.x = unitwx - (wx * spread);
                    vecpos.y = unitwy - (wy * spread);


                }
            
              
               
                GameObject pip = shippips[nextpip];
                nextpip++;

                pip.SetActive(true);


                RectTransform xform;
                xform = pip.GetComponent<RectTransform>();
                xform.anchoredPosition = vecpos;


                ShipScript npcshipscript = obj.GetComponent<ShipScript>();

                if (npcshipscript != null)
                {
                    if (npcshipscript.alignment == Alignment.ALIGN_FRIENDLY)
                    {
                        // Friendly capital ships get this lighter blue and other friendlies pure
                        // blue; enemy capital ships get orange and other enemies red.
                        Color blue;
                        blue.r = 0.0f;
                        blue.g = 179.0f / 255.0f;
                        blue.b = 1.0f;
                        blue.a = 1.0f;

                        if (npcshipscript.isCapShip)
                        {
                            pip.GetComponent<Image>().color = blue;
                        }
                        else
                        {
                            pip.GetComponent<Image>().color = Color.blue;
                        }
                    }
                    else if (npcshipscript.alignment == Alignment.ALIGN_ENEMY)
                    {
                        Color orangered;
                        orangered.r = 1.0f;
                        orangered.g = 0.5f;
                        orangered.b = 0.0f;
                        orangered.a = 1.0f;

                        if (npcshipscript.isCapShip)
                        {
                            pip.GetComponent<Image>().color = orangered;
                        }
                        else
                        {
                            pip.GetComponent<Image>().color = Color.red;
                        }
                    }
                    else if (npcshipscript.alignment == Alignment.ALIGN_NEUTRAL)
                    {
                        pip.GetComponent<Image>().color = Color.grey;
                    }
                }
                else
                {
                    // Missile
                    pip.GetComponent<Image>().color = Color.yellow;
                }

                // The targeted object is drawn at 1.2 scale and the rest at 0.7; the scale is set
                // every time because pips are reused for different objects.
                if (obj == ptarget)
                {
                    Vector3 ps;
                    ps.x = 1.2f;
                    ps.y = 1.2f;
                    ps.z = 1.2f;
                    pip.transform.localScale = ps;
                }
                else
                {
                    Vector3 ps;
                    ps.x = 0.7f;
                    ps.y = 0.7f;
                    ps.z = 0.7f;
                    pip.transform.localScale = ps;
                }
            }
        }
    }
}
