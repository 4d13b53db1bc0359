/*
 * Drives a target display panel. At start it finds named child images for the ship picture and
 * each armor and shield section. updateShip then sets each section's fill from a fraction and
 * tints the ship picture by hull damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class shiptargetpanelcript : MonoBehaviour
{
    private Image shipimageimage;
    private Image armortopimage;
    private Image armorrearimage;
    private Image armorleftimage;
    private Image armorrightimage;
    private Image shieldfrontimage;
    private Image shieldfrearimage;

    public Color damage_heavy_color;
    public Color damage_medium_color;
    public Color damage_light_color;

    // Start is called before the first frame update
    void Start()
    {
        // Find throws a null reference here if any named child is missing, since .gameObject is
        // read directly.
        var shipimage = transform.Find("shipimage").gameObject;
        var armorleft = transform.Find("armorleft").gameObject;
        var armorright = transform.Find("armorright").gameObject;
        var armorrear = transform.Find("armorrear").gameObject;
        var armortop = transform.Find("armortop").gameObject;
        // The "shieldtop" child is treated as the front shield, and "shieldbottom" as the rear
        // shield.
        var shieldfront = transform.Find("shieldtop").gameObject;
        var shieldfrear = transform.Find("shieldbottom").gameObject;


        shipimageimage = shipimage.GetComponent<Image>(); ;
        armortopimage = armortop.GetComponent<Image>();
        armorleftimage = armorleft.GetComponent<Image>();
        armorrightimage = armorright.GetComponent<Image>();
        armorrearimage = armorrear.GetComponent<Image>();
        shieldfrontimage = shieldfront.GetComponent<Image>();
        shieldfrearimage = shieldfrear.GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The argument order is left, right, top, rear, which differs from the field order, so callers
    /// must pass values in this sequence. Fill values are fractions, where 1 means full.
    /// </summary>
    public void updateShip(Sprite sprite, float armorleftpercent, float armorrightpercent, float armortoppercent,
        float armorrearpercent, float shieldfrontpercent, float shieldrearpercent, float hull_percentage)
    {
        shipimageimage.sprite = sprite;
        armortopimage.fillAmount = armortoppercent;
        armorrearimage.fillAmount = armorrearpercent;
        armorleftimage.fillAmount = armorleftpercent;
        armorrightimage.fillAmount = armorrightpercent;
        shieldfrontimage.fillAmount = shieldfrontpercent;
        shieldfrearimage.fillAmount = shieldrearpercent;

        // Hull below 0.25 gets the heavy colour, 0.25 up to but not including 0.5 gets medium, and
        // 0.5 or more gets light. For example, 0.3 gives medium.
        if(hull_percentage < 0.25)
        {
            shipimageimage.color = damage_heavy_color;
        }
        else if(hull_percentage < 0.50)
        {
            shipimageimage.color = damage_medium_color;
        }
        else
        {
            shipimageimage.color = damage_light_color;
        }

    }
}
