using System;

namespace DeviceKit.Common
{
    public static class ProductIDExtensions
    {
        /// <summary>
        /// USB product id to ProductID, unknown ids to ProductID.Unknown
        /// </summary>
        public static ProductID ConvertToProductID(this int productId)
        {
            return Enum.IsDefined(typeof(ProductID), productId) ? (ProductID)productId : ProductID.Unknown;
        }
    }
}
