/*
 * Drives a jungle character that walks on a NavMesh to tapped points, feeds at a rotating set of
 * eat points, and plays sound and attack animations. SceneUIHandler events subscribed in OnEnable
 * call Run and OnEatBtnClicked, which set an agent destination and Running. Update polls for
 * arrival, stops the run animation and, when feeding, starts the eat animation and food. m_eating
 * blocks every input until BackToIdle clears it, either after a ten-second Invoke or, for AR
 * cards, through UI_EatToFalse.
 */
using UnityEngine;
using UnityEngine.AI;
using com.alnelio.edge;

public class JungleCharacterScript : CharacterBehaviour
{
    public GameObject[] m_eatPoints;
    public FoodScript m_foodGO;

    private Animator m_anim;
    private AudioSource m_audioSource;
    private NavMeshAgent m_agent;
    private ScanManager m_scanManager;
    private int eatCount;
    bool m_willRain = false;

    /// <summary>
    /// Setting this also copies the value into the animator's Run bool, so assign through the
    /// property rather than m_running to keep animation in step; Update only checks arrival while
    /// it is true.
    /// </summary>
    public bool Running
    {
        get { return m_running; }
        set
        {
            m_running = value;
            m_anim.SetBool(AnimatorParam.Run.ToString(), m_running);
        }
    }
    /// <summary>
    /// Wraps to zero once the value reaches the array length; with three eat points, increments
    /// from 0 give 1, 2, 0, 1, so the first feeding uses index 1.
    /// </summary>
    private int EatCount
    {
        get { return eatCount; }
        set
        {
            if (value >= m_eatPoints.Length)
            {
                value = 0;
            }

            eatCount = value;
        }
    }

    private bool m_running;
    private bool m_eating;

    // Use this for initialization
    void Start()
    {
        m_scanManager = FindObjectOfType<ScanManager>();

        m_anim = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
        m_agent = GetComponent<NavMeshAgent>();

        Running = false;
        Rain();

    }
    void Rain()
    {


        System.Random rnd = new System.Random();
        // Next(0, 2) returns 0 or 1, so on about half of starts every child of the scene object
        // named Rain is activated; nothing happens if that object is absent.
        if (rnd.Next(0, 2) != 0)
        {
            m_willRain = true;
        }
        if (m_willRain)
        {
            GameObject RainGO = GameObject.Find("Rain");
            if (RainGO != null)
            {
                foreach (Transform child in RainGO.transform)
                {
                    child.gameObject.SetActive(true);
                }

                ParticleSystem rainPFX = RainGO.GetComponentInChildren<ParticleSystem>();

            }


        }
    }

    /// <summary>
    /// ActionFour always starts feeding, and ActionThree also does for AR cards; isARCard must be
    /// unchanged at OnDisable so the matching unsubscription runs.
    /// </summary>
    void OnEnable()
    {
        SceneUIHandler.ActionRun += Run;
        SceneUIHandler.ActionOne += OnAttackBtnClicked;
        SceneUIHandler.ActionTwo += OnSoundBtnClicked;
        if (isARCard)
        {
            SceneUIHandler.ActionThree += OnEatBtnClicked;
        }


        SceneUIHandler.ActionFour += OnEatBtnClicked;
    }

    void OnDisable()
    {
        SceneUIHandler.ActionRun -= Run;
        SceneUIHandler.ActionOne -= OnAttackBtnClicked;
        SceneUIHandler.ActionTwo -= OnSoundBtnClicked;
        if (isARCard)
        {
            SceneUIHandler.ActionThree -= OnEatBtnClicked;
        }


        SceneUIHandler.ActionFour -= OnEatBtnClicked;
    }

    /// <summary>
    /// In AR card mode Update schedules no BackToIdle, so this call is what clears m_eating there.
    /// </summary>
    public void UI_EatToFalse()
    {
        Debug.LogError("BackToIdle");
        BackToIdle();
    }

