/*
 * Plays background music that reacts to game events and mission state. Event methods interrupt
 * whatever is playing with a one-off clip. When any clip ends, Update picks the next one: success
 * music if the mission is complete, calm music if autopilot is available, otherwise combat music.
 */
using UnityEngine;

public class MusicManagerScript : MonoBehaviour
{
    public AudioClip playerdeathmusic;
    public AudioClip combatmusic;
    public AudioClip playergotkillmusic;
    public AudioClip mission_complete_success;
    public AudioClip no_enemies;
    public AudioClip friendlydied;
    private MissionScript mission;
    private AudioSource audiosource;

    void Start()
    {
        audiosource = GetComponent<AudioSource>();
        // playClip does not use the mission, so it can run before the mission lookup below.
        playClip(combatmusic);

        mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<MissionScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only runs once the current clip has finished, so event clips play out before state music
        // resumes.
        if(!audiosource.isPlaying)
        {
            if(mission.isComplete())
            {
                playClip(mission_complete_success);
            }
            else if(mission.canAutoPilot())
            {
                playClip(no_enemies);
            }
            else
            {
                playClip(combatmusic);
            }
        }
    }

    public void onPlayerKilledEnemy()
    {
        playClip(playergotkillmusic);    
    }

    public void onPlayerDied()
    {
        playClip(playerdeathmusic);
    }

    public void onFriendlyDied()
    {
        playClip(friendlydied);
    }

    private void playClip(AudioClip clip)
    {
        // Stopping first means a new clip always restarts from the beginning, even if one is still
        // playing.
        audiosource.Stop();
        audiosource.clip = clip;
        audiosource.Play();
    }
}
