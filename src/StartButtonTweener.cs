/*
 * Drives the start button's scale tweens through a small state machine. Init hides the button at
 * zero scale. Show grows it in and then starts an endless idle pulse. Pointer presses shrink it
 * only while the state is Idle, and Release completes every tween and restores full scale. The
 * outer transform carries the show and press tweens while the child buttonViewTrs pulses, so the
 * two scales multiply: pressed at the bottom of a pulse gives 0.9 × 0.95 = 0.855.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartButtonTweener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Tweener idleTweener;
    private Vector2 beforePressScale;

    public ButtonState buttonState { get; private set; }
    [SerializeField]
    private Transform buttonViewTrs;

    public void InitStartButton()
    {
        buttonState = ButtonState.None;
        transform.localScale = Vector3.zero;
    }

    public void ReleaseStartButton()
    {
        buttonState = ButtonState.None;
        if (idleTweener != null)
        {
            idleTweener.Kill(true);
        }
        transform.DOKill(true);
        transform.localScale = Vector3.one;
        buttonViewTrs.localScale = Vector2.one;
    }

    public void PlayAnimation(ButtonState state)
    {
        switch(state)
        {
            case ButtonState.Show:
                ShowPlayButton();
                break;
            case ButtonState.Idle:
                IdlePlayButton();
                break;
            case ButtonState.Pressed:
                OnPointerDown(null);
                break;
            case ButtonState.UnPressed:
                OnPointerUp(null);
                break;

        }
        // The handlers above run before this assignment, so Pressed or UnPressed acts only if the
        // button was already Idle. After Show, the state turns Idle only when the 0.2-second grow
        // completes.
        buttonState = state;
    }



    private void ShowPlayButton()
    {
        transform.localScale = new Vector3(1f, 0f);
        transform.DOScale(1f, 0.2f).OnComplete(()=> { IdlePlayButton(); buttonState = ButtonState.Idle; });
    }

    private void IdlePlayButton()
    {
        idleTweener = buttonViewTrs.DOScale(0.95f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (buttonState != ButtonState.Idle)
            return;
        
        transform.DOScale(0.9f, 0.1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (buttonState != ButtonState.Idle)
            return;

        transform.DOKill();
        transform.localScale = Vector3.one;
    }
}
