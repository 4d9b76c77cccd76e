using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField]
    private List<AudioClip> clips = new List<AudioClip>();

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Plays the clip of that name from a new object at position, which is destroyed once the clip has
    /// played.
    /// </summary>
    public static void PlaySoundAt(string name, Vector3 position, bool randomizePitch){
        AudioClip clip = instance.clips.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogError(name + " sound does not exist.");
            return;
        }

        GameObject sound = new GameObject("Sound " + name);
        sound.transform.position = position;
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = randomizePitch ? Random.Range(0.9f, 1.1f) : 1f;
        source.Play();
        // A higher pitch plays the clip faster.
        Destroy(sound, clip.length / source.pitch);
    }
}
