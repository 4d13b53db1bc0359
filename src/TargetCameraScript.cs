/*
 * Each frame, puts this camera 15 units from the player's target on the side facing the player and
 * points it at the target, using the player's up as its up, so the view shows the target from the
 * player's direction. Nothing moves when there is no player or no target.
 */
using UnityEngine;

public class TargetCameraScript : MonoBehaviour
{
    public Vector3 offset = new Vector3(-33.0f, 0.0f, 56.0f);
    private GameObject gamemanager;
    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("gamemanager");
    }

    // Update is called once per frame
    void LateUpdate()
    {
        GameObject player = gamemanager.GetComponent<GameManagerScript>().getPlayer();
        if (player == null)
        {
            return;
        }

        GameObject target = player.GetComponent<ShipScript>().getTarget();

        if (target != null)
        {
            Vector3 position = target.transform.position;

            Vector3 delta = player.transform.position - target.transform.position;
            delta.Normalize();
            // For example, with the target at the origin and the player at (0, 0, 100), the camera
            // goes to (0, 0, 15).
            position = position + (delta * 15.0f);
            transform.position = position;
            transform.LookAt(target.transform, player.transform.up);
        }
    }
}
