using UnityEngine;

/// <summary>
/// Points this object at the ball, shooter or target each frame, in LateUpdate or FixedUpdate
/// depending on isFixed.
/// </summary>
public class CutSceneCamera : MonoBehaviour
{
    // The cutscene that holds the shooter
    public CutScene cutScene;

    // Should the camera look at the ball?
    public bool lookAtBall;

    // Should the camera look at the shooter
    public bool lookAtShooter;

    // Should the camera look at the target (if any)
    public bool lookAtTarget;

    // The ball game object
    public GameObject ball;

    // The shooter transform
    private Transform shooter;

    // The target transform.
    public Transform target;

    // Should the camera follow fixedupdate?
    public bool isFixed;

    // Find the shooter in the cutscene
    void Start()
    {
        // Check if shooter is valid
        if (cutScene.shooter != null)
        {
            // If the cutscene has no shooter, shooter stays null and lookAtShooter aims at
            // nothing.
            shooter = cutScene.shooter.transform;
        }
    }

    // For normal updates, update at last update
    void LateUpdate()
    {
        // Exactly one of LateUpdate and FixedUpdate does the work, so the rotation is never
        // applied twice per frame.
        if (isFixed)
        {
            return;
        }

        DoLookAt();
    }

    // For fixed updates, update at fixed update
    void FixedUpdate()
    {
        if (!isFixed)
        {
            return;
        }

        DoLookAt();
    }

    // Do the look at stuff if required.
    void DoLookAt()
    {
        // The checks run in order and each LookAt overwrites the last, so when several flags are
        // set the target wins over the shooter, and the shooter over the ball.
        if (lookAtBall)
        {
            gameObject.transform.LookAt(ball.transform);
        }

        if (lookAtShooter)
        {
            gameObject.transform.LookAt(shooter);
        }

        if (lookAtTarget && target != null)
        {
            gameObject.transform.LookAt(target);
        }
    }
}
