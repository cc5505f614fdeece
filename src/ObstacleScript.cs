/*
 * Marker component whose presence lets LayerComponent find the obstacles to animate.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    public bool _visible;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
