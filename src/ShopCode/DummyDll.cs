/*
 * Declares the shared enumerations and small contracts used by the shop, technology, tutorial,
 * user-interface, visitor, analytics and sound code, plus one serializable sound entry and two
 * MonoBehaviour types. Nothing here holds state or runs logic. Every enum gives its members
 * explicit integer values and reserves 0 for None or Undefined.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SoundManagerCode.Tags;
namespace CodeBase.ShopCode
{
	/// <summary>
	/// Unity stores serialized enum fields by their integer value, so changing or reusing these
	/// numbers would remap values already saved in scenes and assets.
	/// </summary>
	[Serializable]
	public enum StorageType
	{
		/// <summary>
		/// Zero is what an unassigned field holds, so None marks a storage that has not been
		/// chosen.
		/// </summary>
		None = 0,
		MountainOfMoney = 1,
		ToyShelfFirst = 2,
		ToyShelfSecond = 3,
		ToyShelfThird = 4,
		ToyShelfForce = 5,
		RedMaterialStorage = 6,
		BlueMaterialStorage = 7,
		GreenMaterialStorage = 8,
		StuffingStorage = 9,
		FirstProcessingStuffing = 10,
		SecondProcessingStuffing = 11,
		ThirdProcessingStuffing = 12,
		FirstProcessingMaterials = 13,
		SecondProcessingMaterials = 14,
		ThirdProcessingMaterials = 15,
		FirstProcessingToys = 16,
		SecondProcessingToys = 17,
		ThirdProcessingToys = 18,
		AssemblyToyParts = 19,
		AssemblyToys = 20,
		Special = 21,
		Concrete = 22,
		Common = 23,
		Components = 24,
	}
}
namespace CodeBase.Technologies
{
	public enum TechnologyType
	{
		None = 0,
		CargoSize = 1,
		MovementSpeed = 2,
		SpeedSupplyMaterials = 3,
		Backpack = 4,
		Gear = 5,
		StorageTech = 6,
	}
}
namespace CodeBase.Tutorial
{
	public enum TutorialType
	{
		None = 0,
		CollectStuffing = 1,
		DeliverToFirstMachine = 2,
		CollectRedMaterial = 3,
		UpgradeSkill = 4,
		CollectPartsFromFirstMachine = 5,
		CollectPartsFromSecondMachine = 6,
		DeliverToFirstShelf = 7,
		CalculateBuyers = 8,
		TakeMoney = 9,
		OpenSecondMachine = 10,
		OpenAssemblyMachine = 11,
		DeliverToAssemblyMachine = 12,
		DirectToAssembly = 13,
		MakeToy = 14,
		MoveToRedAndBlueSpecialStorage = 15,
		BuildingFirstMachine = 16,
		PutSecondMachine = 17,
		BuilingSecondMachine = 18,
		finish = 19,
		openingFirstItem = 20,
		StorageEnableTech = 21,
		OrderToyEnd = 22,
		ShopVisit = 23,
	}
}
namespace CodeBase.UserInterface
{
	public enum GameDirection
	{
		None = 0,
		TopDirection = 1,
		DownDirection = 2,
		LeftDirection = 3,
		RightDirection = 4,
	}
	/// <summary>
	/// Each panel reports its own UIPanelType through the property. The interface sets no call
	/// order among Init, Show and Hide.
	/// </summary>
	public interface IInterfacePanel
	{
		// Properties
		UIPanelType UIPanelType { get; }

		// Methods
		void Show();

		void Hide();

		void Init();
	}
	public enum InfoType
	{
		None = 0,
		TextInfo = 1,
	}
	public enum UIPanelType
	{
		None = 0,
		LevelResult = 1,
		Promo = 2,
		Main = 3,
		Game = 4,
		Upgrade = 5,
		ProductionGame = 6,
		Employment = 7,
	}
}
namespace CodeBase.VisitorCode
{
	/// <summary>
	/// Only the names and numbers of the states are declared here; no transitions between them are
	/// enforced in this file.
	/// </summary>
	public enum VisitorState
	{
		None = 0,
		Walk = 1,
		WalkWithPurpose = 2,
		Idle = 3,
		WaitInLineAtTheCheckout = 4,
		PayOff = 5,
		LeaveTheStore = 6,
	}
}
namespace GameAnalyticsSDK
{
	public enum GAAdAction
	{
		Undefined = 0,
		Clicked = 1,
		Show = 2,
		FailedShow = 3,
		RewardReceived = 4,
		Request = 5,
		Loaded = 6,
	}
	public enum GAErrorSeverity
	{
		Undefined = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5,
	}
	public enum GAProgressionStatus
	{
		Undefined = 0,
		Start = 1,
		Complete = 2,
		Fail = 3,
	}
	public enum GAResourceFlowType
	{
		Undefined = 0,
		Source = 1,
		Sink = 2,
	}
	/// <summary>
	/// There is one callback for each App Tracking Transparency authorization status: not
	/// determined, restricted, denied and authorized.
	/// </summary>
	public interface IGameAnalyticsATTListener
	{
		// Methods
		void GameAnalyticsATTListenerNotDetermined();

		void GameAnalyticsATTListenerRestricted();

		void GameAnalyticsATTListenerDenied();

		void GameAnalyticsATTListenerAuthorized();
	}
}
namespace SoundManagerCode
{
	/// <summary>
	/// Links a SoundType to a volume and a list of clips, so a single sound type can hold several
	/// clips.
	/// </summary>
	[Serializable]
	public class SomeSound
	{
		// Fields
		public SoundType soundType;
		[SoundBar]
		public float soundVolume;
		public List<AudioClip> audioClip;
	}
	public enum SoundType
	{
		None = 0,
		ButtonClick = 1,
		Win = 2,
		Defeat = 3,
		Start = 4,
		MainMelody = 5,
		Upgrade = 6,
		Success = 7,
		Fail = 8,
	}
}
/// <summary>
/// Neither this class nor the next adds any members to MonoBehaviour.
/// </summary>
public class CFX_AutoDestructShuriken : MonoBehaviour
{
}
public class CFX_ShurikenThreadFix : MonoBehaviour
{
}
