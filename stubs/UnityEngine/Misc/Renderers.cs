// Stand-in for the Unity engine's renderers (UnityEngine): Renderer, SpriteRenderer, MeshRenderer, MeshFilter, ParticleSystemRenderer keep what is set.
namespace UnityEngine {
    public class Renderer : Component {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // This renderer's own copy of its material, made on first use (a blank one when there is none), so
        // changes to it touch no other renderer.
        public Material material {
            get {
                if (m_Material == null || m_Material.instanceOwner != this) {
                    Material own = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Standard"));
                    own.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                    own.instanceOwner = this;
                    m_Material = own;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer {
    }

    public class ParticleSystemRenderer : Renderer {
    }

    public class MeshFilter : Component {
        Mesh m_Mesh;

        public Mesh sharedMesh {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        // This filter's own copy of its mesh, made on first use (an empty one when there is none).
        public Mesh mesh {
            get {
                if (m_Mesh == null || m_Mesh.instanceOwner != this) {
                    Mesh own = m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
                    own.instanceOwner = this;
                    m_Mesh = own;
                }
                return m_Mesh;
            }
            set {
                m_Mesh = value;
                if (value != null && value.instanceOwner == null) value.instanceOwner = this;
            }
        }
    }
}
