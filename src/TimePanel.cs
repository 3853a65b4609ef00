/*
 * Drives a ProgressBar and any ProgressPoints from one progress value. While enabled it listens on
 * the EventManager singleton: each TimeChangeEvent's time becomes the progress directly. Switching
 * to GamePhase.Game cancels the fill animation and jumps to full. ShowRoutine plays that fill from
 * 0 to 1 after a delay, and Awake starts everything at 0.
 */
using UnityEngine;
using System.Collections;
using Lanretor.UI;

public class TimePanel : MonoBehaviour
{
    [SerializeField]
    private ProgressBar bar;

    [SerializeField]
    private ProgressPoint[] points;

    public float progress;

    private Coroutine animateInRoutine;

    void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<TimeChangeEvent>(DidChangeTime);
        Bribedex.Singleton<EventManager>.Instance.AddListener<GamePhaseEvent>(GamePhaseDidChange);
    }

    void OnDisable()
    {
        // Unsubscribing mirrors OnEnable, so a disabled panel stops reacting to events.
        if (Bribedex.Singleton<EventManager>.Instance != null)
        {
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<TimeChangeEvent>(DidChangeTime);
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<GamePhaseEvent>(GamePhaseDidChange);
        }
    }

    private void GamePhaseDidChange(GamePhaseEvent eventPhase)
    {
        GamePhase phase = eventPhase.phase;

        // Other phases leave the panel as it is.
        if (phase == GamePhase.Game)
        {
            if (animateInRoutine != null)
            {
                StopCoroutine(animateInRoutine);
                animateInRoutine = null;
            }
            SetProgress(1);
        }
    }

    public void ShowRoutine(float delay, float duration)
    {
        // The handle is kept so GamePhaseDidChange can stop the animation.
        animateInRoutine = StartCoroutine(AnimateFill(delay, duration));
    }

    IEnumerator AnimateFill(float delay, float duration)
    {
        yield return new WaitForSeconds(delay);

        if (duration > 0)
        {
            float durationMult = 1f / duration;
            // A linear fill: with a 2-second duration, progress is 0.5 after 1 second. A duration
            // of 0 or less skips straight to full.
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                SetProgress(Mathf.Clamp(durationMult * elapsed, 0, 1));

                yield return null;
            }
        }

        // One more frame passes before the final fill to 1, which also covers the last step the
        // loop never reaches.
        yield return null;
        SetProgress(1);

        animateInRoutine = null;
    }

    private void DidChangeTime(TimeChangeEvent timeChange)
    {
        float time = timeChange.time;
        // The event's time is passed on unchanged as the progress.
        SetProgress(time);
    }

    public void SetProgress(float progress)
    {
        this.progress = progress;
        bar.SetProgress(progress);

        // Empty slots in points are skipped.
        if (points.Length > 0)
        {
            foreach (ProgressPoint point in points)
            {
                if (point != null)
                {
                    point.SetProgress(progress);
                }
            }
        }
    }

    void Awake()
    {
        SetProgress(0);
    }
}
