using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A letter cloud of the alphabet game. A tap checks its letter against the target letter: a right
/// one counts in the manager's attempts and asks for the next letter, a wrong one in falseAttempts.
/// </summary>
public class CloudBehaviour : MonoBehaviour, IPointerClickHandler
{
	Alphabet_Manager m_manager;

	void Start()
	{
		m_manager = FindObjectOfType<Alphabet_Manager> ();
	}

	public void OnPointerClick(PointerEventData data)
	{
		// The target is characters[e]; AssignAlphabet has already moved j on to the next one.
		if (GetComponentInChildren<Text> ().text == m_manager.characters [m_manager.e].ToString ()) {
			m_manager._audioSource.PlayOneShot (m_manager._correctAudio);
			m_manager.attempts++;
			m_manager.AssignAlphabet ();
			Destroy (gameObject);
		} else {
			m_manager._audioSource.PlayOneShot (m_manager._wrongAudio);
			m_manager.falseAttempts++;
		}
	}
}
