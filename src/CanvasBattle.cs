/*
 * Shows the end-of-battle panel. When the victory/defeat event fires, it picks the win or lose
 * sprite, button colour, text and sound, then plays the entry sound and reveals the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CanvasBattle : MonoBehaviour
{
    public Sprite victory;
    public Sprite defet;

    public Color colorVictory;
    public Color colorDefeat;

    public Image backgrounVD;
    public Image btnContinue;
    public GameObject youWinLose;

    public TextMeshProUGUI txtVictoryDefeat;

    public AudioClip audioLose;
    public AudioClip audioEntry;
    public AudioClip audioWiner;

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the handler registered only
        // while this object is active.
        EventManager.GEventVictoryDefeat += VictoryDefeat;
    }

    private void OnDisable()
    {
        EventManager.GEventVictoryDefeat -= VictoryDefeat;
    }

    public void VictoryDefeat(bool _isVictory)
    {
        if (_isVictory)
        {
            EventManager.TriggerAudioCanvas(audioWiner);
            backgrounVD.sprite = victory;
            btnContinue.color = colorVictory;
            txtVictoryDefeat.text = "Ganaste";
        }
        else
        {
            EventManager.TriggerAudioCanvas(audioLose);
            backgrounVD.sprite = defet;
            btnContinue.color = colorDefeat;
            txtVictoryDefeat.text = "Perdiste";
        }

        // This runs for both outcomes, so two clips are requested back to back.
        EventManager.TriggerAudioCanvas(audioEntry);
        youWinLose.SetActive(true);
    }
}
