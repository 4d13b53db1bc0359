/*
 * Keeps a wing's ships in formation around its first child, the leader. Each frame Update turns
 * every other child's formation slot into a world position using the leader's right, up and
 * forward axes. It passes that position and the leader's up vector to the ship as a goal.
 * setFormationPositions instead moves the ships there at once, and declarePlayerTraitor turns
 * friendly non-player members hostile.
 */
using UnityEngine;

[System.Serializable]
public class Formation
{
    // offset of each wing slot from the leader: x right, y up, z forward
    public Vector3[] positions;
}

public class WingScript : MonoBehaviour
{
    public Formation formation;
  // Start is called before the first frame update
   void Start()
    {
        
    }

  //  Update is called once per frame
  void Update()
    {
        if (this.transform.childCount == 0)
            return;

        GameObject leadergameobject = this.gameObject.transform.GetChild(0).gameObject;
        if (leadergameobject == null)
            return;

        // Child i uses formation.positions[i], so slot 0 is never read and the array needs at
        // least as many entries as the wing has children.
        for (int i=1; i<this.transform.childCount;i++)
        {
            ShipScript childshipscript = this.transform.GetChild(i).gameObject.GetComponent<ShipScript>();


            Vector3 formationposition = formation.positions[i];
            // Example: slot (5, 0, -10) puts the ship 5 units to the leader's right and 10 units
            // behind it, whichever way the leader faces.
            Vector3 newposition = leadergameobject.transform.position + 
                                        (leadergameobject.transform.forward * formationposition.z) +
                                        (leadergameobject.transform.right * formationposition.x) +
                                        (leadergameobject.transform.up * formationposition.y);

            float vellead = 0.0f;
            newposition = newposition + (leadergameobject.transform.forward * vellead * leadergameobject.GetComponent<ShipScript>().getActualVelocity());

            childshipscript.setFormationGoal(newposition, leadergameobject.transform.up);
        }
    }

    public void setFormationPositions()
    {
        if (this.transform.childCount == 0)
            return;

        GameObject leadergameobject = this.gameObject.transform.GetChild(0).gameObject;
        if (leadergameobject == null)
            return;

        for (int i = 1; i < this.transform.childCount; i++)
        {
            ShipScript childshipscript = this.transform.GetChild(i).gameObject.GetComponent<ShipScript>();


            Vector3 formationposition = formation.positions[i];
            Vector3 newposition = leadergameobject.transform.position +
                                        (leadergameobject.transform.forward * formationposition.z) +
                                        (leadergameobject.transform.right * formationposition.x) +
                                        (leadergameobject.transform.up * formationposition.y);
            // Assigning the transform moves the ship instantly instead of steering it toward the
            // goal.
            childshipscript.transform.position = newposition;
        
        }
    }

    public void declarePlayerTraitor()
    {
        foreach (Transform t in this.transform)
        {
            // Every child, the leader included, is expected to carry a ShipScript.
            ShipScript childShipScript = t.gameObject.GetComponent<ShipScript>();
            if ((childShipScript.alignment == Alignment.ALIGN_FRIENDLY) && (childShipScript.isPlayer == false))
            {
                childShipScript.setAlignment(Alignment.ALIGN_ENEMY);
            }
        }
    }
}
