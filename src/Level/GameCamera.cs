using UnityEngine;

/// <summary>
/// Stand-in for the game's camera: nothing is rendered; it keeps its settings and the target it follows.
/// </summary>
public class GameCamera : MonoExtension
{
    public float angel;
    public float distance;
    public Vector3 lookdir;
    public Vector3 AreaPos;
    public float _Fov;
    public bool _ZoomedIn;
    public Transform _Target;

    public void Reset()
    {
        _Target = null;
        _ZoomedIn = false;
    }

    public void SetFov(float fov)
    {
        _Fov = fov;
    }

    public void SetTarget(Transform target)
    {
        _Target = target;
    }

    public void ZoomIn()
    {
        _ZoomedIn = true;
    }
}
