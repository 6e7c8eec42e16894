using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
    /// <summary>
    /// Defines the characteristics of a quality class of device.
    /// </summary>
    public class DeviceQuality : IDeviceQuality
    {                
        public string Name { get; set; }
        public float MaxPixelDensity { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="name">
        /// A <see cref="System.String"/>. The (unique) name of the quality class.
        /// </param>
        /// <param name="maxPixelDensity">
        /// A <see cref="System.Single"/>. The maximum pixel density for this quality class.
        /// </param>
        public DeviceQuality(string name, float maxPixelDensity)
        {
            this.Name = name;
            this.MaxPixelDensity = maxPixelDensity;
        }
    }
}
