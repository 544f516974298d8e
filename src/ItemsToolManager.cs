/*
 * Spawns and recycles the coin and bouncer pickups. Each registered ItemPosInfo point gets one
 * ground item, and a fixed random set of indices decides which items are coins. Collected ground
 * items wait in DisableGroundItemList until EnableDisGroundItem finds them ahead of the ball, or
 * until Reset reshuffles and reactivates them. For each launch, SimulateAirItemPath steps the
 * ball's motion to predict its arc and lays up to six air coins along it, reusing a pooled list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemsToolManager : SingletonUnity<ItemsToolManager>
{

	public Transform AirParentTra;

	#region vars
	/// <summary>
	/// Only ground item indices below this count can be drawn as coins in InitGroundItems. Any item
	/// registered after that is always a bouncer.
	/// </summary>
	private const int MaxGroundItemNum = 230;
	public List<ItemPosInfo> GroundPointList = new List<ItemPosInfo>();
	public List<GameItemTool> GroundItemList = new List<GameItemTool>();
	public List<GameItemTool> DisableGroundItemList = new List<GameItemTool>();  //飞过之后销毁的内存池

	public List<GameItemTool> AirItemList = new List<GameItemTool>();  //对应在空中的物体

	private int MoneyItemCount = 0;
	private int JumpItemCount = 0;
	private Rigidbody BallRigidbody;
	#endregion

	#region init
	private const float MinimumDistance = 250;
	private const float MinimumDistancePerfect = 125;
	private const float StartDistance = 100;
	private const float MinimumHeight = 15;
	private const int MaxAirItemNum = 6;
	private string[] ItemNameList = new string[] { "MoneyItem", "JumpItem" };

	public void Reset()
	{
		RefreshGroundItems();

		for (int i = 0; i < AirItemList.Count; i++)
		{
			UnityVersionUtil.SetActiveRecursive(AirItemList[i].gameObject, false);
		}
	}

	//刷新场景中地面道具的位置
	private void RefreshGroundItems()
	{
		if (GroundItemList.Count == 0)
		{
			return;
		}

		// Performs as many random swaps as there are items. A swap that picks the same index, or
		// two items of the same type, changes nothing, so the number of real swaps varies.
		for (int i = 0; i < GroundItemList.Count; i++)
		{
			//随机交换两个金币的位置
			int index1 = UnityEngine.Random.Range(0, GroundItemList.Count);
			int index2 = UnityEngine.Random.Range(0, GroundItemList.Count);
			if (index1 != index2 && GroundItemList[index1].CurItemType != GroundItemList[index2].CurItemType)
			{
				// The two items trade parent spawn points and snap to the new parent's origin, so
				// each point still holds exactly one item.
				Transform tempTra = GroundItemList[index1].transform.parent;
				GroundItemList[index1].transform.parent = GroundItemList[index2].transform.parent;
				GroundItemList[index2].transform.parent = tempTra;
				GroundItemList[index1].transform.localPosition = Vector3.zero;
				GroundItemList[index2].transform.localPosition = Vector3.zero;
				GroundItemList[index1].Reset();
				GroundItemList[index2].Reset();
			}
		}

		//销毁已飞过的Item移至此位置
		while (DisableGroundItemList.Count > 0)
		{
			// Every collected ground item is reactivated and removed, which leaves the list empty
			// for the next run.
			UnityVersionUtil.SetActiveRecursive(DisableGroundItemList[0].gameObject, true);

			DisableGroundItemList.RemoveAt(0);
		}
	}

	//开启被关闭的GroundItem
	public void EnableDisGroundItem()
	{
		if (DisableGroundItemList == null || DisableGroundItemList.Count == 0)
		{
			return;
		}

		//再来检测其他已经过去的Item
		for (int i = DisableGroundItemList.Count - 1; i >= 0; i--)
		{
			// The loop walks backward so that RemoveAt does not skip the following entry. Only
			// items whose z is greater than the ball's z are switched back on.
			Vector3 ItemPos = DisableGroundItemList[i].transform.position;
			if (ItemPos.z > MonoSingleton<GameController>.Instance.ball.transform.position.z)
			{
				UnityVersionUtil.SetActiveRecursive(DisableGroundItemList[i].gameObject, true);

				DisableGroundItemList.RemoveAt(i);
			}
		}
	}
	#endregion

	#region function
	//预测落地的抛物线，放置金币
	public void SimulateAirItemPath(Rigidbody rigi, Vector3 Addforce)
	{
		// Coins from the previous launch are hidden first, so only the new arc shows coins.
		for (int i = 0; i < AirItemList.Count; i++)
		{
			UnityVersionUtil.SetActiveRecursive(AirItemList[i].gameObject, false);
		}
		Vector3 SimulateBallPos = MonoSingleton<GameController>.Instance.ball.transform.position;
		Vector3 AirItemPos = SimulateBallPos;

		BallRigidbody = rigi;
		// The force is treated as acting for one fixed step, giving a velocity change of force /
		// mass × dt, and drag scales motion by (1 − dt × drag) each step. The loop works in
		// displacement per step (velocity × dt), so gravity adds g × dt² per step, also scaled by
		// the drag factor.
		Vector3 VelocityAddon = Addforce / BallRigidbody.mass * Time.fixedDeltaTime;
		float RefDeltaTimeMultiple = 1 - Time.fixedDeltaTime * BallRigidbody.drag;

		Vector3 AccearationAddon = Physics.gravity * Time.fixedDeltaTime * Time.fixedDeltaTime * RefDeltaTimeMultiple;
		
		Vector3 DisplacementSpeed = VelocityAddon * Time.fixedDeltaTime;  //位移的速度

		// First pass: finds the step at which the predicted ball drops below y = 0. If the ball
		// never lands within 10000 steps, SimulateNum stays at 10000.
		int SimulateNum = 10000;
		for (int i = 0; i < 10000; i++)
		{
			DisplacementSpeed *= RefDeltaTimeMultiple;
			DisplacementSpeed += AccearationAddon;
			AirItemPos += DisplacementSpeed;
			if (AirItemPos.y < 0)
			{
				SimulateNum = i;
				break;
			}
		}

		//最小位移
		float MinimumDistanceTemp = MonoSingleton<GameController>.Instance.ball.CurEvaluation != EularEvaluation.Perfect ? MinimumDistance : MinimumDistancePerfect;

		// Sets the coin spacing: 250 units, or 125 on a Perfect evaluation, raised to (flight
		// distance − 100) / 6 when that is larger. For example, landing 1000 units away gives 150,
		// so 250 is kept; landing 2500 units away gives 400.
		float CalMinimumDis = (Vector3.Distance(SimulateBallPos, AirItemPos) - StartDistance) / MaxAirItemNum;
		if (CalMinimumDis > MinimumDistanceTemp)
		{
			MinimumDistanceTemp = CalMinimumDis;
		}

		// Second pass: replays the same arc from the start using the same step values, and stops
		// at the landing step found by the first pass.
		DisplacementSpeed = VelocityAddon * Time.fixedDeltaTime;
		AirItemPos = SimulateBallPos;

		//落点前的起始高度不低于MinimumHeight
		Vector3 PrevAirItemPos = SimulateBallPos;
		Vector3 OffsetPos = Vector3.zero;

		int nowitemnum = 0;
		int maxitemnum = AirItemList.Count;
		for (int i = 0; i < SimulateNum; i++)
		{
			DisplacementSpeed *= RefDeltaTimeMultiple;
			DisplacementSpeed += AccearationAddon;
			AirItemPos += DisplacementSpeed;
			// A step is skipped if it is within 100 units of the start, closer than the spacing to
			// the last placed coin (or to the start, for the first coin), outside
			// ±UPDATE_BORDER_WIDTH in x, or below height 15.
			if (Vector3.Distance(SimulateBallPos, AirItemPos) < StartDistance
			    || Vector3.Distance(PrevAirItemPos, AirItemPos) < MinimumDistanceTemp
			    || (AirItemPos.x <= -RoadManager.UPDATE_BORDER_WIDTH
			        || AirItemPos.x >= RoadManager.UPDATE_BORDER_WIDTH
			        || AirItemPos.y < MinimumHeight))
			{
				continue;
			}

			// Pooled coins are reused in order. Past the end of the pool, a new AirGold is
			// instantiated under AirParentTra and added to it, so the pool grows to the largest
			// count ever placed.
			if (nowitemnum < maxitemnum)
			{
				GameItemTool tempitem = AirItemList[nowitemnum];

				tempitem.transform.position = AirItemPos + OffsetPos;
				tempitem.Reset();
				tempitem.gameObject.name = nowitemnum.ToString();
				nowitemnum++;
				UnityVersionUtil.SetActiveRecursive(tempitem.gameObject, true);
			}
			else
			{
				string itemname = ItemNameList[0];

				GameObject item = Instantiate(Resources.Load("Prefabs/" + itemname)) as GameObject;
				GameItemTool.ItemType itemtype = GameItemTool.ItemType.AirGold;

				if (item != null) {
					item.transform.position = AirItemPos + OffsetPos;
					item.transform.parent = AirParentTra;
					item.name = nowitemnum.ToString();
					nowitemnum++;

					GameItemTool tool = item.GetComponent<GameItemTool>();
					tool.CurItemType = itemtype;
					AirItemList.Add(tool);
					tool.Reset();
					UnityVersionUtil.SetActiveRecursive(item, true);
				}
			}
			PrevAirItemPos = AirItemPos;
			if (nowitemnum >= MaxAirItemNum)
			{
				break;
			}
		}
	}

	public void AddGroundPoint(ItemPosInfo posinfo)
	{
		if (GroundPointList == null)
		{
			GroundPointList = new List<ItemPosInfo>();
		}

		// Below High quality, each point has a 30% chance of being kept. Points that are not kept
		// get no item and are not listed.
		if (QualityManager.CurrentQuality < Quality.High)
		{
			if (UnityEngine.Random.Range(0, 100) < 30)
			{
				GroundPointList.Add(posinfo);
				InitGroundItems(posinfo);
			}
		}
		else
		{
			GroundPointList.Add(posinfo);
			InitGroundItems(posinfo);
		}
	}

	public List<int> MoneyPointNumList = new List<int>(); //只保留部分金币，所占百分比大致如下 35%

	void InitGroundItems(ItemPosInfo posinfo)
	{
		// Built once: 81 distinct indices are drawn from 0–229, because the loop runs while i <
		// 80.5. These indices become the coin slots.
		if (MoneyPointNumList == null || MoneyPointNumList.Count == 0)
		{
			MoneyPointNumList = new List<int>();
			List<int> tempcheckindex = new List<int>();
			for (int i = 0; i < MaxGroundItemNum; i++)
			{
				tempcheckindex.Add(i);
			}

			for (int i = 0; i < MaxGroundItemNum * 0.35f; i++)
			{
				int Randomcheckindex = UnityEngine.Random.Range(0, tempcheckindex.Count);
				MoneyPointNumList.Add(tempcheckindex[Randomcheckindex]);
				tempcheckindex.RemoveAt(Randomcheckindex);
			}
		}
		//进行初次预生成金币
		int itemNameIndex = 1;

		// The new item's index is the current GroundItemList count; for example, the fifth item
		// uses index 4. It becomes a coin if that index was drawn, and a bouncer otherwise.
		if (MoneyPointNumList.Contains(GroundItemList.Count))
		{
			itemNameIndex = 0;
		}

		string itemname = ItemNameList[itemNameIndex];

		GameObject item = Instantiate(Resources.Load("Prefabs/" + itemname)) as GameObject;
		GameItemTool.ItemType itemtype = GameItemTool.ItemType.Gold;
		if (itemNameIndex == 1)
		{
			itemtype = GameItemTool.ItemType.Bouncer;
		}

		if (item != null)
		{
			item.transform.parent = posinfo.transform;
			item.transform.localPosition = Vector3.zero;

			GameItemTool tool = item.GetComponent<GameItemTool>();
			tool.CurItemType = itemtype;
			tool.Reset();
			GroundItemList.Add(tool);

			if (itemtype == GameItemTool.ItemType.Gold)
			{
				MoneyItemCount++;
			}
			else if (itemtype == GameItemTool.ItemType.Bouncer)
			{
				JumpItemCount++;
			}
		}
	}

	//测试使用不要删除
	void CheckPoint()
	{
		// Compares every pair of ground items and logs the position of any two that are closer
		// than one unit.
		for (int i = 0; i < GroundItemList.Count - 1; i++)
		{
			for (int j = i + 1; j < GroundItemList.Count; j++)
			{
				if (Vector3.Distance(GroundItemList[i].transform.position, GroundItemList[j].transform.position) < 1.0f)
				{
					Debug.Log(GroundItemList[i].transform.position);
				}
			}
		}
	}

	//对外接口销毁地面物体
	public void AddDisableGroundItem(GameItemTool item)
	{
		if (DisableGroundItemList == null)
		{
			DisableGroundItemList = new List<GameItemTool>();
		}
		DisableGroundItemList.Add(item);
	}
	#endregion
}
