// Stand-in for the FractalNoise class that SmoothRandom uses: Musgrave's hybrid multifractal over a
// 2D gradient noise of its own, written from the textbook algorithm.
using System;
using System.Linq;

public class FractalNoise {
    readonly float lacunarity, octaves;
    readonly float[] exponents;
    readonly int[] perm = new int[512];

    public FractalNoise(float H, float lacunarity, float octaves) {
        this.lacunarity = lacunarity;
        this.octaves = octaves;
        exponents = new float[(int)octaves + 1];
        for (int i = 0; i < exponents.Length; i++) exponents[i] = (float)Math.Pow(lacunarity, -i * H);
        System.Random rng = new System.Random(0);
        int[] p = Enumerable.Range(0, 256).OrderBy(_ => rng.Next()).ToArray();
        for (int i = 0; i < perm.Length; i++) perm[i] = p[i & 255];
    }

    public float HybridMultifractal(float x, float y, float offset) {
        float result = (Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;
        int i;
        for (i = 1; weight > 0.001f && i < (int)octaves; i++) {
            if (weight > 1) weight = 1;
            float signal = (Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }
        float remainder = octaves - (int)octaves;
        if (remainder != 0) result += remainder * Noise(x, y) * exponents[i];
        return result;
    }

    // Gradient noise on the integer lattice, about -1 .. 1, 0 at every lattice point.
    float Noise(float x, float y) {
        int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
        float fx = x - xi, fy = y - yi;
        xi &= 255;
        yi &= 255;
        float u = Fade(fx), v = Fade(fy);
        float a = Lerp(Grad(perm[perm[xi] + yi], fx, fy), Grad(perm[perm[xi + 1] + yi], fx - 1, fy), u);
        float b = Lerp(Grad(perm[perm[xi] + yi + 1], fx, fy - 1), Grad(perm[perm[xi + 1] + yi + 1], fx - 1, fy - 1), u);
        return Lerp(a, b, v);
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

    static float Grad(int hash, float x, float y) {
        switch (hash & 3) {
            case 0: return x + y;
            case 1: return y - x;
            case 2: return x - y;
            default: return -x - y;
        }
    }
}
