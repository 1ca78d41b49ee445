/*
 * Adjusts a particle system step by step to track the measured frame rate. Each loop it lowers
 * either the emission rate-over-distance multiplier or maxParticles while FPS is below
 * minFrameRate, and raises it while FPS is above, always staying within range. Awake makes sure an
 * FPS_CSharp counter exists on the main camera, derives the step sizes, and caches the particle
 * modules. OnEnable then starts the loop, which repeats every loopInterval seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGOptimize_Particle : MonoBehaviour
{
    public static int minFrameRate = 55;
    public float[] range = { 0.1f, 1f};
    public float loopInterval = 1;
    public float step;
    int stepI;
    public ParticleSystem ps;
    ParticleSystem.MainModule main;
    ParticleSystem.EmissionModule emi;
    public bool useEmission = true;
    int[] rangeI;

    void Awake()
    {
        if (FPS_CSharp.instance == null)
        {
            FPS_CSharp.instance = Camera.main.gameObject.GetOrAddComponent<FPS_CSharp>();
        }
        if(!useEmission)
        {
            // In maxParticles mode the float range is rounded to whole counts, so {0.1, 1} becomes
            // {0, 1}.
            rangeI = new int[] {Mathf.RoundToInt(range[0]), Mathf.RoundToInt(range[1])};
        }
        // An unset step defaults to a tenth of the range: {0.1, 1} gives 0.09. The integer step is
        // rounded up, giving 1, so it never falls to zero for a non-empty range.
        if (step == 0f)
        {
            step = (range[1] - range[0]) * 0.1f;
        }
        if (stepI == 0)
        {
            stepI = Mathf.CeilToInt((range[1] - range[0]) * 0.1f);
        }
        if (ps == null)
        {
            ps = GetComponent<ParticleSystem>();
        }
        if (ps != null)
        {
            main = ps.main;
            emi = ps.emission;
            // With a particle system present, the loop period is replaced by the particles'
            // maximum start lifetime.
            loopInterval = main.startLifetime.constantMax;
        }
    }

    void OnEnable()
    {
        StartCoroutine(LoopOptimize());
    }

    IEnumerator LoopOptimize()
    {
        Optimize();
        yield return new WaitForSeconds(loopInterval);
        StartCoroutine(LoopOptimize());
    }

    public void Optimize()
    {
        if (FPS_CSharp.instance != null)
        {
            if(useEmission)
            {
                // A frame rate exactly equal to minFrameRate changes nothing. Clamping keeps each
                // step inside range[0]..range[1].
                if (FPS_CSharp.instance.frameRate < minFrameRate && emi.rateOverDistanceMultiplier > range[0])
                {
                    emi.rateOverDistanceMultiplier = Mathf.Clamp(emi.rateOverDistanceMultiplier - step, range[0], range[1]);
                }
                else if (FPS_CSharp.instance.frameRate > minFrameRate && emi.rateOverDistanceMultiplier < range[1])
                {
                    emi.rateOverDistanceMultiplier = Mathf.Clamp(emi.rateOverDistanceMultiplier + step, range[0], range[1]);
                }
            }
            else{
                if (FPS_CSharp.instance.frameRate < minFrameRate && main.maxParticles > rangeI[0])
                {
                    main.maxParticles = Mathf.Clamp(main.maxParticles - stepI, rangeI[0], rangeI[1]);
                }
                else if (FPS_CSharp.instance.frameRate > minFrameRate && main.maxParticles < rangeI[1])
                {
                    main.maxParticles = Mathf.Clamp(main.maxParticles + stepI, rangeI[0], rangeI[1]);
                }
            }
            
        }
    }
}
