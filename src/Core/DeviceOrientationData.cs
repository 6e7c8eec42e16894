/*
 * Holds a target screen orientation plus which orientations auto-rotation may use, and is
 * read-only after construction. ScreenService maps Left and Right to the two landscape sides, Top
 * to portrait and Bottom to upside-down portrait when it writes the Screen.autorotateTo flags.
 */
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Core
{
    public class DeviceOrientationData : IDeviceOrientationData
    {
        public ScreenOrientation Orientation { get; private set; }
        public bool AutoRotateLeft { get; private set; }
        public bool AutoRotateRight { get; private set; }
        public bool AutoRotateTop { get; private set; }
        public bool AutoRotateBottom { get; private set; }

        public DeviceOrientationData(ScreenOrientation orientation, bool autorotateLeft, bool autorotateRight,
            bool autorotateTop, bool autorotateBottom)
        {
            Orientation = orientation;
            AutoRotateLeft = autorotateLeft;
            AutoRotateRight = autorotateRight;
            AutoRotateTop = autorotateTop;
            AutoRotateBottom = autorotateBottom;
        }
    }
}
