/*
 * Register replaces the callback and cancels any running countdown. For a positive time it calls
 * the callback after that many minutes, because the wait is time times 60 seconds.
 */
using System.Collections;
using UnityEngine;

public class JTimeControl : MonoBehaviour
{
    private System.Action finish;
    public static JTimeControl instance;

    void Awake()
    {
        instance = this;
    }

    public void Register(float time, System.Action finish)
    {
        this.finish = finish;
        StopAllCoroutines();
        if (time > 0)
        {
            StartCoroutine(CountDown(time));
        }
    }

    IEnumerator CountDown(float time)
    {
        yield return new WaitForSeconds(time * 60f);
        if (finish != null)
        {
            finish();
        }

    }

}
