// Stand-ins for UnityScript's Array, the Google Mobile Ads types that the ad client interfaces name
// (nothing calls their members), and SM_rotateThis, the effect script that turns the loading pinwheel.
using System.Collections.Generic;
using UnityEngine;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get { return items.Count; }
			set
			{
				while (items.Count > value) items.RemoveAt(items.Count - 1);
				while (items.Count < value) items.Add(null);
			}
		}

		public static implicit operator Array(GameObject[] objects)
		{
			Array array = new Array();
			array.items.AddRange(objects);
			return array;
		}
	}
}

namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest { }
}

public class SM_rotateThis : MonoBehaviour
{
	public float degreesPerSecond = 360;
	void Update() { transform.Rotate(0, 0, degreesPerSecond * Time.deltaTime); }
}
