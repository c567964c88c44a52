/*
 * ScriptableObject asset holding a serialized array of shader references.
 */
using UnityEngine;

namespace com.brisanix.vlights
{
    public class ShaderLibrary : ScriptableObject
    {
        [SerializeField]
        private Shader[] _shaders = default;
    }
}
