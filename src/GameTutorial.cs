/*
 * Shows the tutorial steps one at a time to a player who hasn't finished them. It uses the Chinese
 * set when the language is "简体中文" and the English set otherwise.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour {
	public Tutorial[] tutorials_cn;
	public Tutorial[] tutorials_en;

	public Tutorial[] tutorials;
	int nowStep = 0;

	public void CheckTutorialWasFinished(){
		if(!PlayerInformation.wasTutorialFinished){
			if(Localization.language == "简体中文"){
				tutorials = tutorials_cn;
			}else{
				tutorials = tutorials_en;
			}
			OpenTutorial();
		}
	}

	private void OpenTutorial(){
		tutorials[nowStep].ShowTutorial(this);
	}

	public void CloseTutorial(){
		// Each close moves to the next step, so with 3 steps the third close calls Finish.
		nowStep ++;
		if(nowStep < tutorials.Length){
			Next();
		}else{
			Finish();
		}
	}

	private void Next(){
		OpenTutorial();
	}

	private void Finish(){
		PlayerInformation.TutorialFinish();
	}
}
