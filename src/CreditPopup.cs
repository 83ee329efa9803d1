/*
 * Shop-less popup whose behaviour comes entirely from BasePopup.
 */
using UnityEngine;

public class CreditPopup : BasePopup {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
