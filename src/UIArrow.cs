/*
 * Swaps the sprite of an arrow button between up and down, including its pressed sprite, and makes
 * itself reachable through a static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArrow : MonoBehaviour
{
    public static UIArrow Instance;
    public Sprite ArrowUp;
    public Sprite ArrowUpPressed;
    public Sprite ArrowDown;
    public Sprite ArrowDownPressed;
    /// <summary>
    /// Set to true in Start; nothing in this class changes it afterwards.
    /// </summary>
    public bool IsUp;
    Image arrowImage;
    Button arrowBtn;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        IsUp = true;
        arrowImage = GetComponent<Image>();
        arrowBtn = GetComponent<Button>();
    }

    /// <summary>
    /// 改变箭头样式
    /// </summary>
    /// <param name="dir">Up or Down</param>
    public void ChangeSpriteTo(string dir)
    {
        // Only the exact lowercase strings "up" and "down" are handled; any other value leaves the
        // arrow as it is.
        if (dir == "up")
        {
            arrowImage.sprite = ArrowUp;
            // A new SpriteState replaces the whole state, so only the pressed sprite is set and
            // the other sprite states are left empty.
            arrowBtn.spriteState = new SpriteState { pressedSprite = ArrowUpPressed };
        }
        else if (dir == "down")
        {
            arrowImage.sprite = ArrowDown;
            arrowBtn.spriteState = new SpriteState { pressedSprite = ArrowDownPressed };
        }
    }
}
