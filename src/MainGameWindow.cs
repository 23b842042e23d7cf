using System;
using UnityEngine;

/// <summary>
/// The main screen's interface: region buttons, restart, shop and lab buttons, capsule progress.
/// </summary>
public class MainGameWindow : MonoBehaviour
{
    public event Action ChooseRegionFailedEvent;
    public event Action<int> ChooseRegionSuccessEvent;
    public event Action RestartGameFailedEvent;
    public event Action RestartGameSuccessEvent;

    /// <summary>
    /// Cleared by cats while they merge, so the region cannot change under them.
    /// </summary>
    public bool CanClickOnRegionButtons = true;

    [SerializeField]
    private RegionButtonsController regionButtonsController;
    [SerializeField]
    private ShopsButtons shopsButtons;
    [SerializeField]
    private ProgressIndicator capsuleProgress;
    [SerializeField]
    private ProgressIndicator humanIndicator;
    [SerializeField]
    private GameObject labButton;
    [SerializeField]
    private GameObject magnetButton;
    [SerializeField]
    private Transform diamondPanel;

    private int countOpenedRegions;

    public void Init()
    {
        countOpenedRegions = PlayerData.PlayerProgressData.GetCountOpenedRegions;
        RefreshRegionButtons();
        shopsButtons.RefreshAttentions();
        PlayerData.PlayerProgressData.OpenedNewCatEvent += idCat => shopsButtons.RefreshAttentions();
    }

    public RegionButtonsController GetRegionButtonsController { get { return regionButtonsController; } }
    public ShopsButtons GetShopsButtons { get { return shopsButtons; } }
    public ProgressIndicator GetCapsuleProgress { get { return capsuleProgress; } }
    public ProgressIndicator GetHumanIndicator { get { return humanIndicator; } }
    public Vector3 GetDiamondPanelPosition { get { return diamondPanel.position; } }

    /// <summary>
    /// The region on screen is entered again too: that is how a restart clears the board.
    /// </summary>
    public void TryChangeRegion(int idRegion)
    {
        if (!CanClickOnRegionButtons || GameController.Instance.IsChangingRegion)
        {
            return;
        }

        if (!PlayerData.PlayerProgressData.IsRegionOpened(idRegion))
        {
            ChooseRegionFailedEvent?.Invoke();
        }
        else
        {
            ChooseRegionSuccessEvent?.Invoke(idRegion);
        }
    }

    /// <summary>
    /// A restart is allowed once the universe's last cat, alone in the last region, has been opened.
    /// </summary>
    public void TryRestartGame()
    {
        if (PlayerData.PlayerProgressData.IsRegionOpened(Constants.MaxNumberOfRegion - 1))
        {
            RestartGameSuccessEvent?.Invoke();
        }
        else
        {
            RestartGameFailedEvent?.Invoke();
        }
    }

    /// <summary>
    /// The first locked region shows how many cats of the region before it are opened. A region opened
    /// since the last refresh gets its attention mark (region 0 never); a locked one loses it. The store-box
    /// notes refresh too, so a restart that empties the board clears them.
    /// </summary>
    public void RefreshRegionButtons()
    {
        RegionButton[] buttons = regionButtonsController.GetRegionButtons();
        bool firstLocked = true;
        for (int i = 0; i < buttons.Length; i++)
        {
            bool opened = PlayerData.PlayerProgressData.IsRegionOpened(i);
            if (opened)
            {
                buttons[i].SetLock(false, false, 0);
                if (i > 0 && i >= countOpenedRegions)
                {
                    buttons[i].SetActiveAttention(true);
                }
            }
            else
            {
                buttons[i].SetLock(true, firstLocked, (float)PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(i - 1) / Constants.CatsInEachRegion);
                buttons[i].SetActiveAttention(false);
                firstLocked = false;
            }
        }
        countOpenedRegions = PlayerData.PlayerProgressData.GetCountOpenedRegions;
        RefreshRegionStoreBoxNotify();
    }

    public void RefreshRegionStoreBoxNotify()
    {
        RegionButton[] buttons = regionButtonsController.GetRegionButtons();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActiveStoreBoxNote(PlayerData.PlayerResourcesData.GetCountStoreBoxesByRegion(i) > 0);
        }
    }

    public void SetActiveLabButton(bool value)
    {
        labButton.SetActive(value);
    }

    public void SetActiveMagnetButton(bool value)
    {
        magnetButton.SetActive(value);
    }
}
