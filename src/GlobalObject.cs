/*
 * Keeps one instance across scene loads; any later copy destroys its own object at once in Awake.
 */
using UnityEngine;

public class GlobalObject : MonoBehaviour {

	public static GlobalObject Instance{get; private set;}

	public bool isShowAdcolony;

	void Awake()
	{
		if(Instance)
		{
			DestroyImmediate(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
	}
}
