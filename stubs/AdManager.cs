// Stand-in for the ad service behind AdManager.instance.ShowAd(): no network, it only writes one
// line saying an ad was shown.
using UnityEngine;

public class AdManager : MonoBehaviour {
	public static AdManager instance { get; private set; }

	void Awake() {
		instance = this;
	}

	public void ShowAd() {
		System.Console.WriteLine("Ad shown");
	}
}
