/*
 * Shows a three-second countdown as centered digit images. A caller starts it with beginCountDown
 * and then polls isCountDownEnd, which only turns true once the OnGUI drawing path sees the count
 * reach zero.
 */
using UnityEngine;

public class CountDownTimer : MonoBehaviour {
	
	public Texture2D imageDigit1;
	public Texture2D imageDigit2;
	public Texture2D imageDigit3;
	
	//Countdown timer should only start at the begining of the game
	int countdownTimerDelay;
	float countdownTimerStartTime;
	bool isDone;
	bool isBeginingCount= false;
	
	public void beginCountDown(){
		CountdownTimerReset(3);
	}
	
	void OnGUI() {
		if(!isDone && isBeginingCount){ //on the view countdown timer isn't done
			Texture2D curImg = CountdownTimerImage();
        	GUI.Label(new Rect(Screen.width/2 - curImg.width/2, 
				Screen.height/2 - curImg.height/2 - 100,curImg.width, curImg.height), curImg);
		}
    }
	
	void CountdownTimerReset(int delayInSeconds) {
    	countdownTimerDelay = delayInSeconds;
    	countdownTimerStartTime = Time.time;
		isDone = false ;
		isBeginingCount = true;
    }
	
	int CountdownTimerSecondsRemaining() {
    	// Elapsed time is truncated to whole seconds, so remaining is 3 during the first second, 2
    	// at 1.5 s, 1 at 2.5 s and 0 from 3 s on.
    	int elapsed = (int)(Time.time - countdownTimerStartTime);
    	return countdownTimerDelay - elapsed;
	}
	
	Texture2D CountdownTimerImage() {
    	int remaining = CountdownTimerSecondsRemaining();
		Texture2D curImg ;
		
		// The frame that reaches zero still shows the 1 digit through the default case.
		if(remaining < 1){
			isDone = true;
			isBeginingCount = false;
		}
		switch(remaining){
			case 3:
        		curImg = imageDigit3;
				break;
			case 2:
				curImg = imageDigit2;
				break;
			case 1:
				curImg = imageDigit1;
				break;
			default:
				curImg = imageDigit1;
				break;
		}
		
    	return curImg;
	}
	
	public bool isCountDownEnd(){
		return isDone;
	}
}
