/*
 * Wraps LeanTween calls for the menu's slides, fades and money flashes, and shows garage previews
 * by turning on one wheel copy per corner or one selection box. Moving in always tweens x or y to
 * 0, and moving out tweens to the given offset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared UI moves and garage previews.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Used by every move and both fades; the money flash uses its own 0.5 seconds.
    /// </summary>
    const float moveTime = 0.3f;

    /// <summary>
    /// One colour per CarDataSlots colour.
    /// </summary>
    static readonly Color[] palette = { Color.white, Color.black, Color.red, Color.blue, Color.green, Color.yellow, Color.gray };

    public static void MoveInScreenX(RectTransform rect) { LeanTween.moveX(rect, 0f, moveTime); }
    public static void MoveInScreenY(RectTransform rect) { LeanTween.moveY(rect, 0f, moveTime); }
    public static void MoveOutScreenX(RectTransform rect, float offset) { LeanTween.moveX(rect, offset, moveTime); }
    public static void MoveOutScreenY(RectTransform rect, float offset) { LeanTween.moveY(rect, offset, moveTime); }

    /// <summary>
    /// The label flashes green when the money rises and red when it falls, then turns white again.
    /// </summary>
    public static void MoneyTextAnimUp(Text text) { MoneyCue(text, Color.green); }
    public static void MoneyTextAnimDown(Text text) { MoneyCue(text, Color.red); }

    /// <summary>
    /// The cue colour is set at once, then tweened back to white over half a second.
    /// </summary>
    static void MoneyCue(Text text, Color cue)
    {
        text.color = cue;
        LeanTween.colorText(text.rectTransform, Color.white, 0.5f);
    }

    public static void FadeInImage(Image image)
    {
        image.gameObject.SetActive(true);
        // Alpha is set to zero first, so the fade always starts from transparent, even if the
        // image was left opaque.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        LeanTween.alpha(image.rectTransform, 1f, moveTime);
    }

    public static void FadeOutImage(Image image)
    {
        // The object is deactivated only when the tween completes, undoing FadeInImage's
        // SetActive.
        LeanTween.alpha(image.rectTransform, 0f, moveTime).setOnComplete(() => image.gameObject.SetActive(false));
    }

    /// <summary>
    /// Of each corner's wheel copies only copy index shows, placed at that corner.
    /// </summary>
    public static void SetTyreTransform(int index, GameObject[] rr, GameObject[] fr, GameObject[] fl, GameObject[] rl,
        Transform rrT, Transform frT, Transform flT, Transform rlT)
    {
        PlaceWheel(index, rr, rrT);
        PlaceWheel(index, fr, frT);
        PlaceWheel(index, fl, flT);
        PlaceWheel(index, rl, rlT);
    }

    /// <summary>
    /// For example, index 2 shows wheels[2] at the corner and hides the other copies. An index past
    /// the array hides every copy and then throws.
    /// </summary>
    static void PlaceWheel(int index, GameObject[] wheels, Transform corner)
    {
        for (int i = 0; i < wheels.Length; i++)
            wheels[i].SetActive(i == index);
        wheels[index].transform.position = corner.position;
        wheels[index].transform.rotation = corner.rotation;
    }

    public static void SelectRim(int index, GameObject[] rimBox) { ShowOnly(index, rimBox); }

    public static void SelectColor(int index, Material material, GameObject[] colorBox)
    {
        // An index outside the seven palette colours throws here, before any box changes.
        material.color = palette[index];
        ShowOnly(index, colorBox);
    }

    /// <summary>
    /// An index outside the array hides every box without error.
    /// </summary>
    static void ShowOnly(int index, GameObject[] boxes)
    {
        for (int i = 0; i < boxes.Length; i++)
            boxes[i].SetActive(i == index);
    }
}
