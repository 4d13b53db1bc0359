using System.Collections.Generic;
using UnityEngine;

public struct NextNavInfo
{
    public string navname;
    public Vector3 navposition;
}

public class MissionScript : MonoBehaviour
{

    public string mission_name;
    public GameObject landingship;

    private List<GameObject> navpoints;
    private int current_navpoint_index;
    private int next_desired_navpoint_index;
    private GameObject player;
    private bool player_is_traitor;
    // Start is called before the first frame update
    void Start()
    {
        player_is_traitor = false;
        current_navpoint_index = 0;
        navpoints = new List<GameObject>();
    
        //get the navpoints;
        foreach (Transform child in transform)
        {
            GameObject child_as_game_object = child.gameObject;
            if (child_as_game_object.tag == "NavPoint")
            {
                navpoints.Add(child_as_game_object);
            }
        }
        // With fewer than two navpoints, the next target equals the current one. canAutoPilot then
        // always returns false.
        if (navpoints.Count < 2)
        {
            next_desired_navpoint_index = 0;
        }
        else
        {
            next_desired_navpoint_index = 1;
        }

        //starts the first wave of the first navpoint
        navpoints[0].GetComponent<NavpointScript>().activateWaveZero(new List<GameObject>());
    }

    public bool isComplete()
    {
        // Once the player is marked a traitor, the mission can never report complete.
        if(player_is_traitor)
        {
            return false;
        }
        //probably shouldn't make this check every frame, could lighten the load a bit
        foreach(GameObject navpoint_object in navpoints)
        {
            if(!(navpoint_object.GetComponent<NavpointScript>().isComplete()))
            {
                return false;
            }
        }
        return true;
    }

    public void setPlayer(GameObject newplayer)
    {
        player = newplayer;
    }

    public GameObject getPlayer()
    {
        return player;
    }


    /// <summary>
    /// Cycles through navpoints and wraps to 0 after the last one, so the next target can point
    /// back at the current navpoint.
    /// </summary>
    public void nextDesiredNavPoint()
    {
        next_desired_navpoint_index++;
        if(next_desired_navpoint_index >= navpoints.Count)
        {
            next_desired_navpoint_index = 0;
        }
        
    }

    public NextNavInfo getNextNavInfo()
    {
        NextNavInfo retval;
        GameObject navpoint_game_object = navpoints[next_desired_navpoint_index];
        retval.navname = navpoint_game_object.GetComponent<NavpointScript>().navpoint_name;
        retval.navposition = navpoint_game_object.transform.position;

        return retval;
    }

    /// <summary>
    /// The order matters. Old waves are hidden first, then the player is re-enabled, and the wing
    /// is reparented into the new wave zero before position and formation are set. The player must
    /// have a parent object.
    /// </summary>
    public void movePlayerWingToNextNavPoint()
    {   
        //deactivate our current set of waves for this navpoint
        navpoints[current_navpoint_index].GetComponent<NavpointScript>().deactivateNavPointWaves();

        //always reactivate the player for normal nav traversal
        player.SetActive(true);

        current_navpoint_index = next_desired_navpoint_index;
        NavpointScript new_navpoint_script = navpoints[current_navpoint_index].GetComponent<NavpointScript>();

        //now move the entirety of the player's wing to the next navpoint at the first wave
        List<GameObject> autopiloters = new List<GameObject>();
        //need to handle situation where the player doesn't have a wing
        GameObject parent_wing = player.transform.parent.gameObject;
        // If the player's parent has no WingScript, the player moves alone.
        if(parent_wing.GetComponent<WingScript>() != null)
        {
            autopiloters.Add(parent_wing);
        }
        else
        {
            autopiloters.Add(player);
        }
        //iterate through the list and move them into the wave zero
        //change autopiloting back to the wing
        player.GetComponent<ShipScript>().target=null;
        new_navpoint_script.activateWaveZero(autopiloters);

        //make sure the player isn't in a dangerous location upon arriving
        player.transform.position = navpoints[current_navpoint_index].transform.position;

        //make sure the wing is still in formation
        if (parent_wing.GetComponent<WingScript>() != null)
        {
            parent_wing.GetComponent<WingScript>().setFormationPositions();
        }
    }

    public bool canAutoPilot()
    {
        // Autopilot needs the current navpoint finished and a different navpoint selected as the
        // next target.
        return navpoints[current_navpoint_index].GetComponent<NavpointScript>().isComplete() && (next_desired_navpoint_index != current_navpoint_index);
    }

    public void declarePlayerTraitor()
    {
        player_is_traitor = true;
        navpoints[current_navpoint_index].GetComponent<NavpointScript>().declarePlayerTraitor();
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
