/*
 * Checks the catalogue builder end to end: a throwaway folder is filled with empty files laid out
 * as an art tree, the builder runs over it, and the JSON it writes to Resources/Data/temp.json is
 * read back with LitJson and checked field by field. Because every file is empty, the expected
 * output depends only on file and folder names. ArtTree yields the relative paths, and the test
 * creates each one before calling Program.RunBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JsonBuilderTool;
using LitJson;
using Xunit;

public class BuilderTests
{
    /// <summary>An art tree named as the builder's generators parse it, two items a category.</summary>
    static IEnumerable<string> ArtTree()
    {
        // Each pair is a prop folder and the file-name prefix used inside it; the loop gives each
        // category two icons and two props, numbered 0 and 1.
        var common = new (string dir, string schema)[]
        {
            ("Faces/Brow", "face_brow_"), ("Faces/Mouth", "face_mouth_"), ("Faces/Decoration", "face_decoration_"),
            ("Faces/Cheek", "face_cheek_"), ("Faces/Glasses", "face_glasses_"), ("Clothes/Uppers", "clothes_upper_"),
            ("Clothes/Lowers", "clothes_lower_"), ("Clothes/Pants", "clothes_pants_"), ("Clothes/Dress", "clothes_dress_"),
            ("Clothes/Outers", "clothes_outer_"), ("Clothes/Socks", "clothes_socks_"), ("Clothes/Shoes", "clothes_shoes_"),
            ("Ornaments/Ear", "ornament_ear_"), ("Ornaments/Head", "ornament_head_"), ("Ornaments/Neck", "ornament_neck_"),
            ("Ornaments/Hand", "ornament_hand_"), ("Ornaments/Monster", "ornament_monster_"), ("Ornaments/Tail", "ornament_tail_"),
            ("Decorations/Animal", "decorate_animal_"), ("Decorations/Goods", "decorate_goods_"), ("Decorations/Food", "decorate_food_"),
            ("Decorations/Box", "decorate_box_"), ("Decorations/Letter", "decorate_letter_"), ("Decorations/Background", "decorate_background_"),
        };
        foreach (var (dir, schema) in common)
        {
            // Shoe icons go under a lower-case shoes folder, unlike the prop folder Clothes/Shoes.
            var icons = dir == "Clothes/Shoes" ? "Clothes/shoes" : dir;
            for (int i = 0; i < 2; i++) yield return $"Items/{icons}/icon_{schema}{i}.png";
            yield return $"Props/{dir}/{schema}0.png";
            // Upper 1 is a folder holding h and x images, which the builder turns into colour
            // variants 2001h and 2001x; Decoration 1 is a folder with one s image; every other
            // item 1 is a single file.
            if (dir == "Clothes/Uppers") { yield return $"Props/{dir}/{schema}1/h.png"; yield return $"Props/{dir}/{schema}1/x.png"; }
            else if (dir == "Faces/Decoration") yield return $"Props/{dir}/{schema}1/s.png";
            else yield return $"Props/{dir}/{schema}1.png";
        }
        // Twenty eye icons and no eye prop files; the builder still makes twenty eye entries and
        // derives paths such as Props/Faces/Eye/face_eye_13/L from the number.
        for (int i = 0; i < 20; i++) yield return $"Items/Faces/Eye/icon_face_eye_{i}.png";
        // Each hair kind gets two icons and two base assets under BangBase, BackBase or OtherBase;
        // only bangs and other get an a image, so back entries end up with no colour variants.
        foreach (var (hair, base_, schema) in new[] { ("Bangs", "Bang", "hair_bangs_"), ("Back", "Back", "hair_back_"), ("Other", "Other", "hair_other_") })
            for (int i = 0; i < 2; i++)
            {
                yield return $"Items/Hair/{hair}/icon_{schema}{i}.png";
                yield return $"{base_}Base/{base_}{i}.asset";
                if (hair != "Back") yield return $"Props/Hair/{hair}/{schema}{i}/a.png";
            }
        // One skin icon and one colour-lump asset make the single skin entry.
        yield return "Items/Faces/Skin/icon_face_skin_0.png";
        yield return "ColorLumps/Skin/a.asset";
    }

    [Fact]
    public void BuildsTheCatalogueFromAnArtTree()
    {
        // A unique temp folder keeps runs apart; Data/keep is written so that Resources/Data
        // exists before the builder writes temp.json there.
        var dir = Path.Combine(Path.GetTempPath(), "cutegirl-builder-" + Guid.NewGuid().ToString("N"));
        foreach (var file in ArtTree().Append("Data/keep"))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, "Resources", file)));
            File.WriteAllText(Path.Combine(dir, "Resources", file), "");
        }
        Program.RunBuilder(dir);
        var json = JsonMapper.ToObject<GeneratedJson>(File.ReadAllText(Path.Combine(dir, "Resources/Data/temp.json")));
        // The folder is deleted before the asserts run, so a failing assertion does not leave it
        // behind.
        Directory.Delete(dir, true);

        var skin = json.SkinList.Single();
        // Ids are four-digit strings, and resource and icon paths are relative to Resources with
        // the extension dropped.
        Assert.Equal(("0000", "ColorLumps/Skin/a", "Items/Faces/Skin/icon_face_skin_0"), (skin.Id, skin.ResPath, skin.IconPath));
        Assert.Equal(20, json.EyeList.Count);
        Assert.Equal(("0213", "Sprite", "Props/Faces/Eye/face_eye_13/L"), (json.EyeList[13].Id, json.EyeList[13].ResType, json.EyeList[13].LeftEyePath));
        var upper = json.UpperList[1];
        Assert.Equal(("2001", "clothes_upper_1", "Props/Clothes/Uppers/clothes_upper_1/h"), (upper.Id, upper.Name, upper.ResPath));
        Assert.Equal(new[] { "2001h", "2001x" }, upper.ColorResList.Select(c => c.Id));
        Assert.Equal(("1001", "BangBase/Bang1", "Hair/Bangs"), (json.BangsList[1].Id, json.BangsList[1].ResPath, json.BangsList[1].Category));
        Assert.Equal("1001a", json.BangsList[1].ColorResList.Single().Id);
        Assert.Empty(json.BackList[0].ColorResList);
        // Outer 1 gets id 2401 and the pose path Pose/.
        Assert.Equal(("2401", "Pose/"), (json.OuterList[1].Id, json.OuterList[1].PosePath));
        Assert.Equal(("4501", "Props/Decorations/Background/decorate_background_1"), (json.BackgroundList[1].Id, json.BackgroundList[1].ResPath));
        Assert.Equal(2, json.ShoesList.Count);
    }
}
