/*
 * Wraps the library's aspect-ratio lookup so that 16:10 screens are treated as 16:9, and returns
 * every other ratio unchanged.
 */
using Bribedex;
using Bribedex.Mobile;
using UnityEngine;

public class PPDevice
{
  public static Bribedex.Mobile.AspectRatio RatioForSize(float width, float height)
  {
    var ratio = Bribedex.Mobile.Device.RatioForSize(width, height);
    if((ratio == AspectRatio._16x10) || (ratio == AspectRatio._16x9))
    {
      return AspectRatio._16x9;
    }
    return ratio;
   }
}
