/*
 * Screen metrics and device classification: physical size in inches, DPI, PPI and pixel density;
 * registered form factors and quality levels from which the device's form and quality are
 * returned; orientation settings, with an overload that takes a completion callback; and events
 * for aspect-ratio and screen-size changes.
 */
using System;
using CYDAVIK.UIServices.V1.Events;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IScreenService
	{
		event AspectRatioChangedHandler AspectRatioChanged;
		event ScreenSizeChangedHandler ScreenSizeChanged;
		Vector2 GetScreenSizeInInches();
		float GetDotsPerInch();
		float GetPixelsPerInch();
		float GetPixelDensity();

		void AddDeviceForm(IDeviceFormFactor deviceFormFactor);
		void AddDeviceQuality(IDeviceQuality deviceQuality);
		IDeviceFormFactor GetDeviceForm();
		IDeviceQuality GetDeviceQuality();
		IDeviceOrientationData GetDeviceOrientationData();
		void SetDeviceOrientationData(IDeviceOrientationData deviceOrientationData);

		void SetDeviceOrientationData(IDeviceOrientationData deviceOrientationData,
			Action onComplete = null);
	}
}
