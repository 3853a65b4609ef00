/*
 * Asset listing a page's panels in order; PanelCount, the list length, bounds panel advancing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalnoRa.Comics {

    [CreateAssetMenu(fileName = "ComicPageData", menuName = "ScriptableObjects/ComicPageData")]
    [ExecuteInEditMode]
	public class ComicPageData : ScriptableObject {

		public List<ComicPanelData> panels;

        public int PanelCount { get { return panels.Count; } }
    }
}
