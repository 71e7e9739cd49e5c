/*
 * Holds fixed analytics names: one event per first-level menu and a readable label per two-digit
 * category code. Instance is created with the class, so no scene object is needed.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics names: an event per first-level menu and a value per category code.
/// </summary>
public class UmengManager
{
    public static UmengManager Instance = new UmengManager();

    public string[] FirItemFrequencyEvent = { "FacesFrequency", "HairFrequency", "ClothesFrequency", "OrnamentsFrequency", "DecorationsFrequency" };

    /// <summary>
    /// Every code in DataManager.Category_ListDic also appears here as a key.
    /// </summary>
    public Dictionary<string, string> AnalysisDataDic = new Dictionary<string, string>
    {
        { "00", "Skin" }, { "01", "Brow" }, { "02", "Eye" }, { "03", "Mouth" }, { "04", "FaceDecoration" }, { "05", "Cheek" }, { "06", "Glasses" },
        { "10", "Bangs" }, { "11", "Back" }, { "12", "Other" },
        { "20", "Upper" }, { "21", "Lower" }, { "22", "Pants" }, { "23", "Dress" }, { "24", "Outer" }, { "25", "Socks" }, { "26", "Shoes" },
        { "30", "Ear" }, { "31", "Head" }, { "32", "Neck" }, { "33", "Hand" }, { "34", "Monster" }, { "35", "Tail" },
        { "40", "Animal" }, { "41", "Goods" }, { "42", "Food" }, { "43", "Box" }, { "44", "Letter" }, { "45", "Background" },
    };
}
