using UnityEngine;

public class DecoyScript : MonoBehaviour

{
    
    public float lifetime_sec;
    float end_time_sec;
    // Start is called before the first frame update
    void Start()
    {
        // The decoy is destroyed on the first frame after this time.
        end_time_sec = Time.time + lifetime_sec;
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.time > end_time_sec)
        {
            Object.Destroy(this.gameObject);
        }
    }


    public void notifyMissilesOnCreation()
    {
        GameObject[] missiles = GameObject.FindGameObjectsWithTag("missile");
        foreach (GameObject missile in missiles)
        {
            // Every object tagged "missile" must carry a MissileScript. Each missile rolls its own
            // spoof chance.
            missile.GetComponent<MissileScript>().checkForSpoofOnDecoy(this.gameObject);
        }
    }

   
}
