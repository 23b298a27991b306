using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// Stand-in for the game's camera rig: nothing is rendered; it keeps the mode, the boundary and the
/// current camera's settings.
/// </summary>
public class CameraManager : GlobalMonoSingleton<CameraManager>
{
    public enum CAMERA_MODE
    {
        BOSS,
    }

    public CAMERA_MODE _Mode;

    public GameCamera currentGameCamera;

    public float _XMin, _XMax, _ZMin, _ZMax;

    public void Init(CAMERA_MODE mode)
    {
        _Mode = mode;
        if (null == currentGameCamera)
        {
            currentGameCamera = UnityUtils.AddComponentAsChild<GameCamera>("GameCamera", _CachedGameObject);
        }
    }

    public void SetCameraBoundary(float xMin, float xMax, float zMin, float zMax)
    {
        _XMin = xMin;
        _XMax = xMax;
        _ZMin = zMin;
        _ZMax = zMax;
    }
}
