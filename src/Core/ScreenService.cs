/*
 * Reports screen size, density and orientation, and raises events when the screen changes. A
 * coroutine started in the constructor samples Screen each frame and compares it with the width,
 * height and ratio stored on the previous frame. Form-factor and quality buckets are kept sorted
 * by their limit, so lookups return the first that fits, and a default bucket is added when none
 * was registered. Orientation changes run as a coroutine that sets the auto-rotation flags and
 * forces the target orientation if the current one is disallowed. It then waits for the screen to
 * take the new shape and calls an optional callback.
 */
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;
using CYDAVIK.CoroutineServices.V1.Interfaces;
using CYDAVIK.CoroutineServices.V1.Core;

namespace CYDAVIK.UIServices.V1.Core
{
    public class ScreenService : IScreenService
    {
        public event AspectRatioChangedHandler AspectRatioChanged;
        public event ScreenSizeChangedHandler ScreenSizeChanged;

        /// <summary>
        /// Frames ReorientScreen waits after restoring auto-rotation before it calls onComplete.
        /// </summary>
        private const int _numFramesToWait = 2;

        /// <summary>
        /// Stays false until the first sample is stored, so the first pass only records values and
        /// never raises events.
        /// </summary>
        private bool _didInitialReading = false;
        private float _aspectRatio;
        private int _lastScreenWidth;
        private int _lastScreenHeight;

        private readonly ICoroutineService _coroutineService;
        private IDeviceOrientationDataFactory _deviceOrientationDataFactory;

        public ScreenService(ICoroutineService coroutineService, IDeviceOrientationDataFactory deviceOrientationDataFactory)
        {   
            this._coroutineService = coroutineService;
            this._deviceOrientationDataFactory = deviceOrientationDataFactory;
            // Monitoring starts at construction. The list fields declared below are already set at
            // this point, because C# runs field initializers before the constructor body.
            this._coroutineService.RunCoroutine(this.CheckScreenAspectRatioCoroutine(), Segment.DeltaTime);
        }

        private List<IDeviceFormFactor> _deviceFormFactors = new List<IDeviceFormFactor>();
        private List<IDeviceQuality> _deviceQualities = new List<IDeviceQuality>();

        /// <summary>
        /// The coroutine that monitors for updates to the aspect ratio.
        /// </summary>
        private IEnumerator<float> CheckScreenAspectRatioCoroutine() {
            // One sample per frame until play stops; each iteration yields once.
            while (Application.isPlaying) {
                // The float cast avoids integer division: 1080x1920 gives 0.5625, where int
                // division would give 0.
                float aspectRatio = (float)Screen.width / Screen.height;
                if (_didInitialReading){
                    if (aspectRatio != this._aspectRatio) {
                        if (this.AspectRatioChanged != null) {
                            this.AspectRatioChanged(this, new AspectRatioChangedEventArgs());
                        }
                    }
                    // Size is checked separately from ratio: going from 1080x1920 to 2160x3840
                    // raises only ScreenSizeChanged, while rotating to 1920x1080 raises both
                    // events.
                    if (Screen.width != this._lastScreenWidth || Screen.height != this._lastScreenHeight) {
                        if (this.ScreenSizeChanged != null) {
                            this.ScreenSizeChanged(this, new ScreenSizeChangedEventArgs());
                        }
                    }
                }
                // Stored on every frame, including the first, so each comparison is against the
                // immediately preceding frame.
                this._aspectRatio = aspectRatio;
                this._lastScreenWidth = Screen.width;
                this._lastScreenHeight = Screen.height;
                this._didInitialReading = true;
                yield return 0f;
            }
        }

        public Vector2 GetScreenSizeInInches()
        {
            float dotsPerInch = this.GetDotsPerInch();
            // For example, 1080x1920 at 400 dpi gives 2.7 by 4.8 inches; with an unreported dpi
            // the 72 floor applies instead.
            float width = Screen.width / dotsPerInch;
            float height = Screen.height / dotsPerInch;
            return new Vector2(width, height);
        }

        public void AddDeviceForm(IDeviceFormFactor deviceFormFactor)
        {
            _deviceFormFactors.Add(deviceFormFactor);
            // Re-sorted ascending after each add, so the lookup's first match is the smallest
            // bucket that fits. OrderBy is stable, so equal limits keep their insertion order.
            _deviceFormFactors = _deviceFormFactors.OrderBy((x) => x.MaxEdgeLength).ToList();
        }

