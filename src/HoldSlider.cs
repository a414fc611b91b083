/*
 * Mirrors the shield's orbit radius on a Slider, clamped to the range 90 to 450. It updates only
 * while the top state is Loadout. OnEnable finds the shield, and Update reads it every frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class HoldSlider : MonoBehaviour
{
    private RotateAround m_RotateAround;
    float length;
    Slider m_Slider;
    float maxR = 450f;
    float minR = 90f;
    // Use this for initialization
    void Start()
    {
        m_Slider = this.gameObject.GetComponent<Slider>();
        // Example: 450 - 90 = 360. Update overwrites this value.
        length = maxR - minR;

    }

    private void OnEnable()
    {
        m_RotateAround = GameObject.FindGameObjectWithTag("Shield").GetComponent<RotateAround>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.topState.GetName() == "Loadout")//只有在loadout显示时才能改变UI值
        {
            // Example: radius 500 shows 450, radius 60 shows 90, and radius 200 shows 200.
            length = m_RotateAround.radius;
            if (m_RotateAround.radius > maxR)
            {
                length = maxR;
            }

            if (m_RotateAround.radius < minR)
            {
                length = minR;
            }
            m_Slider.value = length;

        }
    }
}
