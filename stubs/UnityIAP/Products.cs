// Stand-in for Unity IAP's product catalogue types (UnityEngine.Purchasing): products as the code declares them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType {
        Consumable,
        NonConsumable,
        Subscription
    }

    // Store name to the product's id in that store.
    public class IDs : IEnumerable<KeyValuePair<string, string>> {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) {
            foreach (string store in stores) ids[store] = id;
        }

        internal string IdFor(string store) {
            string id;
            return store != null && ids.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return ids.GetEnumerator();
        }
    }

    public class ProductDefinition {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type) {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string localizedPriceString) {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata) {
            this.definition = definition;
            this.metadata = metadata;
            // Every product is purchasable here; in Unity IAP this flag comes from the store's
            // answer for the product.
            availableToPurchase = true;
        }
    }

    public class ProductCollection {
        readonly Product[] products;

        internal ProductCollection(Product[] products) {
            this.products = products;
        }

        public Product[] all { get { return products; } }

        public Product WithID(string id) {
            foreach (Product product in products) if (product.definition.id == id) return product;
            return null;
        }
    }
}
