/*
 * Stores one car record's settings (lock and cash flags, price, speed limits, handling, drift,
 * living, obstacle, order, human fragment, speed-up value, name) and keeps them in step with
 * GDEDataManager. Each field's persisted name is built from the record key plus a per-field
 * suffix. Loading runs in two layers: values from a dictionary come first, and any saved per-field
 * values then override them. Setters write a change back at once, and the reset methods restore
 * defaults and then re-read them into the fields.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDECarInfoData : IGDEData
	{
		/// <summary>
		/// Backing fields hold the in-memory values; getters read only these, so they show the
		/// state after the last load, reset or set through this object.
		/// </summary>
		private bool _IsLock;
		private bool _IsCash;
		private int _Price;
		private int _MaxSpeed;
		private int _MinSpeed;
		private int _Handing;
		private int _Drift;
		private int _Living;
		private int _Obstacle;
		private int _Order;
		private int _HumanFragment;
		private int _SpeedUpValue;
		private string _Name;

		public GDECarInfoData()
		{
			// No record key is assigned here, so call LoadFromDict or LoadFromSavedData before
			// using setters or resets.
			this._key = string.Empty;
		}
		
		public GDECarInfoData(string key)
		{
			// Only the key is set; nothing is loaded, so the fields keep their type defaults until
			// a load method runs.
			this._key = key;
		}

		/// <summary>
		/// Suffixes joined to the record key with an underscore form the persisted names: key
		/// "car3" with PriceKey gives "car3_Price". The same strings are the dictionary keys read
		/// in LoadFromDict, so renaming one stops earlier saved values from being found.
		/// </summary>
		private static string IsLockKey = "IsLock";
		private static string IsCashKey = "IsCash";
		private static string PriceKey = "Price";
		private static string MaxSpeedKey = "MaxSpeed";
		private static string MinSpeedKey = "MinSpeed";
		private static string HandingKey = "Handing";
		private static string DriftKey = "Drift";
		private static string LivingKey = "Living";
		private static string ObstacleKey = "Obstacle";
		private static string OrderKey = "Order";
		private static string HumanFragmentKey = "HumanFragment";
		private static string SpeedUpValueKey = "SpeedUpValue";
		private static string NameKey = "Name";
		
		public bool IsLock
		{
			get
			{
				return _IsLock;
			}
			set
			{
				// A value is written only when it differs from the current one, so assigning the
				// same value again causes no write; every property setter below follows this
				// pattern.
				if (this._IsLock != value)
				{
					this._IsLock = value;
					GDEDataManager.SetBool( _key+"_"+IsLockKey, _IsLock );
				}
			}
		}
				
		public bool IsCash
		{
			get
			{
				return _IsCash;
			}
			set
			{
				if (this._IsCash != value)
				{
					this._IsCash = value;
					GDEDataManager.SetBool( _key+"_"+IsCashKey, _IsCash );
				}
			}
		}
				
		public int Price
		{
			get
			{
				return _Price;
			}
			set
			{
				if (this._Price != value)
				{
					this._Price = value;
					GDEDataManager.SetInt( _key+"_"+PriceKey, _Price );
				}
			}
		}
				
		public int MaxSpeed
		{
			get
			{
				return _MaxSpeed;
			}
			set
			{
				if (this._MaxSpeed != value)
				{
					this._MaxSpeed = value;
					GDEDataManager.SetInt( _key+"_"+MaxSpeedKey, _MaxSpeed );
				}
			}
		}
				
		public int MinSpeed
		{
			get
			{
				return _MinSpeed;
			}
			set
			{
				if (this._MinSpeed != value)
				{
					this._MinSpeed = value;
					GDEDataManager.SetInt( _key+"_"+MinSpeedKey, _MinSpeed );
				}
			}
		}
				
		public int Handing
		{
			get
			{
				return _Handing;
			}
			set
			{
				if (this._Handing != value)
				{
					this._Handing = value;
					GDEDataManager.SetInt( _key+"_"+HandingKey, _Handing );
				}
			}
		}
				
		public int Drift
		{
			get
			{
				return _Drift;
			}
			set
			{
				if (this._Drift != value)
				{
					this._Drift = value;
					GDEDataManager.SetInt( _key+"_"+DriftKey, _Drift );
				}
			}
		}
				
		public int Living
		{
			get
			{
				return _Living;
			}
			set
			{
				if (this._Living != value)
				{
					this._Living = value;
					GDEDataManager.SetInt( _key+"_"+LivingKey, _Living );
				}
			}
		}
				
		public int Obstacle
		{
			get
			{
				return _Obstacle;
			}
			set
			{
				if (this._Obstacle != value)
				{
					this._Obstacle = value;
					GDEDataManager.SetInt( _key+"_"+ObstacleKey, _Obstacle );
				}
			}
		}
				
		public int Order
		{
			get
			{
				return _Order;
			}
			set
			{
				if (this._Order != value)
				{
					this._Order = value;
					GDEDataManager.SetInt( _key+"_"+OrderKey, _Order );
				}
			}
		}
				
		public int HumanFragment
		{
			get
			{
				return _HumanFragment;
			}
			set
			{
				if (this._HumanFragment != value)
				{
					this._HumanFragment = value;
					GDEDataManager.SetInt( _key+"_"+HumanFragmentKey, _HumanFragment );
				}
			}
		}
				
		public int SpeedUpValue
		{
			get
			{
				return _SpeedUpValue;
			}
			set
			{
				if (this._SpeedUpValue != value)
				{
					this._SpeedUpValue = value;
					GDEDataManager.SetInt( _key+"_"+SpeedUpValueKey, _SpeedUpValue );
				}
			}
		}
				
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				// String != compares by content, so assigning equal text writes nothing, while a
				// change between null and text does write.
				if (this._Name != value)
				{
					this._Name = value;
					GDEDataManager.SetString( _key+"_"+NameKey, _Name );
				}
			}
		}

		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// The key is stored before either branch, so later setters and resets use the new key.
			this._key = dataKey;
			
			if( dict == null )
			{
				// With no dictionary, saved values are applied over whatever the fields already
				// hold.
				this.LoadFromSavedData( dataKey );
			}
			else
			{
				dict.TryGetBool(IsLockKey, out _IsLock);
				dict.TryGetBool(IsCashKey, out _IsCash);
				dict.TryGetInt(PriceKey, out _Price);
				dict.TryGetInt(MaxSpeedKey, out _MaxSpeed);
				dict.TryGetInt(MinSpeedKey, out _MinSpeed);
				dict.TryGetInt(HandingKey, out _Handing);
				dict.TryGetInt(DriftKey, out _Drift);
				dict.TryGetInt(LivingKey, out _Living);
				dict.TryGetInt(ObstacleKey, out _Obstacle);
				dict.TryGetInt(OrderKey, out _Order);
				dict.TryGetInt(HumanFragmentKey, out _HumanFragment);
				dict.TryGetInt(SpeedUpValueKey, out _SpeedUpValue);
				dict.TryGetString(NameKey, out _Name);

				// Runs after the dictionary reads so that saved per-field values take precedence
				// over dictionary values.
				this.LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData(string dataKey)
		{
			this._key = dataKey;
			
			// Each getter is passed the current field as its fallback, so a name with no saved
			// entry leaves that field as it was.
			_IsLock = GDEDataManager.GetBool( _key+"_"+IsLockKey, _IsLock );
			_IsCash = GDEDataManager.GetBool( _key+"_"+IsCashKey, _IsCash );
			_Price = GDEDataManager.GetInt( _key+"_"+PriceKey, _Price );
			_MaxSpeed = GDEDataManager.GetInt( _key+"_"+MaxSpeedKey, _MaxSpeed );
			_MinSpeed = GDEDataManager.GetInt( _key+"_"+MinSpeedKey, _MinSpeed );
			_Handing = GDEDataManager.GetInt( _key+"_"+HandingKey, _Handing );
			_Drift = GDEDataManager.GetInt( _key+"_"+DriftKey, _Drift );
			_Living = GDEDataManager.GetInt( _key+"_"+LivingKey, _Living );
			_Obstacle = GDEDataManager.GetInt( _key+"_"+ObstacleKey, _Obstacle );
			_Order = GDEDataManager.GetInt( _key+"_"+OrderKey, _Order );
			_HumanFragment = GDEDataManager.GetInt( _key+"_"+HumanFragmentKey, _HumanFragment );
			_SpeedUpValue = GDEDataManager.GetInt( _key+"_"+SpeedUpValueKey, _SpeedUpValue );
			_Name = GDEDataManager.GetString( _key+"_"+NameKey, _Name );
		}

		public void Reset_IsLock()
		{
			// Restores the field's default through GDEDataManager, then takes the record's
			// dictionary from Get and copies the value into the backing field. Writing the backing
			// field directly, without the setter, avoids writing the value back. Each Reset_
			// method below has this same shape.
			GDEDataManager.ResetToDefault( this._key, IsLockKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(IsLockKey, out _IsLock);
		}
				
		public void Reset_IsCash()
		{
			GDEDataManager.ResetToDefault( this._key, IsCashKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(IsCashKey, out _IsCash);
		}
				
		public void Reset_Price()
		{
			GDEDataManager.ResetToDefault( this._key, PriceKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(PriceKey, out _Price);
		}
				
		public void Reset_MaxSpeed()
		{
			GDEDataManager.ResetToDefault( this._key, MaxSpeedKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(MaxSpeedKey, out _MaxSpeed);
		}
				
		public void Reset_MinSpeed()
		{
			GDEDataManager.ResetToDefault( this._key, MinSpeedKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(MinSpeedKey, out _MinSpeed);
		}
				
		public void Reset_Handing()
		{
			GDEDataManager.ResetToDefault( this._key, HandingKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(HandingKey, out _Handing);
		}
				
		public void Reset_Drift()
		{
			GDEDataManager.ResetToDefault( this._key, DriftKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(DriftKey, out _Drift);
		}
				
		public void Reset_Living()
		{
			GDEDataManager.ResetToDefault( this._key, LivingKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(LivingKey, out _Living);
		}
				
		public void Reset_Obstacle()
		{
			GDEDataManager.ResetToDefault( this._key, ObstacleKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ObstacleKey, out _Obstacle);
		}
				
		public void Reset_Order()
		{
			GDEDataManager.ResetToDefault( this._key, OrderKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(OrderKey, out _Order);
		}
				
		public void Reset_HumanFragment()
		{
			GDEDataManager.ResetToDefault( this._key, HumanFragmentKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(HumanFragmentKey, out _HumanFragment);
		}
				
		public void Reset_SpeedUpValue()
		{
			GDEDataManager.ResetToDefault( this._key, SpeedUpValueKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(SpeedUpValueKey, out _SpeedUpValue);
		}
				
		public void Reset_Name()
		{
			GDEDataManager.ResetToDefault( this._key, NameKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(NameKey, out _Name);
		}
				
		public void ResetAll()
		{
			// Resets all 13 fields one at a time; each call names its own field, so their order
			// has no effect.
			GDEDataManager.ResetToDefault( this._key, PriceKey );
			GDEDataManager.ResetToDefault( this._key, MaxSpeedKey );
			GDEDataManager.ResetToDefault( this._key, MinSpeedKey );
			GDEDataManager.ResetToDefault( this._key, HandingKey );
			GDEDataManager.ResetToDefault( this._key, DriftKey );
			GDEDataManager.ResetToDefault( this._key, LivingKey );
			GDEDataManager.ResetToDefault( this._key, ObstacleKey );
			GDEDataManager.ResetToDefault( this._key, IsLockKey );
			GDEDataManager.ResetToDefault( this._key, NameKey );
			GDEDataManager.ResetToDefault( this._key, IsCashKey );
			GDEDataManager.ResetToDefault( this._key, OrderKey );
			GDEDataManager.ResetToDefault( this._key, HumanFragmentKey );
			GDEDataManager.ResetToDefault( this._key, SpeedUpValueKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reloading through LoadFromDict also runs LoadFromSavedData, so the fields end up
			// with the dictionary values overlaid by any saved entries that are still present.
			LoadFromDict( _key, dict );
		}
	}
}
