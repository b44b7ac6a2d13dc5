/*
 * Keeps running counts of gameplay events that objectives check, held in one lazily created shared
 * instance. Game code calls the OnEvent methods to add one to a counter or to add a gold amount.
 * Objective code reads the values back through the properties or through GetEventCount with an
 * ObjectiveEvent value. Serialize packs every counter into one ":::"-separated string on the
 * current save profile, and Deserialize reads it back by position, so the two must always change
 * together.
 */
using System;

public class ObjectiveEventManager
{

	/// <summary>
	/// Keys accepted by GetEventCount. AnyEggProduced has no counter of its own and is summed from
	/// the four egg counters. No member reaches mEventSaberToothFed, which is read only through its
	/// property.
	/// </summary>
	public enum ObjectiveEvent
	{
		BridgeRepaired,
		RockDemolished,
		CarnivorousPlantFed,
		FoodEggProduced,
		FastEggProduced,
		SlowEggProduced,
		StoneEggProduced,
		TreasurePlantFound,
		HidenTreasureFound,
		SaberToothCleared,
		CrocodileCleared,
		MarketDeal,
		PortDeal,
		AnyEggProduced,
		XGoldFromMarket,
		XGoldFromTemple,
		PortActivated
		
	};
	
	/// <summary>
	/// Counters start at zero through Init. The two XGold fields hold summed gold amounts rather
	/// than event counts.
	/// </summary>
	private int mEventBridgeRepaired;
	private int mEventRockDemolished;
	private int mEventCarnivorousPlantFed;
	private int mEventFoodEggProduced;
	private int mEventFastEggProduced;
	private int mEventSlowEggProduced;
	private int mEventStoneEggProduced;
	private int mEventTreasurePlantFound;
	private int mEventHiddenTreasureFound;
	private int mEventSaberToothCleared;
	private int mEventCrocodileCleared;
	private int mEventSaberToothFed;
	private int mEventMarketDeal;
	private int mEventPortDeal;
	private int mEventXGoldFromMarket;
	private int mEventXGoldFromTemple;
	private int mEventPortActivated;

	/// <summary>
	/// Private, so Instance is the only way to obtain the object; the counters begin at zero
	/// because Init runs here.
	/// </summary>
	private ObjectiveEventManager()
	{
		Init();
	}
	private static ObjectiveEventManager mObjectiveEventManager = null;
	
	/// <summary>
	/// Builds the object on the first call and returns that same object afterwards. Its state
	/// therefore outlives any single game, so a new game needs Init or Deserialize to replace the
	/// old values.
	/// </summary>
	public static ObjectiveEventManager Instance()
	{
		if (mObjectiveEventManager ==null)
		{
			mObjectiveEventManager = new ObjectiveEventManager();
		}
		return mObjectiveEventManager;
	}

	/// <summary>
	/// Zeroes all seventeen fields in memory only. The string already stored on the profile stays
	/// as it is until Serialize runs.
	/// </summary>
	public void Init()
	{
		mEventBridgeRepaired =0;
		mEventRockDemolished =0;
		mEventCarnivorousPlantFed =0;
		mEventFoodEggProduced =0;
		mEventFastEggProduced =0;
		mEventSlowEggProduced =0;
		mEventStoneEggProduced =0;
		mEventTreasurePlantFound =0;
		mEventHiddenTreasureFound =0;
		mEventSaberToothCleared =0;
		mEventCrocodileCleared =0;
		mEventSaberToothFed =0;
		mEventMarketDeal =0;
		mEventPortDeal =0;
		
		mEventXGoldFromMarket = 0;
		mEventXGoldFromTemple = 0;
		
		mEventPortActivated = 0;
	}

	/// <summary>
	/// Each OnEvent method without a parameter adds exactly one to its counter per call.
	/// </summary>
	public void OnEventBridgeRepaired()
	{
		mEventBridgeRepaired++;
	}
	public void OnEventRockDemolished()
	{
		mEventRockDemolished++;
	}

	public void OnEventCarnivorousPlantFed()
	{
		mEventCarnivorousPlantFed++;
	}

	public void OnEventFoodEggProduced()
	{
		mEventFoodEggProduced++;
	}

	public void OnEventFastEggProduced()
	{
		mEventFastEggProduced++;
	}

	public void OnEventSlowEggProduced()
	{
		mEventSlowEggProduced++;
	}

	public void OnEventStoneEggProduced()
	{
		mEventStoneEggProduced++;
	}

	public void OnEventTreasurePlantFound()
	{
		mEventTreasurePlantFound++;
	}
	
	public void OnEventHiddenTreasureFound()
	{
		mEventHiddenTreasureFound++;
	}
	
