/*
 * Shared base for components that move a target model when scene UI events fire. Subclasses fill
 * in the target fields in their Start. The base finds the ScanManager in Awake and listens to the
 * ActionOne event while enabled. Reset puts the target back where it began, with its agent off and
 * both motion flags cleared.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Alnelio.ColouringBook.Common;
using UnityEngine.UI;
using GUIAnimator;
using DG.Tweening;
using Vuforia;
using Firebase;
using Firebase.Analytics;

namespace Alnelio.ColouringBook.Action
{
    public abstract class ATransportAction : MonoBehaviour
    {
        /// <summary>
        /// Captured once in the subclass Start. Reset restores them, and flights reuse the y value
        /// as the landing height.
        /// </summary>
        protected Vector3 mTarget_InitPosition;
        protected Quaternion mTarget_InitRotation;

        protected GameObject mTarget_GO;
        protected NavMeshAgent mTarget_NavMeshAgent;
        protected Animator mTarget_Animator;

        protected ScanManager m_scanManager;

        protected bool mFlying;
        protected bool mWalking;

        protected abstract void UI_Walk(Vector3 position);
        protected abstract void UI_Fly(Vector3 position);
        protected abstract void UI_Sound();

        protected ATransportAction()
        {
        }

        protected void Reset()
        {
            // mTarget_GO is only set in a subclass Start, so a disable before then leaves nothing
            // to restore.
            if (mTarget_GO == null){
                return;
            }

            mTarget_GO.transform.position = mTarget_InitPosition;
            mTarget_GO.transform.rotation = mTarget_InitRotation;
            mTarget_NavMeshAgent.enabled = false;
            mFlying = false;
            mWalking = false;
            // Only this target's tweens stop; other objects' go on.
            iTween.Stop(mTarget_GO);
        }

        // Use this for initialization
        protected void Awake()
        {
            m_scanManager = FindObjectOfType<ScanManager>();
        }

        protected void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled component gets no ActionOne
            // calls.
            SceneUIHandler.ActionOne += UI_SwitchToWalk;
        }

        protected void OnDisable()
        {
            SceneUIHandler.ActionOne -= UI_SwitchToWalk;
        }

        protected void UI_SwitchToWalk()
        {
            SceneUIHandler.Instance.UI_GetMovePanel().SetActive(true);
        }

        protected void PutCubeAtPosition(Vector3 position)
        {
            var cube = Instantiate(Resources.Load("Cube") as GameObject);
            cube.transform.position = position;
        }
    }
}
