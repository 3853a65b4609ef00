/*
 * Runs a paged comic sequence through a ComicPage view. Nothing advances until a LoadingFinishEnd
 * event arrives, which shows page 0, panel 0. Each tap moves to the next panel, and after the last
 * panel it moves to the next page, but only once the current panel's camera animation has ended.
 * ShowText is passed as the panel's finish callback, so the caption fades in when a panel settles
 * and fades out when advancing. After the final page it records the first run, saves, and switches
 * to the "Game" scene, all only once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace TalnoRa.Comics 
{
    
    [ExecuteInEditMode]
    public class ComicManager : MonoBehaviour
    {
        private int currentPage;
        private int currentPanel;
        public ComicPageData[] pages;
        private ComicPageData currentPageData;
        /// <summary>
        /// Gates Next and NextPage; only OnFinishLoad sets it, and finishing clears it again.
        /// </summary>
        private bool canNext;

        [SerializeField]
        private Text text;

        /// <summary>
        /// Holds the one running caption fade; each new fade stops it first so two fades never
        /// write text.color at once.
        /// </summary>
        private Coroutine textRoutine;

        private Color onColor = Color.white;
        private Color offColor = new Color(1,1,1,0);

        [SerializeField]
        private ComicPage page;
        private bool didFinish;
        private bool shouldShow;

        public void Next()
        {
            if (!canNext)
                return;

            // Example: with 3 panels, taps at panel 0 and 1 advance within the page, and at panel
            // 2 the else branch tries to turn the page.
            if (currentPanel + 1 < pages[currentPage].PanelCount)
            {
                HideText();
                ShowPanel(currentPanel + 1);
            }
            else
            {
                // Taps made while the last panel is still animating are dropped instead of turning
                // the page.
                if (page.currentPanel != null && page.currentPanel.IsDoneAnimating)
                    NextPage();
            }

        }
        public void NextPage()
        {
            if (!canNext)
                return;

            if (currentPage + 1 < pages.Length)
            {
                currentPage += 1;
                currentPanel = 0;
                ShowPage(pages[currentPage]);
                ShowPanel(0);
            }
            else if (!didFinish)
            {
                ComicManagerDidFinish();
            }
        }

        private void ShowPage(ComicPageData data)
        {
            currentPageData = data;
            page.LoadPage(currentPageData, OnPageLoad);
        }

        private void ShowPanel(int panel)
        {
            // The switch is skipped while the current panel still animates, and currentPanel
            // changes only when the switch actually happens.
            if (page.currentPanel == null || (page.currentPanel != null && page.currentPanel.IsDoneAnimating))
            {
                currentPanel = panel;
                page.LoadPanel(currentPanel, ShowText);
            }
        }

        public void DidTap()
        {
            Next();
        }

        private void ComicManagerDidFinish()
        {
            didFinish = true;

            PlayerData.Instance.DidFirstRun();
            PlayerManager.Instance.Save();
            canNext = false;
            PPFrameManager.Instance.NavigateToScene("Game");
        }

        public void ShowText()
        {
            if (textRoutine != null)
                StopCoroutine(textRoutine);

            textRoutine = StartCoroutine(TextColorRoutine(text, text.color, onColor));

        }
        public void HideText()
        {
            if (textRoutine != null)
                StopCoroutine(textRoutine);

            textRoutine = StartCoroutine(TextColorRoutine(text, text.color, offColor));
        }


        /// <summary>
        /// At the default speed of 2 the fade lasts about half a second; progress can pass 1 on the
        /// last frame, so the final line sets endColor exactly.
        /// </summary>
        private IEnumerator TextColorRoutine(Text text, Color startColor, Color endColor, float speed = 2)
        {
            float progress = 0;
            text.color = startColor;

            while (progress < 1)
            {
                progress += Time.deltaTime * speed;
                text.color = Color.Lerp(startColor, endColor, progress);
                yield return null;
            }
            text.color = endColor;
        }
        private void OnPageLoad()
        {
        }

        /// <summary>
        /// Resets to page 0, panel 0 and enables taps; ShowPanel runs right after ShowPage, without
        /// waiting for the page's assets to report loaded.
        /// </summary>
        private void OnFinishLoad(LoadingFinishEnd end)
        {
            canNext = true;

                currentPage = 0;
                currentPanel = 0;
                ShowPage(pages[currentPage]);
                ShowPanel(currentPanel);

            
        }

        private void OnEnable()
        {
            // Pairing this with OnDisable keeps a disabled manager from reacting to the load
            // event.
            Bribedex.Singleton<EventManager>.Instance.AddListener<LoadingFinishEnd>(OnFinishLoad);
        }
        private void OnDisable()
        {
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<LoadingFinishEnd>(OnFinishLoad);
        }
    }
}
