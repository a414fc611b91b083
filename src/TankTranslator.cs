/*
 * On a single press of A or D, shifts the object sideways by TranslateDistance, and can shift
 * every child trail by the same vector.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class TankTranslator : MonoBehaviour
{
    public float TranslateDistance;
    public bool TrailTranslationEnabled;

    void Update()
    {
        Vector3 direction = Vector3.zero;
        if (Input.GetKeyDown(KeyCode.A))
        {
            // If A and D are pressed in the same frame, A wins; A moves along transform.right and
            // D moves against it.
            direction = transform.right*TranslateDistance;
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            direction = -transform.right*TranslateDistance;
        }

        if (direction != Vector3.zero)
        {
            transform.Translate(direction);
            // When enabled, the trails receive the same offset, so their existing points move
            // along with the object.
            if (TrailTranslationEnabled)
            {
                foreach (var trail in GetComponentsInChildren<TrailRenderer_Base>())
                {
                    trail.Translate(direction);
                }
            }
        }
    }
}
