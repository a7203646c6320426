/*
 * Shows two particle effects under this object: a touch marker and an AR spawn burst. Touch points
 * go through the static ShowTouchPFX to the instance. The marker is created the first time, reused
 * after that, and hidden 3 s after the latest touch. UI_ShowARSpawnPFX activates a target, plays
 * its audio and shows the burst. It then holds the target at zero scale and tweens it back to its
 * remembered scale. iTween calls OnComplete when the tween ends, and OnComplete hides the burst.
 */
using System.Collections;
using UnityEngine;

namespace com.alnelio.edge
{
    public class CharacterPFX : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. ShowTouchPFX does nothing while it is null.
        /// </summary>
        public static CharacterPFX instance;

        //This acts as prefab
        public GameObject touchMovePFXPrefab;
        private GameObject m_touchMovePFX_GO;
        private ParticleSystem m_touchMovePFX;
        private const float m_touchMovePFXScale = 0.3f;
        private const float m_touchMovePFXHeightOffset = 2f;

        public GameObject arSpawnPFXPrefab;
        private GameObject m_arSpawnPFX_GO;
        private ParticleSystem m_arSpawnPFX;
        private const float m_arSpawnPFXScale = 0.25f;
        private const float m_arSpawnPFXHeightOffset = 2.5f;

        private Vector3 m_defaultSpawnPosition = Vector3.zero;

        private const float m_intervalBeforeTween = 1f;

        /// <summary>
        /// The last spawn target and its full scale, captured before it was shrunk to zero.
        /// </summary>
        private Vector3 m_targetScale;
        private GameObject m_target;

        /// <summary>
        /// Seconds a touch marker stays visible after the most recent touch.
        /// </summary>
        private float m_delay = 3f;

        Coroutine hideTouchPFX_CR;

        public static void ShowTouchPFX(Vector3 point, bool isARCard = false)
        {
            Vector3 adjustedPoint = point;

            if (isARCard)
            {
                // Example: an AR card touch at (0, 5, 0) becomes (0, 3.5, 0). MakeTouchPFX then
                // places the marker 2 units lower, at (0, 1.5, 0).
                adjustedPoint += Vector3.down * 1.5f;
            }

            if (instance != null)
            {
                instance.UI_ShowTouchMovePFX(adjustedPoint);
            }
        }

        private void Awake()
        {
            instance = this;
        }

        private void OnDisable()
        {
            // Destroying the marker turns the reference into Unity's null, so the next touch
            // builds a fresh one.
            Destroy(m_touchMovePFX_GO);
        }

        public void UI_ShowTouchMovePFX(Vector3 position)
        {
            MakeTouchPFX(position);
        }

        //This method acts as the ShowtouchMovePFX()
        private void MakeTouchPFX(Vector3 point)
        {
            if (m_touchMovePFX_GO == null)
            {
                m_touchMovePFX_GO = Instantiate(touchMovePFXPrefab, gameObject.transform);
                m_touchMovePFX = m_touchMovePFX_GO.GetComponent<ParticleSystem>();
                // The scale is reduced to 0.3 once, at creation, so reusing the marker does not
                // shrink it further.
                m_touchMovePFX_GO.transform.localScale = m_touchMovePFX_GO.transform.localScale * m_touchMovePFXScale;
            }
            else
            {
                m_touchMovePFX_GO.SetActive(true);
            }

            m_touchMovePFX_GO.transform.position = new Vector3(point.x, point.y - m_touchMovePFXHeightOffset, point.z);

            // Each touch restarts the 3 s countdown, so quick repeated touches keep the marker
            // visible.
            if (hideTouchPFX_CR != null)
            {
                // Stopping by name works here only because the coroutine is also started by name.
                StopCoroutine("HideTouchPFX");
                hideTouchPFX_CR = null;
            }
            hideTouchPFX_CR = StartCoroutine("HideTouchPFX");
        }

        private IEnumerator HideTouchPFX()
        {
            yield return new WaitForSeconds(m_delay);
            m_touchMovePFX_GO.SetActive(false);
            hideTouchPFX_CR = null;
        }

        // This trigger the AR object spawnfunction 
        public void UI_ShowARSpawnPFX(GameObject target)
        {
            target.SetActive(true);

            // GetComponentInChildren also checks the target itself, and it runs after SetActive so
            // an audio source on the target can be found.
            AudioSource audioSource = target.GetComponentInChildren<AudioSource>();
            if (audioSource != null)
            {
                audioSource.Play();
            }

            MakeSpawnPFX(target);
        }

        private void MakeSpawnPFX(GameObject target)
        {
            // A target still held at zero scale by an earlier call keeps the scale captured then.
            if (target != m_target || target.transform.localScale != Vector3.zero)
            {
                m_targetScale = target.transform.localScale;
            }
            m_target = target;

            if (m_arSpawnPFX_GO == null)
            {
                // The burst is parented to this object, so its transform parent is this object's
                // own transform.
                m_arSpawnPFX_GO = Instantiate(arSpawnPFXPrefab, gameObject.transform);
                m_arSpawnPFX = m_arSpawnPFX_GO.GetComponent<ParticleSystem>();
                m_arSpawnPFX_GO.transform.localScale = m_arSpawnPFX_GO.transform.localScale * m_arSpawnPFXScale;
                // The parent scale is chosen only when the burst is first created, using that
                // first target's x scale. Because the parent is this object, the scale also
                // applies to the touch marker.
                if (m_target.transform.localScale.x > 100f)
                {
                    m_arSpawnPFX_GO.transform.parent.localScale = new Vector3(10, 1, 10);
                }
                else
                {
                    m_arSpawnPFX_GO.transform.parent.localScale = Vector3.one;
                }
            }

            m_arSpawnPFX_GO.SetActive(true);
            // With the default spawn position at the origin, the burst sits at world (0, -2.5, 0).
            m_arSpawnPFX_GO.transform.position = new Vector3(m_defaultSpawnPosition.x, m_defaultSpawnPosition.y - m_arSpawnPFXHeightOffset, m_defaultSpawnPosition.z);

            // The captured scale is passed by value, so a later spawn that changes m_targetScale
            // does not alter this tween.
            StartCoroutine(TweenTarget(m_target, m_targetScale));
        }

        private IEnumerator TweenTarget(GameObject target, Vector3 targetScale)
        {
            // The target is held at zero scale for 1 s, then grows linearly back to the captured
            // scale over 0.75 s; each call tweens its own target, so a later call changes no other.
            target.transform.localScale = new Vector3(0, 0, 0);

            yield return new WaitForSeconds(m_intervalBeforeTween);

            float time = 0.75f;
            iTween.ScaleTo(target, iTween.Hash("scale", targetScale, "time", time, "oncomplete", "OnComplete", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear));
        }

        /// <summary>
        /// iTween invokes this by name on this object. Every target's tween calls it, so with
        /// overlapping spawns the first tween to finish hides the shared burst.
        /// </summary>
        private void OnComplete()
        {
            m_arSpawnPFX_GO.SetActive(false);
        }
    }
}
