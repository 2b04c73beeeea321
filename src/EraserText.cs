/*
 * Whenever the GUIText shows text without a dash, resets it to a single dash half a second later;
 * startCor stops coroutines from overlapping.
 */
using UnityEngine;
using System.Collections;

public class EraserText : MonoBehaviour {

	private bool startCor;

	void Update () 
	{
		if(!GetComponent<GUIText>().text.Contains("-") && !startCor)
		{
			StartCoroutine("EraseCor");
		}
	}

	private IEnumerator EraseCor()
	{
		startCor = true;
		yield return new WaitForSeconds(0.5f);
		GetComponent<GUIText>().text = "-";
		startCor = false;
	}
}
