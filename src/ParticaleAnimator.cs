/*
 * Advances the attached ParticleSystem by real elapsed time each frame, so the effect keeps
 * playing when Time.timeScale is zero.
 */
using UnityEngine;

public class ParticaleAnimator : MonoBehaviour
{
    private double lastTime;
    private ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float t = Time.realtimeSinceStartup - (float)lastTime;
        // Restart false continues from the current state, and withChildren true also drives child
        // systems.
        particle.Simulate(t, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
