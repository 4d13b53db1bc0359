using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;


public class TakeoffTimelineScript : MonoBehaviour
{
    PlayableDirector director;
    // Start is called before the first frame update
    void Start()
    {
        director = GetComponent<PlayableDirector>();
        // The scene change runs when the timeline finishes or is stopped by any other means.
        director.stopped += OnPlayableDirectorStopped;
    }

    void OnPlayableDirectorStopped(PlayableDirector aDirector)
    {
        // The scene name must match a scene included in the build settings.
        SceneManager.LoadScene("MissionDemo1");
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
