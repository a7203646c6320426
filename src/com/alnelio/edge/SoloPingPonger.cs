/*
 * Moves a UI object with iTween from its start to a destination at constant speed using the chosen
 * loop type. In ping-pong mode it mirrors targetRT horizontally at each end. Start records both
 * positions and starts the tween; later enables start it again. Disabling stops the tween and then
 * either destroys the object or returns it to its start with targetRT's scale reset.
 */
using UnityEngine;
using Alnelio.Edge;
using Alnelio.Edge.MatchThePair;

namespace com.alnelio.edge
{
    public class SoloPingPonger : MonoBehaviour
    {
        public bool isFreeSheet = false;
        [HideInInspector]
        public bool selfDestroyOnComplete;

        public iTween.LoopType loopType = iTween.LoopType.pingPong;
        public float speed = 10f;

        [HideInInspector]
        public Vector3 destinationPosition;
        public RectTransform destinationPositionRT;
        public RectTransform targetRT;

        private RectTransform m_GO_RT;

        private Vector3 m_sourcePosition;
        private Vector3 m_destinationPosition;
        private bool m_positionsCached = false;

        private Vector3 m_horizontalFlipVector = new Vector3(-1, 1, 1);

        void Start()
        {
            m_GO_RT = GetComponent<RectTransform>();

            m_sourcePosition = m_GO_RT.position;
            if (destinationPositionRT != null)
            {
                // A destination RectTransform takes precedence over destinationPosition; both give
                // world positions.
                m_destinationPosition = destinationPositionRT.position;
            }
            else
            {
                m_destinationPosition = destinationPosition;
            }

            // OnEnable runs before Start and does nothing then because this flag is false, so
            // Start starts the first tween and the flag hands later starts to OnEnable.
            if (m_positionsCached == false)
            {
                TweenTarget();
            }

            m_positionsCached = true;
        }

        void OnEnable()
        {
            if (m_positionsCached)
            {
                TweenTarget();
            }
        }

        void OnDisable()
        {
            iTween.Stop(gameObject);

            if (selfDestroyOnComplete)
            {
                Destroy(gameObject);
            }
            else
            {
                // m_GO_RT is null if the object is disabled before Start runs, and then nothing is
                // reset.
                if (m_GO_RT != null)
                {
                    if (isFreeSheet)
                    {
                        m_GO_RT.position = m_sourcePosition;
                        // isFreeSheet objects go back to the mirrored scale (-1, 1, 1); others go
                        // back to unmirrored.
                        targetRT.localScale = m_horizontalFlipVector;
                    }
                    else
                    {
                        m_GO_RT.position = m_sourcePosition;
                        targetRT.localScale = Vector3.one;
                    }
                }
            }
        }

        void Update()
        {
            if (gameObject.activeInHierarchy)
            {
                if (loopType == iTween.LoopType.pingPong)
                {
                    // Unity's Vector3 == allows a tiny tolerance. The scale.x checks mirror only
                    // from 1 to -1 at the destination and back at the start, and leave other
                    // scales alone.
                    if (m_GO_RT.position == m_destinationPosition)
                    {
                        if (targetRT.localScale.x == 1)
                            targetRT.localScale = m_horizontalFlipVector;
                    }
                    if (m_GO_RT.position == m_sourcePosition)
                    {
                        if (targetRT.localScale.x == -1)
                            targetRT.localScale = Vector3.one;
                    }
                }
            }
        }

        void TweenTarget()
        {
            float dist = Vector3.Distance(m_sourcePosition, m_destinationPosition);
            // Duration comes from distance and speed, so speed is in units per second; for
            // example, 500 units at speed 10 takes 50 seconds.
            float time = dist / speed;

            iTween.MoveTo(gameObject, iTween.Hash(
                "position", m_destinationPosition,
                "time", time,
                "oncomplete", "OnComplete",
                "oncompletetarget", gameObject,
                "easeType", iTween.EaseType.linear,
                "loopType", loopType));
        }

        void OnComplete()
        {
            if (selfDestroyOnComplete)
            {
                // Destroys the object only when selfDestroyOnComplete is set; otherwise the
                // completion callback does nothing.
                Destroy(gameObject);
            }
        }
    }

} // namespace
