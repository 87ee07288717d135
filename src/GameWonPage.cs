/*
 * Plays the victory screen with the same timing as the defeat screen. After a 2 second wait the
 * background fades to 0.4 alpha and the banner pops in from 20% scale, while the music fades and
 * the victory sound plays. The end of the open flow closes the page at once, and the end of the
 * close flow loads the Menu scene at the level selector.
 */
using System;
using UnityEngine;

public class GameWonPage : GUIPage {

	public GUIVisualElement _Tlo;
	public GUIVisualElement _Banner;
	
    GoTweenFlow flow;
	
    void Start() {

		onOpeningDone += onOpenComplete;
    }

    void Update() {

    }

    void OnButton(eButtonID button) {
        
    }
    
    public override void Open() {
        base.Open ();
        
		_Banner.Alpha = 0.0f;
		_Tlo.Alpha = 0.0f;
		_Banner.transform.localScale = _Banner.orginal_scale * 0.2f;
				
		flow = new GoTweenFlow ();
		flow.id = 19;
		
		flow.insert (2.0f, new GoTween (_Tlo, 0.3f, new GoTweenConfig ().floatProp ("Alpha", 0.4f).setEaseType (GoEaseType.QuadOut)));
		flow.insert (2.0f, new GoTween (_Banner, 0.8f, new GoTweenConfig ().floatProp ("Alpha", 1.0f).setEaseType (GoEaseType.BackOut)));
		flow.insert (2.01f, new GoTween (_Banner.transform, 0.8f, new GoTweenConfig ().scale (_Banner.orginal_scale).setEaseType (GoEaseType.ElasticOut)));
		
		
		flow.setOnCompleteHandler (f => {
			
			if (onOpeningDone != null)
                onOpeningDone();			
		});
		    
        flow.play();
		
		MusicManager.singleton.FadeOut ();
		
		Sfx.singleton.PlayVictory (2.0f);
	}

    void onOpenComplete()
    {
        flow.destroy();

        // Closing straight from the open callback chains the two flows into one sequence without
        // waiting for input.
        Close();

    }

    public override void Close() {
        base.Close();
        
		flow = new GoTweenFlow ();
		flow.id = 18;
		
		flow.insert (1.6f, new GoTween (_Banner, 1.0f, new GoTweenConfig ().floatProp ("Alpha", 0.0f).setEaseType (GoEaseType.QuadOut)));
		flow.insert (2.5f, new GoTween (_Tlo, 1.0f, new GoTweenConfig ().floatProp ("Alpha", 1.0f).setEaseType (GoEaseType.QuadOut)));
		
		flow.setOnCompleteHandler (onCloseComplete);
		
        flow.play();
    }

    void onCloseComplete(AbstractGoTween tween)
    {
        flow.destroy();

        SaveGame.MainMenuStartStatus = eMainMenuStatus.levelSelector;
        Application.LoadLevel("Menu");

		// Random.value lies between 0 and 1, so an ad that is ready is shown about 30% of the
		// time.
		if (AdMobAndroid.isInterstitalReady () && UnityEngine.Random.value > 0.7f)
			AdMobAndroid.displayInterstital();
    }
}
