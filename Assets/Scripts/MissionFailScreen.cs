/*
 * Runs the mission-failed screen: Show fills in the retry price and failure cause and shows either
 * the retry or no-retry group. It also displays an airplane offer whose purchase event restarts
 * the mission. Hide removes that subscription, so each Show needs a matching Hide. The button
 * methods raise events only when a handler is attached.
 */
using UnityEngine;
public class MissionFailScreen : UIScreen {
	#region Editor Variables
	[SerializeField] private UILabel _retryPriceLabel;
	[SerializeField] private UIButton _retryButton;
	[SerializeField] private UILabel _causeLabel;
	
	[SerializeField] private AirplaneOffer _offerScreen;
	
	[SerializeField] private GameObject _retryGroup;
	[SerializeField] private GameObject _noRetryGroup;
	#endregion
	
	#region Public Variables
	public System.Action EventContinue;
	public System.Action EventRestartMission;
	public System.Action EventRetryMission;
	#endregion
	
	#region Screen Control
    public void Show (int restartPrice, bool retry, string cause) {
        if (_retryPriceLabel != null) {
    	    _retryPriceLabel.text = restartPrice.ToString();
        }
        // The two groups are toggled only when a retry button is assigned.
        if (_retryButton != null) {
            _retryGroup.gameObject.SetActive(retry);
            _noRetryGroup.gameObject.SetActive(!retry);
        }
        _causeLabel.text = cause;
    	base.Show();		
		
		_offerScreen.ShowOffer();
		
		// Each call adds one more subscription, which only Hide removes.
		_offerScreen.EventBought += RestartMission;
	}
	public override void Hide() {
		_offerScreen.EventBought -= RestartMission;
		base.Hide();		
	}
	#endregion
	
	#region Buttons
	public void Continue () {
		if( EventContinue != null ) {
			EventContinue();
		}
	}
	
	public void RestartMission () {
		if( EventRestartMission != null ) {
			EventRestartMission();
		}
	}
	
	public void RetryMission () {
		if( EventRetryMission != null ) {
			EventRetryMission();
		}
	}

	void Awake(){ 
		// Escape is bound as a click, and OnClick routes it to Continue.
		var key=this.gameObject.AddComponent<UIKeyBinding>(); 
		if(key!=null){ 
			key.keyCode=KeyCode.Escape;
		}
	}
	void OnClick() {
		Continue();		
	}
	#endregion
	
}
