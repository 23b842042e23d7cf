/*
 * Creates capsules, cats and store boxes. Each new item is written to PlayerData first and is then
 * sent to its scene controller only when no region change is running. Capsules also require region
 * 0 to be on screen, and store boxes require their own region to be on screen. Cats come from
 * capsules, whose starting level depends on the StartCatLevel improvement, or from store boxes,
 * which carry a fixed cat id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateGameItemsLogic
{
    private CatController catController;
    private CapsuleController capsuleController;
    private StoreBoxesController storeBoxesController;

    public CreateGameItemsLogic(CatController catController, CapsuleController capsuleController, StoreBoxesController storeBoxesController)
    {
        this.catController = catController;
        this.capsuleController = capsuleController;
        this.storeBoxesController = storeBoxesController;
    }

    public bool CanCreateCapsule()
    {
        bool canCreate = true;

        // Capsules exist only in region 0, so only that region's capacity matters.
        canCreate &= GameHelper.IsRegionFull(0) == false;

        return canCreate;
    }

    public void CreateNewCapsule()
    {
        CapsuleItem capsuleItem = new CapsuleItem { Index = PlayerData.PlayerProgressData.GetNextIndexCapsule, Position = (MyVector3)(Vector3)CatsLifeZone.GetRandomVector2 };
        PlayerData.PlayerResourcesData.AddNewCapsule(capsuleItem);

        if (PlayerData.ActualRegion == 0 && GameController.Instance.IsChangingRegion == false)
            capsuleController.SendCapsule(capsuleItem.Index, (Vector3)(capsuleItem.Position), true);
    }

    public void LoadCreatedCapsules()
    {
        List<CapsuleItem> capsuleItemsNeedEdit = new List<CapsuleItem>();

        CapsuleItem[] capsules = PlayerData.PlayerResourcesData.GetCapsulesArray();
        foreach (var capsuleItem in capsules)
        {
            CapsuleItem tempItem = capsuleItem;

            // A capsule with no position gets a random one. Because tempItem is edited, those
            // capsules are written back to player data by the loop below.
            bool needEdit = tempItem.Position == null;
            Vector3 pos = !needEdit ? (Vector3)tempItem.Position : (Vector3)CatsLifeZone.GetRandomVector2;
            tempItem.Position = (MyVector3)pos;
            if (needEdit)
                capsuleItemsNeedEdit.Add(tempItem);

            capsuleController.SendCapsule(tempItem.Index, (Vector3)tempItem.Position, false);
        }

        for (int i = 0; i < capsuleItemsNeedEdit.Count; i++)
        {
            PlayerData.PlayerResourcesData.GetCapsule(capsuleItemsNeedEdit[i].Index, true);
            PlayerData.PlayerResourcesData.AddNewCapsule(capsuleItemsNeedEdit[i]);
        }
    }

    public void CreateCatFromCapsule(int indexCapsule, Vector3 capsulePosition)
    {
        CapsuleItem capsule = PlayerData.PlayerResourcesData.GetCapsule(indexCapsule, true);
        // A default-valued result means no stored capsule was found, so one is rebuilt from the
        // arguments.
        if (capsule.Equals(new CapsuleItem()))
        {
            capsule = new CapsuleItem { Index = indexCapsule, Position = (MyVector3)capsulePosition };
        }

        // Cats from capsules start at id 0 unless the StartCatLevel improvement is bought.
        int idNewCat = 0;

        ImprovementData improvementData = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel);
        if (improvementData.IsBoughtForUsing)
        {
            ImprovementLevelInfo levelInfo = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.StartCatLevel, improvementData.Level);
            // A level beyond the table is clamped to the maximum level, and the level info is read
            // again.
            if (levelInfo == null)
            {
                PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel).HardSetLevel(ImprovementsDB.GetMaxLevel(TypeImprovement.StartCatLevel));
                levelInfo = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.StartCatLevel, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.StartCatLevel).Level);
            }
            idNewCat = (int)levelInfo.Value;
        }

        MyVector3 newCatPosition = capsule.Position;
        // The cat appears 0.2 above the capsule position.
        newCatPosition.y += 0.2f;
        CreateCat(idNewCat, (Vector3)newCatPosition, false);
    }

    public void CreateCatFromStoreBox(int indexStoreBox)
    {
        StoreBoxItem storeBoxItem = PlayerData.PlayerResourcesData.GetStoreBox(indexStoreBox, true);
        if (storeBoxItem == null)
        {
            return;
        }

        // Passing true makes the new cat's IsShowedLight false, so its light can still be shown.
        CreateCat(storeBoxItem.IdCat, (Vector3)storeBoxItem.Position, true);
        catController.StartLightingActiveCats();
        GuiController.Instance.MainGameWindow.RefreshRegionStoreBoxNotify();
    }

    public void CreateCat(int idNewCat, Vector3 position, bool willShowLight)
    {
        CatItem newCatItem = new CatItem
        {
            Id = idNewCat,
            IdRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat).IdRegion,
            Position = (MyVector3)position,
            IsShowedLight = !willShowLight
        };
        PlayerData.PlayerResourcesData.AddNewCat(newCatItem);

        // During a region change the cat is only saved; SetActiveRegion shows it later from player
        // data.
        if (GameController.Instance.IsChangingRegion == false)
            catController.ShowCat(newCatItem, false);
    }

    public void CreateStoreBox(int idNewCat)
    {
        StoreBoxItem storeBoxItem = new StoreBoxItem
        {
            Index = PlayerData.PlayerProgressData.GetNextIndexStoreBox,
            IdCat = idNewCat,
            IdRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idNewCat).IdRegion,
            Position = (MyVector3)(Vector3)CatsLifeZone.GetRandomVector2,
        };
        PlayerData.PlayerResourcesData.AddNewStoreBox(storeBoxItem);

        // A store box is shown right away only if it belongs to the region currently on screen.
        if (GameController.Instance.IsChangingRegion == false && PlayerData.ActualRegion == storeBoxItem.IdRegion)
            storeBoxesController.SendStoreBoxesController(storeBoxItem);

        GuiController.Instance.MainGameWindow.RefreshRegionStoreBoxNotify();
    }
}
