// Stand-in of the Unity engine (UnityEngine): renderers, materials, textures and cameras hold what is set and draw nothing.
// As the engine culls, once a frame (after LateUpdate) an enabled renderer on an active object whose position comes
// into the view of an enabled camera (in front between its clip planes, within its field of view; no occlusion) gets
// OnBecameVisible sent to its object's scripts, and OnBecameInvisible once no camera sees it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = { new Material() };

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }

        static HashSet<Renderer> s_Visible = new HashSet<Renderer>();

        // Called once a frame by the frame loop.
        internal static void Cull()
        {
            Camera[] cameras = Camera.allCameras;
            HashSet<Renderer> now = new HashSet<Renderer>();
            foreach (GameObject go in Scene.Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                    {
                        Renderer r = c as Renderer;
                        if (r != null && r.enabled && Array.Exists(cameras, delegate(Camera cam) { return cam.Sees(r.transform.position); }))
                            now.Add(r);
                    }
            foreach (Renderer r in now)
                if (!s_Visible.Contains(r))
                    r.gameObject.Deliver("OnBecameVisible", null);
            foreach (Renderer r in s_Visible)
                if (!now.Contains(r) && r)
                    r.gameObject.Deliver("OnBecameInvisible", null);
            s_Visible = now;
        }

        internal static void Reset()
        {
            s_Visible.Clear();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public Texture mainTexture
        {
            get
            {
                Texture t;
                return m_Textures.TryGetValue("_MainTex", out t) ? t : null;
            }
            set { m_Textures["_MainTex"] = value; }
        }
    }

    public class Shader : Object
    {
        public static void WarmupAllShaders()
        {
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public readonly int width;
        public readonly int height;
        Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        // Nothing is drawn: the pixels stay as they were made (transparent black).
        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        // Nothing is decoded: true if the bytes are a PNG or a JPEG.
        public bool LoadImage(byte[] data)
        {
            bool png = data.Length > 8 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            bool jpg = data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8;
            return png || jpg;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture();
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public enum RenderTextureFormat
    {
        RGB565 = 4
    }

    public static class RenderSettings
    {
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance = 0f;
        public static float fogEndDistance = 300f;
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;

        public float fov
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        public float far
        {
            get { return farClipPlane; }
            set { farClipPlane = value; }
        }

        // The enabled cameras of the active objects; main is the first tagged MainCamera.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in Scene.Objects())
                    if (go.activeInHierarchy)
                        foreach (Camera c in go.GetComponents(typeof(Camera)))
                            if (c.enabled)
                                list.Add(c);
                return list.ToArray();
            }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        public void CopyFrom(Camera other)
        {
            clearFlags = other.clearFlags;
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            cullingMask = other.cullingMask;
            depth = other.depth;
            targetTexture = other.targetTexture;
            useOcclusionCulling = other.useOcclusionCulling;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        // Pixels from the screen's centre per unit of depth.
        float Focal
        {
            get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
        }

        // Whether a point is in the camera's frustum: in front between the clip planes, within the field of view (vertical,
        // the horizontal one by the screen's aspect).
        internal bool Sees(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float half = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return p.z >= nearClipPlane && p.z <= farClipPlane && Math.Abs(p.y) <= half && Math.Abs(p.x) <= half * Screen.width / Screen.height;
        }

        // Perspective projection: x, y in pixels, z the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float f = Focal / (p.z == 0f ? 1e-6f : p.z);
            return new Vector3(Screen.width * 0.5f + p.x * f, Screen.height * 0.5f + p.y * f, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = position.z / Focal;
            Vector3 p = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
            return transform.position + transform.TransformDirection(p);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
