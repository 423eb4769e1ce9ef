/*
 * Places a player icon on a UI map by scaling the player's local position by the ratio of the
 * map's UI width to the background sprite's world width. The ratio is measured once at start.
 * Setting LockPosition freezes the icon where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    [SerializeField]
    private RectTransform playerIcon;
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private SpriteRenderer voidBG;

    private float mapWidth;
    private float voidWidth;
    private float mapRatio;

    private RectTransform rectTransform;
    private RectTransform iconTransform;
    private Image image;
    private bool lockPosition;

    public bool LockPosition
    {
        get
        {
            return lockPosition;
        }
        set
        {
            lockPosition = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        iconTransform = playerIcon.GetComponent<RectTransform>();
        image = GetComponent<Image>();
        mapWidth = rectTransform.rect.width;
        voidWidth = voidBG.bounds.size.x;
        // For example, a 400-unit-wide map over a 100-unit-wide background gives a ratio of 4, so
        // a player at local (10, -5) shows at (40, -20).
        mapRatio = mapWidth / voidWidth;
    }

    // Update is called once per frame
    void Update()
    {
        if (!lockPosition)
        {
          
            iconTransform.anchoredPosition = playerTransform.localPosition * mapRatio;
        }
    }
}
