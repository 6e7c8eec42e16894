/*
 * Checks how ScreenService reads the engine's screen, which the tests set directly. It turns
 * resolution and dpi into a size in inches, places that size and dpi into the registered form
 * factors and qualities, turns the screen over coroutine frames when orientation rules change, and
 * raises events when the screen changes between frames. The constructor first sets a 1920x1080, 96
 * dpi LandscapeLeft screen and then builds the service, so every test starts from that shape. Each
 * PlayerLoop.Step advances one frame of the coroutines that the service runs.
 */
using System.Collections.Generic;
using CYDAVIK.CoroutineServices.V1.Core;
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;
using Xunit;

namespace UIServices.Tests
{
    public class ScreenTests : SceneTest
    {
        readonly ScreenService _screen;
        /// <summary>
        /// Kept as a field so that tests build the orientation data they pass to the service with
        /// the same factory the service was given.
        /// </summary>
        readonly DeviceOrientationDataFactory _orientations = new DeviceOrientationDataFactory();

        public ScreenTests()
        {
            // Runs before the service is built; the orientation tests count on starting from
            // landscape at 1920 wide.
            SetScreen(1920, 1080, 96f, ScreenOrientation.LandscapeLeft);
            _screen = new ScreenService(new GameObject("Coroutines").AddComponent<CoroutineService>(), _orientations);
            // Form factors are given in inches, and quality thresholds follow below; the tests
            // expect the smallest form that fits, or the largest one when none fits.
            _screen.AddDeviceForm(new DeviceFormFactor(DeviceFormNames.Tablet, 13f));
            _screen.AddDeviceForm(new DeviceFormFactor(DeviceFormNames.Phone, 7f));
            _screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.HD, 0.1f));
            _screen.AddDeviceQuality(new DeviceQuality(DeviceQualityNames.SD, 0.05f));
        }

        /// <summary>
        /// Writes the engine's shared Screen, which is why the assembly runs its tests one at a
        /// time.
        /// </summary>
        static void SetScreen(int width, int height, float dpi, ScreenOrientation orientation)
        {
            Screen.SetResolution(width, height, true);
            Screen.dpi = dpi;
            Screen.orientation = orientation;
        }

        [Fact]
        public void MetricsBucketTheScreenIntoAFormAndAQuality()
        {
            // Traced: 1080/440 ≈ 2.45 by 1920/440 ≈ 4.36 inches is a Phone with SD quality; at 200
            // dpi the screen becomes 5.4 by 9.6 inches, a Tablet with HD quality.
            SetScreen(1080, 1920, 440f, ScreenOrientation.Portrait);

            Assert.Equal(1080f / 440f, _screen.GetScreenSizeInInches().x, 4);
            Assert.Equal(1920f / 440f, _screen.GetScreenSizeInInches().y, 4);
            Assert.Equal(440f, _screen.GetDotsPerInch());
            Assert.Equal(DeviceFormNames.Phone, _screen.GetDeviceForm().Name);
            Assert.Equal(DeviceQualityNames.SD, _screen.GetDeviceQuality().Name);
            Screen.dpi = 200f;
            Assert.Equal(DeviceFormNames.Tablet, _screen.GetDeviceForm().Name);
            Assert.Equal(DeviceQualityNames.HD, _screen.GetDeviceQuality().Name);
        }

        [Fact]
        public void ADpiBelow72CountsAs72AndAScreenLargerThanEveryFormFallsBackToTheLargest()
        {
            // A dpi of zero, as some devices report, is raised to 72, giving 1920/72 ≈ 26.7 inches
            // wide, beyond the 13-inch Tablet, so the largest form is used.
            Screen.dpi = 0f;

            Assert.Equal(72f, _screen.GetDotsPerInch());
            Assert.Equal(1920f / 72f, _screen.GetScreenSizeInInches().x, 4);
            Assert.Equal(DeviceFormNames.Tablet, _screen.GetDeviceForm().Name);
        }

        [Fact]
        public void RestrictingToVerticalTurnsTheScreenThenCompletes()
        {
            bool completed = false;
            _screen.SetDeviceOrientationData(_orientations.CreateVerticalOnly(), () => completed = true);
            // After two frames the screen is already 1080 wide but the callback has not run; it
            // runs only on the third frame.
            PlayerLoop.Step();
            PlayerLoop.Step();

            Assert.False(completed);
            Assert.Equal(1080, Screen.width);
            PlayerLoop.Step();
            Assert.True(completed);
            var data = _screen.GetDeviceOrientationData();
            Assert.Equal(ScreenOrientation.Portrait, data.Orientation);
            Assert.False(data.AutoRotateLeft || data.AutoRotateRight);
            Assert.True(data.AutoRotateTop && data.AutoRotateBottom);
        }

        [Fact]
        public void TurningToTheOtherLandscapeSideCompletesThoughTheShapeStays()
        {
            bool completed = false;
            // LandscapeLeft is no longer allowed, so the screen turns to LandscapeRight even
            // though the width stays 1920, and completion comes within two frames.
            _screen.SetDeviceOrientationData(_orientations.Create(ScreenOrientation.LandscapeRight, false, true, false, false), () => completed = true);
            PlayerLoop.Step();
            PlayerLoop.Step();

            Assert.True(completed);
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
            Assert.Equal(1920, Screen.width);
        }

        [Fact]
        public void AnOrientationStillAllowedCompletesAtOnceWithoutTurning()
        {
            bool completed = false;
            // The current LandscapeLeft still fits the new rules, so the callback runs
            // synchronously, before any frame, and the only effect is that portrait autorotation
            // is switched off.
            _screen.SetDeviceOrientationData(_orientations.CreateHorizontalOnly(), () => completed = true);

            Assert.True(completed);
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.Equal(1920, Screen.width);
            Assert.False(Screen.autorotateToPortrait);
        }

        [Fact]
        public void ChangesBetweenFramesRaiseTheirEvents()
        {
            var fired = new List<string>();
            _screen.AspectRatioChanged += (sender, e) => fired.Add("aspect");
            _screen.ScreenSizeChanged += (sender, e) => fired.Add("size");

            // A frame with no change raises nothing.
            PlayerLoop.Step();
            Assert.Empty(fired);
            // 1280x720 keeps the 16:9 ratio of 1920x1080, so only the size event fires; 1280x1024
            // changes the ratio as well, and the aspect event is raised before the size event.
            Screen.SetResolution(1280, 720, true);
            PlayerLoop.Step();
            Assert.Equal(new[] { "size" }, fired);
            Screen.SetResolution(1280, 1024, true);
            PlayerLoop.Step();
            Assert.Equal(new[] { "size", "aspect", "size" }, fired);
        }
    }
}
