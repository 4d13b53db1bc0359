using System.Collections.Generic;
using UnityEngine;

public class CommQueue : MonoBehaviour
{
    // how long a line without a video stays on the HUD
    public float caption_time_sec = 3.0f;

    private Queue<CommLine> lines = new Queue<CommLine>();
    private hudscript hud;
    private bool showing;
    private float line_end_time;

    // Start is called before the first frame update
    void Start()
    {
        hud = GameObject.FindGameObjectWithTag("hud").GetComponent<hudscript>();
        showing = false;
    }

    public void add(CommLine line)
    {
        lines.Enqueue(line);
    }

    // Update is called once per frame
    void Update()
    {
        if (showing && Time.time < line_end_time)
        {
            return;
        }

        if (lines.Count > 0)
        {
            CommLine line = lines.Dequeue();
            line_end_time = Time.time + ((line.video != null) ? (float)line.video.length : caption_time_sec);
            showing = true;
            hud.onCommLineChange(line);
        }
        else if (showing)
        {
            showing = false;
            hud.onCommLineChange(new CommLine());
        }
    }
}
