// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Drops the text, which Unity's HeaderAttribute keeps in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
