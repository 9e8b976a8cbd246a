/*
 * Keeps the player's progress in one PlayerItemDataInfo, stored as JSON under the PlayerPrefs key
 * "PlayerData", and lazily loads four ScriptableObject assets from Resources. Each game action,
 * such as 上香, 敲钟 or defeating a boss, changes one field and then calls F_保存数据 at once, so every
 * change is written to PlayerPrefs right away. Reads go through the _PlayerData property, which
 * reloads from PlayerPrefs on its first use, so changes made directly to _mPlayerData before then
 * are replaced by the stored record.
 */
using System.Text;
using UnityEngine;


public class MyDataManager : MonoSingleton<MyDataManager>
{
	private SO_Data_Player _mData_玩家基础;
	private SO_Data_Player招式 _mData_玩家招式;
	private SO_Data_Scene _mData_Scene;
	private SO_Data_Enemy _mData_Enemy;

	public PlayerItemDataInfo _mPlayerData;


	private void Start()
	{
		if (_Data_玩家基础 == null)
		{
		}
		if (_Data_玩家招式 == null)
		{
		}
		if (_Data_Scene == null)
		{
		}
		if (_Data_Enemy == null)
		{
		}

		// Start loads the record here, and the _PlayerData getter loads it once more on its first
		// access because of _第一次.
		F_读取数据();

	}
	public void F_读取数据()
	{
		// With no stored key, a fresh default record is used instead of a deserialized one.
		if (PlayerPrefs.HasKey("PlayerData"))
		{
			string jsonPlayerData = PlayerPrefs.GetString("PlayerData");
			Debug.LogError(jsonPlayerData);
			_mPlayerData = JsonUtility.FromJson<PlayerItemDataInfo>(jsonPlayerData);
		}
		else
		{
			_mPlayerData = new PlayerItemDataInfo();
		}
	}
	public void F_保存数据()
	{
		// This guard lets a save run before any load and writes a default record.
		if (_mPlayerData == null)
		{
			_mPlayerData = new PlayerItemDataInfo();
		}
		string jsonPlayerData = JsonUtility.ToJson(_mPlayerData);
		Debug.LogError("DataInfo:" + jsonPlayerData);
		PlayerPrefs.SetString("PlayerData", jsonPlayerData);
		PlayerPrefs.Save();
	}

	public void F_上香(int 上香地图ID)
	{
		Debug.LogError($"上香地点<<{上香地图ID}>>");
		// Only map IDs that the scene asset confirms as 上香 points are stored and saved; any other
		// ID is logged and ignored.
		if (_Data_Scene.F_MapPonit_上香_是否存在(上香地图ID))
		{
			_PlayerData._上香地图ID = 上香地图ID;
			F_保存数据();
		}
		else
		{
			Debug.LogError($"没有<<{上香地图ID}>>土地庙");
		}
	}

	public void F_重置数据()
	{
		_mPlayerData = new PlayerItemDataInfo();
		// The stored "游戏时长" and GameManager's live _GameTime are both cleared, and then the fresh
		// record overwrites "PlayerData".
		PlayerPrefs.SetFloat("游戏时长", 0);
		GameManager.Instance._GameTime = 0;
		F_保存数据();
	}

	public void F_敲钟(int 钟id)
	{
		// With a _钟1 length of 3, ids 0 to 2 set a flag and save, while 3 or -1 only log.
		if (钟id >= 0 && 钟id < _PlayerData._钟1.Length)
		{
			_PlayerData._钟1[钟id] = true;
			F_保存数据();
		}
		else
		{
			Debug.LogError($"敲钟失败<<{钟id}>>");
		}
	}

	public void F_击败Boss(string bossName)
	{
		// Only the first entry whose name matches is marked. The victory display is shown before
		// the save.
		for (int i = 0; i < _PlayerData._List_Name_Bool.Count; i++)
		{
			if (_PlayerData._List_Name_Bool[i]._BossName == bossName)
			{
				_PlayerData._List_Name_Bool[i]._已击败 = true;
				GameManager.Instance.F_显示得胜(bossName);
				F_保存数据();
				return;
			}
		}
		Debug.LogError("击败Bosss失败<<" + bossName + ">>");
	}

	/// <summary>
	/// 这是给 确定Boss状态 用的;
	/// </summary>
	public bool F_判断Boss是否已经击败(string bossName)
	{
		foreach (var item in _PlayerData._List_Name_Bool)
		{
			if (item._BossName == bossName)
			{
				return item._已击败;
			}
		}
		// A boss name that is not in the list counts as already defeated.
		return true;
	}

	#region Get
	public PlayerItemDataInfo _PlayerData
	{
		get
		{
			if (_mPlayerData == null)
			{
				F_读取数据();
			}
			// On the first access the record is reloaded from PlayerPrefs even when _mPlayerData
			// already exists.
			if (_第一次)
			{
				_第一次 = false;
				F_读取数据();
			}
			return _mPlayerData;
		}
		private set
		{
			_mPlayerData = value;
		}
	}

	public int _玩家等级
	{
		get
		{
			// -1 means the player has no own level, so the asset's _初始等级 is used.
			if (_PlayerData._Player等级 == -1)     // 这个方式比较好,可以保存每一个玩家的内容个性化,
			{
				return _Data_玩家基础._初始等级;
			}
			return _PlayerData._Player等级;
		}
		set { _PlayerData._Player等级 = value; }
	}

	// 这个是给Data存储的也是程序用于修改的SO文件
	// 下面这个是Get此SO
	public SO_Data_Player _Data_玩家基础
	{
		get
		{
			// The asset is cached after the first load, and a null result is loaded again on the
			// next access.
			if (_mData_玩家基础 == null)    
			{
				_mData_玩家基础 = Resources.Load<SO_Data_Player>("SOData/PlayerData");
			}
			return _mData_玩家基础;
		}
	}
	public SO_Data_Player招式 _Data_玩家招式
	{
		get
		{
			if (_mData_玩家招式 == null)
			{
				_mData_玩家招式 = Resources.Load<SO_Data_Player招式>("SOData/PlayerData招式");
			}
			return _mData_玩家招式;
		}
	}
	public SO_Data_Scene _Data_Scene
	{
		get
		{
			if (_mData_Scene == null)
			{
				_mData_Scene = Resources.Load<SO_Data_Scene>("SOData/SceneLinkData");
			}
			return _mData_Scene;
		}
	}
	public SO_Data_Enemy _Data_Enemy
	{
		get
		{
			if (_mData_Enemy == null)
			{
				_mData_Enemy = Resources.Load<SO_Data_Enemy>("SOData/EnemyData");
			}
			return _mData_Enemy;
		}
	}
	#endregion

	/// <summary>
	/// This field is public, so setting it back to true makes the next _PlayerData access reload
	/// from PlayerPrefs.
	/// </summary>
	public bool _第一次 = true;
}