	public void OnEventSaberToothCleared()
	{
		mEventSaberToothCleared++;
	}
	public void OnEventPortActivated()
	{
		mEventPortActivated++;
	}
			
	
	public void OnEventCrocodileCleared()
	{
		mEventCrocodileCleared++;
	}
	
	public void OnEventSaberToothFed()
	{
		mEventSaberToothFed++;
	}
	
	public void OnEventMarketDeal()
	{
		mEventMarketDeal++;
	}
	public void OnEventPortDeal()
	{
		mEventPortDeal++;
	}
	
	/// <summary>
	/// Adds the amount as given, so the field is a running total. For example, deals of 30 and 45
	/// leave 75, and a negative variation lowers the total.
	/// </summary>
	public void OnEventXGoldFromMarket( int variation)
	{
		mEventXGoldFromMarket +=variation;
	}
	
	public void OnEventXGoldFromTemple( int variation)
	{
		mEventXGoldFromTemple +=variation;
	}
	
	public int EventBridgeRepaired
	{
		get { return mEventBridgeRepaired; }
	}
	public int EventRockDemolished
	{
		get { return mEventRockDemolished; }
	}
	
	public int EventCarnivorousPlantFed
	{
		get { return mEventCarnivorousPlantFed; }
	}
	
	public int EventFoodEggProduced
	{
		get { return mEventFoodEggProduced; }
	}

	public int EventFastEggProduced
	{
		get { return mEventFastEggProduced; }
	}
	
	public int EventSlowEggProduced
	{
		get { return mEventSlowEggProduced; }
	}
	
	public int EventStoneEggProduced
	{
		get { return mEventStoneEggProduced; }
	}
	
	public int EventTreasurePlantFound
	{
		get { return mEventTreasurePlantFound; }
	}
	
	public int EventHiddenTreasureFound
	{
		get { return mEventHiddenTreasureFound; }
	}
	
	public int EventSaberToothCleared
	{
		get { return mEventSaberToothCleared; }
	}	
	public int EventPortActivated
	{
		get { return mEventPortActivated; }
	}
	
	public int EventCrocodileCleared
	{
		get { return mEventCrocodileCleared; }
	}
	

	public int EventSaberToothFed
	{
		get { return mEventSaberToothFed; }
	}
	public int EventMarketDeal
	{
		get { return mEventMarketDeal; }
	}
	public int EventPortDeal
	{
		get { return mEventPortDeal; }
	}
	
	/// <summary>
	/// Sum of the four egg counters. For example, 2 food, 1 fast, 0 slow and 3 stone eggs give 6.
	/// </summary>
	public int EventAnyEggProduced
	{
		get { return mEventFoodEggProduced+mEventFastEggProduced+mEventSlowEggProduced+mEventStoneEggProduced; }
	}
	
	public int EventXGoldFromMarket
	{
		get { return mEventXGoldFromMarket; }
	}
	public int EventXGoldFromTemple
	{
		get { return mEventXGoldFromTemple; }
	}
	
	/// <summary>
	/// Writes seventeen values joined by sixteen separators, with no separator after the last one.
	/// A freshly initialised manager gives "0:::0:::…:::0".
	/// </summary>
	public void Serialize()
	{	
		String storeString = string.Empty;
		
		storeString = storeString+ mEventBridgeRepaired.ToString()+":::";
		storeString = storeString+ mEventRockDemolished.ToString()+":::";
		storeString = storeString+ mEventCarnivorousPlantFed.ToString()+":::";
		storeString = storeString+ mEventFoodEggProduced.ToString()+":::";
		storeString = storeString+ mEventFastEggProduced.ToString()+":::";
		storeString = storeString+ mEventSlowEggProduced.ToString()+":::";
		storeString = storeString+ mEventStoneEggProduced.ToString()+":::";
		storeString = storeString+ mEventTreasurePlantFound.ToString()+":::";
		storeString = storeString+ mEventHiddenTreasureFound.ToString()+":::";
		storeString = storeString+ mEventSaberToothCleared.ToString()+":::";
		// PortActivated sits in slot 10, between SaberToothCleared and CrocodileCleared, not in
		// field order. Deserialize reads the values by these exact positions.
		storeString = storeString+ mEventPortActivated.ToString()+":::";
		storeString = storeString+ mEventCrocodileCleared.ToString()+":::";
		storeString = storeString+ mEventSaberToothFed.ToString()+":::";
		storeString = storeString+ mEventMarketDeal.ToString()+":::";
		storeString = storeString+ mEventPortDeal.ToString()+":::";
		storeString = storeString+ mEventXGoldFromMarket.ToString()+":::";
		storeString = storeString+ mEventXGoldFromTemple.ToString();

		// Replaces whatever string the profile held before.
		SaveGameGlobals.Instance.CurrentProfile.Gameplay.GameStateObjectiveEvent = storeString;
	}
	
