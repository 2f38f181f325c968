using Jalvizo;
using UnityEngine;

/// <summary>
/// Keeps the Brada's track silent while enabled; storing the Brada disables it.
/// </summary>
public class AninoScript : Singleton<AninoScript>
{
    public AudioSource audioSource;

    void Update()
    {
        audioSource.volume = 0f;
    }
}
