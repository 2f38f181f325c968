// A plain stand-in for Unity's rendering and asset types, written for these scripts; it is not the
// real engine. Nothing is drawn: these only hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = { new Material() };

        public Material material
        {
            get => materials[0];
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Holds the triggers set; no animation plays.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }
    }
}
