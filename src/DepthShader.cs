/*
 * Awake gives each material the render queue at the same index in m_queues and stops at the
 * shorter array.
 */
using UnityEngine;

[AddComponentMenu("Rendering/DepthShader")]
public class DepthShader : MonoBehaviour
{
    [SerializeField] protected int[] m_queues = new int[] { 3000};

    protected void Awake()
    {
        Material[] materials = renderer.materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
