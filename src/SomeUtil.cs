/*
 * Stores the last-awakened instance statically and, on each frame the D key goes down, calls
 * RedCube.Instance.SayRed.
 */
using UnityEngine;

public class SomeUtil : MonoBehaviour
{
    public static SomeUtil Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
            RedCube.Instance.SayRed();
    }

    public void SayHello()
    {
        Debug.LogError("Hello!");
    }
}
