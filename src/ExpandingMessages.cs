/*
 * Animates a text message that grows and fades from the centre of its parent, then destroys itself
 * after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExpandingMessages : MonoBehaviour
{
    public float speed = 100;

    public float lifeTime = 2;

    private RectTransform myRectTransform;

    private Text myText;

    private float alpha = 1;

    public Color color;

    // Use this for initialization
    IEnumerator Start ()
    {
        myRectTransform = GetComponent<RectTransform>();
        myText = GetComponent<Text>();
        // Resetting the position centres the message after GUIController has parented it.
        myRectTransform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);       
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Each axis grows by speed per second, so with the default of 100 the scale is about 101
        // after one second.
        myRectTransform.localScale = new Vector3(myRectTransform.localScale.x + Time.deltaTime * speed, 
                                          myRectTransform.localScale.y + Time.deltaTime * speed, 
                                          myRectTransform.localScale.z + Time.deltaTime * speed);

        // Alpha falls by half per second, reaching about zero at the default two-second lifetime.
        alpha -= Time.deltaTime * 0.5f;
        myText.color = new Color(color.r,
                                          color.g,
                                          color.b,
                                          alpha);        
    }
}
