/*
 * Loads textures and sounds from the Resources subfolders named in the inspector. It logs and
 * returns null when a path is empty or nothing is found.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour {
	
	public string textureFolder = "GUI" ;
	public string soundFolder = "Sounds";
	
	public Texture LoadResTexture(string resPath) {
		Texture tmpTexture = null;
		if (resPath.Equals(string.Empty))
			Debug.Log("Path for texture resource is not specified");
		else {
			// For example, a resPath of "Button" loads "GUI/Button", and the result is null if
			// that asset is not a Texture.
			tmpTexture = Resources.Load(textureFolder + "/" + resPath) as Texture;
			if (!tmpTexture) 
				Debug.Log(resPath + " is not correct name for texture resource");
		}
		return tmpTexture;
    }

	public AudioClip LoadResSound(string resPath) {
		AudioClip tmpSound=null;
		if (resPath!=null && resPath.Equals(string.Empty))
			Debug.Log("Path for sound resource is not specified");
		else{
			tmpSound = Resources.Load(soundFolder+"/"+resPath) as AudioClip;
			if (!tmpSound) 
				Debug.Log(resPath + " is not correct name for sound resource");
		}
		return tmpSound;
	}
}
