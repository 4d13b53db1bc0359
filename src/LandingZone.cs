/*
 * Marks a trigger area where the mission can end. It tracks whether the mission's player is
 * inside, and loads the landing cutscene scene once the player is inside and the mission reports
 * completion.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LandingZone : MonoBehaviour
{
    private MissionScript mission;
    private GameObject parentship;
    private bool playerinside;

    // Start is called before the first frame update
    void Start()
    {
        // Looks up the scene object tagged "Mission" and requires it to carry a MissionScript.
        mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<MissionScript>();

        playerinside = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the scene loads on the first frame both conditions hold.
        if(mission.isComplete() && playerinside)
        {
            SceneManager.LoadScene("LandingCutscene");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var player = mission.getPlayer();
        // Only the exact object returned by getPlayer counts; other colliders are ignored.
        if(other.gameObject == player)
        {
            Debug.Log("Player in landing zone");
            playerinside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var player = mission.getPlayer();
        if (other.gameObject == player)
        {
            Debug.Log("Player left landing zone");
            playerinside = false;
        }
    }
}
