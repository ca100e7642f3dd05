/*
 * Runs one timed code-entry round. Init hides the target code behind asterisks and disables the
 * buttons, and StartSolve enables input. OnUpdate, called by the owner each frame, advances the
 * timer, and OnKeyClicked reveals matching characters in order. The round ends through the
 * callback: true when every character is matched, false on a wrong key or a timeout. StopSolve
 * then clears inProgress, so later updates and clicks do nothing until StartSolve is called again.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System;

public class Bomb : MonoBehaviour {
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private TimerBar timerBar;
    [SerializeField]
    private Button[] buttons;

    private float timeToSolve;
    private Action<bool> callback;
    private bool inProgress;
    private float currTime;
    private int solveIdx;
    private char[] targetText;
    private char[] displayText;
    private string displayString;

    private const float BAR_MAX_WIDTH = 710f;

    public void Init(float time, string targetText, Action<bool> callback) {
        this.targetText = targetText.ToCharArray();
        this.callback = callback;

        timeToSolve = time;
        timerBar.Init(timeToSolve);
        inProgress = false;
        EnableButtons(false);

        currTime = 0;
        solveIdx = 0;

        // init text
        displayText = new char[targetText.Length];
        // Each position starts as '*', so a 5-digit code first shows "*****".
        for (int i = 0; i < displayText.Length; i++) {
            displayText[i] = '*';
        }
        displayString = new string(displayText);
        textTitle.text = displayString;
    }

    private void EnableButtons(bool enable) {
        for(int i = 0; i < buttons.Length; i++) {
            buttons[i].interactable = enable;
        }
    }

    public void StartSolve() {
        inProgress = true;
        EnableButtons(true);
    }

    private void StopSolve(bool success) {
        inProgress = false;
        EnableButtons(false);

        if (success) {
            // Only a success blinks the title: 6 yoyo loops of 0.1s between full and half alpha,
            // ending back at full alpha.
            textTitle.DOFade(0.5f, 0.1f).SetLoops(6, LoopType.Yoyo);
        }
    }

    public void OnUpdate() {
        if (inProgress) {
            currTime += Time.deltaTime;
            timerBar.OnUpdate(currTime);
            // The test is strictly greater, so elapsed time exactly equal to timeToSolve still
            // counts as in time.
            if (currTime > timeToSolve) { // no more time
                timerBar.TimeOff();
                StopSolve(false);
                callback(false);
            }
        }
    }

    /// <summary>
    /// Returns the elapsed time at the moment the round stopped, whether it succeeded, failed or
    /// timed out.
    /// </summary>
    public float GetSolvedTime() {
        return currTime;
    }

    public void OnKeyClicked(string key) {
        if (inProgress) {
            // Only the first character of key is compared, and only against the next unrevealed
            // one. With target "4821" and two correct keys, solveIdx is 2, so only '2' advances
            // and any other key fails the round.
            if (key[0].Equals(targetText[solveIdx])) { // right number
                displayText[solveIdx] = targetText[solveIdx];
                displayString = new string(displayText);
                textTitle.text = displayString;
                solveIdx++;

                if(solveIdx >= targetText.Length) { // we are solved it!
                    StopSolve(true);
                    callback(true);
                }
            }
            else { // oops
                StopSolve(false);
                callback(false);
            }
        }
    }
}
