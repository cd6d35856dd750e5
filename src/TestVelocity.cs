/*
 * Each started instance increments one shared static count, then copies that count every frame.
 */
using UnityEngine;

[System.Serializable]
public class TestVelocity : MonoBehaviour{
    [System.NonSerialized]
    public static int cnt;

    public int check;

    public virtual void Start() => cnt++;

    public virtual void Update() => check = cnt;
}
