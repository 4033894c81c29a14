using UnityEngine;
using System.Collections.Generic;

public class platform_motion : MonoBehaviour {
    
    private Vector3 euler_angles = Vector3.zero;
    public int type;
    public float speed = 20;
    public float spin_speed = 10;
    private List<Transform> platforms_children;
    private Quaternion init_rot;
    public bool platform_spin = false;

	void Start () {

        // GetComponentsInChildren includes this transform itself. The loop keeps only children
        // whose names contain "Cube".
        platforms_children = new List<Transform>(gameObject.GetComponentsInChildren<Transform>());
        for (int i = 0; i < platforms_children.Count; i ++){
            if (platforms_children[i].transform.name == transform.name){
                platforms_children.RemoveAt(i);
                i--;
            }
            else if (!platforms_children[i].transform.name.Contains("Cube")){
                platforms_children.RemoveAt(i);
                i--;
            }
        }
        // Type 1 resets every child to this rotation each frame, so the surfaces stay level while
        // the parent swings.
        init_rot = platforms_children[0].rotation;
        transform.eulerAngles = euler_angles;
	}
	
	void Update () {
        // rotation around parent
        if (type == 0){
            // This is a yaw in degrees per second. For example, speed 20 makes a full turn in 18
            // s.
            transform.eulerAngles = transform.eulerAngles + new Vector3(0, speed, 0) * Time.deltaTime;

            // add spin to surface
            if (platform_spin == true){
                foreach (Transform platform_child in platforms_children){
                    platform_child.eulerAngles = new Vector3(platform_child.eulerAngles.x, platform_child.eulerAngles.y + spin_speed * Time.deltaTime, platform_child.eulerAngles.z);
                }
            }
        }

        // rotation around child
        if (type == 1){
            // The angle accumulates in euler_angles instead of reading eulerAngles back, because Unity can
            // return an equivalent but differently signed angle.
            euler_angles.x = euler_angles.x + speed * Time.deltaTime;
            transform.localEulerAngles = euler_angles;

            foreach (Transform platform_child in platforms_children){
                platform_child.rotation = init_rot;
            }
        }
	}

}
