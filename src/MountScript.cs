using UnityEngine;

public class MountScript : MonoBehaviour
{
    
    public int ammo_starting;
    /// <summary>
    /// Runtime state only, set from ammo_starting when the mount starts.
    /// </summary>
    [HideInInspector]
    public int ammo_remaining;
    public GameObject weapon;
    [HideInInspector]
    public float last_fire_time;

    // Start is called before the first frame update
    void Start()
    {
        ammo_remaining = ammo_starting;
        last_fire_time = 0.0f;
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
