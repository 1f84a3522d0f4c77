/*
 * Runs a two-slot crafting panel: a base part, a sacrifice part and two optional charm flags live
 * in a private model, and DataBind redraws every widget from that model. Button handlers wired in
 * InitializeDefaults change the model, call DataBind and then dispatch ModelUpdatedSignal so
 * listeners can follow along. Fuse tweens the laser and component panels. Tween progress switches
 * burn particles on and off by band, and the finished tween dispatches AttemptCraftSignal with
 * both part indices and the charm flags. InitializeDefaults must run before DataBind, AddPart or
 * ResetLaser, because it captures the starting clip ranges those methods restore.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts.Profile;

    public partial class CraftingMachine : BaseView
    {
        public static string PREFAB_PATH = "Prefabs/UI/CraftingMachine";

        public Signal CraftButtonClickedSignal = new Signal();
        public Signal<int,int,bool,bool> AttemptCraftSignal = new Signal<int,int,bool,bool>();
        public Signal<int> ItemRemovedFromMachineSignal = new Signal<int>();
        public Signal<CraftingMachineModel> ModelUpdatedSignal = new Signal<CraftingMachineModel>();
        /// <summary>
        /// True while either slot is empty and false only once both are filled. This matches
        /// AddPart, which fills the base slot first and then the sacrifice slot.
        /// </summary>
        public bool CanRecieveParts
        {
            get
            {
                if (internalModel.BasePart == null || internalModel.SacrificePart == null) return true;
                return false;
            }
        }

        /// <summary>
        /// Length in seconds of the fuse tween. ResetLaser uses a tenth of it, 0.05 s by default,
        /// to snap the laser back.
        /// </summary>
        public float FxTweenTime = 0.5f;
		/// <summary>
		/// The six values below are tween-progress bands between 0 and 1, read by OnTweenUpdated.
		/// The base band (0.01–0.25) and the sacrifice band (0.68–0.95) light the item burn
		/// particles, and the middle band (0.35–0.6) lights the charm particles. Bounds are
		/// exclusive, so a factor of 0.3 lights nothing.
		/// </summary>
		private float BaseItemStart = 0.01f;
		private float BaseItemEnd = 0.25f;
		private float MiddleItemsStart = 0.35f;
		private float MiddleItemsEnd = 0.6f;
		private float SacrificeItemStart = 0.68f;
		private float SacrificeItemEnd = 0.95f;

		/// <summary>
		/// DataBind copies the four fields into this object instead of keeping the caller's model,
		/// so assigning fields here never touches the object passed in.
		/// </summary>
		private CraftingMachineModel internalModel = new CraftingMachineModel();
		/// <summary>
		/// Starts as Weapon, which SetBodyPartType never produces, so the first call with any tag
		/// always sets up the empty tiles.
		/// </summary>
		private ItemTileData.ItemType currentBodyPartType = ItemTileData.ItemType.Weapon;

		public void InitializeDefaults(CraftingMachineModel model)
		{
            registeredWithContext = true;
			// Captured so DataBind, AddPart and ResetLaser can put the panels back after Fuse has
			// tweened their clip ranges.
			startingLaserClipRange = LaserPanel.clipRange;
			startingComponentClipRange = ComponentPanel.clipRange;

			NGUITools.SetActive(ResultText, false);
			if (LaserbeamParticle != null) NGUITools.SetActive(LaserbeamParticle, false);
			CoinAmount.text = "0";
			GoldAmount.text = "0";
			DataBind(model);

			// The buy handlers are not blocked while the fuse tween runs. Only the undo handlers
			// below check isFuseTweening.
			UIEventListener.Get(BuyLuckyCharmOneButton.gameObject).onClick +=  (GameObject obj)=>
			{
				internalModel.HasLuckyCharmOne = true;
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);
			};

			UIEventListener.Get(BuyLuckyCharmTwoButton.gameObject).onClick +=  (GameObject obj) =>
			{
				internalModel.HasLuckyCharmTwo = true;
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);
			};

			UIEventListener.Get(CraftButton.gameObject).onClick += OnFuseButtonClicked;

			UIEventListener.Get (UndoLuckyCharmOneButton.gameObject).onClick += (GameObject obj) => {
				// Undo is ignored during the fuse so both slots stay filled until OnTweenFinished
				// reads their indices.
				if(isFuseTweening) { return; }
				internalModel.HasLuckyCharmOne = false;
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);
			};

			UIEventListener.Get (UndoLuckyCharmTwoButton.gameObject).onClick += (GameObject obj) => {
				if(isFuseTweening) { return; }
				internalModel.HasLuckyCharmTwo = false;
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);
			};

			UIEventListener.Get (UndoBaseItemButton.gameObject).onClick += (GameObject obj) => {
				if(isFuseTweening) { return; }
				// The index is read before the slot is cleared so ItemRemovedFromMachineSignal can
				// report which item left the machine.
				int index = internalModel.BasePart.Index;
				internalModel.BasePart = null;
				ItemRemovedFromMachineSignal.Dispatch (index);
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);
			};

			UIEventListener.Get (UndoSacrificeItemButton.gameObject).onClick += (GameObject obj) => {
				if(isFuseTweening) { return; }
				int index = internalModel.SacrificePart.Index;
				internalModel.SacrificePart = null;
				ItemRemovedFromMachineSignal.Dispatch (index);
				DataBind(internalModel);
				ModelUpdatedSignal.Dispatch(internalModel);

			};
		}
		
		public void DataBind(CraftingMachineModel model)
		{
			// In the comparisons below, an owned charm shows its item tile and hides its
			// placeholder, while an unowned charm does the reverse. A buy button shows only when a
			// base part is present and that charm is not yet owned.
			bool defaultActive = true;
            // Everything is hidden first, so only what the current model calls for is turned back
            // on below.
            NGUITools.SetActive(BaseItemSelected, false);
            NGUITools.SetActive(BaseItemTile.gameObject, false);
            NGUITools.SetActive(SacrificeItemSelected, false);
            NGUITools.SetActive(SacrificeItemTile.gameObject, false);
			NGUITools.SetActive (LuckyCharmOneItemTile, false);
			NGUITools.SetActive (LuckyCharmOneSelected, false);
			NGUITools.SetActive (LuckyCharmTwoItemTile, false);
			NGUITools.SetActive (LuckyCharmTwoSelected, false);

			internalModel.BasePart = model.BasePart; 
			internalModel.SacrificePart = model.SacrificePart;
			internalModel.HasLuckyCharmTwo = model.HasLuckyCharmTwo;
			internalModel.HasLuckyCharmOne = model.HasLuckyCharmOne;


			NGUITools.SetActive (LuckyCharmOneItemTile, model.HasLuckyCharmOne == defaultActive);
			NGUITools.SetActive (LuckyCharmOneSelected, model.HasLuckyCharmOne != defaultActive);
			NGUITools.SetActive (LuckyCharmTwoItemTile, model.HasLuckyCharmTwo == defaultActive);
			NGUITools.SetActive (LuckyCharmTwoSelected, model.HasLuckyCharmTwo != defaultActive);
			
			NGUITools.SetActive (BuyLuckyCharmOneButton, (model.BasePart != null && model.HasLuckyCharmOne != defaultActive));
			NGUITools.SetActive (BuyLuckyCharmTwoButton, (model.BasePart != null && model.HasLuckyCharmTwo != defaultActive));
            // The sacrifice placeholder ends up shown in every state, including when a sacrifice
            // tile is also shown.
            NGUITools.SetActive(SacrificeItemSelected.gameObject, true);

            if (model.BasePart != null)
            {
                NGUITools.SetActive(BaseItemTile.gameObject, true);
                BaseItemTile.DataBind(model.BasePart.Definition, model.BasePart);

				// Both charm price labels show the same value, derived from the base part's
				// definition alone.
				LuckyCharmTwoCost.text = CraftingCalculator.CalculateLuckyCharmCreditCost(model.BasePart.Definition).ToString();
				LuckyCharmOneCost.text = CraftingCalculator.CalculateLuckyCharmCreditCost(model.BasePart.Definition).ToString();
            }
            else
            {
				NGUITools.SetActive(BaseItemSelected.gameObject, true);
                if (model.SacrificePart != null)
                {
                    NGUITools.SetActive(BaseItemSelected, true);
                }
            }

            if (model.SacrificePart != null)
            {
                NGUITools.SetActive(SacrificeItemTile.gameObject, true);
                SacrificeItemTile.DataBind(model.SacrificePart.Definition, model.SacrificePart);
            }

			// Both costs are recomputed from internalModel, which was just refreshed above.
			UpdateCoinCost ();
			UpdateGoldCost ();

			// While the fuse tween runs, the component panel keeps its tweened clip; otherwise it
			// is reset. Text clipping is recomputed in both cases.
			if(!isFuseTweening) {
				ComponentPanel.clipRange = startingComponentClipRange;
			}
			UpdateTextMeshClipping(ComponentPanel);
		}

		/// <summary>
		/// Only Incompatible and Failure produce a message, and other results change nothing here.
		/// Each case resets elapsedTime and hides PricesGO, which starts the fade in FixedUpdate.
		/// </summary>
		public void ShowResultMessage( CraftAvatarResult result)
		{
			switch (result) {

			case CraftAvatarResult.Incompatible:
				elapsedTime = 0;
				ResultText.text = LocDataManager.GetString (LocStrings.ItemsCannotBeMerged);
				// Alpha starts at 0 so FixedUpdate can fade the text in.
				ResultText.GetComponent<Renderer>().material.SetAlpha(0);
				NGUITools.SetActive(PricesGO, false);
				NGUITools.SetActive(ResultText.gameObject, true);
				NGUITools.SetActive(NoChangeParticle, true);
				EnableEmission(NoChangeParticle, true);
				NoChangeParticle.GetComponent<Animation>().Play();
				break;

			case CraftAvatarResult.Failure:
				elapsedTime = 0;
				ResultText.text = LocDataManager.GetString (LocStrings.MergeFailed);
				ResultText.GetComponent<Renderer>().material.SetAlpha(0);
				NGUITools.SetActive(PricesGO, false);
				NGUITools.SetActive(ResultText.gameObject, true);
				NGUITools.SetActive(FizzleParticle, true);
				EnableEmission(FizzleParticle, true);
				FizzleParticle.GetComponent<Animation>().Play();
				break;
			}
		}

		private float secondsToShowMessage = 3f;
		public AnimationCurve LinearCurve = AnimationCurve.Linear (0, 0, 1, 1);
		/// <summary>
		/// While PricesGO is hidden, alpha follows min(elapsedTime × 2, 1) on a linear curve, so it
		/// reaches 0.5 at 0.25 s and full at 0.5 s. The text holds until 3 s, then the prices come
		/// back.
		/// </summary>
		public void FixedUpdate(){
			if(!PricesGO.activeSelf) {
				if(elapsedTime < secondsToShowMessage) {
					float lerpValue = LinearCurve.Evaluate (Mathf.Min (elapsedTime*2 , 1));
					ResultText.GetComponent<Renderer> ().material.SetAlpha (lerpValue);
					elapsedTime += Time.fixedDeltaTime;
				} else {
					NGUITools.SetActive (ResultText.gameObject, false);
					NGUITools.SetActive (PricesGO, true);
				}
			}
		}

        /// <summary>
        /// Reading Renderer.material gives each renderer its own material instance. These instances
        /// are destroyed here so they do not outlive the view.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (ResultText != null && ResultText.GetComponent<Renderer>() != null)
            {
                Destroy(ResultText.GetComponent<Renderer>().material);
            }

            if (CoinAmount != null && CoinAmount.GetComponent<Renderer>() != null)
            {
                Destroy(CoinAmount.GetComponent<Renderer>().material);
            }

            if (GoldAmount != null && GoldAmount.GetComponent<Renderer>() != null)
            {
                Destroy(GoldAmount.GetComponent<Renderer>().material);
            }

            if (ComponentPanel != null)
            {
                TextMesh[] textMeshes = ComponentPanel.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.GetComponent<Renderer>() != null)
                    {
                        Destroy(textMesh.GetComponent<Renderer>().material);
                    }
                }
            }
        }

		/// <summary>
		/// Tags not listed in the switch fall back to Head. An unchanged type returns early, which
		/// skips setting up every LoadoutTileEmpty child again.
		/// </summary>
		public void SetBodyPartType( Twitch.GameItemTagCodes tag)
		{
			ItemTileData.ItemType newType = ItemTileData.ItemType.Head;
			switch (tag) {
			case GameItemTagCodes.Head:
				break;
			case GameItemTagCodes.TORSO:
				newType = ItemTileData.ItemType.Chest;
				break;
			case GameItemTagCodes.Arms:
				newType = ItemTileData.ItemType.Arms;
				break;
			case GameItemTagCodes.Hands:
				newType = ItemTileData.ItemType.Hands;
				break;
			case GameItemTagCodes.Legs:
				newType = ItemTileData.ItemType.Legs;
				break;
			}
			if( currentBodyPartType == newType)
			{
				return;
			}
			currentBodyPartType = newType;

			//Set left and right items to clear
			var emptyLoadoutTilesArray = GetComponentsInChildren<LoadoutTileEmpty>();
			foreach( LoadoutTileEmpty tile in emptyLoadoutTilesArray)
			{
				tile.Setup( newType, false);
			}
		}

        /// <summary>
        /// Returns false with nothing changed or dispatched when both slots are already filled.
        /// Before rebinding, it destroys the material instances on the target tile's text meshes,
        /// since DataBind then sets clip values on those renderers again.
        /// </summary>
        public bool AddPart(AvatarPart playerPart)
        {
            bool cachedRegisterdWithContext = false;
            // Puts the component panel back to its starting clip before any redraw.
            ComponentPanel.clipRange = startingComponentClipRange;
            if (internalModel.BasePart == null)
            {
                TextMesh[] textMeshes = BaseItemTile.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.GetComponent<Renderer>() != null)
                    {
                        Destroy(textMesh.GetComponent<Renderer>().material);
                    }
                }
                internalModel.BasePart = playerPart;
                DataBind(internalModel);
                cachedRegisterdWithContext = true;
                ModelUpdatedSignal.Dispatch(internalModel);
            }
            else if (internalModel.SacrificePart == null)
            {
                TextMesh[] textMeshes = SacrificeItemTile.GetComponentsInChildren<TextMesh>();
                foreach (TextMesh textMesh in textMeshes)
                {
                    if (textMesh.GetComponent<Renderer>() != null)
                    {
                        Destroy(textMesh.GetComponent<Renderer>().material);
                    }
                }
                internalModel.SacrificePart = playerPart;
                DataBind(internalModel);
                cachedRegisterdWithContext = true;
                ModelUpdatedSignal.Dispatch(internalModel);

                // Filling the sacrifice slot drops any shown result message and snaps the laser
                // back, so the next fuse starts from the starting clip.
                NGUITools.SetActive(PricesGO, true);
                NGUITools.SetActive(ResultText.gameObject, false);
                this.ResetLaser();
            }

            return cachedRegisterdWithContext;
        }

		private void OnFuseButtonClicked(GameObject obj)
		{
			CraftButtonClickedSignal.Dispatch();
		}

		/// <summary>
		/// Acts only when the laser clip has moved. It removes any running TweenPanel first, so the
		/// restore tween does not compete with an unfinished fuse tween.
		/// </summary>
		public void ResetLaser()
		{
			if(LaserPanel.clipRange != startingLaserClipRange) {
				TweenPanel tweenFinish = LaserPanel.GetComponent<TweenPanel>();
				DestroyImmediate(tweenFinish);
				tweenFinish = TweenPanel.Begin (LaserPanel.gameObject, FxTweenTime *0.1f, startingLaserClipRange);
				tweenFinish.onFinished += this.OnLaserTweenFinished;
			}
		}

		private void OnLaserTweenFinished(UITweener tween)
		{
			TweenPanel tweenPanel = (TweenPanel)tween;
			// Unsubscribes itself once the restore has finished.
			tweenPanel.onFinished -= this.OnLaserTweenFinished;
		}

		/// <summary>
		/// The mediator calls this after the purchase check passes or when CraftingForceFuseSignal
		/// fires. Both panels tween to fixed clip rectangles, but only the laser tween has
		/// handlers, so its progress drives the particles and its finish triggers the craft
		/// attempt.
		/// </summary>
		public void Fuse()
		{
			NGUITools.SetActive(LaserbeamParticle, true);

			//Kill tween
			TweenPanel tweenFinish = LaserPanel.GetComponent<TweenPanel>();
			DestroyImmediate(tweenFinish);

			//begin fuse
			TweenPanel tweenPanel = TweenPanel.Begin (LaserPanel.gameObject, FxTweenTime, new Vector4(260,-150,415,53));
			TweenPanel tweenComponentPanel = TweenPanel.Begin (ComponentPanel.gameObject, FxTweenTime, new Vector4(260,-154,408,1));

			tweenPanel.onFinished += this.OnTweenFinished;
			tweenPanel.onUpdated += this.OnTweenUpdated;

			// The craft button stays disabled and isFuseTweening stays set until OnTweenFinished.
			CraftButton.isEnabled = false;
			CraftButton.GetComponentInChildren<UITextField>().color = CraftButtonDisabledTextColor;

			isFuseTweening = true;
		}



		/// <summary>
		/// Reads both slot indices, which relies on the undo guards having kept both slots filled
		/// during the tween. Afterwards it re-enables the craft button.
		/// </summary>
		private void OnTweenFinished(UITweener tween)
		{
			TweenPanel tweenPanel = (TweenPanel)tween;
			tweenPanel.onFinished -= this.OnTweenFinished;
			tweenPanel.onUpdated -= this.OnTweenUpdated;
			isFuseTweening = false;
			NGUITools.SetActive(LaserbeamParticle, false);

			AttemptCraftSignal.Dispatch(internalModel.BasePart.Index, internalModel.SacrificePart.Index, internalModel.HasLuckyCharmOne, internalModel.HasLuckyCharmTwo);
			CraftButton.isEnabled = true;
			CraftButton.GetComponentInChildren<UITextField>().color = Color.white;
		}

		/// <summary>
		/// The factor is tween progress. At 0.5 each charm emits only if its item tile is shown and
		/// the item burn is off. At 0.8 the item burn is on and the charms are off.
		/// </summary>
		private void OnTweenUpdated(UITweener tween, float factor)
		{
			//Component items on
			if (factor > BaseItemStart && factor < BaseItemEnd || 
				factor > SacrificeItemStart && factor < SacrificeItemEnd ) {
				EnableEmission(BurnItemParticle, true);
			} else {
				EnableEmission(BurnItemParticle, false);
			}
			//Charms on
			if (factor > MiddleItemsStart && factor < MiddleItemsEnd) {
				EnableEmission(BurnCharmOneParticle, LuckyCharmOneItemTile.activeSelf);
				EnableEmission(BurnCharmTwoParticle, LuckyCharmTwoItemTile.activeSelf);
			} else {
				EnableEmission(BurnCharmOneParticle, false);
				EnableEmission(BurnCharmTwoParticle, false);
			}
			UpdateTextMeshClipping(ComponentPanel);
		}



		/// <summary>
		/// Divides this panel's clip height and centre by the tallest clip height among all panels
		/// under the same root. The resulting bounds go to every text mesh material. For example, a
		/// tallest height of 400, a panel height of 200 and y 0 give an upper bound of 0.75 and a
		/// lower bound of 0.25.
		/// </summary>
		private void UpdateTextMeshClipping(UIPanel panel)
		{
			float topItemOffsetClip = 0;
			UIPanel[] panels = panel.transform.root.GetComponentsInChildren<UIPanel>();
			for(int i = 0; i < panels.Length; ++i){
				//find the largest clip
				if(panels[i].clipRange.w > topItemOffsetClip) {
					//take value
					topItemOffsetClip = panels[i].clipRange.w;
				}
			}
			float normalizedCipRangeHeight = panel.clipRange.w / topItemOffsetClip;
			float normalizedCipRangeY = panel.clipRange.y / topItemOffsetClip;

			float upperClipY = 0.5f + (normalizedCipRangeHeight/2) + normalizedCipRangeY;
			float lowerClipY = 0.5f - (normalizedCipRangeHeight/2) + normalizedCipRangeY;

		    TextMesh[] textMeshes = panel.GetComponentsInChildren<TextMesh>();
			for(int i = 0 ; i < textMeshes.Length; ++i)
			{
                textMeshes[i].GetComponent<Renderer>().material.SetFloat("_UpperClipY", upperClipY);
                textMeshes[i].GetComponent<Renderer>().material.SetFloat("_LowerClipY", lowerClipY);
            }
		}

		/// <summary>
		/// Enabling switches emission on and plays stopped systems. Disabling only switches
		/// emission off, so particles already emitted finish their lives. Audio sources are only
		/// ever started here.
		/// </summary>
		private void EnableEmission(GameObject baseGO, bool isEnabled)
		{
			ParticleSystem[] particles = baseGO.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem particle in particles)
			{
				if(isEnabled){
					if(!particle.enableEmission) {
						particle.enableEmission = true;
					}
					if(!particle.isPlaying) {
						particle.Play();
					}
				} else {
					particle.enableEmission = false;
				}
			}

            AudioSource[] audioSources = baseGO.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource source in audioSources) {
                // Audio starts only when emission is enabled and it is not already playing.
                if (isEnabled && !source.isPlaying) {
                    source.Play();
                }
            }

        }

		/// <summary>
		/// The cost is 0 unless both slots are filled. The label uses the red material when the
		/// cost exceeds the profile's coins.
		/// </summary>
		private void UpdateCoinCost() {
			int coinCost = 0;
			if (internalModel.BasePart != null && internalModel.SacrificePart != null)
			{
				coinCost = CraftingCalculator.CalculateCraftingCoinCost( internalModel.BasePart.Definition, internalModel.SacrificePart.Definition);

			}
			
			if (coinCost > ProfileManager.Profile.Currency.Coins)
			{
				CoinAmount.GetComponent<Renderer>().material = RedText;
			}
			else
			{
				CoinAmount.GetComponent<Renderer>().material = WhiteText;
			}
			CoinAmount.text = coinCost.ToString();
		}

		/// <summary>
		/// Adds one charm price per owned charm, both priced from the base part. For example, a
		/// price of 10 with both charms gives 20. The cost is 0 without a base part.
		/// </summary>
		private void UpdateGoldCost(){
			int creditCost = 0;
			if (internalModel.BasePart != null)
			{
				if(internalModel.HasLuckyCharmOne)
				{
					creditCost = CraftingCalculator.CalculateLuckyCharmCreditCost( internalModel.BasePart.Definition);
				}
				if(internalModel.HasLuckyCharmTwo)
				{
					creditCost += CraftingCalculator.CalculateLuckyCharmCreditCost( internalModel.BasePart.Definition);
				}
			}
			
			GoldAmount.text = creditCost.ToString();
			if (creditCost > ProfileManager.Profile.Currency.Credits)
			{
				GoldAmount.GetComponent<Renderer>().material = RedText;
			}
			else
			{
				GoldAmount.GetComponent<Renderer>().material = WhiteText;
			}
		}
    }
