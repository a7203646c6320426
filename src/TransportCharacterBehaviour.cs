using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System;
using Alnelio.EdgeRevamp;
using com.alnelio.edge;

public class TransportCharacterBehaviour : CharacterBehaviour
{
    public GameObject[] m_eatPoints;
    public FoodScript m_foodGO;

    private Animator m_anim;
    private AudioSource m_audioSource;
    private NavMeshAgent m_agent;

   
     const int NIGHT_HOUR = 19;
    const int NIGHT_HOUR_TEST = 11;

    GameObject m_cancelSleep_GO;
    Button m_cancelSleep_Button;
    bool m_isNight = false;
    bool m_willRain = false;
    ScanManager m_scanManager;

    private int eatCount;

    public bool Running
    {
        get { return m_running; }
        set
        {
            m_running = value;
            m_anim.SetBool(AnimatorParam.Run.ToString(), m_running);
        }
    }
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
    const string mBaseLayerName = "Base Layer.";
    public GameObject sleep_GO;
    public bool isDiplo;
     ParticleSystem _sleepPFX;
   

    string[] mEatAnimationPaths = { "eat", "Eat" };
    void Awake()
    {
        m_scanManager = FindObjectOfType<ScanManager>();

        m_anim = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
        m_agent = GetComponent<NavMeshAgent>();

        VerifyNightTime();
    }


    private void Start()
    {
        Running = false;
        Rain();
    }

    void OnEnable()
    {
        StartCoroutine("DisplayAnimatorDetails");

        SceneUIHandler.ActionRun += Run;
        SceneUIHandler.ActionOne += OnActionOne;
        SceneUIHandler.ActionTwo += OnActionTwo;
        
        SceneUIHandler.ActionFour += OnEatBtnClicked;
        if (m_isNight)
        {
            NightTimeAction();
        }

    }




    void Rain()
    {


        System.Random rnd = new System.Random();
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

    void FoodMaskingAction()
    {
        m_foodGO.StartFoodMasking();

    }

    IEnumerator DisplayAnimatorDetails()
    {

        foreach (string animName in mEatAnimationPaths)
        {
            if (Utils.isCurrentAnimationState(m_anim, mBaseLayerName + animName, 0))
            {
                FoodMaskingAction();
            }
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("DisplayAnimatorDetails");
    }







    void Update()
    {
        if (Running)
        {
            m_anim.SetFloat(AnimatorParam.Speed.ToString(), m_agent.velocity.magnitude);

            if (Vector3.Distance(transform.position, m_agent.destination) < 0.2f)
            {
                Running = false;
                if (m_eating)
                {
                    m_anim.SetTrigger(AnimatorParam.Eat.ToString());
                    m_foodGO.CharacterStartedEating();

                    Invoke("BackToIdle", 10);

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
            EatCount += 1;
            m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
            m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
            m_eating = true;

            Running = true;
        }
        else
        {

            m_foodGO.SetAtPosition(m_eatPoints[EatCount].transform.position, transform);
            m_agent.SetDestination(m_eatPoints[EatCount].transform.position);
            m_eating = true;

            Running = true;
        }
    }

    public override void OnActionThree()
    {
        MyDebug.Log("jump");
    }

    void SecondaryRun(Vector3 _point)
    {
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

       Debug.LogError("Run");

    }

    


    public void OnActionTwo()
    {
        MyDebug.Log("Sound");

        if (m_running)
            return;

        m_anim.SetTrigger(AnimatorParam.Sound.ToString());
        if (m_audioSource != null)
            m_audioSource.Play();

    }

    public void OnActionOne()
    {
         Debug.LogError("OnActionOne");
      
    }

    void BackToIdle()
    {
        m_anim.SetTrigger(AnimatorParam.Idle.ToString());
        m_foodGO.FinishEating();
        m_eating = false;
    }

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

    #region NightTime

    /// <summary>
    /// check if is night 
    /// </summary>
    void VerifyNightTime()
    {
        if (DateTime.Now.Hour > NIGHT_HOUR) m_isNight = true;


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

        //enable sleeping pfx 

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


    #endregion


    /// <summary>
    /// my debug prevents log from execure except undevelopment mode
    /// </summary>

    class MyDebug
    {
        public static void Log(string message)
        {
#if !UNITY_EDITOR
            return;
#endif
            Debug.Log(message);
        }
    }
}
