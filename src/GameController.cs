using UnityEngine;

/// <summary>
/// On the MAIN object of a checkpoint race: shows what Checkpoints reports on the HUD and runs the
/// race time from the start line to the finish.
/// </summary>
public class GameController : MonoBehaviour
{
    public GUIController guiController;

    private bool timerOn;
    private float raceTime;

    void Update()
    {
        if (timerOn)
        {
            raceTime += Time.deltaTime;
            guiController.ShowTimer(raceTime.ToString("0.00"));
        }
    }

    public void DisplayCpCounter(string counter)
    {
        guiController.ShowCPCounter(counter);
    }

    public void StartTimer()
    {
        raceTime = 0;
        timerOn = true;
    }

    public void CheckpointTriggered(string counter)
    {
        guiController.ShowCPCounter(counter);
    }

    public void FinishLineTriggered(string counter)
    {
        guiController.ShowCPCounter(counter);
        timerOn = false;
        guiController.WinMessage();
        guiController.PlayerWin();
    }
}
