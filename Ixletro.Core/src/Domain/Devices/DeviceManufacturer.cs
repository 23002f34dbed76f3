/*
 * A vendor code and name with a list of products; Products starts as null.
 */
using System.Collections.Generic;

namespace Ixletro.Core.Domain.Devices {
    public class DeviceManufacturer {
        public int VendorCode { get; set; }
        public string Name { get; set; }
        public IList<DeviceProduct> Products { get; set; }
    }
}
