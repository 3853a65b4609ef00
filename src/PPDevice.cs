using Bribedex;
using Bribedex.Mobile;
using UnityEngine;

public class PPDevice
{
  public static Bribedex.Mobile.AspectRatio RatioForSize(float width, float height)
  {
    var size = Bribedex.Mobile.Device.RatioForSize(width, height);
    // 16:10 screens share the 16:9 layout.
    if((size == AspectRatio._16x10) || (size == AspectRatio._16x9))
    {
      return AspectRatio._16x9;
    }
    return size;
   }
}
