using UnityEngine;

public class LevelLabel : MonoBehaviour
{


    private int curLevel; 

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("curLevel"))
        {
            PlayerPrefs.SetInt("curLevel", 0);
            curLevel = 0;
        }
        else
            curLevel = PlayerPrefs.GetInt("curLevel");
        // Shows a one-based level number, so a stored curLevel of 0 reads as level 1.
        this.GetComponent<GUIText>().text = "Уровень " + ( curLevel + 1 );
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
