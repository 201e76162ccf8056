/*
 * Steps the particle system by hand each frame, using the real seconds elapsed since the last
 * frame rather than scaled game time.
 */
using UnityEngine;

public class ParticleAnimator : MonoBehaviour
{
    double lastTime;
    ParticleSystem particle;

    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        float timeStep = Time.realtimeSinceStartup - (float)lastTime;
        // Children are simulated too, and restart false continues from the current state instead
        // of rewinding.
        particle.Simulate(timeStep, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
