/*
 * Starts the MATSDK binding in Awake with the advertiser id, conversion key and package name, then
 * measures a session there and again on each resume.
 */
using UnityEngine;
using MATSDK;

public class MATTUNE : MonoBehaviour {
	
	public string advertiserId;
	
	public string conversionKey;
	
	public string packageName;
	
	void Awake()	{
		
		MATBinding.Init(advertiserId, conversionKey);
		
		MATBinding.SetPackageName(packageName);
		
		MATBinding.MeasureSession();
		
	}
	
	
	void OnApplicationPause(bool pauseStatus) {
		
		if (pauseStatus == false) {
			
			MATBinding.MeasureSession();
			
		}
		
	}
}
