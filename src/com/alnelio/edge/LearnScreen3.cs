/*
 * Runs the same falling-bear sequence as LearnScreen2. A rope animation event, forwarded by
 * LearnScreen3Rope, hides the rope and spawns a bear that moves linearly to the tween target. When
 * it arrives, the bear is removed, the ball is hidden and the ping-ponger is shown. OnEnable
 * resets nothing, so the rope, ball and spring start in whatever state the scene holds.
 */
using UnityEngine;

namespace com.alnelio.edge
{
    public class LearnScreen3 : MonoBehaviour
    {
        public static LearnScreen3 instance;

        public GameObject ball;
        public GameObject bearCharacterPrefab;
        public GameObject bearCharacterPrefabParent;
        public Transform bearBodyTransform;
        public GameObject pingPongerGO;
        public GameObject fallingBearTweenTargetGO;
        public float speed;

        private GameObject m_fallingBearGO;

        public Animator springAnimator;

        public GameObject ropeAnimatorGO;
        private Animator m_ropeAnimator;

        private const string SPRING_TRIGGER_NAME = "spring";
        private const string ROPE_TRIGGER_NAME = "rope";

        private void Awake()
        {
            instance = this;
            m_ropeAnimator = ropeAnimatorGO.GetComponent<Animator>();
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
            // Hiding the ping-ponger on disable means it is hidden when the screen is next
            // enabled.
            pingPongerGO.SetActive(false);
        }

        // This method is called by the rope animator of the Lion In Sheep.
        // this mehad is actually triggered by animation event. so it is situationally spawned, not onEnable() or something.
        public void UI_FallingBear()
        {
            ropeAnimatorGO.SetActive(false);
            // Each call replaces the reference, so OnComplete destroys only the latest bear.
            m_fallingBearGO = Instantiate(bearCharacterPrefab, bearCharacterPrefabParent.transform);
            m_fallingBearGO.transform.position = bearBodyTransform.position;
            TweenTarget(m_fallingBearGO.transform.position, fallingBearTweenTargetGO.transform.position, speed);
        }

        private void TweenTarget(Vector3 sourcePosition, Vector3 destinationPosition, float speed)
        {
            float distance = Vector3.Distance(sourcePosition, destinationPosition);
            // Example: 200 units at speed 100 gives a 2 s move. speed must be above zero.
            float time = distance / speed;
            iTween.MoveTo(m_fallingBearGO, iTween.Hash("position", destinationPosition, "time", time, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        }

        /// <summary>
        /// iTween calls this by name on this object when the bear reaches the target.
        /// </summary>
        private void OnComplete()
        {
            Destroy(m_fallingBearGO);
            ball.SetActive(false);
            pingPongerGO.SetActive(true);
        }
    }
}
