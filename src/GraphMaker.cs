/*
 * Builds an animated bar chart. SetData clears the old bars and creates one prefab bar per value,
 * up to seven. It sizes each bar against the largest value and starts an AnimateBar coroutine that
 * grows the bar and counts its label up after a staggered delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;

public class GraphMaker : MonoBehaviour
{
   public RectTransform graphPosition;
   public GameObject barPrefab;

   private int maxRowCount;
   private int[] dataValues;
   private List<StatsBar> bars;

   void Awake()
   {
      this.bars = new List<StatsBar>();
   }

   // Use this for initialization
   void Start()
   {
   }

   public void SetData(int[] data, int dayStart)
   {
      this.CleanGraph();
      this.dataValues = data;
      this.maxRowCount = 7;

      // Values past the seventh are not drawn, but they still count toward max.
      var rowCount = Mathf.Min(data.Length, this.maxRowCount);
      float height = this.graphPosition.rect.height;

      float max = this.dataValues.Max();
      // Seven bars and six gaps make 13 equal slots, and bar i starts 2*i slots in.
      float spacing = graphPosition.rect.width / (maxRowCount * 2 - 1);

      for (var i = 0; i < rowCount; i++)
      {
         var newBar = GameObject.Instantiate(this.barPrefab);
         var bar = newBar.GetComponent<StatsBar>();
         var rectTransform = (RectTransform)newBar.transform;
         rectTransform.SetParent(this.gameObject.transform);

         this.bars.Add(bar);

         rectTransform.pivot = new Vector2(0.5f, 0);
         rectTransform.sizeDelta = new Vector2(spacing, 0);
         rectTransform.localPosition = new Vector3(graphPosition.localPosition.x + spacing * i * 2, this.graphPosition.localPosition.y);

         // Height scales to the largest value. Negatives are clamped to zero, and a max of zero or
         // less gives flat bars. For example, height 200, max 50 and value 20 give 80.
         bar.height = max > 0 ? height * Mathf.Max(this.dataValues[i], 0) / max : 0;
         bar.value = dataValues[i];
         bar.amount.text = "0";

         //make the start of the graph say "Day Count 1"
         if (i == 0)
         {
            // Only the first bar uses the localized day-count format; the rest show the bare day
            // number.
            bar.label.text = string.Format(LanguageManager.Instance.GetTextValue("Statistics.DayCount"), dayStart + i);
         }
         else
         {
            bar.label.text = string.Empty + (dayStart + i);
         }

         rectTransform.pivot = new Vector2(0, 0);

         bar.animationRoutine = StartCoroutine(AnimateBar(bar, 0.4f, i * 0.1f));
         rectTransform.localScale = Vector3.one;
      }
   }

   public void CleanGraph()
   {
      foreach (StatsBar bar in this.bars)
      {
         StopCoroutine(bar.animationRoutine);
         Destroy(bar.gameObject);
      }
  
      this.bars = new List<StatsBar>();
   }

   public IEnumerator AnimateBar(StatsBar bar, float time, float delay)
   {
      var runningTime = 0f;
      var barTransform = (RectTransform)bar.transform;
      // A delay of i*0.1 s staggers the bars from left to right. After the loop, the final height
      // and value are set exactly, because the last frame stops short of time.
      yield return new WaitForSeconds(delay);
      while (runningTime < time)
      {
         var runningTimeScaled = runningTime / time;

         barTransform.sizeDelta = new Vector2(barTransform.rect.width, bar.height * runningTimeScaled);
         bar.amount.text = FormatLargeValue((int)(bar.value * runningTimeScaled));
         runningTime += Time.deltaTime;
         yield return null;
      }

      barTransform.sizeDelta = new Vector2(barTransform.rect.width, bar.height);
      bar.amount.text = FormatLargeValue(bar.value);
   }

   public string FormatLargeValue(int value)
   {
      if (value >= 1000000)
      {
         // For example, 1234567 becomes 1.23M and 4500 becomes 4.5K.
         return System.Math.Round(value / 1000000.00f, 2) + "M";
      }
      if (value >= 1000)
      {
         return System.Math.Round(value / 1000.00f, 2) + "K";
      }
      return value.ToString();
   }
}
