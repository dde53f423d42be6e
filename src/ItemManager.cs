/*
 * Controls, from an animator state, when the state's props appear and vanish, which effects turn
 * on and which sound events fire. On its first enter the behaviour records the state's path hash,
 * passes itself to the DollManager for setup, gathers the sounds whose animation names match this
 * state and caches the EffectItemManager. Each later enter enables effects, plays the start
 * sounds, hides the props of the state being left and shows the whole-state props. Each update
 * toggles props inside their normalized-time windows, and exit disables effects, hides every prop
 * and plays the end sounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : StateMachineBehaviour
{
	// 状态路径
	private int stateFullPath;

	// 是否已经加载过数据
	private bool hasLoadData;

	// 是否已经播放过音效
	private bool hasPlayedSound;

	// 要管理的物体
	private List<GameObject> managedObj = new List<GameObject>();

	// 这部分物体一状态开始就显示，一直到结束
	private List<GameObject> startToEndObjs = new List<GameObject>();

	// 特效管理器
	private EffectItemManager effectItemManager;

	// 要播放的音效
	private List<SoundData> soundDatas = new List<SoundData>();

	// 动画状态机行为相关的数据
	private AnimationItemData itemData;

	public bool HasLoadData
	{
		get
		{
			return hasLoadData;
		}
		set
		{
			hasLoadData = value;
		}
	}

	public AnimationItemData AnimItemData
	{
		get
		{
			return itemData;
		}

		set
		{
			itemData = value;
		}
	}

	/// <summary>
	/// Must run after AnimItemData is set; activeTime and deactiveTime are read by the same index
	/// as itemNames, so they need at least as many entries.
	/// </summary>
	public void InitObjects(Animator animator)
	{
		for (int i = 0; i < itemData.itemNames.Count; i++)
		{
			GameObject obj = animator.transform.Find(itemData.itemNames[i]).gameObject;
			managedObj.Add(obj);
			// 说明从状态开始播放时物体就显示，直到播放结束，物体就隐藏
			if (itemData.activeTime[i] < 0.001f && itemData.deactiveTime[i] > 0.999f)
			{
				startToEndObjs.Add(obj);
				// A window from 0 to 1 covers the whole state, so the hide time is pushed to 10000
				// to stop OnStateUpdate from hiding the object once normalizedTime passes 1 on a
				// looping state; for example activeTime 0 and deactiveTime 1 become 0 and 10000.
				itemData.deactiveTime[i] = 10000f;
			}
		}
	}

	/// <summary>
	/// 初始化物件管理器
	/// </summary>
	/// <param name="animator"></param>
	/// <param name="stateInfo"></param>
	private void InitItemManager(Animator animator, AnimatorStateInfo stateInfo)
	{
		animator.GetComponent<DollManager>().InitItemManager(this, animator, stateInfo);
	}

	/// <summary>
	/// 初始化音效数据
	/// </summary>
	/// <param name="animator"></param>
	/// <param name="stateInfo"></param>
	private void InitSoundData(Animator animator, AnimatorStateInfo stateInfo)
	{
		List<SoundData> allDatas = animator.GetComponent<DollManager>().PlayerDoll.dollData.soundDatas;
		for (int i = 0; i < allDatas.Count; i++)
		{
			for (int j = 0; j < allDatas[i].animationNames.Count; j++)
			{
				if (stateInfo.IsName(allDatas[i].animationNames[j]))
				{
					soundDatas.Add(allDatas[i]);
					// The break adds each SoundData at most once, even when several of its names
					// match this state.
					break;
				}
			}
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Loading happens only on the first enter; later enters reuse the cached path hash, sounds
		// and effect manager.
		if (HasLoadData == false)
		{
			stateFullPath = stateInfo.fullPathHash;
			InitItemManager(animator, stateInfo);
			InitSoundData(animator, stateInfo);
			this.effectItemManager = animator.GetComponent<EffectItemManager>();
			HasLoadData = true;
		}

		// 激活当前状态对应的特效
		if (effectItemManager != null)
		{
			effectItemManager.EnableEffectItemsByAnimatorStateInfo(stateInfo);
		}

		for (int i = 0; i < soundDatas.Count; i++)
		{
			if (soundDatas[i].isStart)
			{
				SoundManager.Instance.PlaySfxEvent(soundDatas[i].eventName);
			}
		}

		// 当前状态对应的物件显示
		List<ItemManager> allItemManager = new List<ItemManager>(animator.GetBehaviours<ItemManager>());
		// While a transition runs, layer 0's current state is still the one being left, so this
		// finds that state's ItemManager by its stored path hash and hides its objects.
		ItemManager exitItemManger = allItemManager.Find(x => x.stateFullPath == animator.GetCurrentAnimatorStateInfo(0).fullPathHash);

		if (exitItemManger != null)
		{
			for (int i = 0; i < exitItemManger.managedObj.Count; i++)
			{
				exitItemManger.managedObj[i].SetActive(false);
			}
		}

		// These are shown after the hiding above, so they come back on even when the match found
		// was this same behaviour.
		for (int i = 0; i < startToEndObjs.Count; i++)
		{
			startToEndObjs[i].SetActive(true);
		}
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		for (int i = 0; i < managedObj.Count; i++)
		{
			GameObject cur = managedObj[i];
			float normalizedTime = stateInfo.normalizedTime;
			// Example: activeTime 0.3 and deactiveTime 0.6 show the object from 0.3 and hide it
			// from 0.6; nothing toggles during a layer 0 transition, and because normalizedTime
			// keeps growing on a loop, a window below 1 acts only in the first cycle.
			if (normalizedTime >= itemData.activeTime[i] && normalizedTime < itemData.deactiveTime[i]
				&& cur.activeSelf == false && animator.IsInTransition(0) == false)
			{
				cur.SetActive(true);
			}
			if (normalizedTime >= itemData.deactiveTime[i] && cur.activeSelf == true && animator.IsInTransition(0) == false)
			{
				cur.SetActive(false);
			}
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// 失效当前状态对应的特效
		if (effectItemManager != null)
		{
			effectItemManager.DisableEffectItemsByAnimatorStateInfo(stateInfo);
		}

		// 失效当前状态对应的物体
		if (managedObj != null && managedObj.Count > 0)
		{
			for (int i = 0; i < managedObj.Count; i++)
			{
				managedObj[i].SetActive(false);
			}
		}

		// Sounds not flagged isStart are the ones played on leaving the state.
		for (int i = 0; i < soundDatas.Count; i++)
		{
			if (soundDatas[i].isStart == false)
			{
				SoundManager.Instance.PlaySfxEvent(soundDatas[i].eventName);
			}
		}
	}
}
