/*
 * Plain data classes describing the item catalogue, unlocked and owned state, and per-category
 * lists of prop models. Items nests three levels, from FirItems to SecItems to ThirItems, and
 * HairModel indexes the first two levels with digits of a model Id. ThirItem and ColorRes each
 * carry an unlock type and value. Props groups models by body category, using subclasses where a
 * category has its own template or load handling.
 */
using System.Collections.Generic;

/// <summary>
/// An unlocked item with a stack Count, held in the gacha and activity lists of Unlocked.
/// </summary>
public class UnlockedProp
{
    public string Id;
    public string Name;
    public int Count;
}
public class Unlocked
{
    public List<string> UnlockedVideoItemList = new List<string>();      
    public List<UnlockedProp> UnlockedGachaItemList = new List<UnlockedProp>();
    public List<string> UnlockedActivityList = new List<string>();
    public List<UnlockedProp> UnlockedActivityItemList = new List<UnlockedProp>();
}
/// <summary>
/// A colour option. HairModel dyes with the ResPath of the first entry in SecItem.ColorLump by
/// default, and UnitModel draws the ResPath of the LumpList entry whose Id equals an owned gacha
/// lump.
/// </summary>
public class ColorRes
{
    public string Id;
    public string Name;
    public string IconPath;
    public string ResPath;
    public EUnlockType UnlockType;
    public int UnlockValue;
}
public class ThirItem
{
    public string Name;
    public string IconSprite;
    public string PropsSprite;
    public string[] PartSprite;
    public ColorRes[] ColorPath;
    public string LumpPath;
    public string PosePath;
    public string Composition;
    public string Composition1;
    public bool SingleColor;
    public EUnlockType UnlockType;
    public int UnlockValue;
}
public class SecItem
{
    public string NormalSprite;
    public string PressSprite;
    public ColorRes[] ColorLump;
    public ThirItem[] ThirItems;
}
public class FirItem
{
    public string Sprite;
    public SecItem[] SecItems;
}
public class Items
{
    public FirItem[] FirItems;
}
/// <summary>
/// Catalogue of colour lumps. UnitModel.Load uses SingleOrDefault here, so an Id matching two
/// entries makes it throw.
/// </summary>
public class Lumps
{
    public List<ColorRes> LumpList = new List<ColorRes>();
}
/// <summary>
/// Each list holds one category's models. Hair is split into bangs, back and other to match the
/// three hair fields of Template.
/// </summary>
public class Props
{
    public List<SkinModel> SkinList = new List<SkinModel>();

    public List<UnitModel> BrowList = new List<UnitModel>();

    public List<EyeModel> EyeList = new List<EyeModel>();

    public List<UnitModel> MouthList = new List<UnitModel>();

    public List<UnitModel> FDecorationList = new List<UnitModel>();

    public List<UnitModel> CheekList = new List<UnitModel>();

    public List<UnitModel> GlassesList = new List<UnitModel>();

    public List<HairModel> BangsList = new List<HairModel>();

    public List<HairModel> BackList = new List<HairModel>();

    public List<HairModel> OtherList = new List<HairModel>();

    public List<UpperModel> UpperList = new List<UpperModel>();

    public List<LowerModel> LowerList = new List<LowerModel>();

    public List<PantsModel> PantsList = new List<PantsModel>();

    public List<DressModel> DressList = new List<DressModel>();

    public List<OuterModel> OuterList = new List<OuterModel>();

    public List<UnitModel> SocksList = new List<UnitModel>();

    public List<UnitModel> ShoesList = new List<UnitModel>();

    public List<UnitModel> EarList = new List<UnitModel>();

    public List<UnitModel> HeadList = new List<UnitModel>();

    public List<UnitModel> NeckList = new List<UnitModel>();

    public List<UnitModel> HandList = new List<UnitModel>();

    public List<UnitModel> MonsterList = new List<UnitModel>();

    public List<UnitModel> TailList = new List<UnitModel>();

    public List<DecorationModel> AnimalList = new List<DecorationModel>();

    public List<DecorationModel> GoodsList = new List<DecorationModel>();

    public List<DecorationModel> FoodList = new List<DecorationModel>();

    public List<DecorationModel> BoxList = new List<DecorationModel>();

    public List<DecorationModel> LetterList = new List<DecorationModel>();

    public List<BackgroundModel> BackgroundList = new List<BackgroundModel>();
}
