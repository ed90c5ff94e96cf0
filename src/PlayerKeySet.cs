/*
 * Asset holding a list of keys for one player. getDefaultControls returns the first four in stored
 * order, and getRandomControls returns a shuffled copy of the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerKeySet", menuName = "ScriptableObjects/PlayerKeySet", order = 1)]
public class PlayerKeySet : ScriptableObject
{
    public List<KeyCode> keySet;

    public List<KeyCode> getDefaultControls()
    {
        List<KeyCode> tmp = new List<KeyCode>();
        tmp.Add(this.keySet[0]);
        tmp.Add(this.keySet[1]);
        tmp.Add(this.keySet[2]);
        tmp.Add(this.keySet[3]);
        return tmp;
    }

    public List<KeyCode> getRandomControls()
    {
        List<KeyCode> keyConfig = new List<KeyCode>(keySet);
        System.Random rng = new System.Random();
        int n = keyConfig.Count;
        // Fisher-Yates shuffle from the end, swapping each slot with a random slot at or before
        // it.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            KeyCode value = keyConfig[k];
            keyConfig[k] = keyConfig[n];
            keyConfig[n] = value;
        }
        return keyConfig;
    }
}
