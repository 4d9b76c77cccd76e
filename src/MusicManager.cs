/*
 * Plays random songs from the list back to back forever, waiting each song's length plus a delay
 * before picking the next. Repeats are possible, and the list must not be empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MusicManager : MonoBehaviour
{

    [SerializeField]
    private AudioSource source;

    [SerializeField]
    private List<AudioClip> songs = new List<AudioClip>();  

    [SerializeField]
    private float delayBetweenSongs = 3;

    [SerializeField]
    private float volume = 0.5f;
    
    void Start(){
        StartCoroutine(MusicHandler());
    }

    AudioClip GetRandomSong(){
        // The integer Random.Range excludes its upper bound, so indexes 0 to Count - 1 can all
        // come up.
        int randomIndex = Random.Range(0, songs.Count);
        return songs[randomIndex];
    }


    private IEnumerator MusicHandler(){
        while (true)
        {
            AudioClip randomSong = GetRandomSong();

            source.clip = randomSong;

            source.volume = volume;

            source.Play();

            // Wait for the current song to end plus some additional delay
            yield return new WaitForSeconds(randomSong.length + delayBetweenSongs);
        }
    }
}
