/*
 * Shows patience as a bar whose vertical scale is a fraction of its starting height, and passes
 * level changes to the base class.
 */
using UnityEngine;
using Lanretor.AssetLoader;

public class PatienceBar : PatienceBarBase  {
  float maxBarLength;

  [SerializeField] SpriteRenderer barSprite;

  Color happyColor = Color.green;
  Color angerColor = Color.red;

  // Use this for initialization
  void Awake () 
  {
    // Captured once, so SetProgress(0.5) gives half the original height instead of compounding on
    // earlier calls.
    maxBarLength = transform.localScale.y;
  }

  public override void ChangeLevel(int level)
  {
    base.ChangeLevel(level);
  }

  void ChangeColor(Color color)
  {
    barSprite.color = color;
  }

  public override void SetProgress(float percentage)
  {
    Vector3 localScale = transform.localScale;
    transform.localScale = new Vector3(localScale.x, maxBarLength*percentage, localScale.z);
  }
}
