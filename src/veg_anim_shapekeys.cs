/*
 * Animates wind and player-contact blend shapes on a skinned vegetation mesh, but only while the
 * mesh is visible and its shared mesh name lacks "LOD". Sine waves drive the first one or two
 * shapes each frame. A player trigger starts a crush on the shape indexed by wind_shapes_total,
 * which fades in and then back out.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class veg_anim_shapekeys : MonoBehaviour
{
    private SkinnedMeshRenderer smr;
    private float randVal;

    public float speed = 1f;
    public int wind_shapes_total;
    public bool enable_anim = true;
    private bool visible;
    public bool has_collided;
    public bool shapesKeys_hit;
    public int hit_key;
    public float hit_shapes_weight;
    public float hit_timer;

    void Awake()
    {
        smr = gameObject.GetComponent<SkinnedMeshRenderer>();
        // Random.value lies in 0..1, so randVal ranges 1..2 and gives each instance its own bend
        // frequency.
        randVal = Random.value + 1f;
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.transform.tag == "Player")
        {
            has_collided = true;
            hit_shapes_weight = 0f;
            hit_timer = 0f;
        }
    }

    private void OnBecameVisible()
    {
        visible = true;
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    void Update()
    {
        if (enable_anim && visible)
        {
            if (smr.sharedMesh == null)
                print(smr.transform.name);
            else if (!smr.sharedMesh.name.Contains("LOD"))
            {
                if (wind_shapes_total == 2)
                {
                    // (100 + sin*100)/2 maps the sine's -1..1 onto a weight of 0..100; for
                    // example, a sine of 0.5 gives 75.
                    smr.SetBlendShapeWeight(0, (100f + (Mathf.Sin(Time.time * 2f * randVal * speed) * 100f)) / 2f); //bend
                    // Sway leaves out randVal, so every instance sways in step.
                    smr.SetBlendShapeWeight(1, (100f + (Mathf.Sin((Time.time + 5f) * 2f * speed) * 100f)) / 2f); //sway
                }

                if (wind_shapes_total == 1)
                {
                    smr.SetBlendShapeWeight(0, (100f + (Mathf.Sin(Time.time * 2f * randVal * speed) * 100f)) / 2f); //bend 
                }

                if (has_collided)
                {

                    hit_timer += Time.deltaTime;

                    if (shapesKeys_hit)
                    {
                        // Rising at 5 per second, the weight goes from 0 to 1 in 0.2 seconds.
                        hit_shapes_weight += Time.deltaTime * 5f;
                        hit_shapes_weight = Mathf.Clamp(hit_shapes_weight, 0f, 1f);
                        smr.SetBlendShapeWeight(wind_shapes_total, hit_shapes_weight * ((100f + (Mathf.Sin(Time.time * 2f * randVal * (speed + 1f)) * 100f)) / 2f)); //crush

                        // After half a second the flag clears, and the else branch below fades the
                        // crush out.
                        if (hit_timer > .5f)
                        {
                            has_collided = false;
                        }
                    }
                }

                else if (hit_shapes_weight > 0f)
                {
                    // At 1 per second, a full weight reaches zero after one second.
                    hit_shapes_weight -= Time.deltaTime * 1f;
                    hit_shapes_weight = Mathf.Clamp(hit_shapes_weight, 0f, 1f);
                    smr.SetBlendShapeWeight(wind_shapes_total, hit_shapes_weight * ((100f + (Mathf.Sin(Time.time * 2f * randVal * (speed + 1f)) * 100f)) / 2f)); //crush
                }


            }
        }
    }

    void setVegAnim(string value)
    {
        // Boolean.Parse accepts "true" or "false" in any case and throws FormatException on other
        // text.
        enable_anim = Boolean.Parse(value);
    }
}
