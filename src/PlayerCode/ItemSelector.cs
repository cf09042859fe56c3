/*
 * Switches which hero item objects are visible, one item type at a time, and looks up each type's
 * shot point. Init hides all of them; ItemShow cancels pending switches and runs a coroutine that
 * enables only the chosen type.
 */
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



		/// <summary>
		/// Hides every item, so the hero starts a level empty-handed.
		/// </summary>
		public void Init()
		{
			StopAllCoroutines();
			itemTransforms.ForEach(_item => _item.ItemObjects.ForEach(_object => _object.SetActive(false)));
		}



		/// <summary>
		/// The hero takes up the weapon it carries.
		/// </summary>
		public void SelectItemInWorld(Player _player)
		{
			ItemShow(ItemType.weapon);
		}



		public void ItemShow(ItemType _itemType)
		{
			// Stopping first keeps a delayed show started earlier from overriding this newer
			// choice.
			StopAllCoroutines();
			StartCoroutine(ItemShowCoroutine(_itemType));
		}



		private IEnumerator ItemShowCoroutine(ItemType _tool, float _waitTime = 0)
		{
			if (_waitTime > 0)
				yield return new WaitForSeconds(_waitTime);

			// Only the chosen tool's objects stay on.
			foreach (ItemTransform item in itemTransforms)
			{
				// If no entry matches the type, every object goes off; entries sharing the type
				// all turn on.
				item.ItemObjects.ForEach(_object => _object.SetActive(item.GetItemType == _tool));
			}
		}

		public Transform GetShotPosition(ItemType _itemType)
		{
			// Find returns the first matching entry; if none matches, the null-conditional returns
			// null instead of throwing.
			return itemTransforms.Find(_item => _item.GetItemType == _itemType)?.GetShotPosition;
		}



		[Serializable]

		private class ItemTransform

		{

			[field: SerializeField]

			public ItemType GetItemType { get; private set; }

			[field: SerializeField]

			public List<GameObject> ItemObjects { get; private set; }

			[field: SerializeField]

			public Transform GetShotPosition { get; private set; }

		}

	}

}
