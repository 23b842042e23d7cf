/*
 * Displays a money amount with a coin or diamond icon. It also builds a tween that counts several
 * displays from start values to end values together. DataForAnimateValues pairs each display with
 * its start and end values.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class MoneyVisual : MonoBehaviour
{
    [SerializeField]
    private Sprite coinSprite;
    [SerializeField]
    private Sprite diamondSprite;

    [SerializeField]
    private Image icoMoney;
    [SerializeField]
    private Text valueMoney;

    private Color defaultColor;

    void Awake()
    {
        // Captured once so SetValue can restore the original colour when no colour is given.
        defaultColor = valueMoney.color;
    }

    public void SetColorText(Color color)
    {
        valueMoney.color = color;
    }

    public void SetValue(string value, Color? colorText = null)
    {
        valueMoney.text = value;
        // Passing null resets the colour to the one captured in Awake.
        valueMoney.color = !colorText.HasValue ? defaultColor : colorText.Value;
    }

    public void SetValue(int value, Color? colorText = null)
    {
        valueMoney.text = string.Format("{0:# ##0}", value);
        valueMoney.color = !colorText.HasValue ? defaultColor : colorText.Value;
    }

    public void SetMoneyType(TypeMoney typeMoney, bool showIco = true)
    {
        icoMoney.sprite = GetNeedSprite(typeMoney);
        // Hiding only makes the icon transparent. The sprite is still assigned.
        icoMoney.color = icoMoney.color.SetAlpha(!showIco ? 0 : 1);
    }

    private Sprite GetNeedSprite(TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return diamondSprite;
            case TypeMoney.Coin:
                return coinSprite;
        }

        // Money types other than coin and diamond give a null sprite.
        return null;
    }

    /// <summary>
    /// Tweens a factor from 0 to 1 over time. Each step runs stepMethod, then sets each entry's
    /// text to the floor of the lerp and keeps its current colour. For a count from 100 to 0, a
    /// factor of 0.25 shows 75. The list is read live, so changing it during the tween changes what
    /// is drawn.
    /// </summary>
    public static Tween GetLerpTextTween(float time, List<DataForAnimateValues> data, System.Action<float> stepMethod = null)
    {
        var localData = data;
        var localStepMethod = stepMethod != null ? stepMethod : (value) => { };
        return DOVirtual.Float(0, 1,
            time,
            (value) =>
            {
                localStepMethod(value);
                for (int i = 0; i < data.Count; i++)
                {
                    localData[i].moneyVisual.SetValue(
                        Mathf.FloorToInt(Mathf.Lerp(localData[i].ValueFrom, localData[i].ValueTo, value)), localData[i].moneyVisual.valueMoney.color);
                }
            });
    }
}

public struct DataForAnimateValues
{
    public MoneyVisual moneyVisual;
    public float ValueFrom;
    public float ValueTo;

    /// <summary>
    /// valueTo defaults to 0, so an entry built without it counts down to zero.
    /// </summary>
    public DataForAnimateValues(MoneyVisual visual, float valueFrom, float valueTo = 0)
    {
        this.moneyVisual = visual;
        this.ValueFrom = valueFrom;
        this.ValueTo = valueTo;
    }
}
