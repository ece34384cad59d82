using System;
using UnityEngine;

namespace Fennelia.Utilities
{	
	/// <summary>
	/// Will store a reference that will release the asset by clearing its cached reference.
	/// </summary>
	public class WeakAssetReference<T> : IRefCountedAsset<T>
		where T : class
	{
		public T Value { get; private set; }

		public WeakAssetReference(T value)
		{
			// Null is rejected, so Value stays non-null until Release.
			if(value == null)
			{ throw new ArgumentNullException(nameof(value)); }

			Value = value;
		}

		public void Release()
		{
			// Only this reference is dropped; the object itself is not destroyed.
			Value = null;
		}
	}

	/// <summary>
	/// Will store a reference that will release the asset by destroying it
	/// </summary>
	public class UnityObjectReference<T> : IRefCountedAsset<T>
		where T : UnityEngine.Object
	{
		public T Value { get; private set; }

		public UnityObjectReference(T value)
		{
			if(value == null)
			{ throw new ArgumentNullException(nameof(value)); }

			Value = value;
		}

		public void Release()
		{
			// Unity's overloaded null check treats an already destroyed object as null, so Destroy
			// is skipped for it.
			if (Value != null)
			{
				GameObject.Destroy(Value);
				Value = null;
			}
		}
	}
}
