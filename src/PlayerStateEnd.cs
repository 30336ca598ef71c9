using System;
using UnityEngine;

/// <summary>
/// Script to perform Player animation and actions using FSM patters when player has died.This class can be used for both Story and Endless modes.
/// </summary>
internal class PlayerStateEnd : FSMState
{

    Player player;
    string currentAnimationname = string.Empty;

    float currentAnimationlength = 1f;


    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerStateEnd"/> class.
    /// </summary>
    /// <param name="player">Owner instance.</param>
    public PlayerStateEnd(Player player)
    {
        stateID = StateID.End;
        this.player = player;
    }

    /// <summary>
    /// Actions to perform just before this state is Entered.
    /// </summary>
    public override void DoBeforeEntering()
    {
        // getEnterAnimation also sets currentAnimationlength, so it must run before the delays
        // below that use that length.
        player.currentAnimation.Play(getEnterAnimation());
        player.currentAnimation.speed = 1f;
        player.GetComponent<Rigidbody>().useGravity = false;
        var isStory = false;
        CameraControl.Instance.EndGameMode(0);
        if(player.isPlayerControlled){
            if(GameManager.Instance.audiomanager!=null){
                if(GameManagerStory.Instance!=null){
                    // Story mode counts as won only when the rounded progress is exactly 100, so
                    // 99.5 rounds to 100 and counts as a win while 99.4 does not.
                    if(Mathf.RoundToInt(GameManagerStory.Instance.percentageOfLevelDone)!=100){
                        isStory = true;
                    }else{// FINISHED STORY MODE SUCCESSFULLY
                        player.DoAfterSeconds(1,delegate() {
                            GameManager.Instance.audiomanager.playSuccessVO();
                        });
                    }
                }else{
                    // With no story manager the run is treated as endless, and an endless run
                    // always ends with the fail sounds.
                    GameManager.Instance.audiomanager.playEndlessEndSting();
                    isStory = true;
                }
                if(isStory){
                    GameManager.Instance.audiomanager.playDeadSound();
                    player.DoAfterSeconds(1.5f,delegate {
                        GameManager.Instance.audiomanager.playFailVO();
                    });

                }
            }
                GameManager.Instance.ShowDeathReasonPopup();
                // The result screen opens one second after the end animation, for example 1.96 + 1
                // = 2.96 seconds after a win.
                player.DoAfterSeconds(currentAnimationlength+1.0f,delegate{
                    GameManager.Instance.CallUIGameComplete();
                }); 
        }                          
    }

    /// <summary>
    /// Actions to perform just before this state is Exited.
    /// </summary>
    public override void DoBeforeLeaving()
    {
    }

    /// <summary>
    /// Actions to perform in the Perform Phase of the FSM.
    /// </summary>
    public override void PerformAction()
    {
        // Gravity is off and velocity is zeroed every frame, so the runner stays in place while
        // the end animation plays.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>
    /// Actions to perform when a new waypoint is passed.
    /// </summary>
    public override void WaypointPassed() { }

    // returns animation name based on availlable animations.
    string getEnterAnimation()
    {
        bool isWon = false;
        if (GameManagerStory.Instance != null)
        {
            if (Mathf.RoundToInt(GameManagerStory.Instance.percentageOfLevelDone) == 100)
            {
                isWon = true;
            }
            else if (!player.isPlayerControlled)
            {
                // A runner that is not player controlled always gets lose3 in story mode, with no
                // random choice.
                currentAnimationname = "lose3";
                currentAnimationlength = 1.6f;
                return currentAnimationname;
            }
        }
        else
        {
            // In endless mode the runner counts as won while any life remains.
            isWon = GameManager.Instance.playerLife > 0 ? true : false;
        }
        if (!isWon)
        {
            // The int overload of Random.Range excludes its upper bound, so this returns 0 or 1
            // and the two lose animations are equally likely.
            int animChoice = UnityEngine.Random.Range(0, 2);
            switch (animChoice)
            {
                case 0:
                    currentAnimationname = "lose2";
                    currentAnimationlength = 1.96f;
                    break;

                default:
                    currentAnimationname = "lose3";
                    currentAnimationlength = 1.6f;
                    break;
            }
        }
        else
        {
            currentAnimationname = "win";
            currentAnimationlength = 1.96f;
        }
        return currentAnimationname;
    }

}
