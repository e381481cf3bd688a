/*
 * Sorts the given clips by name into a pool of block hit sounds and a name-keyed table of other
 * sounds. PlaySound then plays them on one shared AudioSource by SoundType. A non-block sound is
 * found only if its clip's name matches the enum member's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSoundManager
{
    private AudioSource audioSource;

    private List<AudioClip> blockSounds;
    private Dictionary<string, AudioClip> soundList;

    public CSoundManager(AudioSource audioSource, AudioClip[] audioClips)
    {
        this.audioSource = audioSource;
        blockSounds = new List<AudioClip>();
        soundList = new Dictionary<string, AudioClip>();
        // Only names longer than 10 characters that begin with "BlockSound" join the pool, so a
        // clip named exactly "BlockSound" goes into the table. Dictionary.Add throws if two table
        // clips share a name.
        for(int i = 0; i < audioClips.Length; i++)
        {
            if (audioClips[i].name.Length > 10)
            {
                if(audioClips[i].name.Substring(0,10) == "BlockSound")
                {
                    blockSounds.Add(audioClips[i]);
                }
                else
                {
                    soundList.Add(audioClips[i].name, audioClips[i]);
                }
            }
            else
            {
                soundList.Add(audioClips[i].name, audioClips[i]);
            }
        }
    }
    
    public void PlaySound(SoundType soundType)
    {
        if(audioSource != null)
        {
            if(soundType == SoundType.BlockSound)
            {
                if(blockSounds.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so each pooled clip
                    // can be picked, from index 0 to Count - 1.
                    audioSource.PlayOneShot(blockSounds[Random.Range(0, blockSounds.Count)]);
                }
            }
            else if(soundList.ContainsKey(soundType.ToString()))
            {
                audioSource.PlayOneShot(soundList[soundType.ToString()]);
            }
        }
    }
}
