using UnityEngine;

/// <summary>
/// The main page with its buildings; the chat ticker sits on the same page.
/// </summary>
public class MainPageController : MonoBehaviour
{
    public static MainPageController Instance { get; private set; }

    public MainPageBuilding ConInn;
    public MainPageBuilding ConTrainArea;
    public MainPageBuilding ConBlackSmith;
    public MainPageBuilding ConResearch;
    public MainPageBuilding ConGoldMine;
    public MainPageBuilding ConMagicStore;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
