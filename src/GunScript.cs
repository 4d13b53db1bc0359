/*
 * Drives an unguided round. Each physics step pushes it straight along its forward axis at the
 * WeaponScript's max_velocity, and it destroys itself once it is farther from its start point than
 * the weapon's range. On contact it passes damage and the firer recorded in WeaponScript to a ship
 * or component, then destroys itself.
 */
using UnityEngine;
public class GunScript : MonoBehaviour
{

    public int energy;
    public SightType sighttype;
    bool setstart_position;
    Vector3 startposition;

    WeaponScript weaponscript;

    // Start is called before the first frame update
    void Start()
    {
        setstart_position = false;
        weaponscript = this.transform.gameObject.GetComponent<WeaponScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // The start point is taken on the first Update, so range is measured from wherever the
        // round is on its first frame.
        if(!setstart_position)
        {
            setstart_position = true;
            startposition = this.transform.position;
        }

        // Destroy if gone too far without hitting.
        if(Vector3.Distance(this.transform.position,startposition) > weaponscript.range)
        {
            Object.Destroy(this.gameObject);
        }
    }

    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        // Velocity is overwritten and spin zeroed every step, so collisions and forces never bend
        // or slow the round.
        rb.velocity = this.transform.forward * GetComponent<WeaponScript>().max_velocity;

        
        rb.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);

    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject g = collision.collider.gameObject;
        

        // Apply damange and destroy me.
        if (g.tag == "ship")
        {
            ShipScript shipscript = g.GetComponent<ShipScript>();
            int amt = this.GetComponent<WeaponScript>().damage;
            shipscript.applydamange(collision.contacts[0].point, amt, this.GetComponent<WeaponScript>().getFiredBy());
        }
        else if (g.tag != "missile")
        {
            // Hitting another gun round returns early, so neither round is destroyed by this
            // contact.
            if (g.tag == "gun")
                return;

            if (g.tag == "Component")
            {
                ComponentScript componentscript = g.GetComponent<ComponentScript>();
                int amt = this.GetComponent<WeaponScript>().damage;
                componentscript.applydamange(collision.contacts[0].point, amt, this.GetComponent<WeaponScript>().getFiredBy());
            }
            else if (g.transform.parent != null && g.transform.parent.tag == "ship")
            {
                // Hits on other untagged objects under a ship apply no damage here; only a capital
                // ship is told about the hull hit.
                ShipScript shipscript = g.transform.parent.GetComponent<ShipScript>();
                if (shipscript.isCapShip)
                {
                    shipscript.onCapshipBodyHit(collision);
                }
            }
        }

        Object.Destroy(this.gameObject);
    }
}
