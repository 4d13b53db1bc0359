/*
 * Shows one of three spark effects to match a severity level. setSparkSize only records the level,
 * and Update applies it every frame by activating the matching object and deactivating the other
 * two.
 */
using UnityEngine;

public enum SparkSize
{
    SPARK_NONE,
    SPARK_LOW,
    SPARK_MEDIUM,
    SPARK_HEAVY
}

public class SparkScript : MonoBehaviour
{
    public GameObject low;
    public GameObject med;
    public GameObject high;

    /// <summary>
    /// Defaults to SPARK_NONE, the enum's zero value, so no sparks show until setSparkSize is
    /// called.
    /// </summary>
    SparkSize sparksize;
    // Start is called before the first frame update
    void Start()
    {
        // All three effects start hidden; the next Update shows whichever one matches the level.
        low.SetActive(false);
        med.SetActive(false);
        high.SetActive(false);
    }

    public void setSparkSize(SparkSize newsparksize)
    {
        sparksize = newsparksize;
    }

    // Update is called once per frame
    void Update()
    {
        if(sparksize == SparkSize.SPARK_NONE)
        {
            low.SetActive(false);
            med.SetActive(false);
            high.SetActive(false);
        }
        else if(sparksize == SparkSize.SPARK_LOW)
        {
            low.SetActive(true);
            med.SetActive(false);
            high.SetActive(false);
        }
        else if (sparksize == SparkSize.SPARK_MEDIUM)
        {
            low.SetActive(false);
            med.SetActive(true);
            high.SetActive(false);
        }
        else if(sparksize == SparkSize.SPARK_HEAVY)
        {
            low.SetActive(false);
            med.SetActive(false);
            high.SetActive(true);
        }
    }
}
