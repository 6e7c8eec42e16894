/*
 * A named device quality level with a maximum pixel density.
 */
namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IDeviceQuality
	{
		string Name { get; set; }

		float MaxPixelDensity { get; set; }
	}
}
