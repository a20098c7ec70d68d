/*
 * Fills an item card from a HandbookData: it keeps the data, loads the sprite from Resources under
 * Images/Item by the name ToolClass.SantaItemName gives, and shows the count only when it is above
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardUseItemPrefab : MonoBehaviour {

	public Image logoImage;
	public Text numText;
	[HideInInspector]public HandbookData dataInfo;

	
	void Start () {
	
	}

	
	void Update () {
	
	}

    public void ReadItemData(HandbookData data)
    {
        dataInfo = data;
        logoImage.sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(data.name), typeof(Sprite)) as Sprite;
        if (data.num > 0)
        {
            numText.text = data.num.ToString();
        }
        else
        {
            numText.text = string.Empty;
        }
	
    }
}
