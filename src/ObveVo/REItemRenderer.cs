using System.Collections;
using UnityEngine;

namespace ObveVo
{
    /// <summary>
    /// Renders an item: the one a character holds, or a dropped one lying on the ground. The item's
    /// texture (the art named after it) goes on itemObj's renderer; an empty name hides itemObj.
    /// Also fires the arrows of bows.
    /// </summary>
    public class REItemRenderer : MonoBehaviour
    {
        public Transform itemObj;
        public string m_ItemName = "";
        // Turn of a dropped item, in degrees per second.
        public float rotationSpeed = 90f;

        public void RenderItemForLocalPlayer(string itemName, bool firstPerson)
        {
            RenderItem(itemName);
        }

        public void RenderItemForNetworkPlayer(string itemName)
        {
            RenderItem(itemName);
        }

        public void RenderItemForStorePlayer(string itemName)
        {
            RenderItem(itemName);
        }

        public void RenderDroppedItem(string itemName)
        {
            RenderItem(itemName);
        }

        private void RenderItem(string itemName)
        {
            m_ItemName = itemName;
            itemObj.gameObject.SetActive(itemName != string.Empty);
            if (itemName != string.Empty)
                itemObj.GetComponent<MeshRenderer>().material.mainTexture = LoadTexture(itemName);
        }

        private static Texture2D LoadTexture(string itemName)
        {
            return Resources.Load("Images/Item/" + itemName, typeof(Texture2D)) as Texture2D;
        }

        IEnumerator AutoRotation()
        {
            while (true)
            {
                itemObj.Rotate(0, rotationSpeed * Time.deltaTime, 0);
                yield return null;
            }
        }

        /// <summary>
        /// The local player's shot, at the end of a bow clip: its hits count.
        /// </summary>
        public void CreateShootingItem(string arrowName)
        {
            Shoot(arrowName, false);
        }

        /// <summary>
        /// Sent by the mirrored REPlayerRenderer beside this component when another player's bow
        /// clip ends: the same arrow as the bow in hand (Arrow_ and its rank), shown only.
        /// </summary>
        void CreateArrowMirror()
        {
            foreach (WeaponData data in GameDataKit.GetAllWeaponDataDictionary().Values)
            {
                if (data.name == m_ItemName)
                {
                    Shoot("Arrow_" + data.tag.Split('_')[1], true);
                    return;
                }
            }
        }

        /// <summary>
        /// The arrow starts as a child of the item, so Arrow takes its flight direction from the
        /// item's axes before it lets go.
        /// </summary>
        private void Shoot(string arrowName, bool mirror)
        {
            GameObject arrowObj = new GameObject(arrowName);
            arrowObj.AddComponent<MeshRenderer>().material.mainTexture = LoadTexture(arrowName);
            arrowObj.transform.SetParent(itemObj, false);
            arrowObj.AddComponent<Arrow>().isMirror = mirror;
        }
    }
}
