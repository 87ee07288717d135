using UnityEngine;

/// <summary>
/// The line from the selected base's gate to the point being dragged to.
/// </summary>
public class MovePath : MonoBehaviour
{
    public static MovePath singleton;

    public LineRenderer _Line;

    Vector3 gate_position;
    Vector3 gate_forward;
    bool activated;

    void Awake()
    {
        singleton = this;
        HidePath();
    }

    public void SetSource(Vector3 gate, Vector3 base_pos, Vector3 forward)
    {
        gate_position = gate;
        gate_forward = forward;
        activated = false;
    }

    /// <summary>
    /// Leaves the gate straight ahead for one unit, then turns to the target.
    /// </summary>
    public void UpdatePath(Vector3 target)
    {
        _Line.SetVertexCount(3);
        _Line.SetPosition(0, gate_position);
        _Line.SetPosition(1, gate_position + gate_forward);
        _Line.SetPosition(2, target);
        _Line.enabled = true;

        if (activated)
            return;
        activated = true;
        if (Game.onPathActivated != null)
            Game.onPathActivated();
    }

    public void HidePath()
    {
        _Line.enabled = false;
    }
}
