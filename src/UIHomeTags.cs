/*
 * Name constants grouped in nested structs by screen. UIHomeDirector matches sub-canvas GameObject
 * names against SubCanvasTags when switching views, so a renamed scene object must be renamed here
 * too or its canvas will not be found. The other groups name shop nodes and toggles, warehouse
 * panels and toggles, and the settings on/off toggles.
 */
using UnityEngine;

public class UIHomeTags : MonoBehaviour
{
	/// <summary>
	/// Each value must equal the exact GameObject name in the scene, parentheses included, since
	/// matching is a plain string comparison.
	/// </summary>
	public  struct SubCanvasTags
	{
		public const string firstCanvas = "Canvas(First)";
		public const string mainMenuCanvas = "Canvas(MainMenu)";
		public const string shopCanvas = "Canvas(Shop)";
		public const string mysteryCanvas = "Canvas(Mystery)";
		public const string wareHouseCanvas = "Canvas(WareHouse)";
		public const string settingCanvas = "Canvas(Setting)";
		public const string eulaCanvas = "Canvas(Eula)";
        public const string moreGameCanvas = "Canvas(MoreGame)";
        public const string homeBGCanvas = "Canvas(HomeBG)";
        public const string gdprCanvas = "Canvas(GDPR)";
    }


	public struct ShopCanvasTags
	{
		public const string skinNode = "Node(Skin)";
		public const string gearNode = "Node(Gear)";
		public const string bagNode = "Node(Bag)";
		public const string skinToggle = "Toggle(Skin)";
		public const string gearToggle = "Toggle(Gear)";
		public const string bagToggle = "Toggle(Bag)";
	}

	public struct WareHouseCanvasTags
	{
		public const string weaponPlane = "Panel(Weapon)";
		public const string armorPlane = "Panel(Armor)";
        public const string capePlane = "Panel(Cape)";
        public const string petPlane = "Panel(Pet)";

        public const string equipToggle = "Toggle(Equip)";
		public const string goodsToggle = "Toggle(Goods)";
        public const string synthesizeToggle = "Toggle(Synthesize)";
        public const string weaponToggle = "Toggle(Weapon)";
		public const string armorToggle = "Toggle(Armor)";
        public const string capeToggle = "Toggle(Cape)";
        public const string petToggle = "Toggle(Pet)";
    }

	public struct SettingCanvasTags
	{
		public const string toggleOn = "Toggle(On)";
		public const string toggleOff = "Toggle(Off)";
	}
}
