/*
 * Observable trigger base whose destroy-time completion hook is overridden to do nothing.
 */
using UniRx.Triggers;
using UnityEngine;

public class ObservableOpenBoxTrigger: ObservableTriggerBase {
    protected override void RaiseOnCompletedOnDestroy() {
    }
}
