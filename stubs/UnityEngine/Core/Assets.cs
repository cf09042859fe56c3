// Stand-in for UnityEngine's plain asset types: Sprite, Material, Shader, AudioClip (Unity is not available here).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public sealed class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        private Material()
        {
        }

        [field: SerializeField]
        public Shader shader { get; set; }
    }

    public sealed class AudioClip : Object
    {
    }
}
