/*
 * At wake-up, gives each renderer material the render queue value at its index.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
  [SerializeField]
  protected int[] m_queues = new int[]{3000};
   void Awake() {
     Material[] materials = renderer.materials;
     // Stops at the shorter array, so unmatched materials keep their queues.
     for(int i = 0; i < materials.Length && i < m_queues.Length; i++) {
       materials[i].renderQueue = m_queues[i];
     }
   }
}
