/*
 * Serializable pair of a store product ID and its purchasing type.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Newtonsoft.Json;

[Serializable]
public class IAPPackage
{
	public string productId; 
	public ProductType type; 
}
