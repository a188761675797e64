// Stand-in for the MAT (TUNE) SDK's MATBinding: every call is written to the log.
using UnityEngine;

namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
			Debug.Log("MATBinding.Init(" + advertiserId + ", " + conversionKey + ")");
		}

		public static void SetPackageName(string packageName)
		{
			Debug.Log("MATBinding.SetPackageName(" + packageName + ")");
		}

		public static void MeasureSession()
		{
			Debug.Log("MATBinding.MeasureSession()");
		}
	}
}
