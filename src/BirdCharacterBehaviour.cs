using System.Collections;
using System.Collections.Generic;
using com.alnelio.edge;
using Alnelio.EdgeRevamp;
using UnityEngine;
using System;
using UnityEngine.AI;
using UnityEngine.UI;

public class BirdCharacterBehaviour : CharacterBehaviour
{
    public GameObject[] m_eatPoints;

    public FoodScript m_foodGO;
    public GameObject sleep_GO;
    Animator m_anim;
    AudioSource m_audioSource;
    NavMeshAgent m_agent;

    private string[] mEatAnimationPaths = new string[] {
        "eat", "Eat",
    };

    private const int NIGHT_HOUR = 19;
    private const int NIGHT_HOUR_TEST = 11;

    private GameObject m_cancelSleep_GO;
    private Button m_cancelSleep_Button;
    private bool m_isNight = false;

    private bool m_willRain = false;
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
    private const string mBaseLayerName = "Base Layer.";
    public bool isDiplo = false;

    void Awake()
    {               
        m_scanManager = FindObjectOfType<ScanManager>();
        m_anim = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
        m_agent = GetComponent<NavMeshAgent>();
        VerifyNightTime();
    }

    void Start()
    {
        Running = false;
#if UNITY_ANDROID || UNITY_IOS || UNITY_EDITOR
        Rain();
#endif
    }

    void OnEnable()
    {
        StartCoroutine("DisplayAnimatorDetails");

        SceneUIHandler.ActionRun += Run;
        SceneUIHandler.ActionOne += OnActionOne;
        SceneUIHandler.ActionTwo += OnActionTwo;
        SceneUIHandler.ActionFour += OnEatBtnClicked;
        if (m_isNight == true)
        {
            NightTimeAction();
        }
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

    void OnDisable()
    {
        SceneUIHandler.ActionRun -= Run;
        SceneUIHandler.ActionOne -= OnActionOne;
        SceneUIHandler.ActionTwo -= OnActionTwo;
        SceneUIHandler.ActionFour -= OnEatBtnClicked;
        if (m_cancelSleep_GO != null)
        {
            m_cancelSleep_GO.SetActive(false);
            m_cancelSleep_Button.onClick.RemoveListener(UI_SetIdleState);
        }
        if (_sleepPFX != null)
        {
            _sleepPFX.Stop();
        }
    }

    private void FoodMaskingAction()
    {
        m_foodGO.StartFoodMasking();
    }

    IEnumerator DisplayAnimatorDetails()
    {
        foreach (string path in mEatAnimationPaths)
        {
            if (Utils.isCurrentAnimationState(m_anim,
                mBaseLayerName + path
                ))
            {
                FoodMaskingAction();
            }
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("DisplayAnimatorDetails");
    }

    private void Update()
    {
        if (Running)
        {
            m_anim.SetFloat(AnimatorParam.Speed.ToString(), m_agent.velocity.magnitude);

            //check for destination reached
            if (Vector3.Distance(transform.position, m_agent.destination) < 0.2f)
            {
                Running = false;
                if (m_eating)
                {
                    m_anim.SetTrigger(AnimatorParam.Eat.ToString());
                    m_foodGO.CharacterStartedEating();
                    Invoke("BackToIdle", 10.0f);
                }
            }
        }
    }

    public void OnEatBtnClicked()
    {
        if (m_eating)
            return;

        if (!isDiplo)
        {
            EatCount++;
            {
                m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
                m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
            }

            m_eating = true;
            Running = true;
        }
        else
        {
            {
                m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
                m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
            }

            m_eating = true;
            Running = true;
        }
    }

    public override void OnActionThree()
    {
        MyDebug.Log("jump");
    }

    private void SecondaryRun(Vector3 _point)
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
                MyDebug.Log("Run Called: " +
                            hit.collider.name);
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
    }   // Run() ends

    public void OnActionTwo()
    {
        MyDebug.Log("Sound");
        if (m_running)
            return;

        m_anim.SetTrigger(AnimatorParam.Sound.ToString());
        if (m_audioSource != null)
        {
            m_audioSource.Play();
        }
    }

    public void OnActionOne()
    {
        MyDebug.Log("Attack");
        if (!m_running)
        {
            m_anim.SetTrigger(AnimatorParam.Attack.ToString());
            if (m_audioSource != null)
            {
                m_audioSource.Play();
            }
            Handheld.Vibrate();
        }
    }

    void BackToIdle()
    {
        m_anim.SetTrigger(AnimatorParam.Idle.ToString());
        m_foodGO.FinishEating();
        m_eating = false;
    }
    private ParticleSystem _sleepPFX;
    public void UI_SetIdleState()
    {
        m_anim.SetBool(AnimatorParam.Sleep.ToString(), false);
        m_anim.SetBool(AnimatorParam.Idle.ToString(), true);
        m_cancelSleep_GO.gameObject.SetActive(false);
        if (_sleepPFX != null)
        {
            _sleepPFX.Stop();
        }
    }

    void UI_SetSleepState()
    {
        m_anim.SetBool(AnimatorParam.Idle.ToString(), false);
        m_anim.SetBool(AnimatorParam.Sleep.ToString(), true);
    }

    void VerifyNightTime()
    {
        if (DateTime.Now.Hour > NIGHT_HOUR)
        {
            m_isNight = true;
        }
    }
    void NightTimeAction()
    {
        m_cancelSleep_GO = SceneUIHandler.Instance.m_cancelSleep_GO;
        if (m_cancelSleep_GO != null)
        {
            m_cancelSleep_GO.SetActive(true);
            m_cancelSleep_Button = m_cancelSleep_GO.GetComponentInChildren<Button>();
            m_cancelSleep_Button.onClick.AddListener(UI_SetIdleState);
            UI_SetSleepState();
        }
        if (sleep_GO != null)
        {
            sleep_GO.transform.localPosition = Vector3.zero;
            foreach (Transform child in sleep_GO.transform)
            {
                child.gameObject.SetActive(true);
            }
            _sleepPFX = sleep_GO.GetComponentInChildren<ParticleSystem>();
            _sleepPFX.transform.localPosition = Vector3.zero;
            _sleepPFX.Play();
        }
    }

    class MyDebug
    {
        public static void Log(string message)
        {
        }
    }
}
