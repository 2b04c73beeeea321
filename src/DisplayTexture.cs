/*
 * Draws a texture with immediate-mode GUI, sized and placed as percentages of either the screen or
 * a parent DisplayTexture's drawn rectangle. Awake loads the texture by name through the
 * ResourceManager. CalcParams then derives one-percent units and aspect ratios and calls CalcSize
 * and CalcPos, which subclasses may refine. WithParent copies the parent's rectangle at the moment
 * it is called, so the parent must be laid out first.
 */
using UnityEngine;

public class DisplayTexture : MonoBehaviour {

	public GameObject parent;
	public string texture_Name;

	/// <summary>
	/// Chooses which parent dimension sizePercent applies to, and the other side follows the
	/// texture's aspect ratio; any other value leaves the size unchanged.
	/// </summary>
	public SizeByEnum sizeBy;
	
	public float sizePercent;
	public float posPercentX;
	public float posPercentY;
	
	public GUIStyle noGuiStyle;
	public int guiDepth;

	protected Texture texture;
	protected Vector2 texturePos;
	protected Vector2 textureSize;
	protected float onePercentX;
	protected float onePercentY;
	protected Vector2 parentPos;
	protected Vector2 parentSize;
	protected float relationHDivW;
	protected float relationWDivH;

	protected bool pausedGlobal;

	protected ResourceManager rm;

	void Awake()
	{
		InitTexture();
		WithoutParent();
	}

	private void InitTexture()
	{
		if(texture_Name != null && !texture_Name.Equals(string.Empty))
		{
			rm = GameObject.FindGameObjectWithTag("ResourceManager").GetComponent<ResourceManager>();
			texture = rm.LoadResTexture(texture_Name);
		}
	}

	protected void WithoutParent()
	{
		// With no parent, the whole screen is the reference rectangle.
		if(!parent)
		{
			parentPos = Vector2.zero;
			parentSize = new Vector2(Screen.width, Screen.height);
			CalcParams();
		}
	}
	
	public void SetParent(Transform _parent)
	{
		transform.parent = _parent;
		parent = _parent.gameObject;

		WithParent();	
	}

	public void WithParent()
	{
		if(parent)
		{
			if(parent.GetComponent<DisplayTexture>())
			{
				parentPos = parent.GetComponent<DisplayTexture>().GetTexturePos();
				parentSize = parent.GetComponent<DisplayTexture>().GetTextureSize();
			}
			else
			{
				// The parent position and size then stay as they were, and layout still runs with
				// them.
				Debug.Log(parent.name + " can not be a parent!");
			}
			
			CalcParams();
		}
	}
	
	private void CalcParams()
	{
		// Without a loaded texture no layout happens, which also avoids dividing by its width or
		// height.
		if(texture)
		{
			onePercentX = parentSize.x * 0.01f;
			onePercentY = parentSize.y * 0.01f;
			
			relationHDivW = (float)texture.height / (float)texture.width;
			relationWDivH = (float)texture.width / (float)texture.height;
			
			CalcSize();
			CalcPos();
		}
	}

	

	void OnGUI()
	{
		if (texture)
		{
			GUI.depth = guiDepth;
			GUI.DrawTexture(new Rect(texturePos.x, texturePos.y, textureSize.x, textureSize.y), texture, ScaleMode.StretchToFill, true);
		}
	}

	void OnDestroy()
	{
		Resources.UnloadAsset(texture);
	}
	
	void OnDisable()
	{
		Resources.UnloadAsset(texture);
	}
		

	#region Get and Set
	public Vector2 GetTexturePos()
	{
		return texturePos;
	}
	
	public Vector2 GetTextureSize()
	{
		return textureSize;
	}

	public string GetTextureName()
	{
		return texture.name;
	}

	public void SetTexturePos(Vector2 _texturePos)
	{
		texturePos = _texturePos;
	}
	
	public void SetTexture(string _texture_Name)
	{
		if(texture)
			Resources.UnloadAsset(texture);

		texture_Name = _texture_Name;
		InitTexture();
		CalcParams();
	}
	#endregion

	public virtual void CalcSize()
	{
		if(sizeBy == SizeByEnum.Width)
		{
			textureSize.x = onePercentX * sizePercent;
			textureSize.y = textureSize.x * relationHDivW;
		}
		else if(sizeBy == SizeByEnum.Height)
		{
			textureSize.y = onePercentY * sizePercent;
			textureSize.x = textureSize.y * relationWDivH;
		}
	}

	protected void CalcPos()
	{
		// A zero percentage pins the edge to the parent's edge; any other value places the
		// texture's centre. Example: a parent at x 0 with width 1000, posPercentX 50 and a width
		// of 200 give x = 500 - 100 = 400.
		if(posPercentX == 0)
			texturePos.x = parentPos.x;
		else
			texturePos.x = parentPos.x + (onePercentX * posPercentX - textureSize.x * 0.5f);
		
		if(posPercentY == 0)
			texturePos.y = parentPos.y;
		else
			texturePos.y = parentPos.y + (onePercentY * posPercentY - textureSize.y * 0.5f);
	}
	
	public void SetPosPercent(float _posPercentX, float _posPercentY)
	{
		posPercentX = _posPercentX;
		posPercentY = _posPercentY;
		CalcPos();
	}

	public Vector2 GetCenterPosition()
	{
		return new Vector2(texturePos.x + textureSize.x * 0.5f, 
		                   texturePos.y + textureSize.y * 0.5f);
	}
}
