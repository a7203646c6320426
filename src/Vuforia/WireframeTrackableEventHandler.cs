/*
 * Shows or hides a tracked target's child content as its tracking state changes. Start finds the
 * TrackableBehaviour on the same GameObject and registers this component to receive state changes;
 * each change then enables or disables every Renderer, Collider and WireframeBehaviour beneath it
 * and logs the target's name. Only DETECTED and TRACKED count as found, and any other status
 * counts as lost.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class WireframeTrackableEventHandler : MonoBehaviour,
                                                  ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES
        
        /// <summary>
        /// Set in Start; it stays null when the GameObject has no TrackableBehaviour, and in that
        /// case no handler is registered and no state changes arrive.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES
    
        #region UNTIY_MONOBEHAVIOUR_METHODS
    
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
        
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS
    
    
        #region PUBLIC_METHODS
        
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // previousStatus is ignored and only newStatus decides the outcome, so receiving the
            // same status twice just applies the same state again.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS
    
    
        #region PRIVATE_METHODS
        
        private void OnTrackingFound()
        {
            // The true argument includes children on inactive GameObjects, and the arrays are
            // fetched on every call, so children added after Start are switched as well.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }

            // Enable wireframe:
            foreach (WireframeBehaviour component in wireframeComponents)
            {
                component.enabled = true;
            }

            // TrackableName is read from the field set in Start, which is non-null whenever this
            // handler was registered.
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {
            // Mirrors OnTrackingFound step by step with enabled set to false; change both methods
            // together so that showing and hiding stay symmetric.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            // Disable wireframe:
            foreach (WireframeBehaviour component in wireframeComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
