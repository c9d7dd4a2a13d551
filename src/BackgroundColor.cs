/*
 * Cycles the skybox material's _Tint through m_Colors, blending from each color to the next and
 * wrapping at the end of the array.
 */
using UnityEngine;

public class BackgroundColor : MonoBehaviour
{ 
    public Color[] m_Colors;
    private int index;
    private int nextIndex;

    private float startTime;
    private float progress;
    public float speed = 1.0f;

    void Start()
    {
        if (m_Colors.Length > 0)
        {
            nextIndex = (index + 1) % m_Colors.Length;
        }
    }

    void Update()
    {
        // speed is the seconds per blend: with speed 2, one second after startTime gives progress
        // 0.5.
        progress = (Time.time - startTime) / speed;

        if (progress >= 1.0)
        {
            nextIndex = (index + 2) % m_Colors.Length;
            index = (index + 1) % m_Colors.Length;
            startTime = Time.time;
        }
        else
        {
            RenderSettings.skybox.SetColor("_Tint", Color.Lerp(m_Colors[index], m_Colors[nextIndex], progress));
        }
    }
}
