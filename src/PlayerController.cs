/*
 * Drives the spider from the Horizontal and Vertical axes and slows it as tethers accumulate, then
 * runs the base movement each frame.
 */
using UnityEngine;

public class PlayerController : SpiderController
{
    public static PlayerController instance;
    private float initialSpeed;
    public ConfigurableJoint joint;

    public int maxTethers = 10;

    public float minSpeed = 15f;

    private void Awake() {
        instance = this;
    }

    void Start()
    {
        initialSpeed = speed;
    }

    void UpdateSpeed(){
        // Divides as floats: 5 of 10 tethers gives t 0.5, halfway from the starting speed to
        // minSpeed. Lerp clamps t, so counts above maxTethers stay at minSpeed.
        float t = (float)TetherManager.GetCount() / maxTethers;

        Debug.Log("Percent " + t);

        speed = Mathf.Lerp(initialSpeed, minSpeed, t);

        Debug.Log("Speed " + speed);
    }

    void Update()
    {
        UpdateSpeed();
        
        HandleInput();

        base.Update();
    }

    void HandleInput(){
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");

        SetDirection(new Vector2(horizontalInput, verticalInput));
    }


}
