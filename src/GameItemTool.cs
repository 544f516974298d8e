/*
 * A pickup that reacts when a collider tagged Ball enters its trigger. A coin adds money, while a
 * bouncer makes the ball jump and advances two mission counters. The item then deactivates itself.
 * Ground items are queued in ItemsToolManager so they can be switched back on later, but air coins
 * are not queued.
 */
using UnityEngine;

public class GameItemTool : MonoBehaviour
{

	public enum ItemType
	{
		Gold,      //金币
		Bouncer,   //弹跳器
		AirGold    //空中金币
	}

	public ItemType CurItemType = ItemType.Gold;
	public Collider TriggerCollider;

	public void Reset()
	{
	}

	public void OnEnable()
	{
		TriggerCollider.enabled = true;
	}

	public void OnDisable()
	{
		TriggerCollider.enabled = false;
	}

	void OnTriggerEnter(Collider Coll)
	{
		if (Coll.CompareTag("Ball"))
		{
			OnItemFunc(Coll);
		}
	}

	private void OnItemFunc(Collider ballCollider)
	{
		switch (CurItemType)
		{
			case ItemType.Gold:
			case ItemType.AirGold:
				MonoSingleton<GameController>.Instance.GetMoneyItem();
				break;
			case ItemType.Bouncer:

				MonoSingleton<GameController>.Instance.ball.DoBouncerJump();

				MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.HIT_TRAMP);
				MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionValue(GameDefine.MISSIONTYPE.ONCE_HIT_TRAMP);
				break;
		}

		UnityVersionUtil.SetActiveRecursive(this.gameObject, false);

		// Air coins are not queued because SimulateAirItemPath repositions and reactivates them on
		// every launch.
		if (CurItemType != ItemType.AirGold)
		{
			SingletonUnity<ItemsToolManager>.Instance.AddDisableGroundItem(this);
		}
	}
}
