/*
 * Runs the main game loop and its economy: each time-controller tick it pays coins every second
 * and spawns capsules on a timer, and on resume it pays out coins and capsules for the time the
 * player was away. Init builds two helpers, CreateGameItemsLogic and ChangeRegionLogic, from the
 * three serialized controllers and wires them to the cat, capsule, store, and GUI events. Start
 * then activates region 0 and subscribes to the tick. The isGamePaused flag is shared by the tick
 * and GameContinue, and the collect popup holds it while open. Coins per second are rebuilt from
 * owned cats whenever the set of cats or the universe changes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Dordevel;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public event Action MagnetUsageFinishedEvent;

    public event Action ChangeRegionFinishedEvent;

    [SerializeField]
	private CatController catController;
	[SerializeField]
	private CapsuleController capsuleController;
	[SerializeField]
	private StoreBoxesController storeBoxController;

	private ChangeRegionLogic changeRegionLogic;

	private CreateGameItemsLogic createGameItemsLogic;

	public bool IsChangingRegion {
		get {
			return changeRegionLogic.IsChangingRegion;
		}
	}

	/// <summary>
	/// Seconds left until the next once-per-second coin payout; Start sets it to 1.
	/// </summary>
	private float addCoinsPerSecondTime;

	/// <summary>
	/// Seconds left until the next capsule spawns; it starts at 0, so the first capsule comes on
	/// the first tick that allows one.
	/// </summary>
	private float nowTimeTillAddCapusle;

	private bool isGamePaused;

	/// <summary>
	/// Start calls changeRegionLogic, which only this method creates, so Init has to run before
	/// Start. The helpers are built first because the event subscriptions below hand their methods
	/// to the controllers.
	/// </summary>
	public void Init() {
		SoundController.Volume = PlayerData.SoundVolume;

		createGameItemsLogic = new CreateGameItemsLogic(catController, capsuleController, storeBoxController);
		changeRegionLogic = new ChangeRegionLogic(catController, capsuleController, storeBoxController, createGameItemsLogic, CallChangeRegionFinishedEvent);

		Instance = this;

		catController.Init();
		catController.CreatedNewCatEvent += CalculateCoinsPerSecond;
		capsuleController.Init();
		capsuleController.CapsuleOpenedEvent += createGameItemsLogic.CreateCatFromCapsule;
		storeBoxController.Init();
		storeBoxController.StoreBoxOpenedEvent += createGameItemsLogic.CreateCatFromStoreBox;

		CalculateCoinsPerSecond();

		StoreController.Instance.BuyCompliteEvent += PurchaseCompliteHandler;

		GuiController.Instance.StartChangeRegionEvent += changeRegionLogic.StartChangeRegionHandler;
		GuiController.Instance.EndChangeRegionEvent += changeRegionLogic.CompliteProcessOfChangingRegion;
		GuiController.Instance.StartRestartGameEvent += RestartGame;

		CatController.CatsMergedEvent += value => {
			GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
		};
		MagnetUsageFinishedEvent += GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion;
		GuiController.Instance.EndChangeRegionEvent += GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion;
		// Any capsule timer still saved is destroyed, because capsule spawning is driven by
		// nowTimeTillAddCapusle in this class.
		var oldTimer = TimeController.Instance.GetTimer(TypeTimer.CreateCapsuleTimer);
		if (oldTimer != null) {
			TimeController.Instance.DestroyTimer(oldTimer);
		}
	}

	private void Start() {
		PlayerData.PlayerStatisticData.NewSession();
		// This hook tallies coin and diamond spending for statistics. Diamonds also add to an
		// all-game total.
		PlayerData.PlayerResourcesData.RemoveMoneyEvent += (value, typeMoney) => {
			if (typeMoney == TypeMoney.Coin) {
				PlayerData.PlayerStatisticData.SpendedCoins += (ulong)value;
			} else {
				PlayerData.PlayerStatisticData.SpendedDiamond += (ulong)value;
				PlayerData.PlayerStatisticData.SpentDiamondForAllGame += (ulong)value;
			}
		};
		changeRegionLogic.SetActiveRegion(0);
		addCoinsPerSecondTime = 1f;
		GuiController.Instance.MainGameWindow.SetActiveLabButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.BuyCat));
		GuiController.Instance.MainGameWindow.SetActiveMagnetButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.UsingMagnet));

		// Offline rewards are paid here only when the tutorial allows normal play.
		if (TutorialController.Instance.CanStartNormalGame()) {
			GameContinue();
		}

		TimeController.Instance.OnUpdateEvent += OnUpdateTimeController;
		GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
	}

	private void OnUpdateTimeController() {
		if (isGamePaused) {
			return;
		}

		CheckTimeTillAddCoinsPerSecond();
		CheckTimeTillAddNewCapsule();
	}

	/// <summary>
	/// Pays out for the time away by comparing the current time with the last saved sync time. It
	/// returns at once while paused, so it cannot run again while the collect popup is open. If no
	/// time was ever saved, it only records the current time.
	/// </summary>
	public void GameContinue() {
		if (isGamePaused) {
			return;
		}

		var realCurrentTime = TimeController.Instance.GetCurrentTime();
		var tempTime = PlayerData.GetSyncTimeOfLastSave;
		double timeLeft = 0;
		if (tempTime <= 0) {
			PlayerData.GetSyncTimeOfLastSave = realCurrentTime;
			return;
		}

		// A current time more than one second earlier than the saved time pushes the sync time
		// back to the saved value. It unpauses and grants no reward.
		if ((timeLeft = realCurrentTime - tempTime) < -1) {
			TimeController.Instance.HardSetSyncTime(tempTime);
			SetPauseGame(false);
			if (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).IsBoughtForUsing) {
				GuiController.Instance.OpenStartCollectFailPopup();
			}
			return;
		}

		Debug.Log("Time of absence:" + timeLeft);

		if (Math.Abs(timeLeft) < 1) {
			return;
		}

		// As an example, 7200 s away with CreatingCapsuleTime level 2 gives a capsule every 8 s,
		// so 900 capsules. With 10 items already in region 0, the clamp keeps this to 6, so region
		// 0 never goes past 16 items this way.
		long minutes = (long)timeLeft / 60;
		var creatingCapsuleTime = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level;
		int countCapsules = (int)(timeLeft / creatingCapsuleTime);
		var countCurrentCreatedCapsules = GameHelper.GetCountGameItemsByRegion(0);
		countCapsules = Mathf.Clamp(countCapsules, 0, 16 - countCurrentCreatedCapsules); 

		for (var i = 0; i < countCapsules; i++) {
			createGameItemsLogic.CreateNewCapsule();
		}

		// The payable absence is capped at (level × 0.5 + 2) hours of AutoCollectCoins. At level 1
		// that is 9000 s.
		var maxTimeOfAutoCollect = (PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level * 0.5f + 2) * 3600;
		if (maxTimeOfAutoCollect - timeLeft <= 0) {
			timeLeft = maxTimeOfAutoCollect;
		}

		double timeCoinsX2 = 0;
		var timerDoubleCoins = TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer);
		// While a double-coins timer runs, part of the absence earns double. If 100 s were left
		// and the player was away 300 s, 100 s are doubled, the timer is destroyed and the
		// continue offer is tried. Otherwise the whole absence is doubled and the timer's progress
		// is moved forward.
		if (timerDoubleCoins != null) {
			var leftTime = TimeController.Instance.GetTimeLeft(timerDoubleCoins, tempTime);
			var tempTimeLeft = leftTime.TotalSeconds - timeLeft;
			if (tempTimeLeft <= 0) {
				timeCoinsX2 = leftTime.TotalSeconds;
				TimeController.Instance.DestroyTimer(timerDoubleCoins);
				CalculateCoinsPerSecond();
				DoubleMoneyManager.TryOpenOfferContinueX2Popup();
			} else {
				timeCoinsX2 = timeLeft;
				double tempTimeAddedToOldTimer = (Constants.DoubleCoinsTime - leftTime.TotalSeconds);
				if (tempTimeAddedToOldTimer <= 0) {
					tempTimeAddedToOldTimer = 0;
				}
				timerDoubleCoins.SetCurrentProgress((float)(timeCoinsX2 + tempTimeAddedToOldTimer) / Constants.DoubleCoinsTime, TimeController.Instance.GetCurrentTime());
			}
		}

		// The doubled seconds are floored and taken out of timeLeft. With 100 doubled seconds out
		// of 300 and 5 coins per second, that is 100·5·2 + 200·5 = 2000 coins.
		var timeCoinsX2Int = Mathf.FloorToInt((float)timeCoinsX2);
		timeLeft -= timeCoinsX2Int;
		var fullCoinsX2 = timeCoinsX2Int * PlayerData.PlayerResourcesData.CoinsPerSecond * 2;
		var fullCoins = fullCoinsX2 + timeLeft * PlayerData.PlayerResourcesData.CoinsPerSecond;

		if (!PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).IsBoughtForUsing) {
			return;
		}

		// An absence of a minute or more opens the collect popup and pauses the game until it
		// closes. Shorter absences, or a reward already showing, are credited at once.
		// IsRewardShowing is cleared only on the paths that reach the end.
		if (minutes >= 1 && !PlayerData.IsRewardShowing) {
			if (fullCoins <= 0) {
				return;
			}

			SetPauseGame(true);

			GuiController.Instance.OpenStartCollectPopup(fullCoins, () => {
				SetPauseGame(false);
			});
		} else {
			if (fullCoins <= 0) {
				return;
			}

			PlayerData.PlayerResourcesData.AddMoney(fullCoins, TypeMoney.Coin);
			Debug.Log("added fullCoins=" + fullCoins);
			SetPauseGame(false);
		}

		PlayerData.IsRewardShowing = false;
	}

	public void SetPauseGame(bool value) {
		isGamePaused = value;
	}

	public bool IsGamePaused {
		get {
			return isGamePaused;
		}
	}

	/// <summary>
	/// Restarts progress. It generates 30 diamond pickups, moves to region 0, clears cats, capsules
	/// and coins (removing double.MaxValue empties the balance), grants 30 diamonds, clears
	/// progress, and adds a level to the current universe before recomputing income.
	/// </summary>
	private void RestartGame() {
		using (var catMoneyGeneratorLogic = new CatMoneyGeneratorLogic()) {
			for (int i = 0; i < 30; i++) {
				catMoneyGeneratorLogic.GenerateDiamond(CatsLifeZone.GetMinPointOfCatsLifeZone, CatsLifeZone.GetMaxPointOfCatsLifeZone, false);
			}
		}

		GuiController.Instance.MainGameWindow.TryChangeRegion(0);
		PlayerData.PlayerResourcesData.RemoveAllCatsAndCapsules();
		PlayerData.PlayerResourcesData.CoinsPerSecond = 0;
		PlayerData.PlayerResourcesData.RemoveMoney(double.MaxValue, TypeMoney.Coin, true, true);
		PlayerData.PlayerResourcesData.AddMoney(30, TypeMoney.Diamond);
		PlayerData.PlayerProgressData.ClearProgress();
		PlayerData.PlayerProgressData.AddLevelToUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
		CalculateCoinsPerSecond();
	}

	/// <summary>
	/// The no-ads purchase adds no currency. Every other purchase is credited and saved
	/// immediately, and diamond purchases also open the goods popup.
	/// </summary>
	private void PurchaseCompliteHandler(int count, TypeMoney typeMoney, string id) {
		var noAdsBooster = StoreItems.GetByNameKey("offernoads");

		if (id != noAdsBooster.Key) {
			PlayerData.PlayerResourcesData.AddMoney(count, typeMoney, false);
			PlayerData.Save();
		}

		if (typeMoney == TypeMoney.Diamond) {
			GuiController.Instance.OpenTakeDiamondGoods(count, typeMoney, id);
		}
	}

	/// <summary>
	/// Once the countdown reaches zero it pays CoinsPerSecond and resets to 1. Any overshoot from a
	/// long frame is dropped, not carried over.
	/// </summary>
	private void CheckTimeTillAddCoinsPerSecond() {
		addCoinsPerSecondTime -= Time.deltaTime;
		if (addCoinsPerSecondTime <= 0) {
			PlayerData.PlayerResourcesData.AddMoney(PlayerData.PlayerResourcesData.CoinsPerSecond, TypeMoney.Coin);

			addCoinsPerSecondTime = 1f;
		}
	}

	/// <summary>
	/// Updates the capsule gauges even when no capsule can be made; the gauges then show full. The
	/// fill is 1 − remaining/interval, so 2 s left of 8 gives 0.75. The countdown only runs while a
	/// capsule can be created, and each spawn resets it to the interval for the current
	/// CreatingCapsuleTime level.
	/// </summary>
	private void CheckTimeTillAddNewCapsule() {
		var guiController = GuiController.Instance;

		var isCapsuleCreated = createGameItemsLogic.CanCreateCapsule();
		guiController.MainGameWindow.GetCapsuleProgress.SetFullImage(!isCapsuleCreated);
		guiController.MainGameWindow.GetHumanIndicator.SetFullImage(!isCapsuleCreated);
		float valueRer = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.CreatingCapsuleTime, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level).Value;
		guiController.MainGameWindow.GetCapsuleProgress.SetFillAmmount(1 - nowTimeTillAddCapusle / valueRer, valueRer);
		guiController.MainGameWindow.GetHumanIndicator.SetFillAmmount(1 - nowTimeTillAddCapusle / valueRer, valueRer);

		GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();

		if (!isCapsuleCreated) {
			return;
		}

		nowTimeTillAddCapusle -= Time.deltaTime;
		if (nowTimeTillAddCapusle > 0) {
			return;
		}

		nowTimeTillAddCapusle = 0;

		createGameItemsLogic.CreateNewCapsule();
		nowTimeTillAddCapusle = valueRer;
	}

	/// <summary>
	/// Sums the income over the actual universe's cat table. Each entry except the last is
	/// multiplied by the count of owned cats with that id. The last entry instead uses the count of
	/// cats opened in region 4. With 3 entries paying 1, 5 and 20, owning 2 and 1 cats and 3 opened
	/// gives 2 + 5 + 60 = 67.
	/// </summary>
	public void CalculateCoinsPerSecond() {
		float totalCoinsPerSecond = 0;
	    var catInfos = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
		for (var j = 0; j < catInfos.Length; j++ ) {
			if (j != catInfos.Length - 1) {
																																totalCoinsPerSecond += PlayerData.PlayerResourcesData.GetCountCatsById(j) * catInfos[j].CoinPerSecond;
															} else {
																																totalCoinsPerSecond += PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(4) * catInfos[j].CoinPerSecond;
															}
		}
																																PlayerData.PlayerResourcesData.CoinsPerSecond = totalCoinsPerSecond;
	}

	public void CreateNewCapsule() {
		createGameItemsLogic.CreateNewCapsule();
	}

	public void StartShowLightings() {
		catController.StartLightingActiveCats();
	}

	void CallChangeRegionFinishedEvent() {
		if (ChangeRegionFinishedEvent != null) {
			ChangeRegionFinishedEvent();
		}
	}

	/// <summary>
	/// When store boxes are available, a bought cat arrives in a box. Otherwise it appears at a
	/// random point in the cats' zone with the light effect.
	/// </summary>
	public void CatBoughtHandler(int idNewCat) {
		if (PlayerData.IsStoreBoxAvailable) {
			createGameItemsLogic.CreateStoreBox(idNewCat);
		} else {
			CreateCat(idNewCat, CatsLifeZone.GetRandomVector2, true);
		}
	}

	/// <summary>
	/// Hides every cat, then reactivates the saved region so only its items are shown again.
	/// </summary>
	public void RefreshCats() {
		catController.DeactivateAllCats();
		changeRegionLogic.SetActiveRegion(PlayerData.ActualRegion);
	}

	public void CreateCat(int idNewCat, Vector3 position, bool willShowLight) {
		createGameItemsLogic.CreateCat(idNewCat, position, willShowLight);
	}
}
