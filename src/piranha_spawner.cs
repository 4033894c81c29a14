/*
 * Holds public jump height, angle and speed settings, with no methods.
 */
using UnityEngine;

public class piranha_spawner : MonoBehaviour {
    
    public float jump_height;
    public float jump_angle = 45f;
    public float jump_speed = 10f;
}
