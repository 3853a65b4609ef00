// Stand-in for the project's third-party sprite mask component (global SpriteMask): keeps the mask texture, sprite and
// size it is given; nothing is drawn headless, so rebuilding the mask does nothing.
using UnityEngine;

public class SpriteMask : MonoBehaviour {
    public Texture2D texture;
    public Sprite sprite;
    public Vector2 size;

    public void update() {
    }

    public void updateMask() {
    }
}
