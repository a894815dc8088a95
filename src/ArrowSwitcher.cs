/*
 * Shows up to six arrow sprites around a hex, one renderer per direction. Update takes a magnitude
 * for each direction from arrows (positive components for directions 0–2; for 3–5, negated
 * negative components or else negativeArrows) and offsets the renderer slot by rotation. It
 * redraws only while renderUpdate or alwaysRender is set, and the setters raise renderUpdate only
 * when their input differs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowSwitcher : MonoBehaviour {
    public int rotation = 0;
    public bool renderReverse = false;
    public bool renderUpdate = false;
    public bool alwaysRender = false;
    // Hex Directions in Cube Coordinate space
    public Vector3 arrows = Vector3.zero;// 4,5,2,1,0,3
    public Vector3 negativeArrows = Vector3.zero;
    public List<SpriteRenderer> arrowRenderers = new List<SpriteRenderer>();
    public List<Sprite> arrowSprites = new List<Sprite>();
    public List<Sprite> reverseArrowSprites = new List<Sprite>();
    public Color color = Color.white;

    private void Update() {
        if (renderUpdate || alwaysRender) {
            for (int i = 0; i < 6; i++) {
                // Correct for differing rotation with proper start
                int renderIndex = (i + rotation) % 6;
                // C# % keeps the sign, so i = 0 with rotation -1 gives -1, which moves to 5; one
                // +6 is enough while rotation stays above -6.
                if (renderIndex < 0)
                    renderIndex += 6; // Enforce wraparound

                float arrow;
                switch (i) {
                    case 0:
                    default:
                        arrow = arrows.y > 0 ? arrows.y : 0;
                        break;
                    case 1:
                        arrow = arrows.x > 0 ? arrows.x : 0;
                        break;
                    case 2:
                        arrow = arrows.z > 0 ? arrows.z : 0;
                        break;
                    case 3:
                        arrow = arrows.y < 0 ? -arrows.y : negativeArrows.z;
                        break;
                    case 4:
                        arrow = arrows.x < 0 ? -arrows.x : negativeArrows.x;
                        break;
                    case 5:
                        arrow = arrows.z < 0 ? -arrows.z : negativeArrows.y;
                        break;
                }

                // Rounding and then clamping to 0–5 keeps the sprite index below in 0–4; 7.2
                // becomes 5, and a negative value becomes 0, which hides the slot.
                int roundedArrow = Mathf.Clamp(Mathf.RoundToInt(arrow), 0, 5);

                if (roundedArrow == 0)
                    arrowRenderers[renderIndex].gameObject.SetActive(false);
                else {
                    arrowRenderers[renderIndex].gameObject.SetActive(true);
                    arrowRenderers[renderIndex].color = color;
                    if (renderReverse)
                        arrowRenderers[renderIndex].sprite = reverseArrowSprites[roundedArrow - 1];
                    else
                        arrowRenderers[renderIndex].sprite = arrowSprites[roundedArrow - 1];
                }
            }
            // Cleared after the pass so later frames skip the loop until a setter flags a change.
            renderUpdate = false;
        }
    }

    public void SetDirections(Vector3 dirs) {
        if (arrows != dirs)
            renderUpdate = true;
        arrows = dirs;
    }

    public void SetRotation(int startRotation, int amount) {
        // generate directions for move range line:
        int amountAbs = Mathf.Abs(amount);
        // {4, 5, 2, 1, 0, 3}
        var newArrows = new Vector3(amountAbs > 0 ? 1 : 0, amountAbs > 5 ? 1 : 0, amountAbs > 1 ? 1 : 0);
        // Each threshold lights one more direction as |amount| grows: 1 lights i=1, 2 adds i=2, 3
        // adds i=3, then i=4, then i=5, and i=0 only above 5. So amount 3 gives arrows (1,0,1) and
        // negativeArrows (0,0,1).
        var newNegativeArrows = new Vector3(amountAbs > 3 ? 1 : 0, amountAbs > 4 ? 1 : 0, amountAbs > 2 ? 1 : 0);
        // Negative amounts shift the start back: start 2 with amount -3 gives rotation -1, so
        // directions 1–3 land in slots 0–2 instead of 3–5.
        int newRotation = ((amount > 0 ? startRotation : (amount + startRotation))) % 6;
        if (newArrows != arrows || newNegativeArrows != negativeArrows || newRotation != rotation) {
            arrows = newArrows;
            negativeArrows = newNegativeArrows;
            rotation = newRotation;
            renderReverse = amount < 0;
            renderUpdate = true;
        }
    }
}
