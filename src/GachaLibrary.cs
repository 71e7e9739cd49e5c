using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GachaLibrary {

	public List<BaseModel> GachaProps = new List<BaseModel>();
	public PropData[] PropDataArray;
    public int PropsTotal;
	public GachaLibrary()
	{
        // push all props which unlock-type are gacha in a list for latter gacha
        var gachaProps = from p in DataManager.Instance.jsonPropData.PropDataList 
                          where p.UnlockType == EUnlockType.Gacha 
                          select p;
        PropDataArray = gachaProps.ToArray();
        // props+colors = 209
        PropsTotal = 209;
	}

	// return random prop according to index.
	// make sure all unlock props in this list.
	public PropRecord GetRandomly()
	{
        // Throws when no gacha props exist, since Random.Range returns 0 for an empty range.
        var randomIndex = Random.Range(0, PropDataArray.Length);
		var prop = PropDataArray[randomIndex];

        // judge the final prop if it corresponding to any color lump 
        var correspondingColor = from lump in DataManager.Instance.DataLumps.LumpList
                                 where lump.Id.Contains(prop.Id)
                                 select lump;
        if (correspondingColor.Count() > 0)
        {
            var index = Random.Range(0, correspondingColor.Count());
            var selectedLump = correspondingColor.ToArray();
            return new PropRecord(selectedLump[index].Id, selectedLump[index].UnlockType);
        }else
        {
            return new PropRecord(prop.Id, prop.UnlockType);
        }
	}

    /// <summary>
    /// Returns collected items over PropsTotal. Example: 10 owned props, 4 owned colors across 2
    /// prop prefixes gives (10-2+4)/209.
    /// </summary>
    public double CalculateRepateRate()
    {
        // list unique
        int totalProps = DataManager.Instance.DataUser.OwnedPropList.Count;
        int totalColors = DataManager.Instance.DataUser.OwnedLumpList.Count;

        var propAndColorMap = from l in DataManager.Instance.DataUser.OwnedLumpList
                              group l by l.Id.Substring(0, 6) into g
                              select new { propId = g.Key, count = g.Count() };
        int sameProps = propAndColorMap.Count();
        int collections = totalProps - sameProps + totalColors;
        return (double)collections / PropsTotal;
    }
}
