using UnityEngine;

/// <summary>
/// Data only. ShipViewerPanelScript reads it for the name and description labels.
/// </summary>
public class ShipViewerDescirption : MonoBehaviour
{
    public string shipname;
    [Multiline]
    public string description;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
