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

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }

        private Material()
        {
        }

        [field: SerializeField]
        public Shader shader { get; set; }

        [field: SerializeField]
        public Color color { get; set; } = Color.white;
    }

    public sealed class AudioClip : Object
    {
    }
}
