using UnityEngine;
using UnityEngine.SceneManagement;

public class SimulatorScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onStartButtonClick()
    {
        // This name must match a scene included in the build.
        SceneManager.LoadScene("MissionDemo1");
    }
}
