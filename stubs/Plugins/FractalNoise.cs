// Stand-in for the Standard Assets procedural FractalNoise: a hybrid multifractal (Musgrave) built
// from octaves of 2D Perlin gradient noise. H sets how fast the octaves' weights fall, lacunarity
// the frequency step between octaves, octaves their count (a fraction adds part of one more).
using System;

public class FractalNoise
{
    readonly float lacunarity;
    readonly float octaves;
    readonly float[] exponents;
    readonly int[] perm = new int[512];

    public FractalNoise(float inH, float inLacunarity, float inOctaves)
    {
        lacunarity = inLacunarity;
        octaves = inOctaves;
        exponents = new float[(int)inOctaves + 1];
        float frequency = 1f;
        for (int i = 0; i < exponents.Length; i++)
        {
            exponents[i] = (float)Math.Pow(frequency, -inH);
            frequency *= lacunarity;
        }

        // A fixed shuffle, so the noise is the same on every run.
        var random = new Random(1);
        for (int i = 0; i < 256; i++) perm[i] = i;
        for (int i = 255; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int swap = perm[i]; perm[i] = perm[j]; perm[j] = swap;
        }
        for (int i = 0; i < 256; i++) perm[256 + i] = perm[i];
    }

    /// Each octave's signal, offset, is weighted by the sum so far, so rough areas get rougher
    /// and smooth ones stay smooth.
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;
        int i = 1;
        for (; weight > 0.001f && i < (int)octaves; i++)
        {
            if (weight > 1f) weight = 1f;
            float signal = (Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }
        float remainder = octaves - (int)octaves;
        if (remainder > 0f) result += remainder * Noise(x, y) * exponents[i];
        return result;
    }

    /// 2D Perlin gradient noise, about -1 to 1, zero at whole coordinates.
    float Noise(float x, float y)
    {
        int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
        float fx = x - x0, fy = y - y0;
        int ix = x0 & 255, iy = y0 & 255;
        float u = Fade(fx), v = Fade(fy);
        float a = Lerp(u, Grad(perm[perm[ix] + iy], fx, fy), Grad(perm[perm[ix + 1] + iy], fx - 1f, fy));
        float b = Lerp(u, Grad(perm[perm[ix] + iy + 1], fx, fy - 1f), Grad(perm[perm[ix + 1] + iy + 1], fx - 1f, fy - 1f));
        return Lerp(v, a, b);
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

    static float Lerp(float t, float a, float b) { return a + t * (b - a); }

    /// Dot product of the offset with one of eight gradient directions picked by the hash.
    static float Grad(int hash, float x, float y)
    {
        switch (hash & 7)
        {
            case 0: return x + y;
            case 1: return -x + y;
            case 2: return x - y;
            case 3: return -x - y;
            case 4: return x;
            case 5: return -x;
            case 6: return y;
            default: return -y;
        }
    }
}
