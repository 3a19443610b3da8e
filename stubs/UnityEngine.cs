// Stand-in for UnityEngine: only the members that src calls.
namespace UnityEngine;

public class GameObject
{
    public T AddComponent<T>() where T : MonoBehaviour, new() => new T { gameObject = this };
}

public class MonoBehaviour
{
    public GameObject gameObject { get; internal set; }
}

public record struct Vector3(float x, float y, float z);

public record struct Color(float r, float g, float b, float a = 1);

public class Texture2D(int width, int height)
{
    readonly Color[] pixels = new Color[width * height];

    public int width { get; } = width;
    public int height { get; } = height;

    public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    public Color GetPixel(int x, int y) => pixels[y * width + x];
    // No graphics card to upload to here.
    public void Apply() { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    // Gradient noise in 0..1, with a unit gradient at each corner picked by a hash.
    public static float PerlinNoise(float x, float y)
    {
        int x0 = (int)MathF.Floor(x), y0 = (int)MathF.Floor(y);
        float dx = x - x0, dy = y - y0;
        float u = Fade(dx), v = Fade(dy);
        float bottom = Lerp(Corner(x0, y0, dx, dy), Corner(x0 + 1, y0, dx - 1, dy), u);
        float top = Lerp(Corner(x0, y0 + 1, dx, dy - 1), Corner(x0 + 1, y0 + 1, dx - 1, dy - 1), u);
        // Unit gradients keep the blend within ±√½; this maps it onto 0..1.
        return Lerp(bottom, top, v) * MathF.Sqrt(0.5f) + 0.5f;
    }

    static float Corner(int x, int y, float dx, float dy)
    {
        uint hash = (uint)(x * 374761393 + y * 668265263);
        hash = (hash ^ (hash >> 13)) * 1274126177u;
        float angle = (hash ^ (hash >> 16)) / (float)uint.MaxValue * MathF.Tau;
        return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
    }

    static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
    static float Lerp(float a, float b, float t) => a + (b - a) * t;
}
