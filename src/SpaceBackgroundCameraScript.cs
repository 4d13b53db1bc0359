using UnityEngine;

public class SpaceBackgroundCameraScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs in LateUpdate so it copies the main camera's rotation after this frame's Update has
    /// moved it.
    /// </summary>
    private void LateUpdate()
    {
        Camera c = Camera.main;

        this.transform.rotation = c.transform.rotation;
    }
}
