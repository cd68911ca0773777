/*
 * Runs an action after a delay by tweening the local position onto itself and invoking the action
 * when that tween completes.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class dgWaitTime : MonoBehaviour {

    public static dgWaitTime instance;

    void Awake()
    {
        // The instance whose Awake runs last becomes the shared one.
        instance = this;
    }

    /// <summary>
    /// 因为没有协程，这里用dotween实现的
    /// </summary>
    public void waitToDo(float time, Action action)
    {
        transform.DOLocalMove(this.transform.localPosition, time).OnComplete(() => { action(); });
    }
}