        public IDeviceFormFactor GetDeviceForm()
        {
            if (_deviceFormFactors.Count == 0)
            {
                // An infinite limit makes the fallback bucket match any screen when it is the only
                // one.
                AddDeviceForm(new DeviceFormFactor("default", float.PositiveInfinity));
            }

            // For our formfactor bucketing, use the larger of the two edges.
            Vector2 screenSize = this.GetScreenSizeInInches();
            float edgeLength = Mathf.Max(screenSize.x, screenSize.y);
            for (int i = 0; i < _deviceFormFactors.Count; ++i)
            {
                // With buckets of 7 and 12 inches, a 4.8-inch longer edge matches the 7 bucket
                // first.
                if (edgeLength <= _deviceFormFactors[i].MaxEdgeLength)
                {
                    return _deviceFormFactors[i];
                }
            }
            // Reached only when the screen exceeds every limit; it returns the largest bucket.
            return _deviceFormFactors[_deviceFormFactors.Count - 1];
        }

       

        public float GetPixelsPerInch()
        {
            float horizontalPixelsSquared = Screen.width * Screen.width;
            float verticalPixelsSquared = Screen.height * Screen.height;
            float hypotenuseLengthInPixels = Mathf.Sqrt(horizontalPixelsSquared + verticalPixelsSquared);
            float dotsPerInch = this.GetDotsPerInch();
            // The diagonal in pixels divided by dots per inch: 1080x1920 has a diagonal of about
            // 2202.9 px, which at 400 dpi gives about 5.51.
            return hypotenuseLengthInPixels / dotsPerInch;
        }

        /// <summary>
        /// Returns the number of pixels per inch of the screen. This figure can be inaccurate on some devices, because
        /// unity's Screen.dpi will return something to the tune of 0dpi or -1dpi if it cannot find a valid dpi. For this reason
        /// we assume the minimum dpi to be 72dpi.
        /// </summary>
        public float GetDotsPerInch() 
        {
            // Screen.dpi can report 0 or less when unknown, so 72 is used as the floor.
            return Mathf.Max(72, Screen.dpi);
        }

        public float GetPixelDensity()
        {
            float pixelsPerInch = this.GetPixelsPerInch();
            float dotsPerInch = this.GetDotsPerInch();
            // Divides by dpi a second time: 5.51 / 400 is about 0.0138 for the 1080x1920, 400 dpi
            // example.
            return pixelsPerInch / dotsPerInch;
        }

        public void AddDeviceQuality(IDeviceQuality deviceQuality)
        {
            _deviceQualities.Add(deviceQuality);
            // Kept sorted ascending by MaxPixelDensity for the same first-fit lookup as form
            // factors.
            _deviceQualities = _deviceQualities.OrderBy((x) => x.MaxPixelDensity).ToList();
        }

        public IDeviceQuality GetDeviceQuality()
        {
            if (_deviceQualities.Count == 0)
            {
                // The default quality tops out at density 1, and the fallback below also returns
                // it for any higher density.
                AddDeviceQuality(new DeviceQuality(DeviceQualityNames.SD, 1));
            }
            float pixelDensity = this.GetPixelDensity();
            for (int i = 0; i < _deviceQualities.Count; ++i)
            {
                // First bucket whose limit is at least the density; a density of 0.0138 picks the
                // SD default.
                if (pixelDensity <= _deviceQualities[i].MaxPixelDensity)
                {
                    return _deviceQualities[i];
                }
            }
            // Reached only when the density exceeds every limit; it returns the highest-limit
            // bucket.
            return _deviceQualities[_deviceQualities.Count - 1];
        }

        public void SetDeviceOrientationData(IDeviceOrientationData deviceOrientationData) {
            // A one-argument call binds to this overload, because C# prefers candidates that need
            // no omitted optional parameters.
            this.SetDeviceOrientationData(deviceOrientationData, null);
        }
        
        public void SetDeviceOrientationData(IDeviceOrientationData deviceOrientationData, System.Action onComplete = null) {
            // Runs as a coroutine so the reorientation can span frames; onComplete fires at the
            // end, not when this method returns.
            this._coroutineService.RunCoroutine(this.ReorientScreen(deviceOrientationData, onComplete));
        }

