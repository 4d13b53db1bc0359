/*
 * Guides a missile toward a target and detonates it on contact or at maximum range. Update turns
 * the direction to the target into steering inputs between -1 and 1. FixedUpdate accelerates the
 * missile along its nose and, while it is seeking a target, turns those inputs into angular
 * velocity. A seeking missile raises its target ship's lock count in setTarget and lowers it again
 * when a decoy spoofs it, when it runs out of range or when it collides.
 */
using UnityEngine;

public class MissileScript : MonoBehaviour
{


    public float roll;
    public float pitch;
    public float yaw;
    public float acceleration;
    public Sprite locksprite;
    public bool isSeeking;
    public float spoof_probability;
    public float locktime_sec;

    public GameObject explosion;
    bool setstart_position;
    Vector3 startposition;

    WeaponScript weaponscript;
    GameObject target;

    Vector2 steering_input;
    float roll_input;

    bool is_spoofed;

    bool checkForSpoofingOnCreation()
    {
        GameObject[] decoys = GameObject.FindGameObjectsWithTag("decoy");
        foreach(GameObject decoy in decoys)
        {
            if (checkForSpoofOnDecoy(decoy) == true)
                return true;
        }
        return false;
    }
    public void setTarget(GameObject newtarget)
    {
        // If a decoy captured the missile, target already points at the decoy and no lock is
        // registered on the intended ship.
        if (checkForSpoofingOnCreation() == true)
            return;

        this.target = newtarget;
        if (this.isSeeking && (target != null))
        {
            ShipScript shipscript = newtarget.GetComponent<ShipScript>();
            if (shipscript != null)
            {
                shipscript.increaseLockCount();
            }
        }
    }

    

    public bool checkForSpoofOnDecoy(GameObject newdecoy)
    {
        // A missile can be spoofed only once, so later decoys are ignored, and unguided missiles
        // are never spoofed.
        if (is_spoofed == true)
            return false;

        if (isSeeking == false)
            return false;

        float distance = Vector3.Distance(newdecoy.transform.position, this.transform.position);

        float distance_threshold = GetComponent<WeaponScript>().damage;
        if(distance > distance_threshold)
        {
            return false;
        }
        
        if (Random.value < spoof_probability)
        {
            is_spoofed = true;
            // The lock on the previous ship is released before switching, so its count stays
            // balanced; later releases act only when the current target has a ShipScript.
            if (target != null && target.GetComponent<ShipScript>() != null)
            {
                target.GetComponent<ShipScript>().decreaseLockCount();
            }
            this.target = newdecoy;
            return true;
        }
        return false;
    }

    // Start is called before the first frame update
    void Start()
    {
        setstart_position = false;
        is_spoofed = false;

        weaponscript = this.transform.gameObject.GetComponent<WeaponScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if(this.target != null)
        {
            ai_setDesiredVelocityVector(this.target.transform.position - this.transform.position);
        }

        if (!setstart_position)
        {
            setstart_position = true;
            startposition = this.transform.position;
        }

        // Destroy if gone too far without hitting.
        if (Vector3.Distance(this.transform.position, startposition) > weaponscript.range)
        {
            Object.Instantiate(explosion).transform.position = this.transform.position;

            if(isSeeking && (target != null))
            {
                ShipScript shipscript = target.GetComponent<ShipScript>();
                if(shipscript != null)
                {
                    shipscript.decreaseLockCount();
                }
            }

            Object.Destroy(this.gameObject);
        }
    }

   void FixedUpdateOriginalSetAngVelocities()
   {
        Rigidbody rb = GetComponent<Rigidbody>();
        // Apply steering
        float rollspeed = (Mathf.PI / 180.0f) * roll;
        float pitchspeed = (Mathf.PI / 180.0f) * pitch;
        float yawspeed = (Mathf.PI / 180.0f) * yaw;

        // Roll, pitch and yaw are maximum turn rates in degrees per second. They are converted
        // above to radians for Rigidbody.angularVelocity and scaled here by the inputs. Example:
        // yaw 60 and steering_input.x 0.5 give about 1.047 × 0.5 ≈ 0.52 rad/s about the local up
        // axis.
        float z_speed = rollspeed * roll_input;
        float x_speed = pitchspeed * steering_input.y;
        float y_speed = yawspeed * steering_input.x;

        rb.angularVelocity = (this.transform.right * x_speed) + ((this.transform.up * y_speed)) + (this.transform.forward * z_speed);
    }


