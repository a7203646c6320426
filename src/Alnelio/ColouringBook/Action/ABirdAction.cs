/*
 * Base behaviour for a bird model that answers the scene's UI actions with Animator triggers and
 * shows a food object with particle effects. Awake picks the veg or non-veg food and how long it
 * stays. Start caches the animated child, its NavMeshAgent and its start pose. OnEnable subscribes
 * handlers to SceneUIHandler's static actions: action one or two makes walk or fly the sole
 * ActionRun handler, and subclasses supply those position-taking methods. Eat and sound fire only
 * from the Idle state, and showing food restarts a coroutine that hides it after a per-bird delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Alnelio.ColouringBook.Common;

namespace Alnelio.ColouringBook.Action
{
    public abstract class ABirdAction : MonoBehaviour
    {

        //---------------Animation Path----------//
        protected const string mIdleAnimationPath = "Base Layer.Idle";
        /// <summary>
        /// Like the Idle path, these are full layer-and-state paths compared as hashes against
        /// layer 0, so they must match the controller's state names exactly.
        /// </summary>
        protected const string mEatAnimationPath = "Base Layer.Eat";
        protected const string mWalkAnimationPath = "Base Layer.Walk";
        protected const string mSoundAnimationPath = "Base Layer.Sound";
        protected const string mDanceAnimationPath = "Base Layer.Dance";

        //---------------Animation Triggers----------//
        protected const string mEatTriggerName = "IdleToEat";
        /// <summary>
        /// These are passed to Animator.SetTrigger, so each must match a trigger parameter in the
        /// controller.
        /// </summary>
        protected const string mWalkTriggerName = "IdleToWalk";
        protected const string mFlyTriggerName = "FlySequence";
        protected const string mIdleTriggerName = "Idle";
        protected const string mSoundTriggerName = "IdleToSound";
        protected const string mDanceTriggerName = "IdleToDance";


        //---------------Target variables----------//
        protected Vector3 mTarget_InitPosition;
        protected Quaternion mTarget_InitRotation;
        /// <summary>
        /// Found in Start; these stay null until then, which is why Reset checks mTarget_GO first.
        /// </summary>
        protected GameObject mTarget_GO;
        protected UnityEngine.AI.NavMeshAgent mTarget_NavMeshAgent;
        protected Animator mTarget_Animator;

		protected ScanManager m_scanManager;

		/// <summary>
		/// Child names looked up under the chosen food object.
		/// </summary>
		public const string FOOD_ENTRY_PFX_NAME = "Food_Popup_FX";
		public const string FOOD_EXIT_PFX_NAME = "Food_Finished";
		protected ParticleSystem m_foodEntryPFX;
		protected ParticleSystem m_foodExitPFX;

		public GameObject vegFood_GO;
		public GameObject nonvegFood_GO;
		/// <summary>
		/// Read once in Awake: true selects vegFood_GO and false selects nonvegFood_GO, so changing
		/// it later does not change m_foodGO.
		/// </summary>
		public bool isVeg = true;

		protected GameObject m_foodGO;
        protected AudioSource m_audioSource;

        /// <summary>
        /// Species flags that Awake reads to change the food delay; if both are set, the pigeon
        /// value wins because it is applied last.
        /// </summary>
        public bool isOstrich, isPigeon;
        /// <summary>
        /// Chooses the eat slot in OnEnable: AR cards eat on ActionThree, while other birds use
        /// ActionThree for sound and ActionFour for eat.
        /// </summary>
        public bool isARCard;

        /// <summary>
        /// Seconds before shown food is hidden: 12 by default, 24 for an ostrich, 8 for a pigeon.
        /// </summary>
        private float m_foodHideDuration = 12.0f;


        /// <summary>
        /// Puts the model back at its start pose, disables its agent and stops its iTween
        /// animations. It does nothing before Start has found the model.
        /// </summary>
        protected void Reset()
        {
            if (mTarget_GO == null)
                return;

            mTarget_GO.transform.position = mTarget_InitPosition;
            mTarget_GO.transform.rotation = mTarget_InitRotation;
            mTarget_NavMeshAgent.enabled = false;
            iTween.Stop(mTarget_GO);
        }

		/// <summary>
		/// The food object must have children with these exact names; otherwise Awake logs the
		/// error and the effects stay unset. The exit effect moves up beside the food, so it still
		/// shows when the food is hidden.
		/// </summary>
		void GetEntryExitPFX() {
			m_foodEntryPFX = m_foodGO.transform.Find(FOOD_ENTRY_PFX_NAME).GetComponent<ParticleSystem>();
			m_foodExitPFX = m_foodGO.transform.Find(FOOD_EXIT_PFX_NAME).GetComponent<ParticleSystem>();
			m_foodExitPFX.transform.SetParent(m_foodGO.transform.parent, true);
		}

		void ToggleEntryExitPFX(bool entry) {
			// The two effects are mutually exclusive: showing food enables only the entry effect,
			// and hiding it enables only the exit effect.
			if(entry) {
				m_foodEntryPFX.gameObject.SetActive(true);
				m_foodExitPFX.gameObject.SetActive(false);
			} else {
				m_foodEntryPFX.gameObject.SetActive(false);
				m_foodExitPFX.gameObject.SetActive(true);
			}
		}

		protected void UI_ShowFood() {
			ToggleEntryExitPFX(true);
			m_foodGO.SetActive(true);
			// Stopping by name first restarts the timer. For example, eating at 0 s and at 5 s
			// with the 12 s default hides the food at 17 s, not at 12 s.
			StopCoroutine("UI_HideFood");
			StartCoroutine("UI_HideFood");
		}

		protected IEnumerator UI_HideFood() {
            yield return new WaitForSeconds (m_foodHideDuration);

            HideFood();
        }

		protected void HideFood() {
			Debug.LogError("HideFood");
			ToggleEntryExitPFX(false);
			m_foodGO.SetActive(false);
		}

        protected void Awake() {
            // May be null; UI_Sound checks before playing.
            m_audioSource = GetComponent<AudioSource>();

			m_scanManager = GameObject.FindObjectOfType<ScanManager>();

			

            if(isVeg)
            {
				m_foodGO = vegFood_GO;
            }else{
				m_foodGO = nonvegFood_GO;
            }
            

			// A missing effect child throws here. The exception is logged and Awake goes on, so
			// the delay flags below still apply.
			try{
			GetEntryExitPFX();
			}catch(Exception e) {
				Debug.LogError(e.Message);
			}
            if(isOstrich) {
                m_foodHideDuration = 24.0f;
            }
            if(isPigeon) {
                m_foodHideDuration = 8.0f;
            }
        }

		// Use this for initialization
        protected void Start () {

			// The first Animator on this object or its children defines the model; with none, the
			// next line throws.
			mTarget_Animator = GetComponentInChildren<Animator>();
            mTarget_GO = mTarget_Animator.gameObject;
            mTarget_NavMeshAgent = mTarget_GO.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // World pose at Start, which Reset restores as the home position.
            mTarget_InitPosition = mTarget_GO.transform.position;
            mTarget_InitRotation = mTarget_GO.transform.rotation;
        }

        protected void OnEnable()
        {
            // Added on each enable and removed in OnDisable, so there is one subscription per
            // enable cycle.
            SceneUIHandler.ActionOne += UI_SwitchToWalk;
            SceneUIHandler.ActionTwo += UI_SwitchToFly;

            if(isARCard)
            {
                SceneUIHandler.ActionThree += UI_Eat;
            }else{
                SceneUIHandler.ActionThree += UI_Sound;
                SceneUIHandler.ActionFour += UI_Eat;
            }
        }

        protected void OnDisable()
        {
            // Every handler is removed whichever mode was used, the walk or fly one put on
            // ActionRun too, and removing a handler that was never added is harmless.
            SceneUIHandler.ActionRun -= UI_Walk;
            SceneUIHandler.ActionRun -= UI_Fly;
            SceneUIHandler.ActionOne -= UI_SwitchToWalk;
            SceneUIHandler.ActionTwo -= UI_SwitchToFly;
            SceneUIHandler.ActionThree -= UI_Sound;
            SceneUIHandler.ActionThree -= UI_Eat;
            SceneUIHandler.ActionFour -= UI_Eat;
        }


        public void UI_Sound()
        {
            // Only from Idle on layer 0; a press while any other state plays is ignored.
            if (Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0))
            {
                mTarget_Animator.SetTrigger(mSoundTriggerName);
                if (m_audioSource != null)
                {
                    m_audioSource.Play();
                }
            }
        }

        protected void UI_SwitchToWalk()
        {
            // Assigning null drops every earlier ActionRun handler, including ones other
            // components added, such as CharacterAction's, so only this walk handler receives the
            // position.
            SceneUIHandler.ActionRun = null;
            SceneUIHandler.ActionRun += UI_Walk;
            SceneUIHandler.Instance.UI_GetWalkPanel().SetActive(true);
        }

        protected void UI_SwitchToFly()
        {
            // Same replacement as walk, so walk and fly are never subscribed at once.
            SceneUIHandler.ActionRun = null;
            SceneUIHandler.ActionRun += UI_Fly;
            SceneUIHandler.Instance.UI_GetFlyPanel().SetActive(true);
        }



        public void UI_Eat()
        {
            // Food appears only when the eat trigger is set, so pressing eat outside Idle neither
            // animates nor shows food.
            if(Utils.isCurrentAnimationState(mTarget_Animator, mIdleAnimationPath, 0))
            {
                mTarget_Animator.SetTrigger(mEatTriggerName);
                UI_ShowFood();
            }
        }

        /// <summary>
        /// Called through ActionRun with a target point once walk or fly mode has been picked.
        /// </summary>
        public abstract void UI_Walk(Vector3 position);
        public abstract void UI_Fly(Vector3 position);

        protected void PutCubeAtPosition(Vector3 position)
        {
            // Loads the prefab named Cube from Resources; Instantiate throws if it is not there.
            GameObject cube = Instantiate(Resources.Load("Cube")) as GameObject;
            cube.transform.position = position;
        }
    }
}
