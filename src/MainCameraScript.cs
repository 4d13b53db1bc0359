/*
 * Positions the main camera each frame according to one of several view modes. Cockpit views
 * follow a child of the player tagged "cockpit". The chase view follows a pose recomputed from the
 * player's mesh bounds. The autopilot view stays where it was placed and keeps looking at the
 * player. setPlayer must be called before LateUpdate runs any cockpit or autopilot mode.
 */
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

public enum CameraEnum
{
    CAMERA_FRONT,
    CAMERA_LEFT,
    CAMERA_RIGHT,
    CAMERA_REAR,
    CAMERA_CHASE,
    CAMERA_DEATH,
    CAMERA_AUTOPILOT
}

public class MainCameraScript : MonoBehaviour
{
    private CameraEnum cameraenum;
    private GameObject player;
    private GameObject cockpitlocation;
    /// <summary>
    /// Never assigned or read in this class.
    /// </summary>
    private Transform lastplayertransform;
    /// <summary>
    /// Holds the most recently computed chase pose, so the chase and death views can keep using it
    /// after the player is gone.
    /// </summary>
    private Transform lastchase_transform;
    // Start is called before the first frame update
    void Start()
    {
        cameraenum = CameraEnum.CAMERA_FRONT;
        // Creates an empty scene object whose transform serves only as storage for the chase pose.
        lastchase_transform = new GameObject().transform;

    }

    public void setPlayer(GameObject newplayer)
    {
        player = newplayer;

        // Scans direct children only; if several are tagged "cockpit", the last one found wins.
        foreach (Transform child in player.transform)
        {
            if(child.tag == "cockpit")
            {
                cockpitlocation = child.gameObject;
            }
        }
    }

    public void setCameraType(CameraEnum newcameratype)
    {
        cameraenum = newcameratype;
        if(cameraenum == CameraEnum.CAMERA_AUTOPILOT)
        {
            startAutopilotCamera();
        }
        if(cameraenum == CameraEnum.CAMERA_DEATH)
        {
            // Dropping the player stops updateChase, so the death view freezes at the last chase
            // pose.
            player = null;
        }
    }

    private void startAutopilotCamera()
    {
        // Places the camera once, ahead of and to the right of the ship, using r = the collider's
        // extents magnitude. For example, r = 5 puts it 20 units forward and 10 right.
        transform.position = player.transform.position;
        float sizemagnitude = player.GetComponent<Collider>().bounds.extents.magnitude;
        transform.position += player.transform.forward * (sizemagnitude*4);
        transform.position += player.transform.right * (sizemagnitude * 2);
    }

    void LateUpdate()
    {
        if (player != null)
        {
            updateChase();
        }

        switch (cameraenum)
        {
            case CameraEnum.CAMERA_FRONT:
                {
                    // The front, left, right and rear views all use the cockpit position and the
                    // ship's rotation.
                    transform.position = cockpitlocation.transform.position;
                    transform.rotation = player.transform.rotation;
                    break;
                }
            case CameraEnum.CAMERA_LEFT:
                {
                    transform.position = cockpitlocation.transform.position;
                    transform.rotation = player.transform.rotation;
                    // The turn is about the world up axis, not the ship's own up, so on a banked
                    // ship the side views are yawed in world space.
                    transform.Rotate(Vector3.up * -90.0f,Space.World);
                    break;
                }

            case CameraEnum.CAMERA_RIGHT:
                {
                    transform.position = cockpitlocation.transform.position;
                    transform.rotation = player.transform.rotation;
                    transform.Rotate(Vector3.up * 90.0f, Space.World);
                    break;
                }
            case CameraEnum.CAMERA_REAR:
                {
                    transform.position = cockpitlocation.transform.position;
                    transform.rotation = player.transform.rotation;
                    transform.Rotate(Vector3.up * 180.0f, Space.World);
                    break;
                }
            case CameraEnum.CAMERA_CHASE:
            case CameraEnum.CAMERA_DEATH:
                {
                    transform.position = lastchase_transform.position;
                    transform.rotation = lastchase_transform.rotation;

                    break;
                }
            case CameraEnum.CAMERA_AUTOPILOT:
                {
                    // The camera does not move here; it only turns to track the player, keeping
                    // the player's up as its up.
                    transform.LookAt(player.transform, player.transform.up);
                    break;
                }
        }

    }

    private void updateChase()
    {
        Vector3 cam_desired_position = player.transform.position;
        Bounds meshBounds = player.GetComponent<MeshFilter>().mesh.bounds;
        // Moves back by five times the mesh's half-depth and up by eight times its top edge. For
        // example, extents.z = 2 and max.y = 1 give 10 units back and 8 up.
        cam_desired_position -= player.transform.forward * (meshBounds.extents.z*5.0f);
        
        cam_desired_position += player.transform.up * (meshBounds.max.y*8.0f);

        lastchase_transform.rotation = player.transform.rotation;
        lastchase_transform.position = cam_desired_position;
    }

    bool isShowCockpitMesh()
    {
        return cameraenum == CameraEnum.CAMERA_FRONT;
    }
}
