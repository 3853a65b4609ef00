/*
 * A Button subclass that tints every child Graphic on a state change, instead of only the target
 * graphic.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class LayeredButton : Button {

    public List<Graphic> obUI;

    protected virtual void TweenColorFromCurrent(Color ToColor, float duration) {
        foreach (Graphic ob in obUI) {
            // The two true arguments make the fade ignore time scale and include alpha.
            ob.CrossFadeColor(ToColor, duration, true, true);
        }
    }

    protected override void DoStateTransition(Selectable.SelectionState state, bool instant) {
        // GetComponentsInChildren includes this object's own Graphic and picks up children added
        // since the last change.
        obUI = GetComponentsInChildren<Graphic>().ToList();                    //on every state change check for new ui objects
        // Only the Pressed, Highlighted and Normal states change colors; every fade uses
        // fadeDuration.
        if (state == Selectable.SelectionState.Pressed) {
            TweenColorFromCurrent(colors.pressedColor, colors.fadeDuration);
        }
        if (state == Selectable.SelectionState.Highlighted) {
            TweenColorFromCurrent(colors.highlightedColor, colors.fadeDuration);
        }
        if (state == Selectable.SelectionState.Normal) {
            TweenColorFromCurrent(colors.normalColor, colors.fadeDuration);
        }
    }
}
