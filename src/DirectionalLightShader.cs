/*
 * Publishes the reverse of this object's facing to all shaders each frame.
 */
using UnityEngine;

public class DirectionalLightShader : MonoBehaviour
{
    void Update()
    {
        Shader.SetGlobalVector("_LightDirectionVec", -transform.forward);
    }
}
