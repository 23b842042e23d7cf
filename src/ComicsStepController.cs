/*
 * Each time the page is enabled, it resets the image to black and the text to transparent at y
 * -100. It then tweens the text up to y 100 while fading it to white, both over one second. An
 * earlier sequence is killed first, and disabling kills the current one, so tweens never overlap
 * or keep running on a hidden page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComicsStepController : MonoBehaviour
{
    private Sequence _sequence;

    private void OnEnable()
    {
        Image image = GetComponent<Image>();
        Text text = GetComponentInChildren<Text>();
        RectTransform rect = text.GetComponent<RectTransform>();

        image.color = Color.black;
        rect.anchoredPosition = new Vector2(0f, -100f);
        text.color = new Color(1f, 1f, 1f, 0f);

        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = null;
        }

        _sequence = DOTween.Sequence();
        _sequence.Append(rect.DOAnchorPos(new Vector2(0f, 100f), 1f));
        _sequence.Join(text.DOColor(Color.white, 1f));
        _sequence.Play();
    }

    private void OnDisable()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = null;
        }
    }
}
