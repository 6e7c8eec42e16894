/*
 * Builds orientation snapshots, either from explicit values or from presets that derive the target
 * orientation from the live Screen.orientation. Each restricted preset keeps the current
 * orientation when it already fits the allowed set and otherwise falls back to a default. Applying
 * the result through ScreenService then forces a rotation only when the current orientation is
 * disallowed.
 */
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Core
{
    public class DeviceOrientationDataFactory : IDeviceOrientationDataFactory
    {
        public IDeviceOrientationData Create(ScreenOrientation orientation, bool autorotateLeft, bool autorotateRight,
            bool autorotateTop, bool autorotateBottom)
        {
            return new DeviceOrientationData(orientation, autorotateLeft, autorotateRight, autorotateTop,
                autorotateBottom);
        }

        public IDeviceOrientationData CreateUnrestricted()
        {
            return Create(Screen.orientation, true, true, true, true);
        }

        public IDeviceOrientationData CreateHorizontalOnly()
        {
            // Default target when the screen is in portrait or auto-rotation; only the two
            // landscape sides may then auto-rotate.
            var screenOrientation = ScreenOrientation.LandscapeLeft;
            if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.LandscapeRight ||
                Screen.orientation == ScreenOrientation.Landscape)
            {
                screenOrientation = Screen.orientation;
            }
            return Create(screenOrientation, true, true, false, false);
        }

        public IDeviceOrientationData CreateVerticalOnly()
        {
            // Falls back to upright portrait unless the screen is already in either portrait
            // orientation; only the portrait pair may auto-rotate.
            var screenOrientation = ScreenOrientation.Portrait;
            if (Screen.orientation == ScreenOrientation.Portrait ||
                Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                screenOrientation = Screen.orientation;
            }
            return Create(screenOrientation, false, false, true, true);
        }
    }
}
