/*
 * Uses Time.realtimeSinceStartup to time three steps for a custom delegate event, then the same
 * three for an Action<int> event: adding Test Iterations times, one invocation that runs every
 * added copy, and removing all the copies again. Each duration is logged.
 */
using System;
using UnityEngine;

/// <summary>
/// This class illusrates how slow Actions are compared to custom delegates. Remove whenever!
/// </summary>
public class EventPerformanceTest : MonoBehaviour
{

    /// <summary>
    /// Loop count for each subscribe and unsubscribe pass; with zero, both events stay null and the
    /// ?.Invoke calls do nothing.
    /// </summary>
    public int Iterations;

    int counter;

    double startTime;

    public delegate void MyDelegate(int x);
    public event MyDelegate MyCustomDelegateEvent;

    public event Action<int> MyAction;

    private void Start()
    {
        Debug.Log("Start" + Time.realtimeSinceStartup);
        startTime = Time.realtimeSinceStartup;
        for (int i = 0; i < Iterations; i++)
        {
            MyCustomDelegateEvent += Test;
        }
        Debug.Log("Delegate += took " + (Time.realtimeSinceStartup - startTime));

        startTime = Time.realtimeSinceStartup;
        // One invoke runs Test once per subscription, so its cost grows with Iterations.
        MyCustomDelegateEvent?.Invoke(1);
        Debug.Log("Delegate Call took " + (Time.realtimeSinceStartup - startTime));

        startTime = Time.realtimeSinceStartup;
        for (int i = 0; i < Iterations; i++)
        {
            MyCustomDelegateEvent -= Test;
        }
        Debug.Log("Delegate -= took " + (Time.realtimeSinceStartup - startTime));

        startTime = Time.realtimeSinceStartup;
        for (int i = 0; i < Iterations; i++)
        {
            MyAction += Test;
        }
        Debug.Log("Action += took " + (Time.realtimeSinceStartup - startTime));

        startTime = Time.realtimeSinceStartup;
        MyAction?.Invoke(1);
        Debug.Log("Action Call took " + (Time.realtimeSinceStartup - startTime));

        startTime = Time.realtimeSinceStartup;
        for (int i = 0; i < Iterations; i++)
        {
            MyAction -= Test;
        }
        Debug.Log("Action -= took " + (Time.realtimeSinceStartup - startTime));


        Debug.Log("End" + Time.realtimeSinceStartup);
    }

    public void Test(int x)
    {
        counter += x;
        // With x = 1 and counter at 0, the steps give 1, then 121, then 121 / 3030 = 0 by integer
        // division, so counter stays 0 on every call.
        counter *= 121;
        counter /= 3030;
    }
}
