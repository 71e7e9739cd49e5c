/*
 * Spawns decoration sprites under per-index parents and clears them all.
 */
using UnityEngine;

public class DecorationController : MonoBehaviour
{
    public static DecorationController Instance;
    public GameObject[] DecorationPrefabs;
    public Transform[] ParentTrans;

    private int counter;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnDecoration(int index, Sprite sprite)
    {
        var decor = Instantiate<GameObject>(DecorationPrefabs[index], ParentTrans[index], false);
        decor.GetComponent<SpriteRenderer>().sprite = sprite;
        // Each spawn takes the next sorting order, so later decorations draw on top.
        // ClearDecoration destroys them and restarts the count at 0.
        decor.GetComponent<SpriteRenderer>().sortingOrder = counter;
        counter++;
    }

    public void ClearDecoration()
    {
        foreach(var item in ParentTrans)
        {
            for (int i = 0; i < item.childCount; i++)
            {
                Destroy(item.GetChild(i).gameObject);
            }
        }
        counter = 0;
    }
}
