/*
 * Shows a prize icon, loaded from Resources by the name passed through ToolClass.SantaItemName,
 * together with its count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeItemPrefab : MonoBehaviour
{

    public Image logoImage;
    public Text numText;

    void Start()
    {
    }

    void Update()
    {
    }


    public void ReadItemData(string logoName, int num)
    {
        logoImage.sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(logoName), typeof(Sprite)) as Sprite;
        numText.text = num.ToString();
    }




}
