using System.Collections.Generic;
using UnityEngine;

namespace JsonBuilderTool
{
    /// <summary>
    /// Catalogue root for LitJson serialization. Each public field becomes a JSON key named exactly
    /// as the field, so renaming or reordering fields changes the written document and any reader
    /// that expects the old keys. Every list starts out empty rather than null, so a category with
    /// no items is written as an empty array. Most categories hold UnitModel, but skins, eyes,
    /// outer wear and the prop and background groups use their own model types (SkinModel,
    /// EyeModel, OuterModel, DecorationModel). An item added to a list of the wrong type will not
    /// compile, and moving a category to another model type changes the shape of its JSON entries.
    /// The lists are plain public fields with no checks, so duplicate or null entries are kept and
    /// written as they are.
    /// </summary>
    public class GeneratedJson
    {
        /// <summary>
        /// 皮肤
        /// </summary>
        public List<SkinModel> SkinList = new List<SkinModel>();

        /// <summary>
        /// 眉毛
        /// </summary>
        public List<UnitModel> BrowList = new List<UnitModel>();

        /// <summary>
        /// 眼睛
        /// </summary>
        public List<EyeModel> EyeList = new List<EyeModel>();

        /// <summary>
        /// 嘴巴
        /// </summary>
        public List<UnitModel> MouthList = new List<UnitModel>();

        /// <summary>
        /// 脸部装饰
        /// </summary>
        public List<UnitModel> FDecorationList = new List<UnitModel>();

        /// <summary>
        /// 脸颊
        /// </summary>
        public List<UnitModel> CheekList = new List<UnitModel>();

        /// <summary>
        /// 眼镜
        /// </summary>
        public List<UnitModel> GlassesList = new List<UnitModel>();

        /// <summary>
        /// 刘海
        /// </summary>
        public List<UnitModel> BangsList = new List<UnitModel>();

        /// <summary>
        /// 背饰
        /// </summary>
        public List<UnitModel> BackList = new List<UnitModel>();

        /// <summary>
        /// 其他
        /// </summary>
        public List<UnitModel> OtherList = new List<UnitModel>();

        /// <summary>
        /// 上衣
        /// </summary>
        public List<UnitModel> UpperList = new List<UnitModel>();

        /// <summary>
        /// 下衣
        /// </summary>
        public List<UnitModel> LowerList = new List<UnitModel>();

        /// <summary>
        /// 裤子
        /// </summary>
        public List<UnitModel> PantsList = new List<UnitModel>();

        /// <summary>
        /// 连衣裙
        /// </summary>
        public List<UnitModel> DressList = new List<UnitModel>();

        /// <summary>
        /// 外衣
        /// </summary>
        public List<OuterModel> OuterList = new List<OuterModel>();

        /// <summary>
        /// 袜子
        /// </summary>
        public List<UnitModel> SocksList = new List<UnitModel>();

        /// <summary>
        /// 鞋
        /// </summary>
        public List<UnitModel> ShoesList = new List<UnitModel>();

        /// <summary>
        /// 头饰
        /// </summary>
        public List<UnitModel> EarList = new List<UnitModel>();

        /// <summary>
        /// 头戴
        /// </summary>
        public List<UnitModel> HeadList = new List<UnitModel>();

        /// <summary>
        /// 围脖
        /// </summary>
        public List<UnitModel> NeckList = new List<UnitModel>();

        /// <summary>
        /// 手
        /// </summary>
        public List<UnitModel> HandList = new List<UnitModel>();

        /// <summary>
        /// 怪兽
        /// </summary>
        public List<UnitModel> MonsterList = new List<UnitModel>();

        /// <summary>
        /// 尾巴
        /// </summary>
        public List<UnitModel> TailList = new List<UnitModel>();

        /// <summary>
        /// 动物
        /// </summary>
        public List<DecorationModel> AnimalList = new List<DecorationModel>();

        /// <summary>
        /// 物品
        /// </summary>
        public List<DecorationModel> GoodsList = new List<DecorationModel>();

        /// <summary>
        /// 食物
        /// </summary>
        public List<DecorationModel> FoodList = new List<DecorationModel>();

        /// <summary>
        /// 盒子
        /// </summary>
        public List<DecorationModel> BoxList = new List<DecorationModel>();

        /// <summary>
        /// 信函
        /// </summary>
        public List<DecorationModel> LetterList = new List<DecorationModel>();

        /// <summary>
        /// 背景
        /// </summary>
        public List<DecorationModel> BackgroundList = new List<DecorationModel>();
    }
}
