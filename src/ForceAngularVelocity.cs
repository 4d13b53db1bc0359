using UnityEngine;

public class ForceAngularVelocity : MonoBehaviour
{
   
    public Vector3 ang_velocity;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is overwritten every frame, so collisions and forces cannot change the spin for
        // longer than one frame.
        GetComponent<Rigidbody>().angularVelocity = ang_velocity;
    }
}
