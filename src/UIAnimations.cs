/*
 * Slides a RectTransform between two anchored positions as a drop-down toggle. Each call plays the
 * click sound, cancels any running slide and starts one in the other direction. That slide waits
 * delayAnimDropDown seconds, plays the move sound, then eases along animationCurve over
 * durationAnimDropDown seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimations : MonoBehaviour
{
    [SerializeField] float durationAnimDropDown, delayAnimDropDown;
    [SerializeField] AnimationCurve animationCurve;
    [SerializeField] RectTransform target;
    [SerializeField] Vector2 startingPoint;
    [SerializeField] Vector2 finalPoint;
    public AudioClip audioClic, audioMove;

    bool isOn;

    public void FadeInOut()
    {
        EventManager.TriggerAudioCanvas(audioClic);
        // Stopping first keeps two slides from moving the target at once; the new slide starts
        // from its fixed endpoint, not from where the cut-off one stopped.
        StopAllCoroutines();
        if (!isOn)
        {
            isOn = true;
            StartCoroutine(FadeInOutDropDownMenu(startingPoint, finalPoint));
        }
        else
        {
            isOn = false;
            StartCoroutine(FadeInOutDropDownMenu(finalPoint, startingPoint));
        }

    }

    IEnumerator FadeInOutDropDownMenu(Vector2 _startingPoint, Vector2 _finalPoint)
    {
        var elapsed = 0.0f;

        while (elapsed <= delayAnimDropDown)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        elapsed = 0.0f;
        EventManager.TriggerAudioCanvas(audioMove);

        while (elapsed <= durationAnimDropDown)
        {
            float percent_dd = elapsed / durationAnimDropDown;
            float curveValue = animationCurve.Evaluate(percent_dd);
            elapsed += Time.deltaTime;
            // LerpUnclamped lets curve values outside 0 to 1 overshoot the endpoints; the
            // assignment after the loop snaps to the end, since the last percent is usually below
            // 1.
            Vector2 result = Vector2.LerpUnclamped(_startingPoint, _finalPoint, curveValue);
            target.anchoredPosition = result;
            yield return null;
        }
        target.anchoredPosition = _finalPoint;
    }
}
