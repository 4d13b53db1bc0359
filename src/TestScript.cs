/*
 * Flies a ship from input-system callbacks. The steer, roll and throttle handlers only store their
 * latest values, FixedUpdate turns them into velocity and angular velocity each physics step, and
 * Update places the child camera behind the ship. The fire handler spawns each mount's weapon in
 * front of that mount.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class TestScript : MonoBehaviour
{

    public float speed;
    public float current_speed;
    public float rotate_speed;
    public float camera_follow;
    Vector2 steering_input;
    float roll_input;
    float throttle_input;

    public void onFireEvent(InputAction.CallbackContext obj)
    {
        // Canceled and started callbacks are skipped, so a press does not also fire when it starts
        // and when it is released.
        if (obj.canceled || obj.phase == InputActionPhase.Started)
            return;

        Debug.Log(obj.ToString());

        int i = 0;

        foreach (Transform child in this.transform)
        {
            if (child.tag == "mount")
            {
                GameObject weapon = Object.Instantiate(child.GetComponent<MountScript>().weapon);
                weapon.transform.rotation = child.rotation;
                // The weapon appears 3 units ahead of the mount and ignores collisions with this
                // ship's collider, so it cannot hit its launcher.
                weapon.transform.position = child.position + (child.forward * 3f);
                Rigidbody rb = weapon.GetComponent<Rigidbody>();
                rb.velocity = rb.transform.forward * 40;
                rb.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
                Physics.IgnoreCollision(weapon.GetComponent<Collider>(), this.GetComponent<Collider>());
                Debug.Log("spawning weapon " + i);
                i++;
            }
        }

    }
    public void onRollEvent(InputAction.CallbackContext obj)
    {
        roll_input = -obj.ReadValue<float>();
        Debug.Log("Pressed the roll button " + roll_input.ToString());
    }

    public void onThrottleEvent(InputAction.CallbackContext obj)
    {
        throttle_input = obj.ReadValue<float>();
    }
    public void onSteerEvent(InputAction.CallbackContext obj)
    {
        Vector2 input = obj.ReadValue<Vector2>();
        Debug.Log("Pressed teh move button " + input.x.ToString() + " " + input.y.ToString());
        steering_input = input;
    }

    private void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (throttle_input != 0)
        {
            // Speed changes by 10 × throttle per physics step and is clamped to 0..speed. With
            // speed 100 at full throttle, reaching top speed from rest takes 10 steps.
            current_speed += 10.0f * throttle_input;
            if (current_speed < 0.0f)
                current_speed = 0.0f;

            if (current_speed >= speed)
                current_speed = speed;
        }
        // Velocity is set directly, so the ship holds exactly current_speed along its nose even
        // after the throttle is released.
        rb.velocity = this.transform.forward * (current_speed);

        rb.angularVelocity = (this.transform.right * rotate_speed * steering_input.y) + (this.transform.up * rotate_speed * steering_input.x ) + (this.transform.forward * rotate_speed * roll_input);
        
    }

    private void Update()
    {

        Camera cam = GetComponentInChildren<Camera>();
        // The camera sits camera_follow units behind and 10 units above the ship and copies its
        // rotation.
        cam.transform.position = this.transform.position - (this.transform.forward * camera_follow) + (this.transform.up * 10f);
        cam.transform.rotation = this.transform.rotation;
    }
}
