/*
 * Tracks whether a wave of ships is cleared. Update scans ships placed directly under the wave and
 * ships inside child wings, and marks the wave complete when none of them is an enemy.
 * declarePlayerTraitor turns the wave's friendly non-player ships hostile, which makes the wave
 * incomplete again at the next scan.
 */
using UnityEngine;

public class WaveScript : MonoBehaviour
{
    bool iscomplete;
    // Start is called before the first frame update
    void Start()
    {
        // isComplete reports false from Start until the first Update scan has run.
        iscomplete = false;
    }

    public bool isComplete()
    {
        return iscomplete;
    }

    // Update is called once per frame
    void Update()
    {
        bool found_valid_enemy = false;
        // Determine if I have an enemy to kill.
        foreach (Transform t in this.transform)
        {
            GameObject child = t.gameObject;
            if (child.tag == "ship")
            {
                if (child.GetComponent<ShipScript>().alignment == Alignment.ALIGN_ENEMY)
                {
                    found_valid_enemy = true;
                }
            }
            else if (child.tag == "Wing")
            {
                foreach (Transform wingchild in child.transform)
                {
                    if (wingchild.GetComponent<ShipScript>().alignment == Alignment.ALIGN_ENEMY)
                    {
                        found_valid_enemy = true;
                    }

                }
            }

        }

        // A wave with no ship or wing children counts as complete on its first scan.
        this.iscomplete = !found_valid_enemy;
    }

    public void declarePlayerTraitor()
    {
        foreach (Transform t in this.transform)
        {
            GameObject child = t.gameObject;
            if (child.tag == "ship")
            {
                ShipScript childShipScript = child.GetComponent<ShipScript>();
                if ((childShipScript.alignment == Alignment.ALIGN_FRIENDLY) && (childShipScript.isPlayer == false))
                {
                    childShipScript.setAlignment(Alignment.ALIGN_ENEMY);
                }
            }
            else if (child.tag == "Wing")
            {
                // Wings apply the same friendly, non-player test to their own children.
                WingScript wingscript = child.GetComponent<WingScript>();
                wingscript.declarePlayerTraitor();
            }
        }
    }
}
