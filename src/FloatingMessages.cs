/*
 * Moves a white text message upward while it fades, and destroys it after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FloatingMessages : MonoBehaviour
{
    public float speed = 100;

    public float lifeTime = 2;
    
    private RectTransform myRectTransform;

    private Text myText;

    private float alpha = 1;

	// Use this for initialization
	IEnumerator Start ()
    {
        myRectTransform = GetComponent<RectTransform>();
        myText = GetComponent<Text>();
        // The message starts from the centre of the parent it was attached to.
        myRectTransform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);       
    }
	
	// Update is called once per frame
	void Update ()
    {
        myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x,
                                        myRectTransform.localPosition.y + Time.deltaTime * speed,
                                        myRectTransform.localPosition.z);

        // Alpha falls by one per second, so with the defaults the text is invisible after one
        // second but the object lives for two.
        alpha -= Time.deltaTime;
        myText.color = new Color(1,
                                          1,
                                          1,
                                          alpha);        
    }
}
