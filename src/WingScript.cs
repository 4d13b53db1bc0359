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

        GameObject parentgameobject = this.gameObject.transform.GetChild(0).gameObject;
        if (parentgameobject == null)
            return;

        for (int i=1; i<this.transform.childCount;i++)
        {
            ShipScript childshipscript = this.transform.GetChild(i).gameObject.GetComponent<ShipScript>();


            Vector3 formationposition = formation.positions[i];
            Vector3 neworientation = parentgameobject.transform.position + 
                                        (parentgameobject.transform.forward * formationposition.z) +
                                        (parentgameobject.transform.right * formationposition.x) +
                                        (parentgameobject.transform.up * formationposition.y);

            float vellead = 0.0f;
            neworientation = neworientation + (parentgameobject.transform.forward * vellead * parentgameobject.GetComponent<ShipScript>().getActualVelocity());

            childshipscript.setFormationGoal(neworientation, parentgameobject.transform.up);
        }
    }

    public void setFormationPositions()
    {
        if (this.transform.childCount == 0)
            return;

        GameObject parentgameobject = this.gameObject.transform.GetChild(0).gameObject;
        if (parentgameobject == null)
            return;

        for (int i = 1; i < this.transform.childCount; i++)
        {
            ShipScript childshipscript = this.transform.GetChild(i).gameObject.GetComponent<ShipScript>();


            Vector3 formationposition = formation.positions[i];
            Vector3 neworientation = parentgameobject.transform.position +
                                        (parentgameobject.transform.forward * formationposition.z) +
                                        (parentgameobject.transform.right * formationposition.x) +
                                        (parentgameobject.transform.up * formationposition.y);
            childshipscript.transform.position = neworientation;
        
        }
    }

    public void declarePlayerTraitor()
    {
        foreach (Transform t in this.transform)
        {
            ShipScript childShipScript = t.gameObject.GetComponent<ShipScript>();
            if ((childShipScript.alignment == Alignment.ALIGN_FRIENDLY) && (childShipScript.isPlayer == false))
            {
                childShipScript.setAlignment(Alignment.ALIGN_ENEMY);
            }
        }
    }
}
