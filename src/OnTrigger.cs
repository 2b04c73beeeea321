using UnityEngine;

public class OnTrigger : MonoBehaviour
{


	void OnTriggerEnter(Collider other)
	{
        // Logs the tag of whatever enters, for checking trigger setup.
        Debug.Log(other.gameObject.tag);
	}


	// Update is called once per frame
	void Update ()
	{

	}
}
