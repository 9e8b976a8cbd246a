/*
 * Switches scenes by name in two ways. The transfer-area way records the target map index and
 * point ID in _NextMapID and _Next传送点ID, and the new scene reads them back through
 * F_Get_MapPonit_传送(). The 上香 way needs only a map name. Both start one coroutine, which holds
 * scene activation until loading reaches 0.9 and GameManager._传送动画结束 is true, and then raises one
 * of two completion events. Map IDs here are positions in _Data_Scene._List_MapName, not build
 * indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MySceneManager : MonoSingleton<MySceneManager>
{

	[HideInInspector]
	public int _NextMapID = 1;
	[HideInInspector]
	public int _Next传送点ID = 1;

	private SO_Data_Scene _mData_Scene;
	/// <summary>
	/// This is taken from MyDataManager, so both managers share one asset instance.
	/// </summary>
	public SO_Data_Scene _Data_Scene // map点
	{
		get 
		{
			if (_mData_Scene == null)
			{
				_mData_Scene = MyDataManager.Instance._Data_Scene;
			}
			return _mData_Scene; 
		}
	}



	public string F_GetCurrSceneName()
	{
		return SceneManager.GetActiveScene().name;	
	}

	public int F_GetCurrSceneID()
	{
		return SceneManager.GetActiveScene().buildIndex;
	}

	public int _CurrSceneID
	{
		get
		{
			// Returns -1 when the active scene's name is not in the list, and it can differ from
			// F_GetCurrSceneID's build index.
			return _Data_Scene._List_MapName.IndexOf(SceneManager.GetActiveScene().name);
		}
	}

	public Vector2 F_Get_MapPonit_上香(int mapID)
	{
		return _Data_Scene.F_Get_MapPonit_上香(mapID);
	}


	#region 传送阵/传送区域 方式切换; 只与 2个ID有关
	public Vector2 F_Get_MapPonit_传送()
	{
		return F_Get_MapPonit_传送(_NextMapID, _Next传送点ID);
	}

	public Vector2 F_Get_MapPonit_传送(int mapID, int 传送点ID)
	{
		return _Data_Scene.F_Get_MapPonit_传送(mapID, 传送点ID);
	}
	public void F_Get_传送区域_NextMapName(string currMapName, int curr传送点ID, out string nextMapName, out int next传送点ID)
	{
		var curr_SceneLinkInfo = _Data_Scene.F_GetSceneLink(currMapName, curr传送点ID);
		// Item1 is the target map index and Item2 the target point ID. A point ID of -1 means no
		// link, and the out name is then empty.
		next传送点ID = curr_SceneLinkInfo.Item2;
		if(next传送点ID == -1)
		{
			nextMapName = "";
			Debug.LogError("啊？114514？？？currMapName=" + currMapName + ",currMapID=-1");
			return;
		}
		nextMapName = _Data_Scene._List_MapName[curr_SceneLinkInfo.Item1];
	}
	public void F_通过传送区域切换场景(string nextMapName ,int next传送点ID)
	{
		// An unknown name gives a map ID of -1. Both IDs are set before the load starts, so the
		// next scene can read them.
		_NextMapID = _Data_Scene._List_MapName.IndexOf(nextMapName);
		_Next传送点ID = next传送点ID;
		Debug.LogError($"_NextMapID={_NextMapID},_Next传送点ID={_Next传送点ID}");
		StartCoroutine(_Cor_切换场景(nextMapName, false));
		// This event fires at once, before the load finishes.
		_event_触发切换场景?.Invoke();
	}
	#endregion

	#region 上香切换方式 只与 地图名字 有关
	public void F_直面天命(string mapName)
	{
		StartCoroutine(_Cor_切换场景(mapName, true));
		_event_触发切换场景?.Invoke();
	}	
	#endregion

	private IEnumerator _Cor_切换场景(string nextMapName, bool 是上香)
	{
		var sc = SceneManager.LoadSceneAsync(nextMapName);
		// With activation held, progress stops at 0.9, so the loop waits for that value and not
		// for 1.
		sc.allowSceneActivation = false;

		while (!(sc.progress >= 0.9f && GameManager._传送动画结束))
		{
			yield return null;
		}
		yield return null;
		// The completion events are raised right after activation is allowed, without waiting for
		// the new scene to become active.
		sc.allowSceneActivation = true;
		if (是上香)
		{
			_event_上香或者复活切换场景?.Invoke();
			Debug.LogError("_event_上香或者复活切换场景");
			
		}
		else
		{
			_event_成功切换场景?.Invoke();
			Debug.LogError("_event_成功切换场景");
		}
	}

	public void F_返回主页()
	{
		// Loads build index 0 directly, bypassing the coroutine and all three events.
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// The empty delegates give each Invoke a target even when nothing has subscribed.
	/// </summary>
	public event Action _event_触发切换场景 = () => { };
	public event Action _event_成功切换场景 = () => { };
	public event Action _event_上香或者复活切换场景 = () => { };
}
