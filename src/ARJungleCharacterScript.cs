using com.alnelio.edge;
using UnityEngine;
using UnityEngine.AI;

public class ARJungleCharacterScript : CharacterBehaviour
{
    public GameObject[] m_eatPoints;

    public FoodScript m_foodGO;
    Animator m_anim;
    AudioSource m_audioSource;
    NavMeshAgent m_agent;
    ScanManager m_scanManager;

    int eatCount;
    int EatCount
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

    bool m_running;
    public bool Running
    {
        get { return m_running; }
        set
        {
            m_running = value;
            m_anim.SetBool(AnimatorParam.Run.ToString(), m_running);
        }
    }

    bool m_eating;
    bool m_willRain = false;
    private bool isARCard = true;

    void Start () {
	    m_scanManager= FindObjectOfType<ScanManager>();
        m_anim = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
        m_agent = GetComponent<NavMeshAgent>();
	    Running = false;
        Rain();
    }

    void Rain()
    {
        System.Random rand = new System.Random();
        int rainChance = rand.Next(0, 2);
        if (rainChance != 0)
            m_willRain = true;

        if (m_willRain == true)
        {
            GameObject rainGO = GameObject.Find("Rain");
            if (rainGO != null)
            {
                foreach (Transform child in rainGO.transform)
                {
                    child.gameObject.SetActive(true);
                }
                ParticleSystem rainPFX = rainGO.GetComponentInChildren<ParticleSystem>();

            }
        }
    }

    void OnEnable()
    {
        SceneUIHandler.ActionRun += Run;
        SceneUIHandler.ActionOne += OnAttackBtnClicked;
        SceneUIHandler.ActionTwo += OnSoundBtnClicked;
        if (true == isARCard)
            SceneUIHandler.ActionThree += OnEatBtnClicked;
        SceneUIHandler.ActionFour += OnEatBtnClicked;
    }

    void OnDisable()
    {
        SceneUIHandler.ActionRun -= Run;
        SceneUIHandler.ActionOne -= OnAttackBtnClicked;
        SceneUIHandler.ActionTwo -= OnSoundBtnClicked;
        if (true == isARCard)
            SceneUIHandler.ActionThree -= OnEatBtnClicked;
        SceneUIHandler.ActionFour -= OnEatBtnClicked;
    }

    public void UI_EatToFalse()
    {
        Debug.LogError("BackToIdle");
        BackToIdle();
    }

    private void Update()
    {
        if (Running)
        {
            m_anim.SetFloat(AnimatorParam.Speed.ToString(), m_agent.velocity.magnitude);

            //check for destination reached
            if (Vector3.Distance(transform.position, m_agent.destination) < 0.2f)
            {
                transform.position = m_agent.destination;
                Running = false;

                if (m_eating)
                {
                    Debug.LogError("Eat");
                    m_anim.SetTrigger(AnimatorParam.Eat.ToString());
                    m_foodGO.CharacterStartedEating();

                    if (false == isARCard)
                    {
                        Invoke("BackToIdle", 10.0f);
                    }
                }
            }
        }
    }

    public void OnEatBtnClicked()
    {
        if (m_eating)
            return;

        EatCount++;
        {
            m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
            m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
        }

        m_eating = true;
        Running = true;
    }

    void SecondaryRun(Vector3 _point)
    {
        PuzzleScanManager _puzzleScanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
        ColorScanManager _colorScanManager = Manager<ScanManager>.Instance as ColorScanManager;
        Camera mainCamera;
        if (_puzzleScanManager == null)
        {
            mainCamera = _colorScanManager.GetSecondaryCameraComponent();
        }
        else
        {
            mainCamera = _puzzleScanManager.GetSecondaryCameraComponent();
        }

        Ray ray = mainCamera.ScreenPointToRay(_point);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
            {
                //item selected
                m_agent.SetDestination(hit.point);
                CharacterPFX.ShowTouchPFX(hit.point);
                Running = true;
#if UNITY_ANDROID || UNITY_IOS
                Handheld.Vibrate();
#endif
            }
        }
    }

    public override void Run(Vector3 _point)
    {
        if (m_eating)
            return;

        if (isARCard)
        {
            Ray ray = Camera.main.ScreenPointToRay(_point);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                {
                    //item selected
                    m_agent.SetDestination(hit.point);
                    CharacterPFX.ShowTouchPFX(hit.point, isARCard);
                    Running = true;
#if UNITY_ANDROID || UNITY_IOS
                    Handheld.Vibrate();
#endif
                }
            }
        }
        else
        {
            if (!m_scanManager.IsTargetVisible)
            {
                SecondaryRun(_point);
            }
            else
            {
                Ray ray = Camera.main.ScreenPointToRay(_point);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.gameObject.tag == GameStrConst.MovementPlane.ToString())
                    {
                        //item selected
                        m_agent.SetDestination(hit.point);
                        CharacterPFX.ShowTouchPFX(hit.point);
                        Running = true;
#if UNITY_ANDROID || UNITY_IOS
                        Handheld.Vibrate();
#endif
                    }
                }
            }
        }
    }   // Run() ends

    public override void OnSoundBtnClicked()
    {
        if (m_eating)
            return;

        if (m_running)
            return;

        m_anim.SetTrigger(AnimatorParam.Sound.ToString());
        if (m_audioSource != null)
        {
            m_audioSource.Play();
        }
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
            {
                m_audioSource.Play();
            }
#if UNITY_ANDROID || UNITY_IOS
            Handheld.Vibrate();
#endif
        }
    }

    void BackToIdle()
    {
        m_anim.ResetTrigger(AnimatorParam.Eat.ToString());
        m_anim.SetTrigger(AnimatorParam.Idle.ToString());

        m_foodGO.FinishEating();
        m_eating = false;
    }
}   // class ends
