/*
 * Manages the waves of one navigation point. All waves start inactive. activateWaveZero turns on
 * the first wave and moves the given objects under it. Update advances to the next wave whenever
 * the current one reports completion. The navpoint counts as complete only when its last wave is
 * current and complete.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavpointScript : MonoBehaviour
{
    public string navpoint_name;
    public float radius;
    private List<GameObject> waves;
    private int currentwave;
    // Start is called before the first frame update
    void Start()
    {
        waves = new List<GameObject>();
        currentwave = 0;

        // find the waves
        int i;
        // Only direct children tagged "Wave" are collected, in hierarchy order, which sets the
        // wave order.
        foreach (Transform child in transform)
        {
            var child_as_game_object = child.gameObject;
            if (child_as_game_object.tag == "Wave")
            {
                waves.Add(child_as_game_object);
            }
        }

        for (i = 0; i < waves.Count; i++)
        {
            waves[i].SetActive(false);
        }
    }

    public void deactivateNavPointWaves()
    {
        for (int i = 0; i < waves.Count; i++)
        {
            waves[i].SetActive(false);
        }
    }

    public void activateWaveZero(List<GameObject> autopiloters)
    {
        int i = 0;
        // With no waves, nothing is activated and the autopiloters keep their current parent.
        if(i < waves.Count)
        {
            waves[i].SetActive(true);
            foreach(GameObject piloter in autopiloters)
            {
                // Reparenting makes each autopiloter part of the first wave's hierarchy.
                piloter.transform.parent = waves[i].transform;
            }
        }
    }

    public bool isComplete()
    {
        // With zero waves, the first comparison is false and short-circuits, so no index is read.
        return currentwave == (waves.Count - 1) && waves[currentwave].GetComponent<WaveScript>().isComplete();
    }

    public void declarePlayerTraitor()
    {
        for(int i = 0; i < waves.Count; i++)
        {
            waves[i].GetComponent<WaveScript>().declarePlayerTraitor();
        }
    }

    private void startNextWave()
    {
        // On the last wave this returns, so Update may call it every frame with no effect.
        if (currentwave + 1 >= waves.Count)
        {      
            return;
        }
        currentwave++;
        waves[currentwave].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if(currentwave < waves.Count && waves[currentwave].GetComponent<WaveScript>().isComplete())
        {
            startNextWave();
        }
    }

    void OnDrawGizmosSelected()
    {

    }
}
