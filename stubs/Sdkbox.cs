// Stand-in for the Sdkbox IAP plug-in: no store, so every purchase goes unpaid to the listener's
// onFailure. Only a test's own markPaid call can make one succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdkbox
{
	public class Product
	{
		public string id, name, price;
	}

	public class IAP : MonoBehaviour
	{
		// The listener, wired in the scene as the editor's inspector would.
		public Action<Product> onSuccess;
		public Action<Product, string> onFailure;
		readonly Dictionary<string, Product> paid = new Dictionary<string, Product>();

		public void purchase(string name)
		{
			if (paid.Remove(name, out var product))
				onSuccess(product);
			else
				onFailure(new Product { id = name, name = name }, "payment not made");
		}

		// For tests only: the next purchase of this product is paid.
		public void markPaid(Product product)
		{
			paid[product.name] = product;
		}
	}
}
