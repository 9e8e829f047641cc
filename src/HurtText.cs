/*
 * Pooled floating damage number. FlowText writes the value and position and returns an observable
 * that shrinks the text slightly, fades it out and raises it by upAmount over duration. When the
 * object goes back to the pool, Reset clears the text, restores scale and full alpha, and parks
 * the object at hidePos.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class HurtText : PoolableBase
{
    public TextMeshPro text;
    private Vector3 hidePos = new Vector3(1000, 1, 0);
    public float upAmount = 1;
    public float duration = 1.5f;
    public IObservable<Unit> FlowText(int value,Vector3 position)
    {
        text.text = value.ToString();     
        transform.position = position;
        // FromCoroutine starts the animation only on subscription and completes when the move
        // tween finishes.
        return Observable.FromCoroutine(textAnim);
    }

    IEnumerator textAnim()
    {
        text.transform.DOScale( .98f * Vector3.one, duration);
        text.DOFade(0, duration);
        // The target is taken from the position set in FlowText: y=2 with upAmount 1 rises to 3.
        var tw = transform.DOMoveY(transform.position.y + upAmount,duration);
        yield return tw.WaitForCompletion();
    }
    public void Reset()
    {
        text.text = string.Empty;
        text.transform.localScale = Vector3.one;
        this.transform.position = hidePos;
        var color = text.color;
        color.a = 1;
        text.color = color;
    }
    public override void OnBeforeRent()
    {
    }

    public override void OnBeforeReturn()
    {
        Reset();

    }
}
