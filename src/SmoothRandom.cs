/*
 * Gives smoothly varying pseudo-random values over time by sampling one lazily created
 * FractalNoise. GetVector3 samples it at three different offsets, one for each axis. Get(float)
 * samples it with an extra 0.01 factor. With speed 100 at time 10 s, val is 10 and the noise is
 * sampled at 0.1.
 */
using UnityEngine;
public class SmoothRandom {
 
    static FractalNoise s_Noise;
 
    //This function will return a 3D Vector :
    public static Vector3 GetVector3(float speed)
    {
        float val = Time.time * 0.01f * speed;
        return new Vector3(
            Get().HybridMultifractal(val, 15.73f, 0.58f),
            Get().HybridMultifractal(val, 63.94f, 0.58f),
            Get().HybridMultifractal(val, 0.2f, 0.58f)
            );
    }
 
    //This function will return a random float :
    public static float Get(float speed)
    {
        float val = Time.time * 0.01f * speed;
        return Get().HybridMultifractal(val * 0.01f, 15.7f, 0.65f);
    }
 
    static FractalNoise Get()
    {
        if (s_Noise == null)
        {
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
        }
        return s_Noise;
    }
}
