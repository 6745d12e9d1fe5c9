// Stand-in of NGUI 3.x widgets (global namespace) as the project calls them: UILabel (text, fontSize,
// gradientTop/Bottom), UISprite (spriteName, fillAmount), UITexture (mainTexture, parent), the UIWidget
// size and colour they share, and UIPanel clipping settings. Nothing is drawn: the values are kept for
// the code and for the host's `show`.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // The nearest UIRect (widget or panel) on an ancestor object.
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect rect = t.GetComponent<UIRect>();
                if (rect != null)
                {
                    return rect;
                }
            }
            return null;
        }
    }
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}

public class UIPanel : UIRect
{
    public UIDrawCall.Clipping clipping;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;
    public int depth;
}
