/*
 * Classifies the current screen shape into an AspectRatio value. RatioForSize divides the screen's
 * long side by its short side, so portrait and landscape give the same number. AspectRatioForRatio
 * then returns the label of the first AspectPair whose tolerance band holds that number, falling
 * back to the first pair's label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bribedex.Mobile
{
    public abstract class Device
    {
        //Standard Sizes
        static float width = 0f;
        static float height = 0f;

        //Threshold Configuration
        protected static List<AspectPair> aspectPairs = new List<AspectPair>()
        {
            new AspectPair(4 / 3f, 0.05f, 0.05f, AspectRatio._4x3),
            new AspectPair(1.775f, 0.075f, 0.075f, AspectRatio._16x9),
            new AspectPair(1.855f, 0.075f, 0.075f, AspectRatio._16x9),
            new AspectPair(3 / 2f, 0.05f, 0.05f, AspectRatio._4x3),
            new AspectPair(16 / 10f, 0.05f, 0.05f, AspectRatio._16x10)
        };

        /// <summary>
        /// List order decides overlaps. 1.55 lies in both the 3/2 and 16/10 bands and yields _4x3,
        /// while 1.8 lies in both 16:9 bands. A ratio such as 2.0 fits no band and gets _4x3 from
        /// the first pair.
        /// </summary>
        protected static AspectRatio AspectRatioForRatio(float aspectRatio)
        {
            for (int i = 0; i < aspectPairs.Count; ++i)
            {
                AspectPair aspect = aspectPairs[i];
                if (aspect.Contains(aspectRatio))
                {
                    return aspect.returnRatio;
                }
            }
            return aspectPairs[0].returnRatio;
        }

        public static AspectRatio RatioForSize(float width, float height)
        {
            float longSide = Mathf.Max(Screen.width, Screen.height);
            float shortSide = Mathf.Min(Screen.width, Screen.height);

            // Example: 1080 by 1920 gives about 1.778, inside the first 16:9 band. A zero short
            // side gives infinity or NaN, which no band holds, so the fallback applies.
            float aspect = longSide / shortSide;
            
            return Device.AspectRatioForRatio(aspect);
        }
    }

    /// <summary>
    /// One target ratio with separate tolerances above and below it. The only constructor
    /// overwrites the field defaults.
    /// </summary>
    public class AspectPair
    {
        public AspectRatio returnRatio;
        public float aspectRatio = 3 / 2f;
        public float upperThreshold = 1f;
        public float lowerThreshold = 1f;

        public AspectPair(float aspectRatio, float upperThreshold, float lowerThreshold, AspectRatio ratio)
        {
            this.aspectRatio = aspectRatio;
            this.upperThreshold = upperThreshold;
            this.lowerThreshold = lowerThreshold;
            this.returnRatio = ratio;
        }

        public bool Contains(float aspectRatio)
        {
            // Both ends are inclusive, so for 4/3 the band runs from about 1.283 to 1.383.
            return aspectRatio <= this.aspectRatio + upperThreshold && aspectRatio >= this.aspectRatio - lowerThreshold;
        }
    }
}
