/*
 * Turns a GUI element into the end-of-race button: it is hidden at start, shown and labelled by
 * SetState, and any touch inside its screen rectangle then loads the preview scene.
 */
using UnityEngine;

[RequireComponent(typeof(GUIElement))]
public class ButtonFinish: MonoBehaviour {

	private State state;
	private Rect rect;

	private void OnEnable()
	{
		rect = GetComponent<GUIElement>().GetScreenRect();
	}

	void Start () {
		GetComponent<GUIElement>().enabled = false;
	}

	void Update () {
		if(GetComponent<GUIElement>().enabled)
		{
			// Checks every active touch; one inside the cached rectangle is enough.
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if(rect.Contains(touch.position))
				{
					Application.LoadLevel("PreviewScene");
				}
			}
		}
	}

	public void SetState(State st)
	{
		state = st;
		GetComponent<GUIElement>().enabled = true;
		if(state == State.Next)
			GetComponent<GUIText>().text = "Далее";
		if(state == State.Restart)
			GetComponent<GUIText>().text = "Заново";
	}
}
