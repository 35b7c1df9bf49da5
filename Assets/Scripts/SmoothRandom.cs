/*
 * Samples one lazily created shared FractalNoise at scaled Time.time. Each Vector3 axis uses a
 * different offset so the channels differ. Get(speed) scales time by a further 0.01, so it changes
 * more slowly.
 */
using UnityEngine;

public class SmoothRandom
{
    static FractalNoise s_Noise;

    public static Vector3 GetVector3(float speed)
    {
        float fTime = Time.time * 0.01f * speed;
        return new Vector3(Get().HybridMultifractal(fTime, 15.73f, 0.58f), Get().HybridMultifractal(fTime, 63.94f, 0.58f), Get().HybridMultifractal(fTime, 0.2f, 0.58f));
    }

    public static float Get(float speed)
    {
        float fTime = Time.time * 0.01f * speed;
        return Get().HybridMultifractal(fTime * 0.01f, 15.7f, 0.65f); 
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
