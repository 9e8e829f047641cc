/*
 * A pooled floating number. FlowText shows a value above a world position and returns an
 * observable that completes once a 1.5 s rise, fade and shrink finishes. On return to the pool,
 * Reset restores full alpha, unit scale and empty text, and parks the object at a distant
 * position.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UniRx;
using UnityEngine;

public class ItemTextEffect : PoolableBase
{
    public TextMeshPro text;
    public SpriteRenderer icon;
    public float upAmount = 1;
    public float upPos = 1;

    private Vector3 hidePos = new Vector3(1000, 1, 0);

    public IObservable<Unit> FlowText(int value, Vector3 position)
    {
        // Alpha goes back to 1 because the previous run's fade left it at 0.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        text.text = value.ToString();
        transform.position = position + Vector3.up * upPos;
        return Observable.FromCoroutine(textAnim);
    }

    private IEnumerator textAnim()
    {
        var duration = 1.5f;
        text.transform.DOScale(0.98f * Vector3.one, duration);
        text.DOFade(0, duration);
        var tw = transform.DOMoveY(transform.position.y + upAmount, duration);
        yield return tw.WaitForCompletion();
    }

    public override void OnBeforeRent()
    {
    }

    public override void OnBeforeReturn()
    {
        Reset();
    }

    public void Reset()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        text.text = string.Empty;
        text.transform.localScale = Vector3.one;
        transform.position = hidePos;
    }
}
