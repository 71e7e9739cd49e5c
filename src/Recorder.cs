/*
 * Remembers the index of the selected prop for each category key, seeded in Start with index 0 for
 * four keys. Adding a new key in categories "20" to "23" deletes the keys it excludes, so clashing
 * selections are not remembered together. Updating an existing key changes only its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Recorder : MonoBehaviour
{
    public ColorLump CurrentLump;

    public EyeModel LastEye;

    public Dictionary<string, int> SelectedProps = new Dictionary<string, int>();

    private void Start()
    {
        CurrentLump = Resources.Load<ColorLump>("ColorLumps/Skin/a");
        LastEye = BodyController.Instance.InitialTemplate.Eye;

        SelectedProps.Add("01", 0);
        SelectedProps.Add("02", 0);
        SelectedProps.Add("03", 0);
        SelectedProps.Add("10", 0);
    }

    public void RecordSelected(string category, int index)
    {
        if (SelectedProps.ContainsKey(category))
        {
            SelectedProps[category] = index;
        }
        else
        {
            SelectedProps.Add(category, index);
            // Exclusions run only when a key is newly added. For example, recording "23" drops
            // "20", "21" and "22", while recording "20" drops just "23".
            switch (category)
            {
                case "20":
                    DeleteSelected("23");
                    break;
                case "21":
                    DeleteSelected("22");
                    DeleteSelected("23");
                    break;
                case "22":
                    DeleteSelected("21");
                    DeleteSelected("23");
                    break;
                case "23":
                    DeleteSelected("20");
                    DeleteSelected("21");
                    DeleteSelected("22");
                    break;
                default:
                    break;
            }
        }
    }

    public bool TryGetRecord(string category, out int index)
    {
        if (SelectedProps.ContainsKey(category))
        {
            index = SelectedProps[category];
            return true;
        }
        // -1 marks a missing record; check the return value before using index.
        index = -1;
        return false;
    }

    public void DeleteSelected(string category)
    {
        if (SelectedProps.ContainsKey(category))
        {
            SelectedProps.Remove(category);
        }
    }
}
