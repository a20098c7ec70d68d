/*
 * Shows one synthesis entry. ReadItemData keeps the tag and name and shows the icon only if a
 * sprite of that name loads from Resources, hiding it otherwise; Start also hides the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SynthesizeItemPrefab : MonoBehaviour
{
    public Image logoImage;


    public string itemTag = string.Empty;
    public string itemName = string.Empty;

    void Start()
    {
        logoImage.gameObject.SetActive(false);

    }

    void Update()
    {
    }


    public void ReadItemData( string tagArg,string nameArg)
    {
        itemTag = tagArg;
        itemName = nameArg;

        Sprite spr = Resources.Load("Images/Item/" + ToolClass.SantaItemName(nameArg), typeof(Sprite)) as Sprite;

        if (spr == null)
        {
            logoImage.gameObject.SetActive(false);
        }
        else
        {
            logoImage.gameObject.SetActive(true);
            logoImage.sprite = spr;
        }
    }




}
