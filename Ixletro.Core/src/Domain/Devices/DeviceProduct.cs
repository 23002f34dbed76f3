/*
 * A product code paired with a name.
 */
namespace Ixletro.Core.Domain.Devices {
    public class DeviceProduct {
        public int ProductCode { get; set; }
        public string Name { get; set; }
    }
}
