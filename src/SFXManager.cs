/*
 * Holds shared sound-effect sources on a singleton so other scripts can play them directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SFXManager : Jalvizo.Singleton<SFXManager>
{
    public AudioSource lockpick;
    public AudioSource pawGrab;
    public AudioSource pullOutInv;
    public AudioSource putInInv;
    public AudioSource oof;
    public AudioSource ding;
}
