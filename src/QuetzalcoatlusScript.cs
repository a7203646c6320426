/*
 * Lifts the character's world height in proportion to its NavMesh speed, reaching m_maxHeight at
 * full agent speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class QuetzalcoatlusScript : MonoBehaviour
{
    public float m_maxHeight;
    NavMeshAgent m_agent;
    float m_heightSpeedRatio;

    // Use this for initialization
    void Start()
    {
        m_agent = GetComponent<NavMeshAgent>();
        // With m_maxHeight 2 and speed 4 the ratio is 0.5, so a velocity of 2 gives height 1.
        m_heightSpeedRatio = m_maxHeight / m_agent.speed;
    }

    // Update is called once per frame
    void Update()
    {
        float height = m_heightSpeedRatio * m_agent.velocity.magnitude;
        Vector3 dinoPos = transform.position;
        dinoPos.y = height;
        transform.position = dinoPos;
    }
}
