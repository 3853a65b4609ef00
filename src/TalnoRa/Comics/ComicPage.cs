/*
 * Holds the panels of one comic page. LoadPage destroys the previous panel objects and
 * instantiates one prefab per panel data entry under this transform. It then counts down as each
 * panel reports its asset loaded, firing the page callback once at zero. LoadPanel hides the
 * current panel and shows the chosen one, passing the finish callback along.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalnoRa.Comics
{
    public class ComicPage : MonoBehaviour
    {
        public GameObject panelPrefab;
        public System.Collections.Generic.List<ComicPanel> comicPanels;

        public ComicPageData pageData;

        public ComicPanel currentPanel;

        /// <summary>
        /// Panels whose assets have not reported loaded yet; each LoadPage resets it.
        /// </summary>
        private int panelsToLoad;

        private System.Action OnPageLoad;

        private void Awake()
        {
            currentPanel = null;
        }

        public bool PanelIsLoaded(int panel)
        {
            return comicPanels[panel].IsLoaded;
        }

        public void LoadPage(ComicPageData data, System.Action OnPageLoad)
        {
            this.OnPageLoad = OnPageLoad;
            pageData = data;

            for (int i = 0; i < comicPanels.Count; i++)
            {
                Destroy(comicPanels[i].gameObject);
            }
            comicPanels.Clear();

            panelsToLoad = pageData.panels.Count;
            foreach (ComicPanelData panelData in pageData.panels){
                GameObject panelObject = Instantiate(panelPrefab);
                panelObject.transform.SetParent(this.transform);

                ComicPanel comPanel = panelObject.GetComponent<ComicPanel>();
                // SetPanelData installs the same callback again, and the panel clears it after one
                // call, so each panel decrements the count once.
                comPanel.OnLoadCallback = DidLoadPanel;
                comPanel.pageData = pageData;

                comPanel.SetPanelData(panelData, DidLoadPanel);

                comicPanels.Add(comPanel);
            }

        }

        public void DidLoadPanel()
        {
            panelsToLoad--;
            if (panelsToLoad == 0 && OnPageLoad != null) {
                OnPageLoad();
                // Cleared so the page callback runs only once per LoadPage.
                OnPageLoad = null;
            }
        }

        public void LoadPanel(int panel, System.Action finishEvent = null)
        {

            if (currentPanel != null)
            {
                currentPanel.Hide();
            }

            // panel must be a valid index into comicPanels, which a prior LoadPage fills.
            currentPanel = comicPanels[panel];
            currentPanel.Show(finishEvent);
        }
    }

}
