using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public GameObject GachaGuide;

    /// <summary>
    /// Whether "NextRun" was unset when this run began; UIHelpInfo sets it during the run.
    /// </summary>
    public bool IsFirstRun { get; private set; }

    /// <summary>
    /// Whether the prize machine has not been used yet; UIGacha sets "NextGachaTime" at the first draw.
    /// </summary>
    public bool IsFirstGachaTime
    {
        get { return !PlayerPrefs.HasKey("NextGachaTime"); }
    }

    protected override void Awake()
    {
        base.Awake();
        IsFirstRun = !PlayerPrefs.HasKey("NextRun");
    }

    public void DisplayGachaGuide()
    {
        GachaGuide.SetActive(true);
    }
}
