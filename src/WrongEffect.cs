/*
 * Shows a fading flash sized to fit the answer row, and vibrates the device when a full answer is
 * wrong.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class WrongEffect : MonoBehaviour
{
    RectTransform rectTrs;
    Image image;

    public void PreInitWrongEffect()
    {
        rectTrs = GetComponent<RectTransform>();
        image = GetComponent<Image>();
    }

    public void InitWrongEffect(int answerLen)
    {
        gameObject.SetActive(false);
        // The width grows by 105 for each extra letter; a 4-letter answer gives 110 + 3 × 105 =
        // 425.
        rectTrs.sizeDelta = new Vector2(110 + (answerLen - 1) * 105, 130);
    }

    public void ShowWrongEffect()
    {
        gameObject.SetActive(true);

        Handheld.Vibrate();
        // Killing any running fade lets a repeated wrong answer restart the flash from full white.
        image.DOKill();
        image.color = Color.white;
        image.DOFade(0, 1);
    }
}
