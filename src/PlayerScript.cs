/*
 * Moves the player toward a target at 10 units per second and raises PlayerMoveEnded on the frame
 * it arrives, which GameManager uses to finish a move.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    float speed = 10;

    Vector3 _targetPosition;

    bool moving = false;

    public System.Action PlayerMoveEnded;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, _targetPosition, step);

            // MoveTowards lands exactly on the target once it is within one step, so this equality
            // is reached.
            if (transform.position == _targetPosition)
            {
                moving = false;
                PlayerMoveEnded();
            }
        }

    }

    public void MoveTo(Vector3 targetPosition)
    {
        _targetPosition = targetPosition;
        moving = true;
    }
}
