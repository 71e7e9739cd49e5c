/*
 * Static lookups over DataManager's prop data, keyed by a two-character category code. Each public
 * method switches on the same set of codes. Most codes read a dedicated list on DataProps. One
 * group of codes reads Category_ListDic, using the code itself as the key. Any code outside the
 * switch returns null instead of throwing. SelectProp fetches one item by position or by Id,
 * SelectPropArray fetches the items with a Free or Video unlock type, and SelectLumps fetches
 * ColorRes entries whose Id contains a prop Id.
 */
using System.Collections.Generic;
using System.Linq;

public class Streategy
{

    /// <summary>
    /// Layer numbers by part name. In the two accessory maps below, "Other" maps to 6, and in the
    /// second map every entry maps to 6.
    /// </summary>
    static Dictionary<string, int> playerUnitsLayer = new Dictionary<string, int>() {
            {"Bottom", 0},
            {"Lower", 1},
            {"Upper", 2},
            {"Hair", 3},
        };

    static Dictionary<string, int> playerAccessoryLayer = new Dictionary<string, int>() {
            {"BackHair", 4},
            {"FrontHair", 5},
            {"Other", 6},
        };

    static Dictionary<string, int> accessoryLayer = new Dictionary<string, int>() {
            {"Animal", 6},
            {"Food", 6},
            {"Other", 6},
        };

    /// <summary>
    /// Returns the item at a position in the category's list. The index is not range-checked here,
    /// so an index past the end of the list throws from the list access. An unknown category code
    /// returns null before any list is touched.
    /// </summary>
    public static BaseModel SelectProp(string category, int index = 0)
    {
        switch (category)
        {
            case "00"://Skin
                return DataManager.Instance.DataProps.SkinList[index];
            case "02"://Eye
                return DataManager.Instance.DataProps.EyeList[index];
            case "20"://Upper
                return DataManager.Instance.DataProps.UpperList[index];
            case "10"://Bangs
                return DataManager.Instance.DataProps.BangsList[index];
            case "11"://Back
                return DataManager.Instance.DataProps.BackList[index];
            case "12"://Other
                return DataManager.Instance.DataProps.OtherList[index];
            case "21"://Lower
                return DataManager.Instance.DataProps.LowerList[index];
            case "22"://Pants
                return DataManager.Instance.DataProps.PantsList[index];
            case "23"://Dress
                return DataManager.Instance.DataProps.DressList[index];
            case "24"://Outer
                return DataManager.Instance.DataProps.OuterList[index];
            case "01":
            case "03":
            case "04":
            case "05":
            case "06":
            case "25":
            case "26":
            case "30":
            case "31":
            case "32":
            case "33":
            case "34":
            case "35":
                // These codes have no dedicated list on DataProps. They share one lookup table
                // keyed by the raw code, so "30" reads the entry stored under "30".
                return DataManager.Instance.Category_ListDic[category][index];
            case "40"://Animal
                return DataManager.Instance.DataProps.AnimalList[index];
            case "41"://Goods
                return DataManager.Instance.DataProps.GoodsList[index];
            case "42"://Food
                return DataManager.Instance.DataProps.FoodList[index];
            case "43"://Box
                return DataManager.Instance.DataProps.BoxList[index];
            case "44"://Letter
                return DataManager.Instance.DataProps.LetterList[index];
            case "45"://Background
                return DataManager.Instance.DataProps.BackgroundList[index];
            default:
                return null;
        }
    }

