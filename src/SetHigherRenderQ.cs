using UnityEngine;

public class SetHigherRenderQ : MonoBehaviour
{
    private const int RENDER_QUEUE = 2100;
    private GameObject m_maskingGO;
    private Vector3 m_maskingInitScale = new Vector3(1.0f, 1.0f, 0.1f);
    private const float m_scaleTime = 4f;

    private void Awake()
    {
        // Only direct children are visited. Each child renderer without FoodMask gets queue 2100,
        // so it draws after the default opaque queue of 2000.
        foreach (Transform child in transform)
        {
            Renderer childRenderer = child.GetComponent<Renderer>();
            FoodMask foodMask = child.GetComponent<FoodMask>();

            if (foodMask == null)
            {
                if (childRenderer != null)
                    childRenderer.material.renderQueue = RENDER_QUEUE;
            }
        }
        SpawnMaskingObject();
    }

    private void SpawnMaskingObject()
    {
        m_maskingGO = Instantiate(Resources.Load<GameObject>("Eat/FoodMask"), transform, false);
    }

    public void PlayMaskingAnimation()
    {
        m_maskingGO.ScaleTo(Vector3.one, m_scaleTime, 0f);
    }

    private void OnDisable()
    {
        // Stops only the mask's own tween, so other tweens in the scene keep running, and restores
        // the flattened start scale so the next scale-up begins again from a depth of 0.1.
        if (m_maskingGO != null)
        {
            iTween.Stop(m_maskingGO);
            m_maskingGO.transform.localScale = m_maskingInitScale;
        }
    }
}
