/*
 * Runs a short scene sequence. On enable it shows the rope, starts the rope and spring animations,
 * shows the ball and hides the ping-ponger. A rope animation event, forwarded by LearnScreen2Rope,
 * calls UI_FallingBear. That method hides the rope, spawns a bear at the bear body's position and
 * moves it in a straight line to the tween target. When the move ends, OnComplete removes the
 * bear, hides the ball and shows the ping-ponger.
 */
using UnityEngine;

namespace com.alnelio.edge
{
    public class LearnScreen2 : MonoBehaviour
    {
        public static LearnScreen2 instance;

        public GameObject ball;
        public GameObject bearCharacterPrefab;
        public GameObject bearCharacterPrefabParent;
        public Transform bearBodyTransform;
        public GameObject pingPongerGO;
        public GameObject fallingBearTweenTargetGO;
        public float speed;

        /// <summary>
        /// Holds only the most recently spawned bear, and OnComplete destroys that one.
        /// </summary>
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
            ropeAnimatorGO.SetActive(true);
            m_ropeAnimator.SetTrigger(ROPE_TRIGGER_NAME);
            pingPongerGO.SetActive(false);
            ball.SetActive(true);
            springAnimator.SetTrigger(SPRING_TRIGGER_NAME);
        }

        private void OnDisable()
        {
            pingPongerGO.SetActive(false);
        }

        // This method is called by the rope animator of the Lion In Sheep.
        // this mehad is actually triggered by animation event. so it is situationally spawned, not onEnable() or something.
        public void UI_FallingBear()
        {
            ropeAnimatorGO.SetActive(false);
            m_fallingBearGO = Instantiate(bearCharacterPrefab, bearCharacterPrefabParent.transform);
            // World position is set after parenting, so the bear starts exactly at the bear body
            // wherever its parent is.
            m_fallingBearGO.transform.position = bearBodyTransform.position;
            TweenTarget(m_fallingBearGO.transform.position, fallingBearTweenTargetGO.transform.position, speed);
        }

        private void TweenTarget(Vector3 sourcePosition, Vector3 destinationPosition, float speed)
        {
            float distance = Vector3.Distance(sourcePosition, destinationPosition);
            // The duration comes from distance and speed, so the bear moves at the same speed for
            // any distance. Example: 300 units at speed 150 takes 2 s. speed must be above zero.
            float time = distance / speed;
            iTween.MoveTo(m_fallingBearGO, iTween.Hash("position", destinationPosition, "time", time, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.none));
        }

        private void OnComplete()
        {
            // iTween calls this by name on this object when the move ends.
            Destroy(m_fallingBearGO);
            ball.SetActive(false);
            pingPongerGO.SetActive(true);
        }
    }
}
