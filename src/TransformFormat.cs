/*
 * At start, picks a reference aspect ratio from the main camera, sets the orthographic size from
 * it, then rescales and shifts every root sprite against a 16:9 baseline.
 */
using UnityEngine;


public class TransformFormat : MonoBehaviour {

    Camera camera;
    Object[] Sprites;

    static Vector2 aspectRatio;


    void Start() {
        camera = GetComponent<Camera>();
        Debug.Log(Camera.main.aspect);
        // Thresholds are tested from widest down, so an aspect of 1.6 falls through to 16:10.
        if (Camera.main.aspect >= 1.7)
        {
            aspectRatio.x = 16;
            aspectRatio.y = 9;
        }

        else if (Camera.main.aspect >= 1.59)
        {
            aspectRatio.x = 16;
            aspectRatio.y = 10;
        }

        else if (Camera.main.aspect >= 1.5)
        {
            aspectRatio.x = 3;
            aspectRatio.y = 2;
        }

        else
        {
            aspectRatio.x = 4;
            aspectRatio.y = 3;
        }

        // At 16:9 this gives 5.4; at 16:10, 1080 × 10/9 / 2 / 100 = 6.0.
        Camera.main.orthographicSize = 1080f * (aspectRatio.y / 9f) / 2f / 100f;
        Sprites = FindObjectsOfType(typeof(GameObject));
        foreach (GameObject sprite in Sprites)
        {

            // Only root sprites are changed; children inherit their parent's new scale.
            if (sprite.GetComponent<SpriteRenderer>() != null && !sprite.transform.parent)
            {
                // At 4:3, x becomes 4/16 and y 3/9 of the current value.
                sprite.transform.localScale = new Vector3(sprite.transform.localScale.x*(aspectRatio.x / 16f), sprite.transform.localScale.y * (aspectRatio.y / 9f), sprite.transform.localScale.z);
                sprite.transform.position = new Vector3(sprite.transform.position.x * (aspectRatio.x / 16f), sprite.transform.position.y * (aspectRatio.y / 9f), sprite.transform.position.z);
            }
        }
    }
}