        private IEnumerator<float> ReorientScreen(IDeviceOrientationData deviceOrientationData, System.Action onComplete) {
            // The flags are written first, so they apply in both the fast path and the
            // forced-rotation path.
            Screen.autorotateToLandscapeLeft = deviceOrientationData.AutoRotateLeft;
            Screen.autorotateToLandscapeRight = deviceOrientationData.AutoRotateRight;
            Screen.autorotateToPortrait = deviceOrientationData.AutoRotateTop;
            Screen.autorotateToPortraitUpsideDown = deviceOrientationData.AutoRotateBottom;

            // Auto-rotation is re-enabled afterwards only if at least one direction is allowed;
            // with none allowed, the forced orientation stays fixed.
            bool shouldAutoRotate = deviceOrientationData.AutoRotateLeft || deviceOrientationData.AutoRotateRight || deviceOrientationData.AutoRotateTop || deviceOrientationData.AutoRotateBottom;

            // If the current orientation is still allowed, auto-rotation can do the work.
            if (!this.NeedsReorient(deviceOrientationData)) {
                // Fast path: the current orientation is allowed, so nothing is forced and the
                // callback fires in the same step.
                if (shouldAutoRotate) {
                    Screen.orientation = ScreenOrientation.AutoRotation;
                }
                if (onComplete != null) {
                    onComplete();
                }
                yield break;
            }

            // Both values start as the same shape label; currentOrientation is then updated by
            // polling until the shape flips.
            ScreenOrientation oldOrientation = this.GetNormalizedOrientation(Screen.width, Screen.height);
            ScreenOrientation currentOrientation = this.GetNormalizedOrientation(Screen.width, Screen.height);
            // Forcing a fixed orientation makes the device leave a now-disallowed orientation.
            Screen.orientation = deviceOrientationData.Orientation;
            // Turning to the other side of the same shape leaves width and height as they are.
            bool keepsShape = oldOrientation == ScreenOrientation.Portrait
                ? deviceOrientationData.Orientation == ScreenOrientation.Portrait || deviceOrientationData.Orientation == ScreenOrientation.PortraitUpsideDown
                : deviceOrientationData.Orientation == ScreenOrientation.LandscapeLeft || deviceOrientationData.Orientation == ScreenOrientation.LandscapeRight;
            // For example, a 1080x1920 portrait screen with target LandscapeLeft does not keep its
            // shape, so the code waits until width is at least height.
            if (Screen.width != Screen.height && !keepsShape) {
                // On a non-square screen, wait for the screen size to reflect the new orientation.
                while (oldOrientation == currentOrientation) {
                    // Yields, then re-reads the screen size to see whether the new shape has taken
                    // effect.
                    yield return this._coroutineService.WaitForSeconds(0);
                    currentOrientation = this.GetNormalizedOrientation(Screen.width, Screen.height);
                }
            }
            
            // Auto-rotation is restored only after the forced orientation has taken effect, so it
            // cannot pull the screen back first.
            if (shouldAutoRotate) {
                Screen.orientation = ScreenOrientation.AutoRotation;
            }

            // Allow a few frames for autorotation to complete.
            for (int i = 0; i < _numFramesToWait; i++) {
                // Each of the _numFramesToWait iterations yields once before the callback.
                yield return this._coroutineService.WaitForSeconds(0);
            }
            if (onComplete != null) {
                onComplete();
            }
        }

        /// <summary>
        /// Check if the desired orientation works in the current restricted orientation. If not, we have to handle for this.
        /// </summary>
        /// <param name="deviceOrientationData">Device orientation data.</param>
        private bool NeedsReorient(IDeviceOrientationData deviceOrientationData) {
            // Orientations with no case, such as AutoRotation, fall through and are treated as not
            // needing a reorient.
            switch (Screen.orientation) {
            case ScreenOrientation.LandscapeLeft:
                if (!deviceOrientationData.AutoRotateLeft) {
                    return true;
                }
                break;
            case ScreenOrientation.LandscapeRight:
                if (!deviceOrientationData.AutoRotateRight) {
                    return true;
                }
                break;
            case ScreenOrientation.Portrait:
                if (!deviceOrientationData.AutoRotateTop) {
                    return true;
                }
                break;
            case ScreenOrientation.PortraitUpsideDown:
                if (!deviceOrientationData.AutoRotateBottom) {
                    return true;
                }
                break;
            }
            return false;
        }

        private ScreenOrientation GetNormalizedOrientation(int width, int height) {
            // Only a shape label: square screens count as landscape, and the landscape side is not
            // distinguished.
            if (width >= height) {
                return ScreenOrientation.LandscapeLeft;
            } else {
                return ScreenOrientation.Portrait;
            }
        }

        public IDeviceOrientationData GetDeviceOrientationData() {
            // Reads the live Screen state, so the result reflects whatever ReorientScreen or the
            // device last set.
            return this._deviceOrientationDataFactory.Create(Screen.orientation, Screen.autorotateToLandscapeLeft, Screen.autorotateToLandscapeRight,
                Screen.autorotateToPortrait, Screen.autorotateToPortraitUpsideDown);
        }
    }
}
