/*
 * Runs a food prop through a character's eating sequence. SetAtPosition places it and shows its
 * appear effect, CharacterStartedEating freezes its animator and hides that effect, and
 * FinishEating hides the food and plays the finish effect. When diploTransform is set, eating
 * disables that character's agent and turns it toward treeTarget each frame. With isDiplo set, the
 * prop itself is left untouched. Start offsets the prop's children by species flags or by a custom
 * offset.
 */
using UnityEngine;
using UnityEngine.AI;

public class FoodScript : MonoBehaviour {
    
    public Animator m_animator;
    
    public GameObject m_appearFX;
    public GameObject m_finishFX;
    private GameObject m_foodMask;

    public NavMeshAgent diploNavMeshAgent;
    public DinoCharacterBehaviour diploCharacterBehaviour;
    public Transform diploTransform;
    public Transform treeTarget;

    public bool isDiplo, isJungleCharacter, isHippo, isGiraffe;

    public bool ignoreHardLocalPosition;
    public Vector3 localPositionOffset;

    bool m_diploSlerp;
    GameObject m_markerCube;

    void OnEnable() {
        if (m_foodMask != null) {
            m_foodMask.transform.localScale = Vector3.zero;
        }
    }

    public void StartFoodMasking() {

    }

	// Use this for initialization
	void Start () {

        Vector3 offset;
        // Default offsets push the food forward along local z: 3 for jungle characters, 2 for
        // hippos, 0.6 otherwise. The jungle offset wins if both flags are set.
        if(!ignoreHardLocalPosition)
        {
            if (isJungleCharacter)
            {
                offset = new Vector3(0f, 0f, 3f);
            }
            else if(isHippo)
            {
                offset = new Vector3(0f, 0f, 2f);
            }    
            else
            {
                offset = new Vector3(0f, 0f, 0.6f);
            }
        }
        else
        {
            offset = localPositionOffset;
        }
        // For diplo or giraffe food the computed offset is not applied, and the children keep
        // their scene positions.
        if (isDiplo || isGiraffe)
        {

        }
        else
        {
            m_animator.transform.localPosition = offset;
            m_appearFX.transform.localPosition = offset;
            m_finishFX.transform.localPosition = offset;
        }
        
	}

    public void SetAtPosition(Vector3 _position, Transform _characterTransform)
    {
        // Every step below is skipped for diplo food, so for it this call changes nothing.
        if(!isDiplo)
        {
            gameObject.SetActive(true);
        }
        if (!isDiplo)
        {
            m_animator.gameObject.SetActive(true);
            m_animator.enabled = true;
        }
        if (!isDiplo)
        {
            transform.position = _position;

            // Drops a small marker cube, scaled to 5%, at the food position; the cube of the
            // previous call is removed.
            if (m_markerCube != null) {
                Destroy(m_markerCube);
            }
            GameObject cube = Resources.Load<GameObject>("Cube");
            GameObject go = Instantiate(cube, _position, Quaternion.identity);
            m_markerCube = go;
            go.transform.localScale = go.transform.localScale*0.05f;
            // The character faces the food, then the food turns a further 180 degrees about up.
            // The turn is relative, so repeated calls add up.
            _characterTransform.LookAt(transform);
            transform.Rotate(Vector3.up, 180);
        }
        if (!isDiplo)
        {
            // Resets the effects from any previous eat: finish off, appear on.
            m_finishFX.SetActive(false);
            m_appearFX.SetActive(true);
        }
    }

    void Update() {
        if (m_diploSlerp) {
            // Runs every frame until FinishEating clears the flag.
            RotateTowards(treeTarget);
        }
    }

    void RotateTowards(Transform target) {
        var direction = (target.transform.position - diploTransform.position).normalized;
        var lookRotation = Quaternion.LookRotation(direction, Vector3.up);
        // Interpolating by deltaTime*1.4 eases in; at 60 fps about 2.3 percent of the remaining
        // angle closes each frame.
        diploTransform.rotation = Quaternion.Slerp(diploTransform.rotation, lookRotation, Time.deltaTime*1.4f);
    }

    public void CharacterStartedEating()
    {
        if(diploTransform != null) {
            // With the agent off and not updating rotation, only the slerp in Update turns the
            // character.
            diploNavMeshAgent.enabled = false;
            diploNavMeshAgent.updateRotation = false;
            m_diploSlerp = true;
        }
        if (!isDiplo)
        {
            // Disabling the animator freezes the food's pose while eating.
            m_animator.enabled = false;
            m_appearFX.SetActive(false);
        }
    }

    public void FinishEating()
    {
        if (diploTransform != null) {
            // Restores agent rotation and re-enables the agent, handing the character back to
            // navigation.
            diploNavMeshAgent.updateRotation = true;
            diploNavMeshAgent.enabled = true;
            m_diploSlerp = false;
        }
        if (!isDiplo) {
            m_animator.gameObject.SetActive(false);
            m_finishFX.SetActive(true);
        }
    }
}
