/*
 * Returns the props in one category that the user owns, matched by Id, in reverse of their order
 * in the prop data.
 */
using System.Linq;
using UnityEngine;

public class DataHandler
{
	public static PropData[] HandleUserData(string category)
	{
		var findList = from p in DataManager.Instance.jsonPropData.PropDataList
					   join op in DataManager.Instance.DataUser.OwnedPropList on p.Id equals op.Id
					   where p.Category == category
					   select p;
		return findList.Reverse().ToArray();
	}
}
