using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;



namespace CodeBase.PlayerCode

{

	public class ItemSelector : MonoBehaviour

	{

		[SerializeField]

		[Header("Предметы")]

		private List<ItemTransform> itemTransforms;



		public void ItemShow(ItemType _itemType)
		{
		}



		private IEnumerator ItemShowCoroutine(ItemType _tool, float _waitTime = 0)
		{
			return null;
		}

		public Transform GetShotPosition(ItemType _itemType)
		{
			return null;
		}



		/// <summary>
		/// Pairs one item type with the objects shown for it and its firing point. Private, so it
		/// is filled only through the serialized list.
		/// </summary>
		[Serializable]

		private class ItemTransform

		{

			[field: SerializeField]

			public ItemType GetItemType { get; private set; }

			/// <summary>
			/// A list, so one tool can switch several objects on or off together.
			/// </summary>
			[field: SerializeField]

			public List<GameObject> ItemObjects { get; private set; }

			[field: SerializeField]

			public Transform GetShotPosition { get; private set; }

		}

	}

}
