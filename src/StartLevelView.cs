/*
 * Wires one Level and its LevelAnimation into the view and the controller on start; the view
 * receives the Level first because SetLevelAnimation reads it.
 */
using Assets.Characters.Player;
using UnityEngine;

public class StartLevelView : MonoBehaviour
{
    [SerializeField] public LevelView levelView;
    [SerializeField] public PlayerController playerController;

    void Start()
    {
        Level level = new();
        this.levelView.SetLevelSystem(level);

        LevelAnimation levelAnimation = new(level);
        this.levelView.SetLevelAnimation(levelAnimation);


        this.playerController.SetLevelSystemAnimation(levelAnimation);
    }
}
