// Stand-in for the engine's drawing and physics parts the scripts reach: Camera, Animation,
// ParticleSystem, Collider / BoxCollider, Renderer, Material and Shader. Nothing is drawn or
// simulated; they keep the values set on them.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    public class Animation : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public void Clear(bool withChildren = true) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