    // Update is called once per frame
    void Update()
    {
        if (Running)
        {
            m_anim.SetFloat(AnimatorParam.Speed.ToString(), m_agent.velocity.magnitude);

            // Arrival means within 0.2 units of the agent destination, after which the position is
            // snapped exactly onto it.
            if (Vector3.Distance(transform.position, m_agent.destination) < 0.2f)
            {
                transform.position = m_agent.destination;
                Running = false;
                if (m_eating)
                {
                    Debug.LogError("Eat");
                    m_anim.SetTrigger(AnimatorParam.Eat.ToString());
                    m_foodGO.CharacterStartedEating();
                    if (!isARCard)
                    {
                        Invoke("BackToIdle", 10);
                    }


                }
            }
        }
    }

    public void OnEatBtnClicked()
    {
        if (m_eating)
            return;
        // Increments before use, so each feeding moves food and agent to the next eat point in
        // turn.
        ++EatCount;
        m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
        m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
        m_eating = true;

        Running = true;
    }

    void SecondaryRun(Vector3 _point)
    {
        // The active scan manager is tried as a puzzle manager, otherwise as a colour manager, to
        // get the secondary camera the ray is cast from.
        PuzzleScanManager puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;

        ColorScanManager colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;
        Camera currentCam;
        if (puzzleScanManager != null)
        {
            currentCam = puzzleScanManager.GetSecondaryCameraComponent();
        }
        else
        {
            currentCam = colorScanManager.GetSecondaryCameraComponent();
        }


        Ray ray = currentCam.ScreenPointToRay(_point);
        RaycastHit hitData;
        if (Physics.Raycast(ray, out hitData))
        {

            // Only hits on objects tagged MovementPlane move the agent; other hits and misses do
            // nothing.
            if (hitData.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
            {
                m_agent.SetDestination(hitData.point);
                CharacterPFX.ShowTouchPFX(hitData.point, false);

                Running = true;
                Handheld.Vibrate();
            }
        }

    }

    public override void Run(Vector3 _point)
    {
        // Taps are ignored while feeding so the agent stays at the eat point.
        if (m_eating)
            return;

        if(isARCard)
        {
              Ray ray = Camera.main.ScreenPointToRay(_point);
              RaycastHit hitData;
              if (Physics.Raycast(ray, out hitData))
              {
                
                if (hitData.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    m_agent.SetDestination(hitData.point);

                    CharacterPFX.ShowTouchPFX(hitData.point, isARCard);
                    Running = true;
                    Handheld.Vibrate();
                }
              }

        }

        else
        {
            // When the scan target is not visible, the tap is cast from the secondary camera
            // instead of the main camera.
            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryRun(_point);
            }

            else
            {
            Ray ray = Camera.main.ScreenPointToRay(_point);
            RaycastHit hitData;
            if (Physics.Raycast(ray, out hitData))
            {
                
                if (hitData.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    m_agent.SetDestination(hitData.point);

                    CharacterPFX.ShowTouchPFX(hitData.point, false);
                    Running = true;
                    Handheld.Vibrate();
                }
            }

            }

        }
        
       

       
    }

    public override void OnSoundBtnClicked()
    {
        if (m_eating)
            return;
        if (m_running)
            return;

        m_anim.SetTrigger(AnimatorParam.Sound.ToString());
        if (m_audioSource != null)
            m_audioSource.Play();

    }

    public override void OnAttackBtnClicked()
    {
        if (m_eating)
            return;
        Debug.Log("Attack");
        if (!m_running)
        {
            m_anim.SetTrigger(AnimatorParam.Attack.ToString());
            if (m_audioSource != null)
                m_audioSource.Play();
            Handheld.Vibrate();
        }
    }

    void BackToIdle()
    {

        // Clearing Eat stops a still-pending trigger from restarting the eat animation after Idle.
        m_anim.ResetTrigger(AnimatorParam.Eat.ToString());
        m_anim.SetTrigger(AnimatorParam.Idle.ToString());
        m_foodGO.FinishEating();
        m_eating = false;
    }
}
