/*
 * Switches two effect objects, fireworks and snow, on and off in response to the static
 * SceneUIHandler button events, and vibrates the device once at Start. Handlers are attached while
 * the building is enabled and removed when it is disabled, so a disabled building ignores button
 * presses. The run event is received but has no effect here.
 */
using UnityEngine;

public class Building : CharacterBehaviour {
    public GameObject m_snowGO;
    public GameObject m_fireworksGO;

    private void Start()
    {
        Handheld.Vibrate();
    }

    private void OnEnable()
    {
        SceneUIHandler.ActionRun += Run;
        SceneUIHandler.ActionOne += OnAttackBtnClicked;
        SceneUIHandler.ActionTwo += OnSoundBtnClicked;
    }

    /// <summary>
    /// Each -= has to match its += in OnEnable; otherwise the static events would keep calling this
    /// building after it is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        SceneUIHandler.ActionRun -= Run;
        SceneUIHandler.ActionOne -= OnAttackBtnClicked;
        SceneUIHandler.ActionTwo -= OnSoundBtnClicked;
    }

    public override void Run(Vector3 _point) {
    }

    public override void OnAttackBtnClicked()
    {
        // Each press flips the current active state, so two presses return the fireworks to how
        // they were.
        if (m_fireworksGO.activeSelf)
        {
            m_fireworksGO.SetActive(false);
        }
        else
        {
            m_fireworksGO.SetActive(true);
        }
    }

    public override void OnSoundBtnClicked()
    {
        if (m_snowGO.activeSelf)
        {
            m_snowGO.SetActive(false);
        }
        else
        {
            m_snowGO.SetActive(true);
        }
    }

    private void CloseAllEffects()
    {
        m_fireworksGO.SetActive(false);
        m_snowGO.SetActive(false);
    }
}
