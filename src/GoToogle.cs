/*
 * Switches the shop between two object groups: outfit items with buying enabled, or equipment
 * upgrades with buying disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoToogle : MonoBehaviour {
	public UILabel shopLabel;
	public List<GameObject> set_a;
	public List<GameObject> set_b;

	
	void Start () {
		EnableSetA();
	}
	
	public void EnableSetA() {
		shopLabel.text = "Customize your outfit";
		for(int i=0;i<set_a.Count;i++) {
			set_a[i].SetActive(true);
		}
		
		for(int i=0;i<set_b.Count;i++) {
			set_b[i].SetActive(false);
		}

		// ShopManager.instance must already be set when Start calls this.
		ShopManager.instance.EnableBuy();
	}
	
	public void EnableSetB() {
		shopLabel.text = "Upgrade your equipment";
		for(int i=0;i<set_b.Count;i++) {
			set_b[i].SetActive(true);
		}
		
		for(int i=0;i<set_a.Count;i++) {
			set_a[i].SetActive(false);
		}

		ShopManager.instance.DisableBuy();
	}
}
