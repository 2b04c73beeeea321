/*
 * Switches the in-race UI panels and writes text to the HUD. Awake caches the Text components of
 * the message, checkpoint counter, money and timer objects, so all four must carry one. Short
 * effects run as coroutines: a message that shows and then hides, and a temporary money colour.
 * Prefab messages are created under messagesGUI and animate and destroy themselves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GUIController : MonoBehaviour {

    public GameObject controlGUI;
    public GameObject pauseGUI;
    public GameObject gameOverGUI;
    public GameObject messagesGUI;
    public GameObject hudGUI;
    public GameObject cpCounter;
    public GameObject timer;
    public GameObject money;
    public GameObject messages;
    public GameObject restartBtn;

    public GameObject floatingMessages;
    public GameObject expandingMessages;

    private Text messagesTxt;
    private Text cpCounterTxt;
    private Text moneyTxt;
    private Text timerTxt;

    void Awake()
    {

        messagesTxt = messages.GetComponent<Text>();
        cpCounterTxt = cpCounter.GetComponent<Text>();
        moneyTxt = money.GetComponent<Text>();
        timerTxt = timer.GetComponent<Text>(); 
    }

    public void Pause(bool pause)
    {
        // Pausing shows only the pause panel and hides the controls, HUD and messages, and
        // unpausing reverses each of these.
        controlGUI.SetActive(!pause);
        pauseGUI.SetActive(pause);
        hudGUI.SetActive(!pause);
        messagesGUI.SetActive(!pause);
    }

    public void WinMessage()
    {
        // Sets the win text, and LoseMessage sets the loss text in the same way.
        messagesTxt.text = "победа !!!";

        messages.SetActive(true);
    }

    public void LoseMessage()
    {
        messagesTxt.text = "проиграл !";

        messages.SetActive(true);
    }

    public void PlayerWin()
    {
        foreach (Transform child in gameOverGUI.transform)
        {
            child.gameObject.SetActive(true);            
        }
        // The restart button is hidden after the loop, so it stays off even if it is one of the
        // game-over children.
        restartBtn.SetActive(false);
    }

    public void PlayerLose()
    {
        foreach (Transform child in gameOverGUI.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void PlayerReward(string message)
    {
        messagesTxt.text = message;
        // A second call within 2.5 seconds starts another timer, and the first timer hides the
        // message when it ends.
        StartCoroutine("ShowAndHide");
    }

    IEnumerator ShowAndHide()
    {
        messages.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        messages.SetActive(false);
    }

    public void ShowExpandingMessage(string msg)
    {
        GameObject expMsg = (GameObject) Instantiate(expandingMessages, Vector3.zero, Quaternion.identity);
        // The prefab's own script resets its local position and removes the object after its
        // lifetime.
        expMsg.transform.SetParent(messagesGUI.transform);
        expMsg.GetComponent<Text>().text = msg;
    }

    public void ShowFloatingMessage(string msg)
    {
        GameObject fltMsg = (GameObject)Instantiate(floatingMessages, Vector3.zero, Quaternion.identity);
        fltMsg.transform.SetParent(messagesGUI.transform);
        fltMsg.GetComponent<Text>().text = msg;
    }
    

    public void ShowCPCounter(string message)
    {
        cpCounterTxt.text = message;
    }

    public void ShowTimer(string message)
    {
        timerTxt.text = message;        
    }

    public void ShowMoney(string message)
    {
        moneyTxt.text = message;
    }

    public void ShowMoney(string message, Color clr)
    {
        moneyTxt.text = message;
        StartCoroutine("ChangeColor", clr);
    }

    IEnumerator ChangeColor(Color clr)
    {
        // After one second the colour goes back to whatever it was when this call started.
        Color tmpColor = moneyTxt.color;
        moneyTxt.color = clr;
        yield return new WaitForSeconds(1);
        moneyTxt.color = tmpColor;
    }
}
