using UnityEngine;

public class ThrusterScript : MonoBehaviour
{
   
    public bool afterburning;
    public float thurst_percentage;
    const float default_thruster_size = 1.4f;
    const float default_thruster_lifetime = 4.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        // Size and lifetime scale linearly, so thurst_percentage is a fraction. At 0.5 the size is
        // 0.7 and the lifetime 2.0. Only newly emitted particles are affected.
        ParticleSystem.MinMaxCurve curve = new ParticleSystem.MinMaxCurve(default_thruster_size * thurst_percentage);
        ParticleSystem.MainModule mm = ps.main;
        mm.startSize = curve;
        mm.startLifetime = new ParticleSystem.MinMaxCurve(default_thruster_lifetime * thurst_percentage);
    }
}
