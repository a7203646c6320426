/*
 * Looks for an Animator and a NavMeshAgent on this object, then in its children, and logs both in
 * Start. While enabled it listens on SceneUIHandler.ActionRun, where its handler only logs a
 * message.
 */
using UnityEngine;
using UnityEngine.AI;

public class CharacterAction : MonoBehaviour {

	private Animator m_animator;
	private NavMeshAgent m_navmeshAgent;
    // Use this for initialization
    void Start () {
        Debug.LogError("Start");
        m_navmeshAgent = GetComponent<NavMeshAgent>();
        if(m_navmeshAgent == null)
        {
            m_navmeshAgent = GetComponentInChildren<NavMeshAgent>();
        }

		m_animator = GetComponent<Animator> ();
        if(m_animator == null)
        {
            m_animator = GetComponentInChildren<Animator>();
        }
        Debug.LogError(m_animator);
        Debug.LogError(m_navmeshAgent);
    }

    private void OnEnable()
    {
        Debug.LogError("OnEnable");
        // A bird switching to walk or fly sets ActionRun to null, which removes this handler as
        // well.
        SceneUIHandler.ActionRun += UI_Run;
    }

    private void OnDisable()
    {
        Debug.LogError("OnEnable");
        SceneUIHandler.ActionRun -= UI_Run;
    }

    public void UI_Run(Vector3 position)
    {
        Debug.LogError("The run action");
    }

}
