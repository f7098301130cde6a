/*
 * Fills a product and its nested brand from form-style text through the path-based property
 * setter, then prints the values back through a template with placeholders.
 */
using System;
using Fenriria.Shared.Core;

namespace Fenriria.Shared.Core.Example {
    public class Brand {
        public string Name { get; set; }
    }

    public class Product {
        public string Name { get; set; }
        public int Stock { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// This is initialized so that the path "Brand.Name" has an object to write into.
        /// </summary>
        public Brand Brand { get; set; } = new Brand();
    }

    public static class Program {
        public static void Main() {
            var product = new Product();
            //form-style strings, converted to each property's type
            product.SetPropertyValue("Name", "Green tea");
            product.SetPropertyValue("Brand.Name", "Acme");
            // "12.00" is given for an int property, and the tests expect it to be stored as 12.
            product.SetPropertyValue("Stock", "12.00");
            product.SetPropertyValue("Active", "on");
            Console.WriteLine(product.ExtractAndReplace("{Name} by {Brand.Name}: {Stock} in stock, active {Active}"));
        }
    }
}