	public void Deserialize()
	{
		string loadString = SaveGameGlobals.Instance.CurrentProfile.Gameplay.GameStateObjectiveEvent;
		// StringSplitOptions.None keeps empty entries, so every value stays at its written
		// position. The stored string must hold at least seventeen fields, or reading states[16]
		// throws IndexOutOfRangeException.
		String[] states = loadString.Split(new string[] { ":::" }, StringSplitOptions.None);
		
		mEventBridgeRepaired = (int)TypeConverter.ConvertType(states[0], typeof(int));
		
		mEventRockDemolished = (int)TypeConverter.ConvertType(states[1], typeof(int));
		mEventCarnivorousPlantFed = (int)TypeConverter.ConvertType(states[2], typeof(int));
		mEventFoodEggProduced = (int)TypeConverter.ConvertType(states[3], typeof(int));
		mEventFastEggProduced = (int)TypeConverter.ConvertType(states[4], typeof(int));
		mEventSlowEggProduced = (int)TypeConverter.ConvertType(states[5], typeof(int));
		mEventStoneEggProduced = (int)TypeConverter.ConvertType(states[6], typeof(int));
		mEventTreasurePlantFound = (int)TypeConverter.ConvertType(states[7], typeof(int));
		mEventHiddenTreasureFound = (int)TypeConverter.ConvertType(states[8], typeof(int));
		mEventSaberToothCleared = (int)TypeConverter.ConvertType(states[9], typeof(int));
		// Index 10 is PortActivated, matching the slot Serialize writes it to.
		mEventPortActivated = (int)TypeConverter.ConvertType(states[10], typeof(int));
		mEventCrocodileCleared = (int)TypeConverter.ConvertType(states[11], typeof(int));
		mEventSaberToothFed = (int)TypeConverter.ConvertType(states[12], typeof(int));
		mEventMarketDeal = (int)TypeConverter.ConvertType(states[13], typeof(int));
		mEventPortDeal = (int)TypeConverter.ConvertType(states[14], typeof(int));
		mEventXGoldFromMarket = (int)TypeConverter.ConvertType(states[15], typeof(int));	
		mEventXGoldFromTemple = (int)TypeConverter.ConvertType(states[16], typeof(int));
	}

	/// <summary>
	/// Returns the stored counter for the given key, or the four-counter egg sum for
	/// AnyEggProduced. Any value outside the named members, such as an int cast to the enum, falls
	/// to default and returns 0.
	/// </summary>
	public int GetEventCount(ObjectiveEvent id)
	{
		switch (id)
		{
		
		case ObjectiveEvent.BridgeRepaired:
			return mEventBridgeRepaired;		
		case ObjectiveEvent.RockDemolished:
			return mEventRockDemolished;		
		case ObjectiveEvent.CarnivorousPlantFed:
			return mEventCarnivorousPlantFed;		
		case ObjectiveEvent.FoodEggProduced:
			return mEventFoodEggProduced;
		case ObjectiveEvent.FastEggProduced:
			return mEventFastEggProduced;		
		case ObjectiveEvent.SlowEggProduced:
			return mEventSlowEggProduced;		
		case ObjectiveEvent.StoneEggProduced:
			return mEventStoneEggProduced;		
		case ObjectiveEvent.TreasurePlantFound:
			return mEventTreasurePlantFound;		
		// The enum member's spelling differs from the field's, but both refer to the same counter.
		case ObjectiveEvent.HidenTreasureFound:
			return mEventHiddenTreasureFound;
		case ObjectiveEvent.SaberToothCleared:
			return mEventSaberToothCleared;		
		case ObjectiveEvent.CrocodileCleared:
			return mEventCrocodileCleared;		
		case ObjectiveEvent.MarketDeal:
			return mEventMarketDeal;
		case ObjectiveEvent.PortDeal:
			return mEventPortDeal;
		case ObjectiveEvent.AnyEggProduced:
			return mEventFoodEggProduced+mEventFastEggProduced+mEventSlowEggProduced+mEventStoneEggProduced;
		case ObjectiveEvent.XGoldFromMarket:
			return mEventXGoldFromMarket;
		case ObjectiveEvent.XGoldFromTemple:
			return mEventXGoldFromTemple;
		case ObjectiveEvent.PortActivated:
			return mEventPortActivated;
	
	
		default:
			return 0;		
			
		}
	}
	

}
