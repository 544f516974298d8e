/*
 * Marks a ground spawn point and registers it once with ItemsToolManager, but only if that manager
 * exists at Start.
 */
using UnityEngine;

public class ItemPosInfo : MonoBehaviour
{
	private bool IsInit = false;

	void Start ()
	{
		if (!IsInit)
		{
			IsInit = true;
			if (SingletonUnity<ItemsToolManager>.Exists)
			{
				SingletonUnity<ItemsToolManager>.Instance.AddGroundPoint(this);
			}
		}
	}
}
