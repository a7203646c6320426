/*
 * Spins a Rigidbody about its local x axis with the up and down arrows, and passes the spin rate
 * to a shader as a clamped motion amount. Start raises the angular speed cap, and Update applies
 * torque and writes the shader value every frame.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once, so SetFloat does not hash the name on every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Without this cap the physics engine would limit the spin far below 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Example: an angular velocity x of -40 gives 0.4, which the clamp below cuts to 0.25. The
        // output saturates once the spin passes 25 rad/s.
        float amount = -m_Rigidbody.angularVelocity.x / 100f;

        // Reading .material gives this renderer its own material copy, so other objects sharing
        // the asset are not changed.
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
    }
}
