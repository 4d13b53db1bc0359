using UnityEngine;

/// <summary>
/// Shows only the child ship named by shipname and hides all the others, so one cutscene scene can
/// hold every ship model.
/// </summary>
public class CutsceneShipSwitcher : MonoBehaviour
{
    public static string cutscene_ship;
    public string shipname;
    // Start is called before the first frame update
    void Start()
    {
        // Walks direct children only. The name match is exact, so if no child matches, every ship
        // is hidden.
        foreach(Transform child_transform in transform)
        {
            if(child_transform.name == shipname)
            {
                child_transform.gameObject.SetActive(true);
            }
            else
            {
                child_transform.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
