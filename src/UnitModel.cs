/*
 * A generic wearable unit drawn as a single sprite in the body child named by its Category.
 * AddToTemplate replaces the first UnitList entry with the same Category or appends a new one, and
 * RemoveFromTemplate removes that first match. Load picks the sprite from an owned gacha lump, the
 * selected Color path, or ResPath. Subclasses override these methods to use dedicated Template
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UnitModel : UniqueModel, ICloneable
{
    public string ResPath;

    /// <summary>
    /// Resource path of a chosen colour variant. UnitModel.Load treats it as a sprite path and uses
    /// ResPath when it is null.
    /// </summary>
    public string Color;

    public string ColorType;

    public List<ColorRes> ColorResList = new List<ColorRes>();

    public virtual void AddToTemplate(Template template)
    {
        for (int i = 0; i < template.UnitList.Count; i++)
        {
            if (template.UnitList[i].Category == this.Category)
            {
                template.UnitList[i] = this.Clone() as UnitModel;
                return;
            }
        }
        template.UnitList.Add(this.Clone() as UnitModel);
    }

    public virtual void RemoveFromTemplate(Template template)
    {
        for (int i = 0; i < template.UnitList.Count; i++)
        {
            if (template.UnitList[i].Category == this.Category)
            {
                template.UnitList.RemoveAt(i);
                return;
            }
        }
    }

    public override void Load(Transform body)
    {
        Transform Slot = body.Find(this.Category);
        Sprite sprite;
        if (UnlockType == EUnlockType.Gacha)
        {
            // Gacha units ignore Color. The first owned lump whose Id contains this Id supplies
            // its full Id, which is then matched exactly in DataLumps to get the sprite path.
            PropRecord record = DataManager.Instance.DataUser.OwnedLumpList.Where(l => l.Id.Contains(this.Id)).FirstOrDefault();
            if (record == null)
            {
                sprite = Resources.Load<Sprite>(this.ResPath);
            }
            else
            {
                sprite = Resources.Load<Sprite>(DataManager.Instance.DataLumps.LumpList.Where(l => l.Id == record.Id).SingleOrDefault().ResPath);
            }
        }
        else
        {
            if (this.Color == null)
            {
                sprite = Resources.Load<Sprite>(ResPath);
            }
            else
            {
                sprite = Resources.Load<Sprite>(this.Color);
            }
        }
        BodyController.Instance.ChangeSprite(sprite, Slot);
    }

    public override void Unload(Transform body)
    {
        BodyController.Instance.ClearSlot(body.Find(Category));
    }

    public virtual void Record(string category, int index)
    {
        BodyController.Instance.Body.GetComponent<Recorder>().RecordSelected(category, index);
    }

    /// <summary>
    /// A shallow copy, so the clone shares ColorResList and other reference fields with the
    /// original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