    void FixedUpdate()
    {
        //----------------------------------------------
        Rigidbody rb = GetComponent<Rigidbody>();

        // Set velocity
         Vector3 velocity = rb.velocity;

        // set acceleration;
        Vector3 targetvelocity = (this.transform.forward * GetComponent<WeaponScript>().max_velocity) - velocity;
        // The missing velocity is divided by the step length to get the acceleration that would
        // close it in one step, then capped at acceleration. Example: max_velocity 100, speed 0
        // and a 0.02 s step give 5000, which is cut to acceleration, so speed builds gradually and
        // sideways drift bleeds off the same way.
        targetvelocity /= Time.fixedDeltaTime;

        if(targetvelocity.magnitude > acceleration)
        {
            targetvelocity.Normalize();
            targetvelocity *= acceleration;
        }

        rb.AddForce(targetvelocity, ForceMode.Acceleration);

        // If we don't have a target, apply no angular velocity.
        if (this.target == null || isSeeking == false)
        {
            rb.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
            return;
        }

        FixedUpdateOriginalSetAngVelocities();
    }


    void OnCollisionEnter(Collision collision)
    {
        GameObject firedby = GetComponent<WeaponScript>().getFiredBy();

        GameObject g = collision.collider.gameObject;

        // Contacts with the firing ship are ignored, so the missile is not destroyed by its own
        // launcher.
        if (g == firedby)
            return;

        // Apply damange and destroy me.
        if (g.tag == "ship")
        {
            ShipScript shipscript = g.GetComponent<ShipScript>();
            int amt = this.GetComponent<WeaponScript>().damage;
            shipscript.applydamange(collision.contacts[0].point, amt, firedby);
            GameObject expl = Object.Instantiate(explosion);
            expl.transform.position = this.transform.position;
        }
        else if (g.tag == "missile")
        {
        }
        else if (g.CompareTag("Component"))
        {
            ComponentScript componentscript = g.GetComponent<ComponentScript>();
            int amt = this.GetComponent<WeaponScript>().damage;
            componentscript.applydamange(collision.contacts[0].point, amt, firedby);
            GameObject expl = Object.Instantiate(explosion);
            expl.transform.position = this.transform.position;

        }


        // Every other contact, including other missiles and untagged objects, ends the missile, so
        // the lock is released here. Explosions spawn only for ships and components.
        if (isSeeking && (target != null))
        {
            ShipScript shipscript = target.GetComponent<ShipScript>();
            if (shipscript != null)
            {
                shipscript.decreaseLockCount();
            }
        }
            Object.Destroy(this.gameObject);
        
    }

    void ai_setDesiredVelocityVector(Vector3 desiredvelocityvec)
    {
        Debug.DrawLine(this.transform.position, this.transform.position + desiredvelocityvec, Color.green);
        desiredvelocityvec.Normalize();

        // Determine the yaw that must be applid.
        Vector3 project_onto_yaw_plane = desiredvelocityvec - (this.transform.up * Vector3.Dot(desiredvelocityvec,this.transform.up));
        project_onto_yaw_plane.Normalize();

        float direction = 1.0f;
        // A target on the left gives direction 1 and a negative steering_input.x, which becomes
        // negative angular velocity about up and turns the nose left.
        if (Vector3.Dot(project_onto_yaw_plane, -this.transform.right) <= 0.0f)
        {
            direction = -1.0f;
        }

        float yawangle = Mathf.Min(180.0f/ (Mathf.PI) * Mathf.Acos(Vector3.Dot(project_onto_yaw_plane, this.transform.forward)), this.yaw) * direction;
        steering_input.x = -yawangle / yaw;

        // Determine the pitch that must be applied.
        Vector3 project_onto_pitch_plane = desiredvelocityvec -(-this.transform.right * Vector3.Dot(desiredvelocityvec, -this.transform.right));
        project_onto_pitch_plane.Normalize();
       
        direction = -1.0f;
        if (Vector3.Dot(project_onto_pitch_plane, this.transform.up) <= 0.0f)
        {
            direction = 1.0f;
        }
        
        float pitchangle = Mathf.Min(180.0f / (Mathf.PI) * Mathf.Acos(Vector3.Dot(project_onto_pitch_plane, this.transform.forward)),this.pitch) * direction ;
        steering_input.y = (pitchangle) / pitch;
    }

}
