/*
 * Runs the mission-complete screen: Show lights the earned stars, schedules the coin and optional
 * video-reward counters to animate after two seconds, and starts an XP bar animation that steps up
 * the bar, raises floating XP labels and refreshes the rank badge on level changes. When the XP
 * animation ends, a pending level-up popup is shown first. Only after that does the screen show a
 * random-tier rewarded-video icon and the continue button. Update watches that icon and credits a
 * coin multiple chosen by the shared RandomId, and Continue plays a video ad before raising
 * EventContinue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Screens;
public class MissionCompleteScreen : UIScreen {
	
	#region Editor Variables
	[SerializeField] private AnimatedNumericalText _reward;
	
	[SerializeField] private UIWidget _star1;
	[SerializeField] private UIWidget _star2;
	[SerializeField] private UIWidget _star3;
	
	[SerializeField] private GameObject _videoReward;
	[SerializeField] private AnimatedNumericalText _videoRewardLabel;
	

	[SerializeField] private UITexture _smallBadge;
	[SerializeField] private GameObject _badgeHighlight;
	[SerializeField] private UILabel _rankLabel;
	[SerializeField] private UIProgressBar _xpBar;
	[SerializeField] private GameObject _xpGainedLabel;
	
	[SerializeField] private GameObject _blockingPanel;
	
	[SerializeField] private LevelUpPopup _levelUpPopup;
	
	[SerializeField] private GameObject _continueButton;
	
	[SerializeField] private GameObject _xpBackgroundBar;
	
	[SerializeField] private List<XpGainedLabel> _xpGainedLabels;
	/// <summary>
	/// Round-robin cursor into _xpGainedLabels; reset to 0 at the start of each XP animation.
	/// </summary>
	private int _xpLabelIndex;
	#endregion
	
	#region Private Variables
	/// <summary>
	/// Level last shown on the rank label; 0 means nothing shown yet, which also suppresses the
	/// badge highlight.
	/// </summary>
	private int _currentLevel;
	private float _xpBarWidth;
	private Transform _rootTransform;
	#endregion
	
	#region Editor Variables
	[SerializeField] private AudioClip _victorySound;
	#endregion
	
	#region Private Variables
	private AudioSource _audio;
	#endregion

    public System.Action EventContinue;
	
	#region Unity Methods
	// Use this for initialization
	void Start() {
        Adunion4Unity.Instance.ShowVideoAd("12");

        Debug.Log(_reward.guiTexture);
		
		_rootTransform = NGUITools.FindInParents<UIRoot>(transform).transform;
		// Cached with _rootTransform for ShowXpLabel, which needs both to place labels along the
		// bar.
		_xpBarWidth = _xpBackgroundBar.GetComponent<UIWidget>().localSize.x;
	}
	#endregion
	
	#region Screen Control
	public void Show (bool star1, bool star2, bool star3, int reward, int videoReward, int previousXP, int xpReward) {
		base.Show();
		_audio = GetComponent<AudioSource>();
		_audio.Play();
		// Only the count of true flags matters, so star1=false, star2=true lights _star1; a count
		// of 0 leaves the stars in whatever state they were, and each lit star plays its sound
		// 0.1s after the previous one.
		switch( ((star1)?1:0) + ((star2)?1:0) + ((star3)?1:0) ) {
			case 0:
				break;
				
			case 1:
				_star1.gameObject.SetActive(true);
				_star1.audio.PlayDelayed(0.2f);
				_star2.gameObject.SetActive(false);
				_star3.gameObject.SetActive(false);
				break;
			
			case 2:
				_star1.gameObject.SetActive(true);
				_star1.audio.PlayDelayed(0.2f);
				_star2.gameObject.SetActive(true);
				_star2.audio.PlayDelayed(0.3f);
				_star3.gameObject.SetActive(false);
				break;
				
			case 3:
				_star1.gameObject.SetActive(true);
				_star1.audio.PlayDelayed(0.2f);
				_star2.gameObject.SetActive(true);
				_star2.audio.PlayDelayed(0.3f);
				_star3.gameObject.SetActive(true);
				_star3.audio.PlayDelayed(0.4f);
				break;
		}
		_reward.SetNonAnimatedValue(0);
		_reward.gameObject.SetActive(false);
		StartCoroutine(Animate(reward));
		
		if( videoReward > 0 ) {
			_videoReward.SetActive(true);
			_videoRewardLabel.SetNonAnimatedValue(0);
			_videoRewardLabel.gameObject.SetActive(false);
			StartCoroutine(AnimateVideoReward(videoReward));
		} else {
			_videoReward.SetActive(false);
		}
		
		_blockingPanel.SetActive(false);
		_continueButton.SetActive(false);
		
		// Resetting to 0 makes the first SetupXPValues call refresh the rank label and badge
		// without turning on the highlight.
		_currentLevel = 0;
		SetupXPValues(previousXP);
		StartCoroutine(StartXPAnimation(previousXP, xpReward));
    }
	
	public void DisableBadgeHighlight() {
		_badgeHighlight.SetActive(false);
	}
	#endregion
	
	#region XP Methods
	/// <summary>
	/// Rewrites the rank text and badge only when the level differs from _currentLevel,
	/// highlighting the badge for changes after the first, and returns the bar fraction so labels
	/// can be placed at the bar's tip.
	/// </summary>
	private float SetupXPValues(float xp) {
		int level = App.User.LevelFromXP((int)xp);
		if( level != _currentLevel) {
			_rankLabel.text = Localization.Get(App.User.RankForXP((int)xp)) + " [FFCC00]" + Localization.Get("LevelUpPopUpLevelLabel") + " " + App.User.LevelFromXP((int)xp) + "[-]";
			_smallBadge.mainTexture = App.User.SmallBadgeForXP((int)xp);
			if( _currentLevel != 0) {
				_badgeHighlight.SetActive(true);
			}
			_currentLevel = level;
		}
		float progress = App.User.ProgressForXP(xp);
		_xpBar.value = progress;
		return progress;
	}
	
	private IEnumerator StartXPAnimation(int previousXP, int xpReward) {
		yield return new WaitForSeconds(1);
		_xpLabelIndex = 0;
		// Steps every 1/60s by xpReward/60, so the bar fills in about 60 steps; e.g. xpReward 120
		// gives steps of 2.
		const float timeInterval = 0.016666668f;
		float increment = xpReward * timeInterval;
		StartCoroutine(UpdateXpProgress(increment, timeInterval, previousXP, previousXP+xpReward));
	}
	
	private XpGainedLabel GetLabel() {
		int length = _xpGainedLabels.Count;
		if( length == 0 ) {
			return null;
		}
		
		// Post-increment cycles through the pool, reusing labels once all have been shown.
		return _xpGainedLabels[(_xpLabelIndex++)%length];
	}
	
	private void ShowXpLabel(float xpGiven, float percentage) {
		XpGainedLabel label = GetLabel();
		if( label != null ) {
			// Dividing by the root scale turns the bar's world x into UI units; adding the filled
			// width and 10 puts the label just past the bar's tip.
			float zero = _xpBackgroundBar.transform.position.x / _rootTransform.localScale.x;
			float width = _xpBarWidth * percentage;
			float xpPosition = zero + width + 10f;
			label.Show(Mathf.RoundToInt(xpGiven), xpPosition);
		}
	}
	
	private IEnumerator UpdateXpProgress(float increment, float timeInterval, float currentXp, float finalXP) {
		float accumulated = 0f;
        float percentage = 0f;
		// A label fires each time the accumulated gain reaches a tenth of the total, rounded up;
		// e.g. 120 XP gives a threshold of 12, so with steps of 2 a "12" label appears every 6
		// steps.
		float accumulatedToShow = Mathf.Ceil((finalXP - currentXp)/10);
		while( Mathf.Abs(finalXP - currentXp) > 0.1f ) {
			currentXp += increment;
			percentage = SetupXPValues(currentXp);
			accumulated += increment;
			if( accumulated >= accumulatedToShow) {
				ShowXpLabel(accumulated, percentage);
				accumulated = 0f;
			}
			yield return new WaitForSeconds(timeInterval);
		}
		// Shows any leftover gain that never reached the threshold, unless it rounds to zero.
		if( Mathf.RoundToInt(accumulated) > 0 ) {
			ShowXpLabel(accumulated, percentage);
		}
		OnXPAnimationEnd();
	}
	
	private void OnXPAnimationEnd() {
		// A level-up defers the reward icon and continue button until the popup closes; the flag
		// is cleared so the popup is not shown again.
		if( App.User.LeveledUp ) {
			_levelUpPopup.EventPopUpClosed += LevelUpPopupClosed;
			_levelUpPopup.Show();
			App.User.LeveledUp = false;
			return;
		}
		showRewardButton();
		_continueButton.SetActive(true);
	}
	
	private void LevelUpPopupClosed() {
		// Unsubscribes itself so a later popup close does not repeat these steps.
		_levelUpPopup.EventPopUpClosed -= LevelUpPopupClosed;
		showRewardButton();
		_continueButton.SetActive(true);
	}
	#endregion
	#region Animations
	private IEnumerator Animate(int reward) {
		yield return new WaitForSeconds(2);
		_reward.gameObject.SetActive(true);
		_reward.SetValue(reward);
	}
	
	private IEnumerator AnimateVideoReward(int reward) {
		yield return new WaitForSeconds(2);
		_videoRewardLabel.gameObject.SetActive(true);
		_videoRewardLabel.SetValue(reward);
	}
	#endregion
	#region Buttons
	public void Continue () {
        Adunion4Unity.Instance.HiddenVideoIcon();
        Debug.Log(App.LastPlayedLevel.Level.UniqueId);
        // The ad identifier passed depends on whether the last played level has this specific id.
        if (App.LastPlayedLevel.Level.UniqueId == "12885b86")
        {
            Adunion4Unity.Instance.ShowVideoAd("24");
        }
        else
        {
            Adunion4Unity.Instance.ShowVideoAd("25");
        }

        // The callback adds 2000 soft currency; EventContinue is raised right away, without
        // waiting for the ad.
        AdVedioCallBack.Instance.SetCallback_T(()=>{
          
            App.User.SoftCurrency += 2000;
            Adunion4Unity.Instance.Toast("Congratulations you get 2000 coins");
        });
		if( EventContinue != null ) {
            EventContinue();
		}
	}

    void Awake(){ 
		// Binds Escape to this object so the key acts like a click and lands in OnClick.
		var key=this.gameObject.AddComponent<UIKeyBinding>(); 
		if(key!=null){ 
			key.keyCode=KeyCode.Escape;
		}
	}
    void OnClick() {
        // While the level-up popup is open, a click only closes it instead of continuing.
        if (_levelUpPopup.gameObject.activeInHierarchy)
        {
			_levelUpPopup.Close();
		}
		else
		{
            Continue();
		}
    }
	#endregion

/// <summary>
/// Static, so it is shared by every instance; showRewardButton writes it and the Update callback
/// reads it.
/// </summary>
public static int RandomId{
    set { randomId = value; }
    get { return randomId; } 
}
void Update(){
    // Runs every frame; when the check passes it shows ad "23" and registers a callback that
    // credits Reward times one, two or three for RandomId 0, 1 or 2, then hides the icon.
    if (!Adunion4Unity.Instance.CheckInVideoIconArea())
    {
        return;
    }
               
    Adunion4Unity.Instance.ShowVideoAd("23");
    AdVedioCallBack.Instance.SetCallback_T(()=>{
        switch(RandomId){
            case 0:
                App.User.SoftCurrency += LevelController.Reward;
                Adunion4Unity.Instance.Toast("you get mission reward "+(LevelController.Reward*2)+" coins!");
                break;
            case 1:
                App.User.SoftCurrency += LevelController.Reward*2;
                Adunion4Unity.Instance.Toast("you get mission reward "+(LevelController.Reward*3)+" coins!");
                break;
            case 2:
                App.User.SoftCurrency += LevelController.Reward*3;
                Adunion4Unity.Instance.Toast("you get mission reward "+(LevelController.Reward*4)+" coins!");
                break;
        }
        Adunion4Unity.Instance.HiddenVideoIcon();
    });
}
int GetRandomReward(){
    System.Random random=new System.Random();
    // Next(100) yields 0 to 99: 0 to 50 gives tier 0 (51 values), 51 to 80 gives tier 1 (30
    // values), 81 to 99 gives tier 2 (19 values).
    int num=random.Next(100);
    if(num<=50){
        return 0;
    }else if(num>50 && num<=80){
        return 1;
    }else{
        return 2;
    }
}
void showRewardButton(){
    // Stores the tier in RandomId before showing the icon so the Update callback credits the
    // matching multiple; each tier shows the icon with its own numeric arguments.
    int rId=GetRandomReward();
    RandomId=rId;
    switch(rId){
        case 0:
            Adunion4Unity.Instance.ShowVideoIcon("randomReward_"+rId,"23",60,94,259,121,false);
            break;
        case 1:
            Adunion4Unity.Instance.ShowVideoIcon("randomReward_"+rId,"23",60,94,265,141,false);
            break;
        case 2:
            Adunion4Unity.Instance.ShowVideoIcon("randomReward_"+rId,"23",60,94,259,150,false);
            break;
    }
}
static int randomId;
}
