using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The space-base store: a row for each crop and mineral, keyed "dataType_itemNo_itemType", whose
/// name shows the count held.
/// </summary>
public class SpaceBase_Event : MonoSingleton<SpaceBase_Event>
{
	public Dictionary<string, GameObject> mListItemDic = new Dictionary<string, GameObject>();

	public IEnumerator RefreshListItem(int dataType, int itemNo, int itemType)
	{
		string key = string.Format("{0}_{1}_{2}", dataType, itemNo, itemType);
		GameObject row = null;
		if (mListItemDic.TryGetValue(key, out row) == false)
		{
			row = new GameObject(key);
			row.transform.SetParent(transform);
			mListItemDic[key] = row;
		}

		UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(dataType, itemNo, itemType);
		row.name = ucmd != null ? ucmd.count.ToString() : "0";
		yield return null;
	}
}
