using System;
using UnityEngine;

namespace PigeonCoopToolkit.Utillities
{
	/// <summary>
	/// Ranges are used for giving ranges to randomly chosen values.
	/// </summary>
	[System.Serializable]
	public class Range
	{
		public float Min;
		public float Max;

		/// <summary>
		/// Inclusive at both ends; false for every value when Min exceeds Max.
		/// </summary>
		public bool WithinRange(float value)
		{
			return Min <= value && Max >= value;
		}
	}

}
