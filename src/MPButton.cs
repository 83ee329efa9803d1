/*
 * A Button that, after normal click handling, plays the touch sound effect only while the button
 * is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// 터치 버튼터치 사운드
/// </summary>
public class MPButton : Button
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (interactable)
        {
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Touch, 0f);
        }
    }
}
