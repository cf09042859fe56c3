/*
 * Serializable data for one hero shop item: the item type is fixed at construction, while opening
 * status and opening cost stay writable.
 */
using CodeBase.ShopCode;

using System;

using UnityEngine;



namespace CodeBase.PlayerCode

{

	[Serializable]

	public class HeroShopItem

	{

		public HeroShopItem(ShopItemType _itemType) => GetItemType = _itemType;

		[field: SerializeField]

		public ShopItemType GetItemType { get; private set; }

		[field: SerializeField]

		public int OpeningStatus { get; set; }

		[field: SerializeField]

		public int ItemOpeningCost { get; set; }

	}

}
