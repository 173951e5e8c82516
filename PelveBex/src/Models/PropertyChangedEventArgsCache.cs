/*
 * The arguments are built once, when the class is first used. Their names come from nameof, so
 * renaming a ProductModel property renames its argument, while a new property needs its own field
 * added here.
 */
using System.ComponentModel;

namespace PelveBex.Models
{
    /// <summary>
    /// One shared event argument per ProductModel property, so raising a change allocates nothing.
    /// </summary>
    internal static class PropertyChangedEventArgsCache
    {
        public static readonly PropertyChangedEventArgs Id = new PropertyChangedEventArgs(nameof(ProductModel.Id));
        public static readonly PropertyChangedEventArgs Product = new PropertyChangedEventArgs(nameof(ProductModel.Product));
        public static readonly PropertyChangedEventArgs Description = new PropertyChangedEventArgs(nameof(ProductModel.Description));
        public static readonly PropertyChangedEventArgs ImageId = new PropertyChangedEventArgs(nameof(ProductModel.ImageId));
        public static readonly PropertyChangedEventArgs Price = new PropertyChangedEventArgs(nameof(ProductModel.Price));
        public static readonly PropertyChangedEventArgs Stock = new PropertyChangedEventArgs(nameof(ProductModel.Stock));
        /// <summary>
        /// Shared by every ProductModel, so a handler cannot tell which product changed from the
        /// argument; it must use the sender.
        /// </summary>
        public static readonly PropertyChangedEventArgs Qty = new PropertyChangedEventArgs(nameof(ProductModel.Qty));
        public static readonly PropertyChangedEventArgs IsEnabled = new PropertyChangedEventArgs(nameof(ProductModel.IsEnabled));
        public static readonly PropertyChangedEventArgs VendorId = new PropertyChangedEventArgs(nameof(ProductModel.VendorId));
        public static readonly PropertyChangedEventArgs VendorTaxRateId = new PropertyChangedEventArgs(nameof(ProductModel.VendorTaxRateId));
    }
}
