/*
 * A clickable version of DisplayTexture that loads normal and pressed textures from the
 * ResourceManager, draws them with GUI.Button, and reports its id to the OnClickListener object
 * when clicked. A click shows the pressed texture, runs the action at once and ignores further
 * clicks until half of pressDelay has passed.
 */
using UnityEngine;
using System.Collections;

public class ButtonGeneric : DisplayTexture {

	/// <summary>
	/// Passed to OnClickListener.DoAction to tell buttons apart; if left unset, the default -1 is
	/// passed as it is.
	/// </summary>
	public int id = -1;
	public string texBtnNormal_Name;
	public string texBtnPressed_Name;

	public bool dontChangeTexBtn;
	private bool dontClickable;

	public string sound_Name;

	protected Texture texBtnNormal;
	protected Texture texBtnPressed;
	protected bool isPressed = false;

	public float pressDelay = 0.5f;

	void Awake()
	{
		InitTexture();
		WithoutParent();
	}

	private void InitTexture()
	{
		ResourceManager rm = GameObject.FindGameObjectWithTag("ResourceManager").GetComponent<ResourceManager>();

		if(!texBtnNormal_Name.Equals(string.Empty))
			texBtnNormal = rm.LoadResTexture(texBtnNormal_Name);
		if(!texBtnPressed_Name.Equals(string.Empty))
			texBtnPressed = rm.LoadResTexture(texBtnPressed_Name);

		texture = texBtnNormal;
	}

	void OnGUI()
	{
		if (texture)
		{
			GUI.depth = guiDepth;
			if (GUI.Button(new Rect(texturePos.x, texturePos.y, textureSize.x, textureSize.y), texture, noGuiStyle) && !dontClickable && !isPressed)
			{
				isPressed = true;
				if(!dontChangeTexBtn)
					texture = texBtnPressed;
				StartCoroutine("UnpressedButton");
			}
		}
	}

	void OnDestroy()
	{
		Resources.UnloadAsset(texBtnNormal);
		Resources.UnloadAsset(texBtnPressed);
	}

	private IEnumerator UnpressedButton()
	{
		DoAction();
		// Waits half of pressDelay, so the default 0.5 gives 0.25 seconds before the button
		// accepts clicks again.
		yield return new WaitForSeconds(pressDelay * 0.5f);
		if(!dontChangeTexBtn)
			texture = texBtnNormal;
		isPressed = false;
	}

	public void ChangeTex(bool normalState)
	{
		if(normalState)
			texture = texBtnNormal; 
		else 
			texture = texBtnPressed;
	}

	public void SetDontClickable(bool _dontClickable)
	{
		dontClickable = _dontClickable;
	}

	public override void CalcSize()
	{
		if(sizeBy == SizeByEnum.Width)
		{
			float onePercentXtmp = onePercentX * sizePercent;
			// Example: a parent 800 wide with sizePercent 50 gives 400, but a texture 256 pixels
			// wide keeps the width at 256.
			textureSize.x = (onePercentXtmp < texture.width) ? onePercentXtmp : texture.width;
			textureSize.y = textureSize.x * relationHDivW;
		}
		else if(sizeBy == SizeByEnum.Height)
		{
			float onePercentYtmp = onePercentY * sizePercent;
			textureSize.y = (onePercentYtmp < texture.height) ? onePercentYtmp : texture.height;
			textureSize.x = textureSize.y * relationWDivH;
		}
	}

	void DoAction()
	{
		GameObject.FindGameObjectWithTag("OnClickListener").GetComponent<OnClickListener>().DoAction(id);
	}
}
