/*
 * Shared base for characters: its virtual input handlers do nothing by default, and each
 * AnimatorParam name, through ToString(), is used as an Animator parameter key.
 */
using UnityEngine;
using com.alnelio.edge;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class CharacterBehaviour : MonoBehaviour
{
    public enum AnimatorParam
    {
        Run,
        Speed,
        Sound,
        Attack,
        Duck,
        Roll,
        Skip,
        Jump,
        Change,
        Action,
        /// <summary>
        /// Red through Yellow must stay adjacent, since batting picks among them by integer range.
        /// </summary>
        Red,
        Blue,
        Green,
        Yellow,
        Attack_2,
        Sleep,
        Eat,
        Idle,
    }

    public bool isARCard;

    public virtual void Run(Vector3 _point){}
    public virtual void OnAttackBtnClicked(){}
    public virtual void OnSoundBtnClicked(){}
    public virtual void OnActionThree(){}
}
