/*
 * Holds a copy of a store product's details. Cast copies each field from a GoogleProductTemplate
 * into a new object, so later changes to either do not affect the other.
 */
using UnityEngine;

namespace AlleTro {
	public class ProductTemplate {
		public string SKU;
		public float price;
		public string title;
		public string description;
		public long priceAmountMicros;
		public string priceCurrencyCode;
		public string originalJson;
		
		/// <summary>
		/// Dereferences its argument, so callers such as Bridge.GetProductById check for null
		/// first.
		/// </summary>
		public static ProductTemplate Cast(GoogleProductTemplate androidProduct){
			ProductTemplate product = new ProductTemplate ();
			product.SKU = androidProduct.SKU;
			product.price = androidProduct.price;
			product.title = androidProduct.title;
			product.description = androidProduct.description;
			product.priceAmountMicros = androidProduct.priceAmountMicros;
			product.priceCurrencyCode = androidProduct.priceCurrencyCode;
			product.originalJson = androidProduct.originalJson;
			return product;
		}
	}
}
