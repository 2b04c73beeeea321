/*
 * Makes a lamp flicker by switching its child objects off and on in an endless loop: two quick
 * random blinks, then a pause of one to five seconds.
 */
using UnityEngine;
using System.Collections;

public class BrokenLamp : MonoBehaviour {

// Use this for initialization
void Start ()
{
    StartCoroutine("Blinking");
}

// Update is called once per frame
void Update ()
{

}

IEnumerator Blinking()
{
    while (true)
    {
        // give random moments to blink
        foreach (Transform child in transform)
        {        
            // Only the children are toggled, because deactivating this object itself would stop
            // the coroutine.
            child.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(Random.Range(0, 0.2f));                    
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }                            
        yield return new WaitForSeconds(Random.Range(0, 0.2f));            
        foreach (Transform child in transform)
        {        
            child.gameObject.SetActive(false);
        }    
        yield return new WaitForSeconds(Random.Range(0, 0.2f));                    
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }                            
        // The three short waits add up to at most 0.6 seconds of flicker before this longer pause.
        yield return new WaitForSeconds(Random.Range(1f, 5f));            
    }

}

}
