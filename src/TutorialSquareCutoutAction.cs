/*
 * Places a tutorial overlay on the tutorial canvas and feeds a cutout material the rectangle
 * between two corner transforms. LoadTutorialActionData reads optional table keys that place the
 * corners, either through anchors or through world positions. The keys can also move the whole
 * overlay and override the feather. It then calls RecalculateCamera and RecalculatePosition to
 * write the aspect, bounds and feather width into the material. ExitTutorialAction destroys the
 * material copy and the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial square cutout action.
/// </summary>
public class TutorialSquareCutoutAction : TutorialAction {

    /// <summary>
    /// The material
    /// </summary>
    private Material cutoutMaterial;

    /// <summary>
    /// The image.
    /// </summary>
    public Image image;

    /// <summary>
    /// The bottom left.
    /// </summary>
    public RectTransform bottomLeft;

    /// <summary>
    /// The top right.
    /// </summary>
    public RectTransform topRight;

    /// <summary>
    /// Rect Transform
    /// </summary>
    private RectTransform rectTransform;

    /// <summary>
    /// The use anchor.
    /// </summary>
    public bool useAnchor;

    /// <summary>
    /// The feather. The amount of softening in the texture mask
    /// </summary>
    public float feather = 20f;

    /// <summary>
    /// Loads the tutorial action data.
    /// </summary>
    /// <param name="data">Data.</param>
    public override void LoadTutorialActionData(TutorialActionData data) {
        base.LoadTutorialActionData(data);
        
        // The Image gets its own copy of its material, so the bounds and feather written below
        // change no other graphic that shares it.
        cutoutMaterial = new Material(image.material);
        image.material = cutoutMaterial;

        base.transform.SetParent(TutorialManager.Instance.Canvas.transform);
        // The first sibling renders first, so the overlay sits behind the canvas's other children.
        base.transform.SetAsFirstSibling();
        rectTransform = (RectTransform) base.transform;
        // SetParent keeps the world transform by default, which can leave a non-unit scale from
        // the old parent. Resetting it makes the overlay match the canvas scale.
        rectTransform.localScale = Vector3.one;

        Vector3 anchoredPosition = rectTransform.anchoredPosition3D;
        anchoredPosition.z = 0;
        rectTransform.anchoredPosition3D = anchoredPosition;
        
        // A zero sizeDelta makes the rect exactly the area between its anchors, so the width and
        // height read later for aspect and feather come from the anchors.
        rectTransform.sizeDelta = Vector2.zero;
        
        string useAnchorString = data.table.GetValueForKey("UseAnchor");
        // "UseAnchor" "true" turns anchoring on; it must be read before the keys below, which
        // branch on it.
        bool.TryParse(useAnchorString, out useAnchor);

        // MinAnchor holds anchorMin x,y then anchorMax x,y for bottomLeft; for example, "0,0,0,0"
        // pins that corner to its parent's bottom-left. The string needs at least four entries,
        // and an unparsable entry reads as 0.
        string minAnchorString = data.table.GetValueForKey("MinAnchor");
        if(minAnchorString != null && minAnchorString != string.Empty) {
            var vals = minAnchorString.Split(',');
            float minX;
            float.TryParse(vals[0], out minX);
            float minY;
            float.TryParse(vals[1], out minY);

            float maxX;
            float.TryParse(vals[2], out maxX);
            float maxY;
            float.TryParse(vals[3], out maxY);


            if(useAnchor) {
                bottomLeft.anchorMin = new Vector2(minX, minY);
                bottomLeft.anchorMax = new Vector2(maxX, maxY);
            }else{
            
            }
        }

        // MaxAnchor uses the same four-number layout for topRight.
        string maxAnchorString = data.table.GetValueForKey("MaxAnchor");
        if(maxAnchorString != null && maxAnchorString != string.Empty) {
            var vals = maxAnchorString.Split(',');
            float minX;
            float.TryParse(vals[0], out minX);
            float minY;
            float.TryParse(vals[1], out minY);

            float maxX;
            float.TryParse(vals[2], out maxX);
            float maxY;
            float.TryParse(vals[3], out maxY);

            if(useAnchor) {
                topRight.anchorMin = new Vector2(minX, minY);
                topRight.anchorMax = new Vector2(maxX, maxY);
            }else{
            
            }
        }

        // MinPosition is x,y,z. With anchoring it is bottomLeft's offset from its anchors;
        // otherwise it is a world-space position.
        string minPosString = data.table.GetValueForKey("MinPosition");
        if(minPosString != null && minPosString != string.Empty) {
            var vals = minPosString.Split(',');
            float x;
            float.TryParse(vals[0], out x);
            float y;
            float.TryParse(vals[1], out y);
            float z;
            float.TryParse(vals[2], out z);
            
            if(useAnchor) {
                bottomLeft.anchoredPosition3D = new Vector3(x, y, z); 
            }else{
                bottomLeft.position = new Vector3(x, y, z);    
            }
        }

        string maxPosString = data.table.GetValueForKey("MaxPosition");
        if(maxPosString != null && maxPosString != string.Empty) {
            var vals = maxPosString.Split(',');
            float x;
            float.TryParse(vals[0], out x);
            float y;
            float.TryParse(vals[1], out y);
            float z;
            float.TryParse(vals[2], out z);
            
            if(useAnchor) {
                topRight.anchoredPosition3D = new Vector3(x, y, z);
            }else{
                topRight.position = new Vector3(x, y, z);
            }
        }

        // WorldPosition moves the whole overlay in world space after its corners are set.
        string worldPos = data.table.GetValueForKey("WorldPosition");
        if(worldPos != null && worldPos != string.Empty) {
            var vals = worldPos.Split(',');
            float x;
            float.TryParse(vals[0], out x);
            float y;
            float.TryParse(vals[1], out y);
            float z;
            float.TryParse(vals[2], out z);
            Vector3 position = new Vector3(x, y, z);
            this.transform.position = position;
        }

        string featherString = data.table.GetValueForKey("Feather");
        if(featherString != null && featherString != string.Empty) {
            // A value that fails to parse sets feather to 0, not the default 20, because TryParse
            // writes 0 on failure.
            float.TryParse(featherString, out feather);   
        }
        
        // Both calls run after the corners and rect are set, because they read the rect size and
        // the corners' world positions.
        this.RecalculateCamera();
        this.RecalculatePosition();
    }

    /// <summary>
    /// Exits the tutorial action.
    /// </summary>
    public override void ExitTutorialAction() {
        // The material was created with new in LoadTutorialActionData, so it is destroyed here
        // along with the overlay.
        Destroy(cutoutMaterial);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Recalculates the camera transform scale.
    /// </summary>
    private void RecalculateCamera() {
        // This is the aspect ratio for the shader: a rect 1920 wide and 1080 tall gives 0.5625 for
        // _ScaleY, while _ScaleX stays 1.
        float heightToWidth = rectTransform.rect.height / rectTransform.rect.width;
        cutoutMaterial.SetFloat("_ScaleY", heightToWidth);
        cutoutMaterial.SetFloat("_ScaleX", 1f);
    }

    /// <summary>
    /// Recalculates the position.
    /// </summary>
    public void RecalculatePosition() {
        // Viewport coordinates run from (0,0) at the camera's bottom-left to (1,1) at its
        // top-right. Depth is dropped when the result narrows to Vector2.
        Vector2 anchorMin = Camera.main.WorldToViewportPoint(bottomLeft.position);
        Vector2 anchorMax = Camera.main.WorldToViewportPoint(topRight.position);

        
        float minX = anchorMin.x;
        float minY = anchorMin.y;

        float maxX = anchorMax.x;
        float maxY = anchorMax.y;
        
        Debug.Log("ANCMIN: " + anchorMin + " ANCMAX: " + anchorMax);
        Debug.Log("MIN: (" + minX + "," + minY + ") ANCMAX: (" + maxX + "," + maxY + ")");
        
        cutoutMaterial.SetVector("_Bounds", new Vector4(minX, minY, maxX, maxY));

        // Converts the feather from rect units to a fraction of the width: 20 over a 1920-wide
        // rect gives about 0.0104.
        float featherWidth = feather / rectTransform.rect.width;
        cutoutMaterial.SetFloat("_FeatherWidth", featherWidth);
    }
}
