using System;
using UnityEngine;

/// <summary>
/// The money a cat gives when it is tapped. The per-second income is GameController's.
/// </summary>
public class CatMoneyGeneratorLogic : IDisposable
{
    private readonly CatDBItem catInfo;

    public bool IsX2Effect { get; set; }

    public CatMoneyGeneratorLogic(CatDBItem catInfo)
    {
        this.catInfo = catInfo;
    }

    /// <summary>
    /// Only for diamonds, which need no cat.
    /// </summary>
    public CatMoneyGeneratorLogic()
    {
    }

    public void GenerateCoin(Vector3 min, Vector3 max)
    {
        PlayerData.PlayerResourcesData.AddMoney(catInfo.CoinPerSecond * (IsX2Effect ? 2 : 1), TypeMoney.Coin);
    }

    /// <summary>
    /// One diamond between min and max. It is credited only with addMoney; the restart credits its
    /// diamonds itself.
    /// </summary>
    public void GenerateDiamond(Vector3 min, Vector3 max, bool addMoney)
    {
        if (!addMoney)
        {
            return;
        }

        PlayerData.PlayerResourcesData.AddMoney(1, TypeMoney.Diamond);
    }

    public void Dispose()
    {
    }
}
