// Stand-in for UnityEngine.UI.Graphic (Unity UI): the base of drawn UI parts; keeps colour and material, and lists the enabled ones for EventSystem.RaycastAll.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal static readonly List<Graphic> s_Enabled = new List<Graphic>();
        static Material s_DefaultMaterial;
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// <summary>The one set, else the material shared by all UI parts.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (s_DefaultMaterial == null)
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        protected override void OnEnable()
        {
            s_Enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
        }
    }
}
