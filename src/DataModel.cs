/*
 * Data shapes read from the prop JSON file, with one list per kind of item. All three kinds share
 * id, category, icon, resource and unlock fields. Eye entries add separate left and right paths
 * and colors plus a single-color flag, and outer entries add a pose path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first json file, named Prop_data.json.
/// Add the outter wrapper to the json file
/// </summary>
public class JsonPropData
{
	public List<PropData> PropDataList = new List<PropData>();
	public List<EyeData> EyeDataList = new List<EyeData>();
    public List<OuterData> OuterDataList = new List<OuterData>();
}

public class PropData
{
	public string Id;
	public string Name;
	public int Index;
	public string Category;
	public string IconPath;
	public string ResType;
	public EUnlockType UnlockType;
	public int UnlockValue;

	public string ResPath;
}

public class EyeData
{
    public string Id;
    public string Name;
    public int Index;
    public string Category;
    public string IconPath;
    public string ResType;
    public EUnlockType UnlockType;
    public int UnlockValue;

    public string ResPath;
    public string LeftEyePath;
    public string RightEyePath;

    public string LeftColor;
    public string RightColor;
    public bool SingleColor;
}

public class OuterData
{
    public string Id;
    public string Name;
    public int Index;
    public string Category;
    public string IconPath;
    public string ResType;
    public EUnlockType UnlockType;
    public int UnlockValue;

    public string ResPath;
    public string PosePath;
}
