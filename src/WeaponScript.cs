/*
 * Holds the stats a fired projectile reads, such as speed, range and damage, plus the ship that
 * fired it, which setFiredBy sets and damage calls read.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
    public string weaponname;
    public bool can_damage_capships;
    public float max_velocity;
    public int range;
    public int damage;
    public float refire_delay;
    public AudioClip firesound;
    bool audio_played;
    public Sprite sprite;
    public Sprite fullgunssprite;

    GameObject firedby;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void setFiredBy(GameObject newfiredby)
    {
        firedby = newfiredby;
    }

    public GameObject getFiredBy()
    {
        return firedby;
    }

    // Update is called once per frame
    void Update()
    {
        if(!audio_played)
        {
            audio_played = true;
            // The fire sound plays once, on the first frame, at the spawn position.
            AudioSource.PlayClipAtPoint(firesound, this.transform.position);
        }
    }
}
