// Stand-in of NGUI 3.x input components (global namespace) as the project calls them. NGUI sends
// OnClick, OnPress(bool) and OnDrag(Vector2) to the components of the touched object; here the host
// sends them (EngineLoop.Send). UIEventListener raises onClick/onPress/onDrag; UIToggle flips value;
// UIButton only keeps its tint settings (the code takes clicks through UIEventListener); UIInput and
// UISlider hold the value the code and the host read and write.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }
}

// Tints tweenTarget on hover and press (visual only); disabling it leaves the object's listeners working.
public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
}

public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick()
    {
        value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    // The label that shows the typed text; the code may read the text from it.
    public UILabel label;
    private string _value = "";

    public string value
    {
        get { return _value; }
        set
        {
            _value = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}

// UIProgressBar's value (0..1), flattened onto UISlider, the only bar type the project names.
public class UISlider : MonoBehaviour
{
    public float value = 1f;
}
