/*
 * Drives two boss sounds from limb motion each frame: the hands sound follows the fastest hand
 * speed and the legs sound the largest leg spin, each switched on and off and pitched against
 * fixed thresholds.
 */
using UnityEngine;
using System;

[Serializable]
public class BossRoboSounds : MonoBehaviour {
    public Rigidbody2D[] hands;
    public Rigidbody2D[] legs;

    public AudioSource handsSound;
    public AudioSource legsSound;

    public void Start() {

    }

    public void Update() {
        float maxMagnitude = 0;
        foreach (Rigidbody2D hand in hands)
            if (hand.velocity.magnitude > maxMagnitude)
                maxMagnitude = hand.velocity.magnitude;
        if (maxMagnitude > 5 && !handsSound.isPlaying)
            handsSound.Play();
        if (maxMagnitude < 5 && handsSound.isPlaying)
            handsSound.Stop();
        // Lerp clamps its fraction, so pitch stays 0.7 up to speed 5 and reaches 1 at speed 10; a
        // speed of 7.5 gives 0.85.
        handsSound.pitch = Mathf.Lerp(0.7f, 1f, (maxMagnitude-5f) / (10f-5f));
        handsSound.volume = 0.15f * Globals.loudSound;

        maxMagnitude = 0;
        foreach (Rigidbody2D leg in legs)
            if (leg.angularVelocity > maxMagnitude)
                maxMagnitude = leg.angularVelocity;
        // Starting above 30 but stopping only below 15 keeps the sound steady between those rates;
        // only a positive angularVelocity raises the maximum.
        if (maxMagnitude > 30 && !legsSound.isPlaying)
            legsSound.Play();
        if (maxMagnitude < 15 && legsSound.isPlaying)
            legsSound.Stop();
        legsSound.pitch = Mathf.Lerp(0.5f, 0.8f, (maxMagnitude- 30) / (80-30f));
        legsSound.volume = 0.15f * Globals.loudSound;
    }

    public void Delete() {
        handsSound.Stop();
        legsSound.Stop();
        Destroy(this);
    }
}
