/*
 * A screen orientation paired with four auto-rotation flags, one for each direction: left, right,
 * top and bottom.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
    public interface IDeviceOrientationData
    {
        ScreenOrientation Orientation { get; }
        bool AutoRotateLeft { get; }
        bool AutoRotateRight { get; }
        bool AutoRotateTop { get; }
        bool AutoRotateBottom { get; }
    }
}
