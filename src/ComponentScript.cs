/*
 * Tracks hit points for one ship part of a given ComponentType and swaps in a destroyed model when
 * they run out. Start copies the inspector maximum into the current value, applydamange subtracts
 * from it, and getHealthPercentage reports the current-to-maximum ratio.
 */
using UnityEngine;

public enum ComponentType
{
    COMPONENT_REACTOR,
    COMPONENT_THRUSTER,
    COMPONENT_ENGINE,
    COMPONENT_GYRO,
    COMPONENT_COMPUTER,
    COMPONENT_LIFESUPPORT,
    COMPONENT_POWERTRANS,
    COMPONENT_VISIBILITY,
    COMPONENT_HANGERBAY,
    COMPONENT_BLIND_ZONE


}
public class ComponentScript : MonoBehaviour
{
    public ComponentType componenttype;
    public int hitpoints;
    int currenthitpoints;
    public GameObject destroyedmesh;  
    // Start is called before the first frame update
    void Start()
    {
        currenthitpoints = hitpoints;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float getHealthPercentage()
    {
        return ((float)currenthitpoints) / hitpoints;
    }

    public void applydamange(Vector3 location, int damageamonunt, GameObject firedby)
    {
        currenthitpoints -= damageamonunt;
        // Health is clamped at zero, but the swap happens only when destroyedmesh is assigned;
        // otherwise the part stays active at 0 health.
        if(currenthitpoints<=0)
        {
            currenthitpoints = 0;
            if(destroyedmesh != null)
            {
                destroyedmesh.SetActive(true);
                this.transform.gameObject.SetActive(false);
            }
        }
    }
}
