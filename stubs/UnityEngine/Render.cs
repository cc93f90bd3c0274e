// Stand-in of the Unity engine: materials, textures, sprites and renderers. Nothing is drawn; each holds
// the values set on it.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }

        public Material()
        {
        }

        public Material(Material source)
        {
            // Only the name and the main texture are copied here, while Unity's copy constructor
            // copies every property of the source material, such as its shader and its other
            // textures and values.
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = (Material[])value.Clone();
                instanced = false;
            }
        }

        /// <summary>The first of materials.</summary>
        public Material material => materials.Length > 0 ? materials[0] : null;

        /// <summary>
        /// On first use the shared materials are copied, and the copies are this renderer's own from then on.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set
            {
                Vector3[] resized = new Vector3[value];
                Array.Copy(positions, resized, Math.Min(value, positions.Length));
                positions = resized;
            }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

    }

    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
    }

    public struct ClothSphereColliderPair
    {
        public SphereCollider first;
        public SphereCollider second;
    }

    public struct ClothSkinningCoefficient
    {
        public float maxDistance;
    }

    public class Cloth : Component
    {
        ClothSkinningCoefficient[] vertexCoefficients = new ClothSkinningCoefficient[0];

        public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];

        /// <summary>One per vertex; get and set copy the array.</summary>
        public ClothSkinningCoefficient[] coefficients
        {
            get => (ClothSkinningCoefficient[])vertexCoefficients.Clone();
            set => vertexCoefficients = (ClothSkinningCoefficient[])value.Clone();
        }
    }
}
