/*
 * Switches between four menu canvases. When one Activate method is asked to show its canvas, it
 * plays the canvas sound, shows that canvas and calls the other three with false, which leaves
 * only its own canvas active. Hiding only deactivates the canvas. Every call, show or hide, ends
 * by broadcasting the requested state through TriggerCanvasOn, so one show call sends four
 * broadcasts. The cached synergy toggle value decides which containers and which How to play panel
 * appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateCanvas : MonoBehaviour
{
    public GameObject canvasAlineacion;
    public GameObject canvasSetRunas;
    public GameObject canvasBatalla;
    public GameObject canvasHowToPlay;
    public GameObject containerSetSynergy;
    public GameObject containerSetBattle;
    public RectTransform panelWithSynergy;
    public RectTransform panelSinSynergy;
    public RectTransform containerWithSynergy;
    public RectTransform containerSinSynergy;

    [SerializeField] AudioClip audioClip;
    [SerializeField] ScrollRect scrollRect;
    [SerializeField] Toggle toggle;

    /// <summary>
    /// A copy of the toggle's state, refreshed only when WithSynersy runs; changes to the toggle
    /// reach the canvases only after that call.
    /// </summary>
    bool withSynergy;

    void Start()
    {
        WithSynersy();
    }

    /// <summary>
    /// Activa el canvas de la alineacion
    /// </summary>
    /// <param name="_activate"></param>
    public void ActivateAlineacion(bool _activate)
    {
        if(_activate)
        {
            EventManager.TriggerAudioCanvas(audioClip);
            canvasAlineacion.SetActive(_activate);
            // Passing false to the other methods cannot call back here, because a false call only
            // deactivates its canvas and broadcasts.
            ActivateSetRunas(!_activate);
            ActivateBatalla(!_activate);
            ActivateHowToPlay(!_activate);
        }
        else
        {
            canvasAlineacion.SetActive(_activate);
        }

        EventManager.TriggerCanvasOn(_activate);
    }

    /// <summary>
    /// Activa el canvas del set de runas
    /// </summary>
    /// <param name="_activate"></param>
    public void ActivateSetRunas(bool _activate)
    {
        if (_activate)
        {
            EventManager.TriggerAudioCanvas(audioClip);
            canvasSetRunas.SetActive(_activate);
            // Synergy content appears only if the synergy option was on at the last WithSynersy
            // call.
            if (withSynergy)
            {
                containerSetSynergy.SetActive(true);
            }
            else
            {
                containerSetSynergy.SetActive(false);
            }
            ActivateAlineacion(!_activate);
            ActivateBatalla(!_activate);
            ActivateHowToPlay(!_activate);
        }
        else
        {
            canvasSetRunas.SetActive(_activate);
        }

        EventManager.TriggerCanvasOn(_activate);
    }

    /// <summary>
    /// Activa el canvas de seleccionar batalla
    /// </summary>
    /// <param name="_activate"></param>
    public void ActivateBatalla(bool _activate)
    {
        if (_activate)
        {
            EventManager.TriggerAudioCanvas(audioClip);
            canvasBatalla.SetActive(_activate);
            if (withSynergy)
            {
                containerSetBattle.SetActive(true);
            }
            else
            {
                containerSetBattle.SetActive(false);
            }
            ActivateAlineacion(!_activate);
            ActivateSetRunas(!_activate);
            ActivateHowToPlay(!_activate);
        }
        else
        {
            canvasBatalla.SetActive(_activate);
        }

        EventManager.TriggerCanvasOn(_activate);
    }

    /// <summary>
    /// Also called once from Start, which gives the cached flag the toggle's initial state.
    /// </summary>
    public void WithSynersy()
    {
        withSynergy = toggle.isOn;
    }

    /// <summary>
    /// Activa el canvas de how to play
    /// </summary>
    /// <param name="_activate"></param>
    public void ActivateHowToPlay(bool _activate)
    {
        if (_activate)
        {
            EventManager.TriggerAudioCanvas(audioClip);
            canvasHowToPlay.SetActive(_activate);
            
                if (withSynergy)
                {
                    panelWithSynergy.gameObject.SetActive(true);
                    panelSinSynergy.gameObject.SetActive(false);
                    // The ScrollRect is pointed at the matching container, so scrolling moves the
                    // visible panel rather than the hidden one.
                    scrollRect.content = containerWithSynergy;
                }
                else
                {
                    panelWithSynergy.gameObject.SetActive(false);
                    panelSinSynergy.gameObject.SetActive(true);
                    scrollRect.content = containerSinSynergy;
                }
            ActivateAlineacion(!_activate);
            ActivateSetRunas(!_activate);
            ActivateBatalla(!_activate);
        }
        else
        {
            canvasHowToPlay.SetActive(_activate);
        }

        // The state is broadcast on hiding as well, with false.
        EventManager.TriggerCanvasOn(_activate);
    }
}
