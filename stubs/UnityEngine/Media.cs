// Stand-in for the game engine (UnityEngine): GUI, sound, animation, particles, light, camera and mesh.
// Nothing is rendered: what a player would see or hear is printed as one line.

namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Draw(text);
        public static void TextArea(Rect position, string text) => Engine.Draw(text);
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public Font font;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class Font : Object { }

    public class GUIText : Behaviour
    {
        public string text;
    }

    // A blank placeholder clip: a sound plays 1 s.
    public class AudioSource : Behaviour
    {
        float startTime = float.NegativeInfinity;

        public bool isPlaying => Time.time + 0.001f < startTime + 1;

        public void Play()
        {
            if (!isPlaying) Engine.Print("sound " + name);
            startTime = Time.time;
        }

        public void Stop() => startTime = float.NegativeInfinity;
    }

    public class Animation : Behaviour
    {
        public void CrossFade(string animation) => Engine.Print("animation " + name + " " + animation);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Print("particles " + name);
    }

    public class Light : Behaviour
    {
        public float intensity;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class MeshRenderer : Behaviour { }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }

        public void RecalculateNormals() { }
    }
}
