/*
 * The scene's sound bank: every clip the scene can play by name, kept on an object named
 * "SoundsForThisLevel". GameEngine.PlaySound finds that object by name and looks its clips up by
 * clip name, so a sound missing from AllSoundsForLevel cannot be played in the scene. Awake stores
 * the GameObject in a static, which LevelBehavior polls to know the bank is loaded before it
 * starts the level music.
 */
using UnityEngine;

public class SoundsForThisLevel : MonoBehaviour
{
    public AudioClip[] AllSoundsForLevel;

    public static GameObject ThisGameObject;

    private void Awake()
    {
        ThisGameObject = gameObject;
    }
}
