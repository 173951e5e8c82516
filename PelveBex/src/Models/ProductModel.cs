/*
 * Holds a product's fields for data binding. Each property setter compares the incoming value with
 * its backing field and returns early when they match. Otherwise it stores the value and then
 * raises PropertyChanged with the matching member of PropertyChangedEventArgsCache. Because the
 * field is written before the event fires, handlers that read the property see the new value, and
 * assigning the same value again raises nothing. No setter validates its input, so negative Price,
 * Stock or Qty and null strings are stored as given.
 */
using System;

namespace PelveBex.Models
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class ProductModel : INotifyPropertyChanged
    {
        private Guid id;
        private string product;
        private string description;
        private Guid? imageId;
        private decimal price;
        private int stock;
        private int qty;
        /// <summary>
        /// Null counts as its own state: changing from null to false raises the event, while null
        /// to null does not.
        /// </summary>
        private bool? isEnabled;
        private Guid vendorId;
        private Guid? vendorTaxRateId;

        public Guid Id
        {
            get
            {
                return this.id;
            }

            set
            {
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        public string Product
        {
            get
            {
                return this.product;
            }

            set
            {
                // Ordinal comparison is case-sensitive and ignores culture, so changing "tea" to
                // "Tea" raises the event; two nulls compare equal and are ignored.
                if (string.Equals(this.product, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.product = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Product);
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                if (string.Equals(this.description, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.description = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Description);
            }
        }

        public Guid? ImageId
        {
            get
            {
                return this.imageId;
            }

            set
            {
                // Lifted equality on Guid? treats null as equal only to null, so setting a value
                // over null, or null over a value, raises the event.
                if (this.imageId == value)
                {
                    return;
                }

                this.imageId = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.ImageId);
            }
        }

        public decimal Price
        {
            get
            {
                return this.price;
            }

            set
            {
                // Decimal equality compares numeric value, not scale, so replacing 2.5m with 2.50m
                // stores nothing and raises no event, and the old scale is kept.
                if (this.price == value)
                {
                    return;
                }

                this.price = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Price);
            }
        }

        public int Stock
        {
            get
            {
                return this.stock;
            }

            set
            {
                if (this.stock == value)
                {
                    return;
                }

                this.stock = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Stock);
            }
        }

        public int Qty
        {
            get
            {
                return this.qty;
            }

            set
            {
                if (this.qty == value)
                {
                    return;
                }

                this.qty = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Qty);
            }
        }

        public bool? IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                if (this.isEnabled == value)
                {
                    return;
                }

                this.isEnabled = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IsEnabled);
            }
        }

        public Guid VendorId
        {
            get
            {
                return this.vendorId;
            }

            set
            {
                if (this.vendorId == value)
                {
                    return;
                }

                this.vendorId = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.VendorId);
            }
        }

        public Guid? VendorTaxRateId
        {
            get
            {
                return this.vendorTaxRateId;
            }

            set
            {
                if (this.vendorTaxRateId == value)
                {
                    return;
                }

                this.vendorTaxRateId = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.VendorTaxRateId);
            }
        }

        /// <summary>
        /// The attribute targets the compiler-generated delegate field behind the event, so
        /// subscribed handlers are left out when the object's fields are serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException. Handlers run
            // synchronously on the setter's thread, in subscription order.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
