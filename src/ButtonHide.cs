/*
 * Keeps the ButtonGeneric on this object disabled from Awake until hideTime seconds after Start,
 * then enables it again.
 */
using UnityEngine;

public class ButtonHide : MonoBehaviour {

	public float hideTime = 1;

	void Awake()
	{
		if(GetComponent<ButtonGeneric>())
			GetComponent<ButtonGeneric>().enabled = false;
	}

	// Use this for initialization
	void Start () 
	{
		Invoke("UnhideButton", hideTime);
	}
	
	void UnhideButton()
	{
		if(GetComponent<ButtonGeneric>())
			GetComponent<ButtonGeneric>().enabled = true;
	}

}
