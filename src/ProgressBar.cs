using UnityEngine;

/// <summary>
/// One troop bar segment, drawn with the BorderedGUI on the same object: from _ValueStart to
/// _ValueEnd as a share of _Maximum across the x bounds.
/// </summary>
[RequireComponent(typeof(BorderedGUI))]
public class ProgressBar : MonoBehaviour
{
    public float _Maximum;
    public float _ValueStart;
    public float _ValueEnd;

    float min_x;
    float max_x;
    BorderedGUI gui;

    public Color Color
    {
        get
        {
            return renderer.material.color;
        }
        set
        {
            renderer.material.color = value;
        }
    }

    void Awake()
    {
        gui = GetComponent<BorderedGUI>();
    }

    public void SetBounds(float min, float max)
    {
        min_x = min;
        max_x = max;
    }

    /// <summary>
    /// E.g. bounds -4..4 and maximum 40: start 10 and end 40 lay the bar from -2 to 4.
    /// </summary>
    public void UpdateBar()
    {
        float width = max_x - min_x;
        gui.Pozycja.x = min_x + width * _ValueStart / _Maximum;
        gui.Wymiary.x = width * (_ValueEnd - _ValueStart) / _Maximum;
        gui.UpdateSize();
    }
}
