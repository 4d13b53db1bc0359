/*
 * Drives a ship-browser panel. The previous and next buttons step the ship holder's selection,
 * copy the selected ship's name and description into the panel's text fields and play the panel's
 * sound. The return button hides the panel.
 */
using UnityEngine;

public class ShipViewerPanelScript : MonoBehaviour
{
    public GameObject shipholder;
    ShipViewerShipHolderScript shipholderscript;

    public GameObject shipnameobject;
    public GameObject shipdescriptionobject;
    TMPro.TextMeshProUGUI shipnametext;
    TMPro.TextMeshProUGUI shipdescriptiontext;

    AudioSource audiosource;
    // Start is called before the first frame update
    void Start()
    {
        shipholderscript = shipholder.GetComponent<ShipViewerShipHolderScript>();
        shipnametext = shipnameobject.GetComponent<TMPro.TextMeshProUGUI>();
        shipdescriptiontext = shipdescriptionobject.GetComponent<TMPro.TextMeshProUGUI>();
        // updateText runs only after the holder script and both text references are fetched,
        // because it reads all of them.
        updateText();
        audiosource = this.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onReturnButtonClick()
    {
        this.transform.gameObject.SetActive(false);
    }

    public void onPreviousButtonClick()
    {
        shipholderscript.prev();
        updateText();
        audiosource.Play();
    }

    public void onNextButtonClick()
    {
        shipholderscript.next();
        updateText();
        audiosource.Play();
    }

    void updateText()
    {
        ShipViewerDescirption shipviewerdescription = shipholderscript.getCurrentShipDescription();
        shipnametext.text = shipviewerdescription.shipname;
        // The description text field is optional, while the name field must be present.
        if(shipdescriptiontext!=null)
        {
            shipdescriptiontext.text = shipviewerdescription.description;
        }
    }
}
