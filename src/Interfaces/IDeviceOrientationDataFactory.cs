/*
 * Builds IDeviceOrientationData either from an explicit orientation and auto-rotation flags or
 * from three presets: unrestricted, horizontal-only and vertical-only.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
    public interface IDeviceOrientationDataFactory
    {
        IDeviceOrientationData Create(ScreenOrientation orientation,
            bool autorotateLeft, bool autorotateRight, bool autorotateTop,
            bool autorotateBottom);

        IDeviceOrientationData CreateUnrestricted();
        IDeviceOrientationData CreateHorizontalOnly();
        IDeviceOrientationData CreateVerticalOnly();
    }
}
