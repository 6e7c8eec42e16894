/*
 * A named device form with the maximum edge length it covers.
 */
namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IDeviceFormFactor
	{
		string Name { get; set; }

		float MaxEdgeLength { get; set; }
	}
}
