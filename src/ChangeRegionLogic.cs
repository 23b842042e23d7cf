/*
 * Handles a region switch in two phases. StartChangeRegionHandler blocks the main canvas, sets
 * IsChangingRegion, and hides the current cats and store boxes; it also hides capsules when the
 * region being left is region 0. CompliteProcessOfChangingRegion runs later, once
 * PlayerData.ActualRegion holds the target region. It clears the flag, fills the scene for that
 * region, unblocks input unless a tutorial is running, and invokes the callback passed to the
 * constructor. Region 0 is the only region whose capsules are loaded.
 */
using System;
using UnityEngine;

public class ChangeRegionLogic
{
    /// <summary>
    /// True from StartChangeRegionHandler until CompliteProcessOfChangingRegion.
    /// </summary>
    public bool IsChangingRegion;

    private Action onFinishChangeRegionAction;

    private CatController catController;
    private CapsuleController capsuleController;
    private StoreBoxesController storeBoxesController;

    private CreateGameItemsLogic createGameItemsLogic;

    public ChangeRegionLogic(CatController catController, CapsuleController capsuleController, StoreBoxesController storeBoxesController, CreateGameItemsLogic createGameItemsLogic, Action onFinishChangeRegionAction)
    {
        this.catController = catController;
        this.capsuleController = capsuleController;
        this.createGameItemsLogic = createGameItemsLogic;
        this.onFinishChangeRegionAction = onFinishChangeRegionAction;

        this.storeBoxesController = storeBoxesController;
    }

    public void StartChangeRegionHandler(int idNewRegion)
    {
        GuiController.Instance.SetBlockOfMainCanvas(true, false);
        IsChangingRegion = true;

        catController.HideAllCat(0.4f);
        storeBoxesController.HideStoreBox(0.4f);

        // At this point ActualRegion still names the region being left.
        if (PlayerData.ActualRegion == 0)//старый регион
        {
            capsuleController.HideCapsules(0.5f);
        }
    }

    /// <summary>
    /// Shows the saved cats and store boxes for the region, plus capsules for region 0, then starts
    /// the lighting effects.
    /// </summary>
    public void SetActiveRegion(int idNewRegion)
    {
        ShowCatAtRegion(idNewRegion);
        ShowStoreBoxAtRegion(idNewRegion);

        if (idNewRegion == 0)//новый регион
        {
            createGameItemsLogic.LoadCreatedCapsules();
        }

        GameController.Instance.StartShowLightings();
    }

    public void CompliteProcessOfChangingRegion()
    {
        IsChangingRegion = false;
        SetActiveRegion(PlayerData.ActualRegion);
        GuiController.Instance.MainGameWindow.RefreshRegionButtons();

        if (TutorialController.Instance.IsTutorialActive() == false)
        {
            GuiController.Instance.SetBlockOfMainCanvas(false, true);
        }

        onFinishChangeRegionAction?.Invoke();

        // Applies only when the region entered is not region 0.
        if (PlayerData.ActualRegion != 0)//если это не 1 регион
        {
            // On entering region 1 while its button shows attention, capsules in region 0 are
            // topped up to 15; for example, 9 existing capsules means 6 new ones.
            if (PlayerData.ActualRegion == 1 && GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[PlayerData.ActualRegion].IsAttentionActive)
            {
                int countCapsules = GameHelper.GetCountGameItemsByRegion( 0);
                countCapsules = 15 - countCapsules;
                if (countCapsules > 0)
                {
                    for (int i = 0; i < countCapsules; i++)
                    {
                        createGameItemsLogic.CreateNewCapsule();
                    }
                }
            }

            // The attention marker is cleared for every non-zero region once it has been entered.
            GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[PlayerData.ActualRegion].SetActiveAttention(false);
        }
    }

    private void ShowCatAtRegion(int region)
    {
        CatItem[] speedCats = PlayerData.PlayerResourcesData.GetCatsInRegion(region);
        foreach (var catItem in speedCats)
        {
            // A cat with no saved position gets one: the zone centre for the universe's last cat,
            // otherwise a random point; it is written onto the item.
            if (catItem.Position == null)
            {
                bool isLastCat = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, catItem.Id));
                catItem.Position = (MyVector3)(Vector3)(!isLastCat ? CatsLifeZone.GetRandomVector2 : CatsLifeZone.GetCenterOfZone);
            }
            catController.ShowCat(catItem, false);
        }
    }

    private void ShowStoreBoxAtRegion(int region)
    {
        StoreBoxItem[] storeBoxes = PlayerData.PlayerResourcesData.GetStoreBoxesInRegion(region);
        foreach (StoreBoxItem storeBoxItem in storeBoxes)
        {
            // Store boxes with no saved position get a random spot in the zone.
            if (storeBoxItem.Position == null)
            {
                storeBoxItem.Position = (MyVector3)(Vector3)CatsLifeZone.GetRandomVector2;
            }
            storeBoxesController.SendStoreBoxesController(storeBoxItem);
        }
    }
}
