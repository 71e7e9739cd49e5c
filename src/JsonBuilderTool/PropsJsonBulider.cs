/*
 * Builds one JSON catalogue of avatar items by scanning folders under Assets/Resources for icons,
 * sprites, assets and colour subfolders, and writes it to Resources/Data/temp.json. Start fills in
 * every folder path and then calls GenerateItemsJson once. That method calls one list builder per
 * category and stores each result on a shared GeneratedJson object before serialising it with
 * LitJson. Each builder pulls an item number out of the file or folder names, keys files by that
 * number in sorted dictionaries, and then walks indices from 0 upward to build models with
 * two-digit ids and Resources-relative paths.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace JsonBuilderTool
{
    /// <summary>
    /// MonoBehaviour whose only entry point is Start, so the JSON is produced once when the
    /// component starts in a scene; nothing here runs it again.
    /// </summary>
    public class PropsJsonBulider: MonoBehaviour
    {
        #region categories
        // face skin
        private string skinIconPath;
        /// <summary>
        /// Skin resources are read as .asset files from ColorLumps rather than as sprites from
        /// Props like most other categories.
        /// </summary>
        private string skinResPath;

        // face brow
        private string browIconPath;
        private string browResPath;

        // face eye
        private string eyeIconPath;
        private string leftEyeResPath;
        private string rightEyeResPath;

        // face mouth
        private string mouthIconPath;
        private string mouthResPath;

        // face decoration
        private string fdecorationIconPath;
        private string fdecorationResPath;
        /// <summary>
        /// Each lump array is read by position against the subfolders of the matching resource
        /// folder, in the order GetDirectories returns them. Entry k names the png, without
        /// extension, that becomes the default colour for subfolder k. The array needs at least as
        /// many entries as there are subfolders, or the lookups in GenerateCommonResList and
        /// GenerateOuterResList go out of range.
        /// </summary>
        private string[] fdecorationInitialLump;

        // face cheek
        private string cheekIconPath;
        private string cheekResPath;
        private string[] cheekInitialLump;

        // face glasses
        private string glassesIconPath;
        private string glassesResPath;
        private string[] glassesInitialLump;

        // bangs
        private string bangsIconPath;
        /// <summary>
        /// Folder of .asset files whose names are the category name followed by the item number,
        /// such as Bang5.asset; GenerateHairResList reads the number from that pattern.
        /// </summary>
        private string bangResPath;
        /// <summary>
        /// Folder holding one subfolder per bangs item, each with the colour pngs for that item.
        /// </summary>
        private string bangColorPath;

        // back
        private string backIconPath;
        private string backResPath;

        // other
        private string otherIconPath;
        private string otherResPath;
        private string otherColorPath;

        // upper
        private string upperIconPath;
        private string upperResPath;
        private string[] upperInitialLump;

        // lower
        private string lowerIconPath;
        private string lowerResPath;
        private string[] lowerInitialLump;

        // pants
        private string pantsIconPath;
        private string pantsResPath;
        private string[] pantsInitialLump;

        // dress
        private string dressIconPath;
        private string dressResPath;
        private string[] dressInitialLump;

        // outter
        private string outerIconPath;
        private string outerResPath;
        private string[] outerInitialLump;

        // socks
        private string socksIconPath;
        private string socksResPath;
        private string[] socksInitialLump;

        // shoes
        private string shoesIconPath;
        private string shoesResPath;
        private string[] shoesInitialLump;

        // ear
        private string earIconPath;
        private string earResPath;
        private string[] earInitialLump;

        // head
        private string headIconPath;
        private string headResPath;
        private string[] headInitialLump;

        // neck
        private string neckIconPath;
        private string neckResPath;
        private string[] neckInitialLump;

        // hand
        private string handIconPath;
        private string handResPath;
        private string[] handInitialLump;

        // monster
        private string monsterIconPath;
        private string monsterResPath;
        private string[] monsterInitialLump;

        // tail
        private string tailIconPath;
        private string tailResPath;
        private string[] tailInitialLump;

        // animal
        private string animalIconPath;
        private string animalResPath;

        // goods
        private string goodsIconPath;
        private string goodsResPath;

        // food
        private string foodIconPath;
        private string foodResPath;

        // box
        private string boxIconPath;
        private string boxResPath;

        // letter
        private string letterIconPath;
        private string letterResPath;

        // background
        private string backgroundIconPath;
        private string backgroundResPath;
        #endregion

        /// <summary>
        /// Shared result object; every list builder's output is stored on it and serialised as a
        /// whole at the end of GenerateItemsJson.
        /// </summary>
        private GeneratedJson generatedJson = new GeneratedJson();
        
        #region Built-in methods
        /// <summary>
        /// Paths are built from Application.dataPath, so they point into the project's Assets
        /// folder and only resolve where that folder exists on disk. All fields must be set before
        /// GenerateItemsJson runs, which is why it is called last.
        /// </summary>
        private void Start()
        {
            // face skin
            skinIconPath = Application.dataPath + "/Resources/Items/Faces/Skin";
            skinResPath = Application.dataPath + "/Resources/ColorLumps/Skin";

            // face brow
            browIconPath = Application.dataPath + "/Resources/Items/Faces/Brow";
            browResPath = Application.dataPath + "/Resources/Props/Faces/Brow";

            // face eye
            eyeIconPath = Application.dataPath + "/Resources/Items/Faces/Eye";
            leftEyeResPath = Application.dataPath + "/Resources/EyeBaseLeft";
            rightEyeResPath = Application.dataPath + "/Resources/EyeBaseRight";

            // face mouth
            mouthIconPath = Application.dataPath + "/Resources/Items/Faces/Mouth";
            mouthResPath = Application.dataPath + "/Resources/Props/Faces/Mouth";

            // face decoration
            fdecorationIconPath = Application.dataPath + "/Resources/Items/Faces/Decoration";
            fdecorationResPath = Application.dataPath + "/Resources/Props/Faces/Decoration";
            fdecorationInitialLump = new string[] { "s" };

            // face cheek
            cheekIconPath = Application.dataPath + "/Resources/Items/Faces/Cheek";
            cheekResPath = Application.dataPath + "/Resources/Props/Faces/Cheek";
            cheekInitialLump = new string[] { "sr", "sr" };

            // face glasses
            glassesIconPath = Application.dataPath + "/Resources/Items/Faces/Glasses";
            glassesResPath = Application.dataPath + "/Resources/Props/Faces/Glasses";
            glassesInitialLump = new string[] { "t", "t", "t", "t", "t", "t", "t", "t", "t", "t", "t" };

            // bangs
            bangsIconPath = Application.dataPath + "/Resources/Items/Hair/Bangs";
            bangResPath = Application.dataPath + "/Resources/BangBase";
            bangColorPath = Application.dataPath + "/Resources/Props/Hair/Bangs";

            // Back
            backIconPath = Application.dataPath + "/Resources/Items/Hair/Back";
            backResPath = Application.dataPath + "/Resources/BackBase";

            // other
            otherIconPath = Application.dataPath + "/Resources/Items/Hair/Other";
            otherResPath = Application.dataPath + "/Resources/OtherBase";
            otherColorPath = Application.dataPath + "/Resources/Props/Hair/Other";

            // upper
            upperIconPath = Application.dataPath + "/Resources/Items/Clothes/Uppers";
            upperResPath = Application.dataPath + "/Resources/Props/Clothes/Uppers";
            // Several items in one category may share a default lump name; repeated entries still
            // line up one to one with subfolders.
            upperInitialLump = new string[] { "h", "i", "i", "dr", "lm", "lm", "q", "i", "i", "s", "i", "s" };

            // lower
            lowerIconPath = Application.dataPath + "/Resources/Items/Clothes/Lowers";
            lowerResPath = Application.dataPath + "/Resources/Props/Clothes/Lowers";
            lowerInitialLump = new string[] { "h", "h", "j", "i", "i", "s", "h", "s" };

            // pants
            pantsIconPath = Application.dataPath + "/Resources/Items/Clothes/Pants";
            pantsResPath = Application.dataPath + "/Resources/Props/Clothes/Pants";
            pantsInitialLump = new string[] { "i", "s", "t", "i", "j", "m", "m" };

            // dress
            dressIconPath = Application.dataPath + "/Resources/Items/Clothes/Dress";
            dressResPath = Application.dataPath + "/Resources/Props/Clothes/Dress";
            dressInitialLump = new string[] { "s", "m", "sr", "sr", "dr", "i", "s", "j", "mi", "sr", "sr" };

            // outter
            outerIconPath = Application.dataPath + "/Resources/Items/Clothes/Outers";
            outerResPath = Application.dataPath + "/Resources/Props/Clothes/Outers";
            outerInitialLump = new string[] { "be", "bl", "l", "fb", "be", "be", "j", "i" };

            // socks
            socksIconPath = Application.dataPath + "/Resources/Items/Clothes/Socks";
            socksResPath = Application.dataPath + "/Resources/Props/Clothes/Socks";
            socksInitialLump = new string[] { "s", "s", "sr", "sr", "lb", "h", "j", "s", "s", "dp", "t", "lm", "q", "s", "cy" };

            // shoes
            shoesIconPath = Application.dataPath + "/Resources/Items/Clothes/shoes";
            shoesResPath = Application.dataPath + "/Resources/Props/Clothes/Shoes";
            shoesInitialLump = new string[] { "pp", "ik", "sr", "k", "sr", "r", "j", "dr", "ik", "mi", "s" };

            // ear
            earIconPath = Application.dataPath + "/Resources/Items/Ornaments/Ear";
            earResPath = Application.dataPath + "/Resources/Props/Ornaments/Ear";
            earInitialLump = new string[] { "h", "h", "i", "bl", "i", "k", "i", "h", "i", "s" };

            // head
            headIconPath = Application.dataPath + "/Resources/Items/Ornaments/Head";
            headResPath = Application.dataPath + "/Resources/Props/Ornaments/Head";
            headInitialLump = new string[] { "i", "dr", "dr", "i", "be", "h", "lb", "w", "j", "dr" };

            // neck
            neckIconPath = Application.dataPath + "/Resources/Items/Ornaments/Neck";
            neckResPath = Application.dataPath + "/Resources/Props/Ornaments/Neck";
            neckInitialLump = new string[] { "i", "fb", "i", "h", "cy", "j" };

            // hand
            handIconPath = Application.dataPath + "/Resources/Items/Ornaments/Hand";
            handResPath = Application.dataPath + "/Resources/Props/Ornaments/Hand";
            handInitialLump = new string[] { "j", "t", "vp", "s", "sr", "j", "s" };

            // monster
            monsterIconPath = Application.dataPath + "/Resources/Items/Ornaments/Monster";
            monsterResPath = Application.dataPath + "/Resources/Props/Ornaments/Monster";
            monsterInitialLump = new string[] { "t", "t", "t", "t", "t", "t", "t" };

            // tail
            tailIconPath = Application.dataPath + "/Resources/Items/Ornaments/Tail";
            tailResPath = Application.dataPath + "/Resources/Props/Ornaments/Tail";
            tailInitialLump = new string[] { "t", "t", "t", "t", "t", "t", "t", "t" };

            // animal
            animalIconPath = Application.dataPath + "/Resources/Items/Decorations/Animal";
            animalResPath = Application.dataPath + "/Resources/Props/Decorations/Animal";

            // goods
            goodsIconPath = Application.dataPath + "/Resources/Items/Decorations/Goods";
            goodsResPath = Application.dataPath + "/Resources/Props/Decorations/Goods";

            // food
            foodIconPath = Application.dataPath + "/Resources/Items/Decorations/Food";
            foodResPath = Application.dataPath + "/Resources/Props/Decorations/Food";

            // box
            boxIconPath = Application.dataPath + "/Resources/Items/Decorations/Box";
            boxResPath = Application.dataPath + "/Resources/Props/Decorations/Box";

            // letter
            letterIconPath = Application.dataPath + "/Resources/Items/Decorations/Letter";
            letterResPath = Application.dataPath + "/Resources/Props/Decorations/Letter";

            // background
            backgroundIconPath = Application.dataPath + "/Resources/Items/Decorations/Background";
            backgroundResPath = Application.dataPath + "/Resources/Props/Decorations/Background";

            // Runs the whole scan synchronously inside Start; any missing folder or file name that
            // does not match its pattern throws here and no JSON is written.
            GenerateItemsJson();
        }
        #endregion

        /// <summary>
        /// Each category gets a two-digit id prefix. Faces use 00 to 06, hair 10 to 12, clothes 20
        /// to 26, ornaments 30 to 35 and decorations 40 to 45, and every item id is that prefix
        /// followed by a two-digit index. For example, upper item 3 becomes 2003.
        /// </summary>
        private void GenerateItemsJson()
        {
            // Skin is the only category built from .asset files paired with icons purely by
            // directory order.
            generatedJson.SkinList = GenerateSkinList("00", "Faces/Skin", skinIconPath, skinResPath);
            generatedJson.BrowList = GenerateCommonResList("01", "Faces/Brow", "face_brow_", browIconPath, browResPath);
            // Eye resources are not scanned; GenerateEyeList writes their paths from fixed
            // patterns, so only the icon folder is passed.
            generatedJson.EyeList = GenerateEyeList("02", "Faces/Eye", "face_eye_", eyeIconPath);
            generatedJson.MouthList = GenerateCommonResList("03", "Faces/Mouth", "face_mouth_", mouthIconPath, mouthResPath);
            generatedJson.FDecorationList = GenerateCommonResList("04", "Faces/Decoration", "face_decoration_", fdecorationIconPath, fdecorationResPath, fdecorationInitialLump);
            generatedJson.CheekList = GenerateCommonResList("05", "Faces/Cheek", "face_cheek_", cheekIconPath, cheekResPath, cheekInitialLump);
            generatedJson.GlassesList = GenerateCommonResList("06", "Faces/Glasses", "face_glasses_", glassesIconPath, glassesResPath, glassesInitialLump);
            // The category name passed here must match the prefix of the .asset file names (Bang,
            // Back, Other), because GenerateHairResList strips that many characters to reach the
            // number. dirName marks where the stored resource path begins.
            generatedJson.BangsList = GenerateHairResList("10", "Bang", "hair_bangs_", bangsIconPath, bangResPath, "BangBase", bangColorPath);
            // No colour path is given because GenerateHairResList skips colour folders for Back.
            generatedJson.BackList = GenerateHairResList("11", "Back", "hair_back_", backIconPath, backResPath, "BackBase");
            generatedJson.OtherList = GenerateHairResList("12", "Other", "hair_other_", otherIconPath, otherResPath, "OtherBase", otherColorPath);
            generatedJson.UpperList = GenerateCommonResList("20", "Clothes/Upper", "clothes_upper_", upperIconPath, upperResPath, upperInitialLump);
            generatedJson.LowerList = GenerateCommonResList("21", "Clothes/Lower", "clothes_lower_", lowerIconPath, lowerResPath, lowerInitialLump);
            generatedJson.PantsList = GenerateCommonResList("22", "Clothes/Pants", "clothes_pants_", pantsIconPath, pantsResPath, pantsInitialLump);
            generatedJson.DressList = GenerateCommonResList("23", "Clothes/Dress", "clothes_dress_", dressIconPath, dressResPath, dressInitialLump);
            // Outers use their own builder, which keeps the lump-based sprite choice but produces
            // OuterModel entries without colour lists.
            generatedJson.OuterList = GenerateOuterResList("24", "Clothes/Outer", "clothes_outer_", outerIconPath, outerResPath, outerInitialLump);
            generatedJson.SocksList = GenerateCommonResList("25", "Clothes/Socks", "clothes_socks_", socksIconPath, socksResPath, socksInitialLump);
            generatedJson.ShoesList = GenerateCommonResList("26", "Clothes/Shoes", "clothes_shoes_", shoesIconPath, shoesResPath, shoesInitialLump);
            generatedJson.EarList = GenerateCommonResList("30", "Ornaments/Ear", "ornament_ear_", earIconPath, earResPath, earInitialLump);
            generatedJson.HeadList = GenerateCommonResList("31", "Ornaments/Head", "ornament_head_", headIconPath, headResPath, headInitialLump);
            generatedJson.NeckList = GenerateCommonResList("32", "Ornaments/Neck", "ornament_neck_", neckIconPath, neckResPath, neckInitialLump);
            generatedJson.HandList = GenerateCommonResList("33", "Ornaments/Hand", "ornament_hand_", handIconPath, handResPath, handInitialLump);
            generatedJson.MonsterList = GenerateCommonResList("34", "Ornaments/Monster", "ornament_monster_", monsterIconPath, monsterResPath, monsterInitialLump);
            generatedJson.TailList = GenerateCommonResList("35", "Ornaments/Tail", "ornament_tail_", tailIconPath, tailResPath, tailInitialLump);
            // Each decoration call also writes its own list to temp.json; the write at the end of
            // this method runs after all six and replaces that content with the full catalogue.
            generatedJson.AnimalList = GenerateDecorationResList("40", "Decoration/Animal", "decorate_animal_", animalIconPath, animalResPath);
            generatedJson.GoodsList = GenerateDecorationResList("41", "Decoration/Goods", "decorate_goods_", goodsIconPath, goodsResPath);
            generatedJson.FoodList = GenerateDecorationResList("42", "Decoration/Food", "decorate_food_", foodIconPath, foodResPath);
            generatedJson.BoxList = GenerateDecorationResList("43", "Decoration/Box", "decorate_box_", boxIconPath, boxResPath);
            generatedJson.LetterList = GenerateDecorationResList("44", "Decoration/Letter", "decorate_letter_", letterIconPath, letterResPath);
            generatedJson.BackgroundList = GenerateDecorationResList("45", "Decoration/Background", "decorate_background_", backgroundIconPath, backgroundResPath);

            // Serialises the whole GeneratedJson object with LitJson and overwrites temp.json
            // completely.
            File.WriteAllText(Application.dataPath + "/Resources/Data/temp.json",
                LitJson.JsonMapper.ToJson(generatedJson));
        }

        /// <summary>
        /// Pairs the i-th .asset file with the i-th png icon in the order GetFiles returns them,
        /// with no number parsing. The icon folder must hold at least as many pngs as there are
        /// assets, or iconFileInfo[i] throws.
        /// </summary>
        private List<SkinModel> GenerateSkinList(string categoryId, string categoryName, string iconPtah, string resDirPath)
        {
            List<SkinModel> list = new List<SkinModel>();
            string tempTxt = string.Empty;
            DirectoryInfo iconDirInfo = new DirectoryInfo(iconPtah);
            FileInfo[] iconFileInfo = iconDirInfo.GetFiles("*.png");
            DirectoryInfo resDirInfo = new DirectoryInfo(resDirPath);
            FileInfo[] resFileInfo = resDirInfo.GetFiles("*.asset");

            for (int i = 0; i < resFileInfo.Length; i++)
            {
                // Pads the index to two digits, so with categoryId 00, i = 7 gives 0007 and i = 12
                // gives 0012; from 100 on, ids grow to three digits.
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }

                // ResPath drops the .asset extension and keeps what follows Resources plus one
                // separator, then turns backslashes into slashes. For a file like
                // Assets\Resources\ColorLumps\Skin\s1.asset this gives ColorLumps/Skin/s1. The
                // start offset is taken from the unmodified name, which is fine because only the
                // tail is removed.
                SkinModel model = new SkinModel()
                {
                    Id = categoryId + tempTxt,
                    Index = i,
                    Category = categoryName,
                    IconPath = "Items/" + categoryName + "/" + iconFileInfo[i].Name.Replace(".png", string.Empty),
                    UnlockType = EUnlockType.Free,
                    UnlockValue = 0,
                    ResPath = resFileInfo[i].FullName.Replace(".asset", string.Empty).Substring(resFileInfo[i].FullName.IndexOf("Resources") + "Resources\\".Length).Replace('\\', '/')
                };
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Builds exactly 20 eye models. Icons are keyed by the number after schema in their path;
        /// resource paths come from fixed patterns rather than from files on disk.
        /// </summary>
        private List<EyeModel> GenerateEyeList(string categoryId, string categoryName, string schema, string iconPath)
        {
            SortedDictionary<int, FileInfo> iconSortedDic = new SortedDictionary<int, FileInfo>();
            List<EyeModel> list = new List<EyeModel>();
            string tempTxt = string.Empty;
            DirectoryInfo iconDirInfo = new DirectoryInfo(iconPath);
            FileInfo[] iconFileInfo = iconDirInfo.GetFiles("*.png");
            for (int i = 0; i < iconFileInfo.Length; i++)
            {
                var item = iconFileInfo[i];
                int index = 0;
                // temp is the first character after schema. If the character after it is a digit,
                // two digits are parsed, otherwise one. For example, icon_face_eye_14.png parses
                // 14, while icon_face_eye_3.png sees '.' at temp + 1 and parses 3. Numbers above
                // 99 cannot be read this way.
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                // SortedDictionary.Add throws on a repeated key, so two icons that parse to the
                // same number stop the build.
                iconSortedDic.Add(index, item);
            }

            // The count is fixed at 20, so icons numbered 0 to 19 must all exist; a gap throws
            // KeyNotFoundException, and icons numbered 20 or more are ignored.
            for (int i = 0; i < 20; i++)
            {
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }

                // IconPath keeps the path from Items onward without the extension, such as
                // Items/Faces/Eye/icon_face_eye_3. Name also removes the icon_ prefix.
                EyeModel model = new EyeModel()
                {
                    Id = categoryId + tempTxt,
                    Name = iconSortedDic[i].Name.Replace(".png", string.Empty).Replace("icon_", string.Empty),
                    Index = i,
                    Category = categoryName,
                    IconPath = iconSortedDic[i].FullName.Substring(iconSortedDic[i].FullName.IndexOf("Items")).Replace(".png", string.Empty).Replace('\\', '/')
                };

                // Indices 0 to 11 are composition eyes built from base assets and tinted with one
                // shared colour lump. For i = 3 this gives EyeBaseLeft/eye3l and
                // EyeBaseRight/eye3r.
                if (i < 12)
                {
                    model.LeftEyePath = string.Format("EyeBaseLeft/eye{0}l", i);
                    model.RightEyePath = string.Format("EyeBaseRight/eye{0}r", i);
                    model.LeftColor = "ColorLumps/Eye/RGB/a";
                    model.RightColor = "ColorLumps/Eye/RGB/a";
                    model.ResType = "Composition";
                    model.SingleColor = false;
                }
                else
                {
                    // Indices 12 to 19 are single-colour sprites. For i = 14 this gives
                    // Props/Faces/Eye/face_eye_14/L and .../R, and no LeftColor or RightColor is
                    // set.
                    model.LeftEyePath = string.Format("Props/Faces/Eye/face_eye_{0}/L", i);
                    model.RightEyePath = string.Format("Props/Faces/Eye/face_eye_{0}/R", i);
                    model.ResType = "Sprite";
                    model.SingleColor = true;
                }

                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Hair items are compositions. The .asset files give the resource, pngs give the icon, and
        /// for Bang and Other a subfolder of colour pngs per item gives the colour list. All three
        /// are keyed by item number, and the loop assumes the numbers run 0 to Count-1 without
        /// gaps.
        /// </summary>
        private List<UnitModel> GenerateHairResList(string categoryId, string categoryName, string schema,
            string iconPath, string resDirPath, string dirName, string colorResPath = null)
        {
            // because exists sorting problem in system's sorting method,
            // so we wanna use manual-writing sorting mehtod.
            SortedDictionary<int, FileInfo> resSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, FileInfo> iconSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, DirectoryInfo> colorLumpSortedDic = new SortedDictionary<int, DirectoryInfo>();

            List<UnitModel> list = new List<UnitModel>();
            string tempTxt = string.Empty;
            int index = 0;

            DirectoryInfo resDirInfo = new DirectoryInfo(resDirPath);
            DirectoryInfo iconDirInfo = new DirectoryInfo(iconPath);

            FileInfo[] resFileInfo = resDirInfo.GetFiles("*.asset");
            FileInfo[] iconFileInfo = iconDirInfo.GetFiles("*.png");

            foreach (var item in resFileInfo)
            {
                // Takes the file name up to the first dot and drops the category name from its
                // front. For example, Bang5.asset becomes Bang5 and then 5, so file names must
                // start with exactly categoryName.
                index = int.Parse(item.Name.Split('.')[0].Substring(categoryName.Length));
                resSortedDic.Add(index, item);
            }

            // Icons are numbered with the same one-or-two-digit rule used for the other
            // categories.
            foreach (var item in iconFileInfo)
            {
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                iconSortedDic.Add(index, item);
            }

            // Back has not color lump.
            if (categoryName != "Back")
            {
                // colorResPath must be non-null for every category except Back, or the
                // DirectoryInfo constructor throws.
                DirectoryInfo colorResDirInfo = new DirectoryInfo(colorResPath);
                DirectoryInfo[] colorResDirs = colorResDirInfo.GetDirectories();
                foreach (var item in colorResDirs)
                {
                    int temp = item.FullName.IndexOf(schema) + schema.Length;
                    // Colour folder numbers use all text after schema, so a folder ending in
                    // hair_bangs_12 gives 12 with no length limit.
                    index = int.Parse(item.FullName.Substring(temp));
                    colorLumpSortedDic.Add(index, item);
                }
            }
            

            string tempCategoryName = string.Empty;
            // The category stored in JSON is Hair/Bangs for Bang and Hair/Back or Hair/Other for
            // the others; the raw name is still used for asset parsing and the Back check.
            if (categoryName == "Bang")
            {
                tempCategoryName = "Hair/Bangs";
            }
            else
            {
                tempCategoryName = "Hair/" + categoryName;
            }

            // Indices run from 0 up to the number of assets, so assets, icons and, apart from
            // Back, colour folders all need every key in that range.
            for (int i = 0; i < resSortedDic.Count; i++)
            {
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }
                // ResPath starts at dirName, so Assets\Resources\BangBase\Bang5.asset becomes
                // BangBase/Bang5.
                UnitModel model = new UnitModel()
                {
                    Id = categoryId + tempTxt,
                    Name = iconSortedDic[i].Name.Replace(".png", string.Empty).Replace("icon_", string.Empty),
                    Index = i,
                    Category = tempCategoryName,
                    IconPath = iconSortedDic[i].FullName.Substring(iconSortedDic[i].FullName.IndexOf("Items")).Replace(".png", string.Empty).Replace('\\', '/'),
                    ResPath = resSortedDic[i].FullName.Replace(".asset", string.Empty).Substring(resSortedDic[i].FullName.IndexOf(dirName)).Replace('\\', '/'),
                    ResType = "Composition",
                    Color = null,
                    ColorType = null
                };

                // Back has not color lump.
                if (categoryName != "Back")
                {
                    // Every png in the item's colour folder becomes one colour option, in GetFiles
                    // order; unlike common items, no default is moved to the front.
                    FileInfo[] colorTempFileInfo = colorLumpSortedDic[i].GetFiles("*.png");
                    for (int j = 0; j < colorTempFileInfo.Length; j++)
                    {
                        string colorName = colorTempFileInfo[j].Name.Replace(".png", string.Empty);
                        // Colour ids append the png name to the item id, so colour red on item
                        // 1005 gets id 1005red. Name joins the folder name and the colour name.
                        ColorRes colorRes = new ColorRes()
                        {
                            Id = model.Id + colorName,
                            Name = colorLumpSortedDic[i].Name + "/" + colorName,
                            IconPath = "ColorLumps/Hair&Clothes/Icons/" + colorName,
                            ResPath = colorTempFileInfo[j].FullName.Substring(colorTempFileInfo[j].FullName.IndexOf("Props")).Replace(".png", string.Empty).Replace('\\', '/'),
                            UnlockType = EUnlockType.Free,
                            UnlockValue = 0
                        };
                        model.ColorResList.Add(colorRes);
                    }
                }
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Builds sprite items for faces, clothes and ornaments. An item is either a loose png in
        /// the resource folder or a numbered subfolder of colour pngs. For a subfolder, the lump
        /// entry at the same position picks the png used as the item's sprite and puts that colour
        /// first in the colour list.
        /// </summary>
        private List<UnitModel> GenerateCommonResList(string categoryId, string categoryName, string schema, 
            string iconPath, string resDirPath, string[] initialLump = null)
        {
            // because exists sorting problem in system's sorting method,
            // so we wanna use manual-writing one.
            SortedDictionary<int, FileInfo> resSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, FileInfo> iconSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, DirectoryInfo> colorLumpSortedDic = new SortedDictionary<int, DirectoryInfo>();

            List<FileInfo> resSources = new List<FileInfo>();

            List<UnitModel> list = new List<UnitModel>();
            DirectoryInfo iconDirInfo = new DirectoryInfo(iconPath);
            DirectoryInfo resDirInfo = new DirectoryInfo(resDirPath);

            // resDirs is read once and used in three places, so its order ties lump entries,
            // sprite picks and the reverse lookup below together.
            DirectoryInfo[] resDirs = resDirInfo.GetDirectories();
            FileInfo[] resFileInfo = resDirInfo.GetFiles("*.png");
            FileInfo[] iconFileInfo = iconDirInfo.GetFiles("*.png");
            string tempTxt = string.Empty;

            resSources.AddRange(resFileInfo);
            // Any subfolder needs a non-null initialLump with an entry at its position, and a png
            // of that exact name inside; GetFiles(...)[0] throws if none matches.
            for (int i = 0; i < resDirs.Length; i++)
            {
                FileInfo tempFileInfo = resDirs[i].GetFiles(initialLump[i] + ".png")[0];
                resSources.Add(tempFileInfo);
            }

            foreach (var item in resSources)
            {
                int index = 0;
                // For a picked file such as ...\face_cheek_3\sr.png, the character after 3 is a
                // separator, so the single digit 3 is parsed. Loose files use the same rule, which
                // means an item number must not appear both as a loose png and as a subfolder.
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                resSortedDic.Add(index, item);
            }

            foreach (var item in iconFileInfo)
            {
                int index = 0;
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                iconSortedDic.Add(index, item);
            }

            // Subfolders are keyed by their whole numeric suffix, so the same item number links
            // the sprite picked above to its colour folder.
            foreach (var item in resDirs)
            {
                int index = 0;
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                index = int.Parse(item.FullName.Substring(temp));
                colorLumpSortedDic.Add(index, item);
            }

            // The loop runs over the number of resources found, so icons and resources must cover
            // every index from 0 to Count-1.
            for (int i = 0; i < resSortedDic.Count; i++)
            {
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }

                // Color and ColorType stay null; colour options are held only in ColorResList.
                UnitModel model = new UnitModel()
                {
                    Id = categoryId + tempTxt,
                    Name = iconSortedDic[i].Name.Replace(".png", string.Empty).Replace("icon_", string.Empty),
                    Index = i,
                    Category = categoryName,
                    IconPath = iconSortedDic[i].FullName.Substring(iconSortedDic[i].FullName.IndexOf("Items")).Replace(".png", string.Empty).Replace('\\', '/'),
                    ResPath = resSortedDic[i].FullName.Replace(".png", string.Empty).Substring(resSortedDic[i].FullName.IndexOf("Props")).Replace('\\', '/'),
                    ResType = "Sprite",
                    Color = null,
                    ColorType = null
                };

                // Items built from loose pngs have no colour folder and keep an empty colour list.
                if (colorLumpSortedDic.ContainsKey(i))
                {
                    FileInfo[] colorTempFileInfo = colorLumpSortedDic[i].GetFiles("*.png");
                    // Array.IndexOf finds the folder by reference. That works because the
                    // dictionary holds the same DirectoryInfo objects as resDirs, and the position
                    // found selects the matching lump entry.
                    string initialLumpTemp = initialLump[System.Array.IndexOf(resDirs, colorLumpSortedDic[i])];
                    for (int j = 0; j < colorTempFileInfo.Length; j++)
                    {
                        string colorName = colorTempFileInfo[j].Name.Replace(".png", string.Empty);
                        ColorRes colorRes = new ColorRes()
                        {
                            Id = model.Id + colorName,
                            Name = colorLumpSortedDic[i].Name + "/" + colorName,
                            IconPath = "ColorLumps/Hair&Clothes/Icons/" + colorName,
                            ResPath = colorTempFileInfo[j].FullName.Substring(colorTempFileInfo[j].FullName.IndexOf("Props")).Replace(".png", string.Empty).Replace('\\', '/'),
                            UnlockType = EUnlockType.Free,
                            UnlockValue = 0
                        };

                        // The default colour is inserted at position 0 and every other colour is
                        // appended after it. For example, with lump t and files a, t, b the list
                        // becomes t, a, b.
                        if (colorName == initialLumpTemp)
                        {
                            model.ColorResList.Insert(0, colorRes);
                        }
                        else
                        {
                            model.ColorResList.Add(colorRes);
                        }
                    }
                }

                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Same resource gathering as GenerateCommonResList, including the lump-based choice of
        /// sprite in each subfolder, but it builds OuterModel entries with a fixed pose path and no
        /// colour options. initialLump has no default here.
        /// </summary>
        private List<OuterModel> GenerateOuterResList(string categoryId, string categoryName, string schema, 
            string iconPath, string resDirPath, string[] initialLump)
        {
            // because exists sorting problem in system's sorting method,
            // so we wanna use manual-writing one.
            SortedDictionary<int, FileInfo> resSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, FileInfo> iconSortedDic = new SortedDictionary<int, FileInfo>();

            List<FileInfo> resSources = new List<FileInfo>();

            List<OuterModel> list = new List<OuterModel>();

            DirectoryInfo iconDirInfo = new DirectoryInfo(iconPath);
            DirectoryInfo resDirInfo = new DirectoryInfo(resDirPath);

            DirectoryInfo[] resDirs = resDirInfo.GetDirectories();
            FileInfo[] resFileInfo = resDirInfo.GetFiles("*.png");
            FileInfo[] iconFileInfo = iconDirInfo.GetFiles("*.png");
            string tempTxt = string.Empty;

            resSources.AddRange(resFileInfo);
            // A subfolder without a png named after its lump entry throws here, just as in the
            // common builder.
            for (int i = 0; i < resDirs.Length; i++)
            {
                FileInfo tempFileInfo = resDirs[i].GetFiles(initialLump[i] + ".png")[0];
                resSources.Add(tempFileInfo);
            }

            foreach (var item in resSources)
            {
                int index = 0;
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                resSortedDic.Add(index, item);
            }

            foreach (var item in iconFileInfo)
            {
                int index = 0;
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                iconSortedDic.Add(index, item);
            }

            // Every index from 0 to Count-1 needs both a resource and an icon, or the dictionary
            // lookup throws.
            for (int i = 0; i < resSortedDic.Count; i++)
            {
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }

                // PosePath is the same fixed prefix for every outer item.
                OuterModel model = new OuterModel()
                {
                    Id = categoryId + tempTxt,
                    Name = iconSortedDic[i].Name.Replace(".png", string.Empty).Replace("icon_", string.Empty),
                    Index = i,
                    Category = categoryName,
                    IconPath = iconSortedDic[i].FullName.Substring(iconSortedDic[i].FullName.IndexOf("Items")).Replace(".png", string.Empty).Replace('\\', '/'),
                    ResType = "Sprite",
                    UnlockType = EUnlockType.Free,
                    UnlockValue = 0,
                    PosePath = "Pose/",
                    ResPath = resSortedDic[i].FullName.Replace(".png", string.Empty).Substring(resSortedDic[i].FullName.IndexOf("Props")).Replace('\\', '/'),
                    Color = null,
                    ColorType = null
                };
                list.Add(model);
            }

            return list;
        }

        /// <summary>
        /// Decoration items come only from loose pngs in the props folder, paired by number with
        /// icons. Each item is a free sprite with no colour options.
        /// </summary>
        private List<DecorationModel> GenerateDecorationResList(string categoryId, string categoryName, string schema, string iconsPath, string propsPath)
        {

            SortedDictionary<int, FileInfo> resSortedDic = new SortedDictionary<int, FileInfo>();
            SortedDictionary<int, FileInfo> iconSortedDic = new SortedDictionary<int, FileInfo>();
            List<DecorationModel> list = new List<DecorationModel>();
            string tempTxt = string.Empty;
            int index;

            DirectoryInfo propsDirInfo = new DirectoryInfo(propsPath);
            DirectoryInfo iconsDirInfo = new DirectoryInfo(iconsPath);
            DirectoryInfo[] propsDir = propsDirInfo.GetDirectories();
            FileInfo[] propsFileInfo = propsDirInfo.GetFiles("*.png");
            FileInfo[] iconsFileInfo = iconsDirInfo.GetFiles("*.png");

            // Numbers are read with the same rule as elsewhere: two digits if the character after
            // the first is a digit, otherwise one.
            foreach (var item in propsFileInfo)
            {
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                resSortedDic.Add(index, item);
            }

            foreach (var item in iconsFileInfo)
            {
                int temp = item.FullName.IndexOf(schema) + schema.Length;
                if (item.FullName[temp + 1] >= '0' && item.FullName[temp + 1] <= '9')
                {
                    index = int.Parse(item.FullName.Substring(temp, 2));
                }
                else
                {
                    index = int.Parse(item.FullName.Substring(temp, 1));
                }
                iconSortedDic.Add(index, item);
            }

            // This loop counts icons rather than resources, so every icon number from 0 up needs a
            // matching props png, or the resSortedDic lookup throws.
            for (int i = 0; i < iconSortedDic.Count; i++)
            {
                if (i < 10)
                {
                    tempTxt = "0" + i;
                }
                else
                {
                    tempTxt = i.ToString();
                }

                // ResPath keeps the path from Props onward without the extension, such as
                // Props/Decorations/Food/decorate_food_2.
                DecorationModel model = new DecorationModel()
                {
                    Id = categoryId + tempTxt,
                    Name = iconSortedDic[i].Name.Replace(".png", string.Empty).Replace("icon_", string.Empty),
                    Index = i,
                    Category = categoryName,
                    IconPath = iconSortedDic[i].FullName.Substring(iconSortedDic[i].FullName.IndexOf("Items")).Replace(".png", string.Empty).Replace('\\', '/'),
                    ResType = "Sprite",
                    UnlockType = EUnlockType.Free,
                    UnlockValue = 0,
                    ResPath = resSortedDic[i].FullName.Replace(".png", string.Empty).Substring(resSortedDic[i].FullName.IndexOf("Props")).Replace('\\', '/'),
                };
                list.Add(model);
            }

            // Writes only this category's list to temp.json, replacing whatever the previous
            // decoration call wrote.
            File.WriteAllText(Application.dataPath + "/Resources/Data/temp.json",LitJson.JsonMapper.ToJson(list));

            // The returned list is what GenerateItemsJson stores on the shared result object.
            return list;
        }
    }
}
