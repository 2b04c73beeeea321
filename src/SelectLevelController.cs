using UnityEngine;

public class SelectLevelController : MonoBehaviour
{

    public GameObject loadingLbl;

    public GameObject selectLevelLbl;

    GameObject[] buttons;

    public float speed = 100.0F;

    private Vector3 start;

    private Vector3 end = Vector3.zero;

    private bool isMoving = false;

    private float startTime;

    private float journeyLength;

    private GameObject pressedButton;

    // Use this for initialization
    void Start()
    {
        buttons = GameObject.FindGameObjectsWithTag("LevelButton");
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // Distance moved = time * speed.
            float distCovered = (Time.time - startTime) * speed;

            // Fraction of journey completed = current distance divided by total distance.
            float fracJourney = distCovered / journeyLength;

            // Set our position as a fraction of the distance between the markers.
            pressedButton.transform.localPosition = Vector3.Lerp(start, end, fracJourney);

            // Lerp clamps the fraction at 1, so the position does reach end exactly and the scene
            // load fires once.
            if (pressedButton.transform.localPosition == end)
            {
                isMoving = false;
                loadingLbl.SetActive(true);
                selectLevelLbl.SetActive(false);
                Application.LoadLevel(pressedButton.GetComponent<Level>().levelName);
            }
        }
    }

    /// <summary>
    /// Every level button except the pressed one is hidden, and the pressed one slides to the local
    /// origin.
    /// </summary>
    void OnBtnLevelPressed(GameObject _pressedButton)
    {
        pressedButton = _pressedButton;
        //Двигаем кнопку по координатам
        //Делаем кнопки неактивными
        foreach (GameObject btn in buttons)
        {
            if (pressedButton != btn)
                btn.SetActive(false);
        }
        start = pressedButton.transform.localPosition;

        // Keep a note of the time the movement started.
        startTime = Time.time;

        // Calculate the journey length.
        journeyLength = Vector3.Distance(start, end);

        isMoving = true;
    }
}