    /// <summary>
    /// Finds the item whose Id equals the given string. The comparison is exact and case-sensitive.
    /// Single throws InvalidOperationException when no item matches or when more than one does, so
    /// each Id must appear exactly once in its category. An unknown category still returns null.
    /// </summary>
    public static BaseModel SelectProp(string category, string Id)
    {
        switch (category)
        {
            case "00"://Skin
                return DataManager.Instance.DataProps.SkinList.Where(prop => prop.Id == Id).Single();
            case "02"://Eye
                return DataManager.Instance.DataProps.EyeList.Where(prop => prop.Id == Id).Single();
            case "20"://Upper
                return DataManager.Instance.DataProps.UpperList.Where(prop => prop.Id == Id).Single();
            case "10"://Bangs
                return DataManager.Instance.DataProps.BangsList.Where(prop => prop.Id == Id).Single();
            case "11"://Back
                return DataManager.Instance.DataProps.BackList.Where(prop => prop.Id == Id).Single();
            case "12"://Other
                return DataManager.Instance.DataProps.OtherList.Where(prop => prop.Id == Id).Single();
            case "21"://Lower
                return DataManager.Instance.DataProps.LowerList.Where(prop => prop.Id == Id).Single();
            case "22"://Pants
                return DataManager.Instance.DataProps.PantsList.Where(prop => prop.Id == Id).Single();
            case "23"://Dress
                return DataManager.Instance.DataProps.DressList.Where(prop => prop.Id == Id).Single();
            case "24"://Outer
                return DataManager.Instance.DataProps.OuterList.Where(prop => prop.Id == Id).Single();
            case "01":
            case "03":
            case "04":
            case "05":
            case "06":
            case "25":
            case "26":
            case "30":
            case "31":
            case "32":
            case "33":
            case "34":
            case "35":
                // Same exactly-one rule as the other cases, applied to the shared table's entry
                // for this code.
                return DataManager.Instance.Category_ListDic[category].Where(prop => prop.Id == Id).Single();
            case "40"://Animal
                return DataManager.Instance.DataProps.AnimalList.Where(prop => prop.Id == Id).Single();
            case "41"://Goods
                return DataManager.Instance.DataProps.GoodsList.Where(prop => prop.Id == Id).Single();
            case "42"://Food
                return DataManager.Instance.DataProps.FoodList.Where(prop => prop.Id == Id).Single();
            case "43"://Box
                return DataManager.Instance.DataProps.BoxList.Where(prop => prop.Id == Id).Single();
            case "44"://Letter
                return DataManager.Instance.DataProps.LetterList.Where(prop => prop.Id == Id).Single();
            case "45"://Background
                return DataManager.Instance.DataProps.BackgroundList.Where(prop => prop.Id == Id).Single();
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a new array of the items whose UnlockType is Free or Video, so every other unlock
    /// type is left out. A known code with no such items gives an empty array, while an unknown
    /// code gives null. Callers therefore have to tell the two apart.
    /// </summary>
    public static BaseModel[] SelectPropArray(string category)
    {
        switch (category)
        {
            case "00"://Skin
                return DataManager.Instance.DataProps.SkinList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "02"://Eye
                return DataManager.Instance.DataProps.EyeList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "20"://Upper
                return DataManager.Instance.DataProps.UpperList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "10"://Bangs
                return DataManager.Instance.DataProps.BangsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "11"://Back
                return DataManager.Instance.DataProps.BackList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "12"://Other
                return DataManager.Instance.DataProps.OtherList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "21"://Lower
                return DataManager.Instance.DataProps.LowerList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "22"://Pants
                return DataManager.Instance.DataProps.PantsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "23"://Dress
                return DataManager.Instance.DataProps.DressList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "24"://Outer
                return DataManager.Instance.DataProps.OuterList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "01":
            case "03":
            case "04":
            case "05":
            case "06":
            case "25":
            case "26":
            case "30":
            case "31":
            case "32":
            case "33":
            case "34":
            case "35":
                // The filter is identical in every case, so a change to which unlock types are
                // offered must be made in each branch.
                return DataManager.Instance.Category_ListDic[category].Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "40"://Animal
                return DataManager.Instance.DataProps.AnimalList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "41"://Goods
                return DataManager.Instance.DataProps.GoodsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "42"://Food
                return DataManager.Instance.DataProps.FoodList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "43"://Box
                return DataManager.Instance.DataProps.BoxList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "44"://Letter
                return DataManager.Instance.DataProps.LetterList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            case "45"://Background
                return DataManager.Instance.DataProps.BackgroundList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Video).ToArray();
            default:
                return null;
        }
    }

    /// <summary>
    /// Matches by substring, not by equality. For example, a propId of "ab" matches lump Ids "ab1"
    /// and "xab" alike. An empty propId matches every lump, since any string contains the empty
    /// string.
    /// </summary>
    public static ColorRes[] SelectLumps(string propId)
    {
        IEnumerable<ColorRes> lumps = DataManager.Instance.DataLumps.LumpList.Where(lump => lump.Id.Contains(propId));

        // Where is lazy, and ToArray runs the scan over LumpList once and returns a fresh array,
        // which may be empty.
        return lumps.ToArray();
    }
}
