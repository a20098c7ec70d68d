/*
 * Fills one UI slot from either a handbook entry or an inventory item. Each Read method stores the
 * source data and index, loads the sprite from Resources under Images/Item by the name passed
 * through ToolClass.SantaItemName, and then shows, grays or hides the logo, the count text and the
 * piece background. A slot can be refilled by calling either method again, so each branch sets
 * every element it uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPrefab : MonoBehaviour
{
    //=============================================
    // local variable, just initialized for only once
    public Button btn = null;
    public Image logoImage = null;
    public Image pieceBg = null;
    public Text numText = null;

    //
    //=============================================
    // local variable for every inited item
    public int index = 0;
    public ItemData itemData = null;
    // just for handbook
    public HandbookData handBookData = null;

    // intro for item box's tips in items page
    public string intro = string.Empty;

    void Start()
    {
    }

    void Update()
    {
    }


    /// <summary>
    /// Null data gives an empty slot with everything hidden. Otherwise isPiece chooses between a
    /// bare piece count shown with the piece background and an owned-over-needed count shown
    /// without it.
    /// </summary>
    public void ReadHandbookData( int indexArg, HandbookData data, bool isPiece)
    {
        handBookData = data;
        index = indexArg;

        
        if (data == null)
        {
            logoImage.gameObject.SetActive(false);

            numText.text = "";
            numText.gameObject.SetActive(false);

            pieceBg.gameObject.SetActive(false);
        }
        else
        {//初始化手册是灰白

            logoImage.gameObject.SetActive(true);

            logoImage.sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(data.name), typeof(Sprite)) as Sprite;
            // Disabled handbook entries keep their sprite but are tinted gray.
            logoImage.color = (data.isEnabled) ? Color.white : Color.gray;
            intro = data.intro;

            if (!numText.gameObject.activeSelf)
            {
                numText.gameObject.SetActive(true);
            }

            if (isPiece)
            {
                pieceBg.gameObject.SetActive(true);
                //just for showing the piece's number
                numText.text =UserdataController.GetHandbookNum( data.tag).ToString();

            }
            else
            {
                // A non-piece entry shows the owned count from UserdataController for the entry's
                // tag over synthesizeNum. For example, 3 owned of 10 needed reads "3 / 10".
                pieceBg.gameObject.SetActive(false);
                // just for showing  the [already has piece's number] / [needed piece's number] 
                numText.text = UserdataController.GetHandbookNum(data.tag).ToString() + " / " + data.synthesizeNum.ToString();

            }
            
        }
    }

     /// <summary>
     /// A null item and an item whose num is zero or below are both shown as an empty slot, and in
     /// both cases intro keeps its previous value. The isEnabled argument, not the data, decides
     /// the gray tint.
     /// </summary>
     public void ReadItemData( int indexArg, ItemData data,bool isEnabled)
    {
        itemData = data;
        index = indexArg;
        if (data ==null)
        {
            // just initial is null 
            logoImage.gameObject.SetActive(false);
            numText.gameObject.SetActive(false);
            numText.text = "";

            

        }else if(data .num > 0)
        {
            // show logo and number
            logoImage.gameObject.SetActive(true);
            logoImage.sprite = Resources.Load("Images/Item/" + ToolClass.SantaItemName(data.name), typeof(Sprite)) as Sprite;
            logoImage.color = (isEnabled) ? Color.white : Color.gray;
            if (!numText.gameObject.activeSelf)
            {
                numText.gameObject.SetActive(true);
            }
            // Handbook items show their logo without a count.
            if (data.isHandbook)
            {
                numText.text = "";
            }
            else
            {
                numText.text =  data.num.ToString();
            }
            intro = data.intro;
        }
        else
        {
            // do not show the logo and number
            logoImage.gameObject.SetActive(false);
            numText.gameObject.SetActive(false);
            numText.text = "";
            
        }
        // Inventory slots never use the piece background, so it is hidden on every path.
        pieceBg.gameObject.SetActive(false);
    }
    
}
