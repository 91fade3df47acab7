/*
 * Supplies a coroutine delay measured in real seconds, so it keeps counting even when
 * Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoroutineUtil {
    public static IEnumerator WaitForRealSeconds(float time) {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time) {
            yield return null;
        }
    }

}
