/*
 * A named size bucket; ScreenService picks the first one, in ascending MaxEdgeLength order, whose
 * limit in inches covers the screen's longer edge.
 */
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
    public class DeviceFormFactor : IDeviceFormFactor
    {
        public string Name { get; set; }

        public float MaxEdgeLength { get; set; }

        public DeviceFormFactor(string name, float maxEdgeLength)
        {
            this.Name = name;
            this.MaxEdgeLength = maxEdgeLength;
        }
    }
}
