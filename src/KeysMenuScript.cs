using UnityEngine;

public class KeysMenuScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onReturnButtonClick()
    {
        // Only hides this panel. The menu that opened it stays active underneath.
        transform.gameObject.SetActive(false);
    }
}
