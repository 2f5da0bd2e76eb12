/*
 * Links the social-network controller on the "FBApi" object to the game logic. Start subscribes to
 * its profile, deep-link and request callbacks and forwards each one as an OnResult event. The
 * public methods turn logic commands and button clicks into string commands for the controller's
 * Do. Refresh makes the auth button label and the bonus panel follow the login state. After a
 * logout, a polling coroutine confirms it before the unbind event is sent.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;

namespace ru.evrevex.spades {
	public class SocialOptionsController : GameComponentBase, IGameComponent
	{
		public override event DLogicEvent OnResult;
		public ISocialController socialController;
		public UnityEngine.UI.Button authButton;
		public UnityEngine.UI.Text authButtonText;
		public RectTransform bonusSocialPanel;

		void Start(){
			// Expects a scene object named FBApi that carries an FBController component.
			this.socialController = GameObject.Find("FBApi").GetComponent<FBController>();
			this.socialController.OnProfileResult += (args) => {
				Refresh();
				OnResult(this, new LogicEventArgs("mod_get_social_profile", 
					new object[]{((string)args[0]), ((string)args[1]), ((string)args[2]), ((AuthType)((int)args[3])), ((List<string>)args[4])}));
            };
			this.socialController.OnDeepLinkResult += (args) => {
				OnResult(this, new LogicEventArgs("mod_get_deep_link", 
					new object[]{((string)args[0])}));
			};
			this.socialController.OnRequestResult += (args) => {
				Debug.Log("this.fbController.OnRequestResult");
				Debug.Log(args[1].GetType()); 
				OnResult(this, new LogicEventArgs("mod_request_result", 
					new object[]{args[0], args[1]}));
			};
		}

		public void Refresh(params object[] args){
			SetTextOnAuthButton(socialController.IsLoggedIn);
			ShowBonusSocialPanel(socialController.IsLoggedIn);
		}

		public void Localization(params object[] args){
			SetTextOnAuthButton(socialController.IsLoggedIn);
		}

		public void AppRequest(params object[] args){
			// The first argument wraps an array holding an action name and a string parameter.
			// Action names other than the three listed do nothing.
			args = (object[])args[0];
			switch((string)args[0]){
				case "request":
					socialController.Do("Request", (string)args[1]);
				break;
				case "send":
					socialController.Do("Send", (string)args[1]);
				break;
				case "send coins":
					socialController.Do("SendCoins", (string)args[1]);
				break;
			}
		}

		public void AppInvite(params object[] args){
			this.socialController.Do("AppInvite");
		}

		public void AppShare(params object[] args){
			args = (object[])args[0];
			this.socialController.Do("Share", (string)args[0], (string)args[1], (string)args[2]);
		}

		public void AppFeed(params object[] args){
			this.socialController.Do("Feed");
		}

		void SetTextOnAuthButton(bool isLoggin){
			if(isLoggin){
				authButtonText.text = TextManager.GetString("Log out");
			}else{
				authButtonText.text = TextManager.GetString("Log in with Facebook");
			}
		}

		void ShowBonusSocialPanel(bool isLoggin){
			if(isLoggin){
				this.bonusSocialPanel.localScale = new Vector3(1f, 1f, 1f);
			}else{
				this.bonusSocialPanel.localScale = new Vector3(0f, 0f, 0f);			
			}
		}

        public void OnButtonClick(string nameButton)
        {
			switch (nameButton) {
			case "auth":
				if (!socialController.IsLoggedIn) {
					socialController.Do("LogIn");
				} else {
					socialController.Do("LogOut");
					// IsLoggedIn may still be true right after LogOut, so a coroutine waits for it
					// to turn false before updating the panel.
					StartCoroutine ("CheckForSuccussfulLogout");
				}
				break;
			case "like":
				socialController.Do("Like");
				break;

			case "share":
				socialController.Do("Share", "#FollowMeTo the Real King of Spades", "Play online with friends!", "https://spadesbilling.example/img/banners/spades_627px.png");
				break;
			}
        }

		/// <summary>
		/// While still logged in, it waits 0.1 seconds and starts a new copy of itself. Once logged
		/// out, it refreshes the button and panel and sends mod_unbind with no arguments.
		/// </summary>
		IEnumerator CheckForSuccussfulLogout(){
			Debug.Log("CheckForSuccussfulLogout " + this.socialController.IsLoggedIn);
			if (this.socialController.IsLoggedIn) {
				yield return new WaitForSeconds (0.1f);
				StartCoroutine ("CheckForSuccussfulLogout");
			} else {
				Refresh ();
				OnResult (this, new LogicEventArgs ("mod_unbind", 
					new object[]{ }));
			}
		}
  	}
}
