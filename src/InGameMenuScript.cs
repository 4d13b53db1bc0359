/*
 * Controls an in-game menu panel. It hides its keys submenu and optional objectives submenu at
 * start and shows them on button clicks. It closes itself and restores normal time scale on
 * return, and quits the application on quit.
 */
using UnityEngine;

public class InGameMenuScript : MonoBehaviour
{
    public GameObject keysmenu;
    public GameObject objectivesmenu;
    // Start is called before the first frame update
    void Start()
    {
        keysmenu.SetActive(false);
        // The objectives menu is optional, so every use of it is null-checked.
        if(objectivesmenu != null)
        {
            objectivesmenu.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onReturnButtonClick()
    {
        transform.gameObject.SetActive(false);
        // A scale of 1 restores normal game speed when the menu closes.
        Time.timeScale = 1.0f;
    }

    public void onShowKeysButtonClick()
    {
        Debug.Log("show keys");
        keysmenu.SetActive(true);
        
    }

    public void onShowObjectivesButtonClick()
    {
        if (objectivesmenu != null)
        {
            Debug.Log("show objectives");
            objectivesmenu.SetActive(true);
        }
    }

    public void onQuitButtonClick()
    {
        Debug.Log("quit");
        Application.Quit();
    }

}
