/*
 * Holds one inspector-assigned AudioSource for each game sound and exposes a parameterless method
 * that plays it. Other components, such as PlayerController, trigger sounds through this single
 * object instead of owning the sources themselves.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public AudioSource hitSound;
    public AudioSource missSound;
    public AudioSource jumpSound;
    public AudioSource fallSound;
    public AudioSource grandpaSound;
    public AudioSource grandmaSound;
    public AudioSource winSound;
    public AudioSource swooshSound;
    public AudioSource countdowSound;
    public AudioSource menuMusicSound;
    public AudioSource fightMusicSound;

    public void playHit()
    {
        hitSound.Play();
    }

    public void playMiss()
    {
        // A new pitch between 0.85 and 1.25 is picked on each miss so repeated swings don't sound
        // the same; the pitch stays on the source until the next call.
        missSound.pitch = UnityEngine.Random.Range(0.85f, 1.25f);
        missSound.Play();
    }

    public void playJump()
    {
        jumpSound.Play();
    }

    public void playFall()
    {
        fallSound.Play();
    }
    public void playGrandpa()
    {
        grandpaSound.Play();
    }
    public void playGrandma()
    {
        grandmaSound.Play();
    }

    public void playWin()
    {
        winSound.Play();
    }

    public void playSwoosh()
    {
        swooshSound.Play();
    }

    public void playCountdown()
    {
        countdowSound.Play();
    }

    public void playMenuMusic()
    {
        menuMusicSound.Play();
    }

    public void playFightMusic()
    {
        fightMusicSound.Play();
    }
}
