/*
 * Runs the shop page. Item, instant, bonus-spin and offer calls record how many coins the purchase
 * is worth and start it through a UnityIAPController created in Start. That controller's
 * purchased, failed and restored callbacks are turned into OnResult events for the game logic.
 * While the page is shown, a coroutine replays the promotion animations every few seconds, and
 * SetNoAds decides whether the no-ads panel is shown and animated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;

namespace ru.evrevex.spades {
	public class ShopView : GameComponentBase, IGameComponent
	{
		public override event DLogicEvent OnResult;


		public ShopItemView[] views;
		public Animation noAdsAnimation;
		public Animation blickAnimation;
		public Animation watchAdsAnimation;
		public RectTransform noAdsTransform;
		public UnityEngine.UI.Text[] textObjects;

		UnityIAPController unityIAPController;
		bool pageIsActive = false;

		/// <summary>
		/// Coin amount of the purchase in flight, reported with the purchased result. Show and the
		/// bonus-spin purchase set it to zero.
		/// </summary>
		int coinsPurchase = 0;
		bool noAdsActive = true;

		/// <summary>
		/// Coin amounts for item indices 0 to 4. OnItemClick indexes this array, so it needs an
		/// index in that range.
		/// </summary>
		int[] coins = new int[]{50000, 150000, 350000, 800000, 2200000};

		void Start(){
			this.unityIAPController = new UnityIAPController ();
			this.unityIAPController.OnPurchased += UnityIAPController_OnPurchased;
			this.unityIAPController.OnFailed += UnityIAPController_OnFailed;
            this.unityIAPController.OnRestored += UnityIAPController_OnRestored;
			Localization();
		}

		void UnityIAPController_OnPurchased (object[] args)
		{
			// The analytics event carries the coin count. The result passes the controller's first
			// two arguments as strings, plus that count.
			MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Purchases").SetEventAction("OnPurchased " + this.coinsPurchase));
			OnResult(this, new LogicEventArgs("mod_shop_purchased", 
				new object[]{((string)args[0]), ((string)args[1]), this.coinsPurchase}));
		}
		void UnityIAPController_OnFailed (object[] args)
		{
            OnResult(this, new LogicEventArgs("mod_shop_failed", 
                args ));
		}
        void UnityIAPController_OnRestored(object[] args)
        {
            OnResult(this, new LogicEventArgs("mod_shop_restored",
                args));
        }

		public void Show(params object[] args)
		{
            Debug.Log("Shop show");
			this.pageIsActive = true;
			this.coinsPurchase = 0;
			StartCoroutine("NoAdsAnim");
		}

		public void Hide(params object[] args)
		{
            Debug.Log("Shop hide");
			this.pageIsActive = false;
			StopCoroutine("NoAdsAnim");
		}

		public void SetNoAds(params object[] args){
			// The real arguments arrive wrapped as one array in the first slot, and its first item
			// is the no-ads flag.
			args = (object[])args[0];
			if((bool)args[0]){
				this.noAdsTransform.localScale = new Vector3(1f, 1f, 1f);
			}else{
				this.noAdsTransform.localScale = new Vector3(0f, 0f, 0f);
			}
			this.noAdsActive = (bool)args[0];
		}

		/// <summary>
		/// Each cycle waits 5 seconds, then checks the page is still shown. If no-ads is active, it
		/// plays the no-ads and glint animations and waits 3 more seconds. It then plays the
		/// watch-ads animation. Hide can stop it by name because Show started it by name.
		/// </summary>
		IEnumerator NoAdsAnim () {
            while(pageIsActive){
                yield return new WaitForSeconds(5f);
                if(pageIsActive){
                    if(noAdsActive){
                        noAdsAnimation.Play("ScaleAnimation");
                        blickAnimation.Play("BlickAnim");
                        yield return new WaitForSeconds(3f);
                    }
                    watchAdsAnimation.Play("WatchAdsAnimation");
                }
                Debug.Log("NO ADS ANIM");
            }
        }

		public void OnItemClick(int itemIndex){
            Debug.Log(" on click btn");
			this.coinsPurchase = coins[itemIndex];
			this.unityIAPController.InitiatePurchase(itemIndex);
		}

        public void BuyDailyBonusSpins(params object[] args) {
            this.coinsPurchase = 0;
            // Product index 5 lies past the coin table, so this purchase carries a coin amount of
            // zero.
            this.unityIAPController.InitiatePurchase(5);
        }

		public void InstantBuy(params object[] args){
			this.coinsPurchase = coins[0];
			this.unityIAPController.InitiatePurchase(0);
		}

		public void OfferBuy(params object[] args){
			// Unwrapped arguments: a product identifier string first, then the coin amount to
			// report.
			args = (object[])args[0];
			this.coinsPurchase = (int)args[1];
			this.unityIAPController.InitiatePurchase((string)args[0]);
		}

		public void Localization(params object[] args){
			foreach(var text in textObjects){
				if(text != null){
					var name = text.name;
					text.text = TextManager.GetString(name);
				}
			}

			foreach(var item in views){
				item.Refresh();
			}
		}
	}
}
